/*
 * Answers one HTTP request on one accepted socket for the local KML web server. Start stores the
 * client and starts the prepared background thread; Work reads the request up to the blank line
 * ending the header, takes the last path segment of a GET target as the file name, asks
 * IxGeoWebServer.GetFile for the document and replies with the KML bytes under a 200 header, or
 * with a short 404 text. Temp file replies are ordered through a counter and lock shared by all
 * instances, so a request for tempN waits a while until tempN-1 has gone out. After a send the
 * server is told through fileSent, and the socket is closed. Each instance's thread can be started
 * once only.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    class GeoWebServerWorker
    {
        #region Private Members

        /// <summary>
        /// Number of the last temp file served by any worker; tempN is sent once this reaches N-1
        /// or the wait below gives up.
        /// </summary>
        private static volatile int _lastTempFileNr = 0;

        /// <summary>
        /// Held around reading, lookup and sending, so at most one worker does this at a time.
        /// </summary>
        private static object _lastTempFileNrLock = new object();

        private Socket m_Client;
        private IxGeoWebServer m_GeoWebServer;

        private Thread _responseThread;

        #endregion


        public GeoWebServerWorker(IxGeoWebServer geoServer)
        {
            m_Client = null;
            m_GeoWebServer = geoServer;
            _responseThread = new Thread(new ThreadStart(this.Work));
            _responseThread.Name = "GeoWebServer_responseThread";
            _responseThread.IsBackground = true;
        }

        /// <summary>
        /// False before Start and after Work returns; running or sleeping states count as busy.
        /// LocalGeoWebServer uses this to find an idle worker.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (_responseThread.ThreadState == System.Threading.ThreadState.Unstarted ||
                    _responseThread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    return false;
                }

                return true;
            }
        }

        public void Start(Socket client)
        {
            this.m_Client = client;
            // With a null client the thread is never started, so Busy stays false.
            if (client != null)
            {
                this._responseThread.Start();
            }
        }

        /// <summary>
        /// Gives the thread 200 ms to finish and aborts it otherwise.
        /// </summary>
        public void Join()
        {
            if(!_responseThread.Join(200))
            {
                _responseThread.Abort();
            }
        }

        private void Work()
        {
            Thread.Sleep(5);
            lock (m_Client)
            {
                try
                {
                    if (m_Client != null || m_GeoWebServer != null)
                    {
                        lock (_lastTempFileNrLock)
                        {
                            string content = getContent();

                            string filename = getFileName(content);

                            System.Xml.XmlDocument xmlDoc = m_GeoWebServer.GetFile(filename);

                            if (xmlDoc != null)
                            {
                                // Example: in "temp12.kml" the dot is at index 6, so the text from
                                // index 4 up to it, "12", is parsed; names whose dot is at index 4
                                // or earlier are sent without ordering.
                                int dotIndex = filename.IndexOf('.');
                                if (filename.Contains("temp") && dotIndex > 4)
                                {
                                    string NumberString = filename.Substring(4, (dotIndex - 4));
                                    int newNr;
                                    if (int.TryParse(NumberString, out newNr))
                                    {
                                        int loopcount = 0;
                                        // Once the counter equals MaxTempFileCount it restarts at
                                        // zero, so numbering that starts over is not held back
                                        // behind the old high value.
                                        if (_lastTempFileNr == LocalGeoWebServer.MaxTempFileCount)
                                        {
                                            _lastTempFileNr = 0;
                                        }

                                        // Example: last served 5 and a request for temp8. Each
                                        // pass releases the lock for 50 ms so other workers can
                                        // send temp6 and temp7; from the eleventh pass on the
                                        // counter is pushed up by one each pass, so here pass 12
                                        // lifts it to 7 and the loop ends. There are never more
                                        // than 20 passes before the file is sent.
                                        while (newNr > _lastTempFileNr + 1 && loopcount < 20)
                                        {

                                            loopcount++;
                                            Monitor.Exit(_lastTempFileNrLock);
                                            Thread.Sleep(50);
                                            Monitor.Enter(_lastTempFileNrLock);

                                            if (loopcount > 10)
                                            {
                                                Trace.WriteLine("Could not get right file order in GeoWebServerWorker. Try next.");
                                                _lastTempFileNr++;
                                            }
                                        }

                                        // Records this file as the latest one served, even if its
                                        // number is below the counter.
                                        _lastTempFileNr = newNr;
                                    }
                                }

                                sendResponse(filename, xmlDoc);
                                // Lets the server drop a temp file or mark a base file as served.
                                m_GeoWebServer.fileSent(filename);
                            }
                            else
                            {
                                Trace.WriteLine("GeoWebServer: File Not Found:" + filename);
                                sendResponse();
                            }
                        }
                    }
                    else
                    {
                        sendResponse();
                    }
                    m_Client.Disconnect(false);
                }
                catch (SocketException sex)
                {
                    Trace.WriteLine("SocketException in GeoWebServerWorker: Filename: " + sex.Message);
                }
                finally
                {
                    // Close with a timeout lets queued data go out for up to 5 seconds before the
                    // socket is released.
                    m_Client.Close(5);
                }
            }
        }

        private string getContent()
        {
            StringBuilder content = new StringBuilder();

            // Reads whatever bytes are available every 3 ms until the header's blank line appears,
            // nothing more is available after something was read, or 7000 passes have run. While
            // nothing has arrived it keeps polling, so a silent client holds the worker for at
            // least 7000 × 3 ms, about 21 s.
            for (int outercounter = 7000, innercounter = 0; innercounter < outercounter && (m_Client.Available > 0 || content.ToString() == "") && !isHeaderComplete(content); innercounter++)
            {
                int tmpSize = m_Client.Available;

                byte[] requestBuffer = new byte[tmpSize];

                m_Client.Receive(requestBuffer, tmpSize, SocketFlags.None);


                content.Append(System.Text.Encoding.UTF8.GetString(requestBuffer));
                Thread.Sleep(3);
            }

            // An empty request is logged as a warning to the Enterprise Library logger and the
            // trace and is still returned; getFileName then yields an empty name.
            if (content.ToString() == "")
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry Log = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
                Log.Message = "Update message for WorldMap failed. Content empty";
                Log.Categories.Add("General");
                Log.Severity = System.Diagnostics.TraceEventType.Warning;
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(Log);

                Trace.WriteLine(Log.Message);
            }

            return content.ToString();
        }

        private static bool isHeaderComplete(StringBuilder content)
        {
            string text = content.ToString();
            // Treats both a CRLF and a bare LF blank line as the end of the header.
            return text.IndexOf("\r\n\r\n", StringComparison.Ordinal) > -1 ||
                   text.IndexOf("\n\n", StringComparison.Ordinal) > -1;
        }

        private string getFileName(string Content)
        {
            string File = "";
            // Splitting on each newline character separately leaves the request line as the first
            // element whichever line ending the client used.
            string[] tmp = Content.Split(Environment.NewLine.ToCharArray());
            string requestLine = tmp[0];
            string[] AttributeValues;
            AttributeValues = requestLine.Split(' ');
            if (AttributeValues.Length > 1 && AttributeValues[0].StartsWith("GET"))
            {
                // Example: "GET /kml/temp3.kml HTTP/1.1" gives the target "/kml/temp3.kml" with
                // its last slash at index 4, so the name is "temp3.kml"; a bare "/" or a method
                // other than GET gives an empty name.
                int pos = AttributeValues[1].LastIndexOf("/");
                if (pos > -1 && AttributeValues[1] != "/")
                {
                    if (AttributeValues[1].Length > pos)
                        File = AttributeValues[1].Substring(pos + 1);
                }
            }
            return File; 
        }

        /// <summary>
        /// Serialises the document into memory first so the byte count for Content-Length is known
        /// before the body, then writes the body in chunks of up to 1024 bytes and stops at the
        /// first send error. Example: a 2500-byte document goes out as 1024, 1024 and 452 bytes.
        /// </summary>
        private void sendResponse(string Filename, System.Xml.XmlDocument XmlDoc)
        {
            

            int BufferSize = 1024;

            System.IO.MemoryStream Stream = new System.IO.MemoryStream();

            XmlDoc.Save(Stream);
            Stream.Flush();
            Stream.Position = 0;


            sendText("HTTP/1.1 200 OK");
            sendText("Server: SiguardGeoWebServer 0.30");
            sendText("Connection: close");
            sendText("Content-Type: application/vnd.google-earth.kml+xml ");
            sendText("Content-Length: " + Stream.Length);
            // The empty line ends the header section.
            sendText("");

            long index = 0;
            while (index < Stream.Length)
            {
                int newBufferSize;
                if (Stream.Length - index > BufferSize)
                {
                    newBufferSize = BufferSize;
                    index = index + BufferSize;
                }
                else
                {
                    newBufferSize = (int)(Stream.Length - index);
                    index = Stream.Length;
                }

                byte[] Buffer = new byte[newBufferSize];

                Stream.Read(Buffer, 0, newBufferSize);

                try
                {
                    this.m_Client.Send(Buffer);
                }
                catch (SocketException se)
                {
                    Trace.WriteLine("GeoWebServerWorker: SocketException while sending response: " + se.Message);
                    break;
                }
                Thread.Sleep(1);
            }
            Stream.Close();
        }

        private bool sendText(string text)
        {
            try
            {
                // Nothing is written to a disconnected socket, yet the call still reports success;
                // only a SocketException returns false.
                if (this.m_Client.Connected)
                {
                    this.m_Client.Send(System.Text.Encoding.UTF8.GetBytes(text + System.Environment.NewLine));
                }
            }
            catch (SocketException sex)
            {
                Trace.WriteLine("GeoWebServerWorker: SocketException while sending text: " + sex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a 404 reply and stops at the first header that fails to send. Content-Length
        /// counts the text plus the newline that sendText appends, for example 14 + 2 = 16 where
        /// the newline is CRLF.
        /// </summary>
        private void sendResponse()
        {
            string content = "File not Found";

            if (!sendText("HTTP/1.1 404 NOT FOUND")) return;
            if (!sendText("Server: SiguardGeoWebServer2.00")) return;
            if (!sendText("Connection: close")) return;
            if (!sendText("Content-Type: text/html")) return;
            if (!sendText("Content-Length: " + (content.Length + Environment.NewLine.Length))) return;

            if (!sendText("")) return;
            sendText(content);
        }
    }
}
