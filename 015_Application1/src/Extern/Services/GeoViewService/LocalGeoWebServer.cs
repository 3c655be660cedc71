/*
 * Serves XML documents kept in memory through a minimal HTTP listener. Callers register documents
 * under a file name through addFile, addBaseFile or addTempFile. run() starts a background thread
 * that accepts connections and gives each one to a new GeoWebServerWorker, which calls getFile and
 * fileSent back. fileSent drops a temporary file after its first delivery and marks a base file as
 * delivered, which BaseFileSent reports. stop() ends the listener, closes the socket and forgets
 * the temporary and base file names. Only the constructor creates and binds the socket.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Collections.Generic;
    
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Xml;
    using Siemens.Energy.Siguard.Engineer.Common.Library;


    internal class LocalGeoWebServer : IxGeoWebServer
    {
        #region Fields
        /// <summary>
        /// Maps a file name without path to its document. It is also the lock that guards the file
        /// bookkeeping.
        /// </summary>
        private Dictionary<string, XmlDocument> m_Files = new Dictionary<string, XmlDocument>();
        /// <summary>
        /// Maps each base file name to whether it has been sent at least once.
        /// </summary>
        private Dictionary<string, bool> BaseFiles = new Dictionary<string, bool>();
        /// <summary>
        /// Names served once: fileSent removes each of them and its document after delivery.
        /// </summary>
        private List<string> m_TempFiles = new List<string>();


        private Thread _listenerThread;

        private int m_Port = 8080;
        private int m_maxconnection = 10;

        private Socket m_Socket;

        /// <summary>
        /// The capacity of 3 is the limit on stored workers, because lookForWorker adds one only
        /// while Count is below Capacity.
        /// </summary>
        private List<GeoWebServerWorker> _responseWorker = new List<GeoWebServerWorker>(3);
        private int m_count; // read count for running temp files

        private string m_path; // default path for random temp files

        private volatile bool m_bStopped;

        #endregion Fields

        #region Constructors and Destructors

        public LocalGeoWebServer(GeoWebServerData data)
        {
            this.m_path = data.Href;
            this.m_Port = data.Port;

            byte[] ipAd = new byte[]{127,0,0,1};
            IPEndPoint endPoint = null;
            
            if (data.Binding.ToLower() == ("local"))
            {
                endPoint = new IPEndPoint(new IPAddress(ipAd), this.m_Port);
            }
            else
            {
                endPoint = new IPEndPoint(
                    IPAddress.Any, this.m_Port);
            }
            this.m_Socket = new Socket(endPoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            bool error = true;
            int count = 0;
            while (error && count < 15)
            {
                try
                {
                    this.m_Socket.Bind(endPoint);
                    error = false;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Error While Bind Socket: " + ex.Message + ", " + ex.StackTrace);
                    Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "LocalGeoWebServer");
                    Thread.Sleep(5);
                    count++;
                }
            }
        }

        #endregion Constructors and Destructors

        #region Methods

        /// <summary>
        /// Listens with a backlog of 10, then accepts in a loop. Any exception, from Listen or
        /// Accept, sets the stopped flag and ends the thread. Accept blocks, so the flag alone is
        /// seen only after the next connection arrives.
        /// </summary>
        public void work()
        {
            try
            {
                this.m_Socket.Listen(this.m_maxconnection);
            }
            catch (Exception)
            {
                this.m_bStopped = true;
                // Maybe the caller has closed the Socket
                return;
            }

            while (!this.m_bStopped)
            {
                try
                {
                    if (!this.m_bStopped)
                    {
                        Socket client = this.m_Socket.Accept();

                        // A connection accepted after stop was requested is not handed to a
                        // worker.
                        if (!this.m_bStopped)
                        {
                            // create a request worker to work  on the client socket
                            
                            this.lookForWorker(client);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.m_bStopped = true;
                    // Maybe the caller has closed the Socket
                }
            }
        }
        #endregion Methods

        #region Public Methods and Operators

        /// <summary>
        /// Forgets every document and temporary name, and restarts temporary numbering at temp1.
        /// The BaseFiles flags are kept.
        /// </summary>
        public void Clear()
        {
            m_TempFiles.Clear();
            m_Files.Clear();
            m_count = 0;

        }

        /// <summary>
        /// Numbers the files temp1.kml, temp2.kml and so on. After the counter passes 999999 it is
        /// reset, and numbering starts again at temp1. If that name is still registered, addFile
        /// keeps the older document. With m_path "base/" the first call returns "base/temp1.kml".
        /// </summary>
        public string addTempFile(XmlDocument xmlDoc)
        {
            m_count++;
            string Filename = "temp" + m_count + ".kml";
            addFile(Filename,xmlDoc,true);
            m_TempFiles.Add(Filename);
            if (m_count > 999999)
            {
                m_count = 0;
            }
            return m_path + Filename;
        }

        /// <summary>
        /// Registers the text after the last "/" of href. An href without "/" is ignored. The name
        /// gets a false "sent" flag only the first time it is seen. The locks are taken as m_Files
        /// then BaseFiles, the same order fileSent uses.
        /// </summary>
        public void addBaseFile(string href, XmlDocument xmlDoc)
        {
            string Filename = "";
            int pos = href.LastIndexOf('/');
            if (pos > -1)
            {
                Filename = href.Substring(pos + 1);
            }
            else
            {
                return; // no need to create a basefile
            }
            
            
            addFile(Filename, xmlDoc, true);
            lock (this.m_Files)
            lock (this.BaseFiles)
            {
                if (!this.BaseFiles.ContainsKey(Filename))
                {
                    BaseFiles.Add(Filename, false);
                    // The name was already added above, so this call leaves the stored document as
                    // it is.
                    this.addFile(Filename, xmlDoc, false);
                }
            }
        }

        /// <summary>
        /// True when every registered base file has been sent at least once, and also when none is
        /// registered.
        /// </summary>
        public bool BaseFileSent
        {
            get
            {
                lock (this.BaseFiles)
                {
                    foreach (KeyValuePair<string, bool> pair in BaseFiles )
                    {
                        if (!pair.Value)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// Strips any path up to the last "/". A name that is already present keeps its first
        /// document, so a later document under the same name is not stored.
        /// </summary>
        public void addFile(string Filename, XmlDocument xmlDoc,bool DeleteAfterPush )
        {
            lock (this.m_Files)
            {
                int index = Filename.LastIndexOf("/");
                if (index > -1)
                {
                    Filename = Filename.Remove(0, index + 1);
                }
                if (!m_Files.ContainsKey(Filename))
                {
                    m_Files[Filename] = xmlDoc;
                }
            }
        }



        /// <summary>
        /// Returns null for an unknown name, and the worker answers that with a 404.
        /// </summary>
        public XmlDocument getFile(string Filename)
        {
            lock (this.m_Files)
            {
                if (m_Files.ContainsKey(Filename))
                {
                    return m_Files[Filename];
                }
            }

            return null;
        }

        /// <summary>
        /// A temporary file is removed after its first successful send, so a second request for it
        /// gets a 404. A base file only has its flag set to true.
        /// </summary>
        public void fileSent(string Filename)
        {
            {
            lock (this.m_Files)
            {
                lock (this.BaseFiles)
                {
                    if (m_TempFiles.Contains(Filename) && m_Files.ContainsKey(Filename))
                    {
                        m_TempFiles.Remove(Filename);
                        m_Files.Remove(Filename);
                    }
                    else if (BaseFiles.ContainsKey(Filename))
                    {
                        // basefile is send for the first time -> push has now all landenttities
                        BaseFiles[Filename] = true;
                    }

                }
               }
            }
        }


        #endregion Public Methods and Operators

        /// <summary>
        /// Does nothing while a listener thread is alive. Otherwise it joins each stored worker,
        /// waiting up to 500 ms before aborting it. Then it clears the stop flag and starts a
        /// background thread named KmlPortListener.
        /// </summary>
        public void run()
        {
            if (_listenerThread == null || !_listenerThread.IsAlive)
            {
                foreach(GeoWebServerWorker worker in _responseWorker)
                {
                    worker.Join();
                }
                m_bStopped = false;
                _listenerThread = new Thread(this.work);
                _listenerThread.Name = "KmlPortListener";
                _listenerThread.IsBackground = true;
                _listenerThread.Start();
            }
        }

        /// <summary>
        /// Accept blocks, so the 2.5-second join usually ends in Abort unless a connection arrives
        /// in time. After the socket is closed, a later run makes work return at Listen. Only a
        /// SocketException is caught here, and m_Files keeps its documents.
        /// </summary>
        public void stop()
        {
            m_bStopped = true;
            if (!_listenerThread.Join(2500))
            {
                _listenerThread.Abort();
            }

            try
            {
                lock (this.m_Socket)
                {
                    if (this.m_Socket.Connected)
                    {

                        this.m_Socket.Disconnect(false);
                        this.m_Socket.Shutdown(SocketShutdown.Both);
                    }
                    this.m_Socket.Close();
                }
            }
            catch (SocketException socketException)
            {
                System.Diagnostics.Trace.WriteLine("SocketExcption on Stop: " + socketException.Message);
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(socketException.Message.ToString() + socketException.StackTrace.ToString(), "stop()");
            }
            BaseFiles.Clear();
            this.m_TempFiles.Clear();
        }
        /// <summary>
        /// Every branch creates a new worker, because a worker's thread can be started only once.
        /// When an idle stored worker exists, the new worker is not stored. Otherwise it is stored
        /// while fewer than 3 are kept, so the list holds at most the first 3 such workers.
        /// </summary>
        private void lookForWorker(Socket client)
        {
            GeoWebServerWorker responseWorker;
            lock (this._responseWorker)
            {
                responseWorker = null;
                foreach (GeoWebServerWorker geoWorker in this._responseWorker)
                {
                    if (!geoWorker.Busy)
                    {
                        responseWorker = geoWorker;
                        break;
                    }
                }
                if (responseWorker != null)
                {
                    responseWorker = new GeoWebServerWorker(this);
                    responseWorker.Start(client);
                }
                else
                {
                    responseWorker = new GeoWebServerWorker(this);
                    responseWorker.Start(client);
                    if (this._responseWorker.Count < this._responseWorker.Capacity)
                    {
                        // store the new worker in the respose worker list
                        this._responseWorker.Add(responseWorker);
                    }
                }
            }

        }

    }

}
