/*
 * Runs a small TCP listener that serves in-memory KML documents over HTTP by file name. The
 * constructor binds a socket to loopback or to all addresses, depending on the binding setting.
 * run starts a listener thread that accepts connections and hands each one to a
 * GeoWebServerWorker, which calls back into GetFile and fileSent. Documents sit in one name-keyed
 * dictionary shared with the workers: temp documents get numbered names and are removed after
 * their first delivery, while base documents stay and are only flagged as delivered, which
 * BaseFileSent reports. stop ends the listener and closes the socket, and clears the base and temp
 * tracking lists but not the documents.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    class LocalGeoWebServer : IxGeoWebServer
    {
        /// <summary>
        /// Highest temp number before numbering restarts; GeoWebServerWorker compares its served
        /// counter with the same value.
        /// </summary>
        internal const int MaxTempFileCount = 999999;
        /// <summary>
        /// Backlog passed to Listen: how many pending connections are queued before Accept takes
        /// them.
        /// </summary>
        private const int Maxconnection = 10;

        #region Private Variables
        private Socket _socket;

        /// <summary>
        /// Documents keyed by bare file name; guarded by locking the dictionary itself.
        /// </summary>
        private Dictionary<string, System.Xml.XmlDocument> _files = new Dictionary<string, System.Xml.XmlDocument>();
        /// <summary>
        /// Base file names mapped to whether each has been served at least once.
        /// </summary>
        private Dictionary<string, bool> _baseFiles = new Dictionary<string,bool>();
        /// <summary>
        /// Names of temp documents not yet served.
        /// </summary>
        private List<string> _tempFiles = new List<string>();

        private int _tempFileCount = 0;
        private string _path;
        private volatile bool _stopped = false;
        private int _port = 8080;
        private Thread _listenerThread = null;

        /// <summary>
        /// The initial capacity of 3 also limits how many workers are tracked, because a worker is
        /// only added while Count is below Capacity, so the list never grows past three.
        /// </summary>
        private List<GeoWebServerWorker> _responseWorker = new List<GeoWebServerWorker>(3);
        #endregion

        #region Constructor
        public LocalGeoWebServer(GeoWebServerData data)
        {
            this._path = data.Href;
            this._port = data.Port;

            byte[] IPBytes = { 127, 0, 0, 1 };   // 127.0.0.1  loop back
            IPEndPoint ep = null;

            // A binding of "local" in any letter case accepts only loopback connections; any other
            // value listens on all interfaces.
            if (data.Binding.ToLower(CultureInfo.InvariantCulture) == "local")
            {
                ep = new IPEndPoint(new System.Net.IPAddress(IPBytes), this._port);
            }
            else
            {
                ep = new IPEndPoint(System.Net.IPAddress.Any, this._port);
            }    

            this._socket = new Socket(ep.Address.AddressFamily, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

            bool isSet = false;
            int retry = 0;
            // Up to 15 bind attempts, 5 ms apart; after the last failure the constructor returns
            // with the socket unbound.
            while (!isSet && retry < 15)
            {
                try
                {
                    this._socket.Bind(ep);
                    isSet = true;
                }
                catch (SocketException se)
                {
                    Trace.WriteLine("SocketException while bind socket: " + se.Message + ", " + se.StackTrace);
                    System.Threading.Thread.Sleep(5);
                    retry ++;
                }
            }

        }
        #endregion

        /// <summary>
        /// Starts a listener only when none is alive; tracked workers are joined first, each
        /// getting 200 ms before being aborted.
        /// </summary>
        public void run()
        {

           if (this._listenerThread == null ||
               this._listenerThread.IsAlive == false)
           {
               foreach (GeoWebServerWorker worker in _responseWorker)
               {
                   worker.Join();
               }

               this._stopped = false;

               this._listenerThread = new Thread(new ThreadStart(this.Work));
               this._listenerThread.Name = "KmlPortListener";
               this._listenerThread.IsBackground = true;

               this._listenerThread.Start();
           }
        }

        /// <summary>
        /// Sets the flag, joins tracked workers, aborts the listener and closes the socket. A
        /// non-socket exception is traced and rethrown before the lists are cleared, and the final
        /// Join waits up to 500 ms for the listener to end.
        /// </summary>
        public void stop()
        {
            _stopped = true;
            try
            {
                foreach (GeoWebServerWorker worker in _responseWorker)
                {
                    worker.Join();
                }

                _listenerThread.Abort();
                if (_socket.Connected)
                {
                    _socket.Disconnect(false);
                    _socket.Shutdown(SocketShutdown.Both);
                }
                _socket.Close();
            }
            catch (SocketException se)
            {
                Trace.WriteLine("SocketExcption on Stop: " + se.Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception on Stop: " + e.Message);
                throw;
            }
            finally
            {
                _listenerThread.Join(500); 
            }

            _baseFiles.Clear();
            _tempFiles.Clear();
        }

        /// <summary>
        /// Listener loop: call Listen once, then block in Accept and start a worker for each
        /// connection. Any SocketException sets the stop flag and ends the loop.
        /// </summary>
        public void Work()
        {
            
            try
            {
                _socket.Listen(LocalGeoWebServer.Maxconnection);
            }
            catch (SocketException sex)
            {
                // A failed Listen marks the server stopped, so the accept loop is skipped.
                _stopped = true;

                string msg = sex.StackTrace;
            }

            while (_stopped == false)
            {
                try
                {
                    if (_stopped == false)
                    {
                        Socket client = _socket.Accept();
                        // A connection accepted after stop was requested gets no worker.
                        if (_stopped == false)
                        {
                            //Find a Fee Worker to start a new Task
                            lock (_responseWorker)
                            {
                                GeoWebServerWorker retThread = null;
                                foreach (GeoWebServerWorker thread in _responseWorker)
                                {
                                    if (thread.Busy == false)
                                    {
                                        retThread = thread;
                                        break;
                                    }
                                }

                                if (retThread != null)
                                {
                                    retThread = new GeoWebServerWorker(this);
                                    retThread.Start(client);
                                }
                                else
                                {
                                    //No free Worker in List Start a new Thread

                                    retThread = new GeoWebServerWorker(this);
                                    retThread.Start(client);

                                    //Add new worker only until list is nearly full
                                    if (_responseWorker.Count < _responseWorker.Capacity)
                                    {
                                        _responseWorker.Add(retThread);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (SocketException sex)
                {
                    Trace.WriteLine("SocketException in work: " + sex.Message);
                    _stopped = true;
                }
            }
        }

        #region IxGeoWebServer Member

        /// <summary>
        /// Stores a document under the next temp name and returns the base path plus that name.
        /// Example: with the count at 4 the document becomes temp5.kml. The counter resets to 0
        /// only after it passes MaxTempFileCount, so the name after temp1000000 is temp1.
        /// </summary>
        public string addTempFile(System.Xml.XmlDocument xmlDoc)
        {
            this._tempFileCount++;

            string name = "temp" + _tempFileCount + ".kml";

            // If a document with this name is still stored, it is kept and the new one is not
            // stored.
            AddFile(name, xmlDoc, true);

            _tempFiles.Add(name);

            if (this._tempFileCount > MaxTempFileCount)
            {
                this._tempFileCount = 0;
            }

            return this._path + name;
        }

        /// <summary>
        /// Only hrefs containing a slash are taken, and the text after the last slash is the name.
        /// Example: "kml/base.kml" registers base.kml, while "base.kml" alone is ignored. A new
        /// name starts as not yet served.
        /// </summary>
        public void addBaseFile(string href, System.Xml.XmlDocument xmlDoc)
        {
            string FileName = "";
            int pos = href.LastIndexOf('/');
            if (pos > -1)
            { 
                FileName = href.Substring(pos + 1);
            }
            else
            {
                return ;
            }

            AddFile(FileName, xmlDoc, true);

            lock (_files)
            lock (_baseFiles)
            {
                if (!_baseFiles.ContainsKey(FileName))
                {
                    _baseFiles.Add(FileName, false);
                    AddFile(FileName, xmlDoc, false);
                }
            }
        }

        /// <summary>
        /// True when every base file has been served at least once, and also when none is
        /// registered.
        /// </summary>
        public bool BaseFileSent
        {
            get
            {
                lock (_baseFiles)
                {
                    foreach (KeyValuePair<string, bool> entry in _baseFiles)
                    {
                        if (entry.Value == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Strips any path so that the bare names the worker asks for match; an existing entry is
        /// never replaced, so adding a name again keeps the first document.
        /// </summary>
        public void AddFile(string Filename, System.Xml.XmlDocument xmlDoc, bool DeleteAfterPush)
        {
            lock (_files)
            {
                // Take only File Part
                int LastIndex = Filename.LastIndexOf("/");
                if (LastIndex > -1)
                {
                    Filename = Filename.Remove(0, LastIndex + 1);
                }


                if (!_files.ContainsKey(Filename))
                {
                    this._files[Filename] = xmlDoc;
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown name, which makes the worker answer 404.
        /// </summary>
        public System.Xml.XmlDocument GetFile(string Filename)
        {
            lock (_files)
            {
                if (_files.ContainsKey(Filename))
                {
                    return _files[Filename];
                }
            }
            return null;
        }

        /// <summary>
        /// Called by a worker after it sends a file. A temp name is removed from both the
        /// dictionary and the temp list, so a second request for it gets 404; a base name is only
        /// flagged as served and stays available. Locks _files before _baseFiles, the same order
        /// addBaseFile uses.
        /// </summary>
        public void fileSent(string Filename)
        {
            lock (_files)
            {
                lock (_baseFiles)
                {
                    if (_tempFiles.Contains(Filename) && _files.ContainsKey(Filename))
                    {
                        _tempFiles.Remove(Filename);
                        _files.Remove(Filename);
                    }
                    else
                    {
                        if (_baseFiles.ContainsKey(Filename))
                        {
                            _baseFiles[Filename] = true;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
