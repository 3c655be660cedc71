/*
 * Answers one HTTP request on an accepted socket on a background thread of its own. It reads the
 * request bytes and takes the file name from the GET line. It asks the IxGeoWebServer for that XML
 * document, then writes a 200 response with the KML body or a 404. It reports a sent file back
 * through fileSent and closes the socket. A Thread can be started only once, so each instance
 * serves a single connection, and Busy tells whether its thread is running.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Xml;

    internal class GeoWebServerWorker
    {
        #region Static Fields

        #endregion Static Fields
        private Thread _responseThread;

        #region Fields

        private Socket m_Client;

        private IxGeoWebServer m_GeoWebServer;

        #endregion Fields

        #region Constructors and Destructors

        public GeoWebServerWorker(IxGeoWebServer geoServer)
        {
            this.m_Client = null;
            this.m_GeoWebServer = geoServer;

            // The thread is created unstarted, so Busy is false until Start hands over a client.
            this._responseThread = new Thread(work);
            this._responseThread.IsBackground = true;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public bool Busy
        {
            get
            {
                if (this._responseThread.ThreadState == System.Threading.ThreadState.Unstarted
                    || this._responseThread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// A null client leaves the thread unstarted, so no response is sent and Busy stays false.
        /// </summary>
        public void Start(Socket client)
        {
            this.m_Client = client;
            if (client != null)
            {
                this._responseThread.Start();
                
            }
        }

        /// <summary>
        /// Waits up to 500 ms for the response thread, then aborts it.
        /// </summary>
        public void Join()
        {
            if (!this._responseThread.Join(500))
            {
                this._responseThread.Abort();
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        private void work()
        {
            Thread.Sleep(5);
            // The lock is taken on the client socket, which Start has set to a non-null value
            // before starting the thread.
            lock (this.m_Client)
            {
                try
                {
                    if (this.m_Client != null || this.m_GeoWebServer != null)
                    {
                        string Content = this.getContent();
                        string Filename = this.getFileName(Content);
                        // An empty name from a non-GET request or from the path "/" is looked up
                        // too. It finds no document unless one is stored under "", which gives the
                        // 404 branch.
                        XmlDocument xmlDoc = this.m_GeoWebServer.getFile(Filename);
                         if (xmlDoc != null)
                        {
                            this.sendResponse(Filename, xmlDoc);
                            // Tells the server about the delivery, so it can drop a temporary file
                            // or mark a base file as sent.
                            this.m_GeoWebServer.fileSent(Filename);
                        }
                        else
                        {
                            Trace.WriteLine("GeoWebServer: File Not Found:" + Filename);
                            this.sendResponse();
                        }
                    }
                    else
                    {
                        this.sendResponse();
                    }

                    this.m_Client.Disconnect(false);
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // Runs even when an exception was swallowed above, and closes with a 5-second
                    // linger.
                    this.m_Client.Close(5);
                }
            }
        }

        /// <summary>
        /// Loops while bytes are pending or nothing has been read yet, reading exactly the number
        /// of bytes Available reports. If no data arrives, each round sleeps 3 ms, so the
        /// 7000-round cap means at least about 21 seconds of polling. Each chunk is decoded as
        /// UTF-8 separately.
        /// </summary>
        private string getContent()
        {
            StringBuilder strBuilder = new StringBuilder();
            int maxBuffer = 7000;
            int count = 0;
            while ((this.m_Client.Available > 0 || strBuilder.Length == 0) && count < maxBuffer)
            {
                int cnt = this.m_Client.Available;
                byte[] buffer = new byte[cnt];

                this.m_Client.Receive(buffer, cnt, SocketFlags.None);
                strBuilder.Append(Encoding.UTF8.GetString(buffer));
                Thread.Sleep(3);
                count++;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Splitting on the newline characters leaves the request line first. "GET /local.kml
        /// HTTP/1.1" gives cmds[1] "/local.kml", the last "/" is at 0, and the result is
        /// "local.kml". "GET /dir/a.kml" gives "a.kml". "GET /" or a non-GET request gives "".
        /// </summary>
        private string getFileName(string Content)
        {
            string Filename = "";
            // content sample:: GET /local.kml HTTP/1.1
            string[] lines = Content.Split(Environment.NewLine.ToCharArray());
            string[] cmds = lines[0].Split(' ');
            if (cmds[0].StartsWith("GET"))
            {
                int index = cmds[1].LastIndexOf("/");
                if (index > -1)
                {
                    if (cmds[1] != "/")
                    {
                        if (cmds[1].Length > index)
                        {
                            Filename = cmds[1].Substring(index + 1);
                        }
                    }
                }
            }
            return Filename;
        }

        /// <summary>
        /// Saves the document to memory first, so the Content-Length header can be written before
        /// the body. The body then goes out in 1024-byte blocks: 2500 bytes are sent as 1024, 1024
        /// and 452. If one Send fails, the error is shown and the rest of the body is not sent.
        /// </summary>
        private void sendResponse(string Filename, XmlDocument XmlDoc)
        {
            int m_Blocksize = 1024; // 1k block size
            MemoryStream ms = new MemoryStream();
            XmlDoc.Save(ms);
            ms.Flush();
            ms.Position = 0;
            this.sendText("HTTP/1.1 200 OK");
            this.sendText("Server: SiguardGeoWebServer 0.30");
            this.sendText("Connection: close");
            this.sendText("Content-Type: application/vnd.google-earth.kml+xml ");

            this.sendText("Content-Length: " + ms.Length);
            // The empty line ends the header block. sendText appends the newline to every line.
            this.sendText("");

            long sendSize = 0;


            while (sendSize < ms.Length)
            {
                int cnt;
                if (ms.Length - sendSize > m_Blocksize)
                {
                    cnt = m_Blocksize;
                    sendSize += m_Blocksize;

                }
                else
                {
                    cnt = (int)(ms.Length - sendSize);
                    sendSize = ms.Length;
                }
                byte[] buffer = new byte[cnt];
                ms.Read(buffer, 0, cnt);
                try
                {
                    this.m_Client.Send(buffer);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("GeoWebServerWorker: Exception while sending response: " + ex.Message);
                    Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "sendResponse");
                    break;
                }
                Thread.Sleep(1);
            }
            ms.Close();


        }


        /// <summary>
        /// Send errors are traced and swallowed here, so a failed header line does not stop the
        /// response.
        /// </summary>
        private void sendText(string text)
        {
            try
            {
                this.m_Client.Send(Encoding.UTF8.GetBytes(text + Environment.NewLine));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("GeoWebServerWorker: Exception while sending text: " + ex.Message);
            }
        }

        private void sendResponse()
        {
            string text = "File not Found";
            this.sendText("HTTP/1.1 404 NOT FOUND");
            this.sendText("Server: SiguardGeoWebServer 0.30");
            this.sendText("Connection: close");
            this.sendText("Content-Type: text/html");

            // The body is sent with the newline that sendText appends, so that newline is counted.
            // With "\r\n" this is 14 + 2 = 16 bytes.
            this.sendText("Content-Length: " + (text.Length + Environment.NewLine.Length));
            this.sendText(string.Empty);

            this.sendText(text);
        }
        #endregion Methods
    }
}
