// Stand-in for the native SSI client (036 SSIManagedWrapper: a C++/CLI DLL that speaks the PDP server's
// SSI protocol; its native half is not in the repository and its protocol is unknown). It is compiled
// into SiguardUI, beside the SSI managed library (035) whose interfaces it implements. It keeps a TCP
// connection attempt to the configured PDP server running and reports what it finds as the native
// client's status codes (SsiResponseMessageTypes): connected or disconnected, the PDP up or down. It
// holds no data, functions or time slices (its formulas, ManagedFormula, take the configuration's functions);
// requests are answered "disconnected" while no server is up.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    /// <summary>
    /// A background thread tries a TCP connection to the given server and port, waiting up to two
    /// seconds. It then sleeps about two seconds in 100 ms steps, checking the dispose flag between
    /// steps, and reports connected or disconnected. OnResponseMessage drops a status equal to the
    /// last one. Otherwise it reports the status with handle 0 to every registered requester and
    /// passes a matching ePdpState to the client set by GetCommandFacade or SetCallback. Each
    /// Start, Add, Remove or Read takes the next handle from a shared counter, and unless the last
    /// status was connected, it also gets an immediate disconnected report for that handle. Numeric
    /// server commands return -1, except ServerTime, which gives the current UTC ticks.
    /// </summary>
    public class SsiManagedObjectFactory : IxSsiManagedFactory
    {
        private readonly string _server;
        private readonly int _port;
        private readonly List<Requester> _requesters = new List<Requester>();
        private readonly Thread _connection;
        private volatile bool _disposed;
        private long _status = -1;
        private long _nextHandle;
        private IxSsiCommandClient _client;

        public SsiManagedObjectFactory(string ip, int port)
        {
            _server = ip;
            _port = port;
            _connection = new Thread(KeepConnection) { Name = "SsiConnection", IsBackground = true };
            _connection.Start();
        }

        private void KeepConnection()
        {
            while (!_disposed)
            {
                bool up;
                try
                {
                    using (TcpClient socket = new TcpClient())
                        up = socket.ConnectAsync(_server, _port).Wait(2000) && socket.Connected;
                }
                catch (Exception)
                {
                    up = false;
                }
                OnResponseMessage(up ? SsiResponseMessageTypes.mtConnected : SsiResponseMessageTypes.mtDisconnected);
                for (int i = 0; i < 20 && !_disposed; i++)
                    Thread.Sleep(100);
            }
        }

        /// <summary>A status code of the SSI connection, handed on as the native client did.</summary>
        public void OnResponseMessage(long status)
        {
            if (status == Interlocked.Exchange(ref _status, status))
                return;
            lock (_requesters)
                foreach (Requester r in _requesters)
                    r.Report(status, 0);
            IxSsiCommandClient client = _client;
            if (client == null)
                return;
            if (status == SsiResponseMessageTypes.mtConnected)
                client.OnPdpMessage(ePdpState.Up);
            else if (status == SsiResponseMessageTypes.mtDisconnected)
                client.OnPdpMessage(ePdpState.Down);
            else if (status == SsiResponseMessageTypes.mtInvalidLicense)
                client.OnPdpMessage(ePdpState.NoLicense);
            else if (status == SsiResponseMessageTypes.mtRestart)
                client.OnPdpMessage(ePdpState.Restart);
        }

        private long Request(Requester requester)
        {
            long handle = Interlocked.Increment(ref _nextHandle);
            if (Interlocked.Read(ref _status) != SsiResponseMessageTypes.mtConnected)
                requester.Report(SsiResponseMessageTypes.mtDisconnected, handle);
            return handle;
        }

        public IxChannelDataRequester CreateChannelRequester()
        {
            return CreateChannelRequester(null);
        }

        public IxChannelDataRequester CreateChannelRequester(IxChannelDataCallback CallBack)
        {
            Requester r = new Requester(this) { Channel = CallBack };
            lock (_requesters)
                _requesters.Add(r);
            return r;
        }

        public IxEventDataRequester CreateEventRequester()
        {
            return CreateEventRequester(null);
        }

        public IxEventDataRequester CreateEventRequester(IxThickEventDataCallback CallBack)
        {
            Requester r = new Requester(this) { Event = CallBack };
            lock (_requesters)
                _requesters.Add(r);
            return r;
        }

        public IxFormula CreateFormula(long ChannelId, int FunctionId, IEnumerable<ParamData> Parameter)
        {
            return new ManagedFormula(ChannelId, FunctionId, Parameter);
        }

        public List<IxFunctionData> GetFunctionList()
        {
            return new List<IxFunctionData>();
        }

        public IxSsiCommandFacade GetCommandFacade(IxSsiCommandClient client)
        {
            _client = client;
            return new CommandFacade(this);
        }

        public void ManagedDispose()
        {
            _disposed = true;
        }

        /// <summary>Channel and event requests: registered, answered with the connection's state.</summary>
        private sealed class Requester : IxChannelDataRequester, IxEventDataRequester
        {
            private readonly SsiManagedObjectFactory _factory;
            public IxChannelDataCallback Channel;
            public IxThickEventDataCallback Event;

            public Requester(SsiManagedObjectFactory factory)
            {
                _factory = factory;
            }

            public void Report(long status, long handle)
            {
                if (Channel != null)
                    Channel.OnRequestMessage(status, handle);
                if (Event != null)
                    Event.OnRequestMessage(status, handle);
            }

            public long Start(long TimeFrom, long TimeTo, long Resolution) { return _factory.Request(this); }
            public long Start(long TimeFrom, long TimeTo, long Resolution, int PermanentId) { return _factory.Request(this); }
            public long Add(List<long> ChannelId, List<int> ChannelOptions, long TimeFrom, long TimeTo, int PermanentId) { return _factory.Request(this); }
            public long Add(long ChannelId, int ChannelOptions, long TimeFrom, long TimeTo, int PermanentId) { return _factory.Request(this); }
            public long Add(long ChannelId, int ChannelOptions) { return _factory.Request(this); }
            public long Remove(long ChannelId) { return _factory.Request(this); }
            public long Read(long Time, int PermanentNumber) { return _factory.Request(this); }
            public long Start(long TimeFrom, long TimeTo, int PermanentNumber) { return _factory.Request(this); }
            public void Stop() { }
            public void Clear() { }
            public bool Busy() { return false; }
            public void setCallback(IxChannelDataCallback callback) { Channel = callback; }
            public void setCallback(IxThickEventDataCallback callBack) { Event = callBack; }

            public void Dispose()
            {
                lock (_factory._requesters)
                    _factory._requesters.Remove(this);
            }

            public void ManagedDispose()
            {
                Dispose();
            }
        }

        /// <summary>Server commands: none reaches a server here, each is refused (-1).</summary>
        private sealed class CommandFacade : IxSsiCommandFacade
        {
            private readonly SsiManagedObjectFactory _factory;

            public CommandFacade(SsiManagedObjectFactory factory)
            {
                _factory = factory;
            }

            public void SetCallback(IxSsiCommandClient client) { _factory._client = client; }
            public long CreateClassBChannel(ChannelInfo channelInfo, int ForumlaId, IEnumerable<ParamData> Params) { return -1; }
            public long SetLimit(long ChannelId, IEnumerable<ILimitData> limitdata) { return -1; }
            public long SaveToCsv(string FileName, long TimeFrom, long TimeTo, int PermanentNumber) { return -1; }
            public long ExportTimeSlice(string TimeSliceName, long TimeFrom, long TimeTo, int PermanentNumber) { return -1; }
            public long DeleteTimeSlice(string TimeSliceId) { return -1; }
            public long StartConnection(eEventElement elementtype, long Id) { return -1; }
            public long StopConnection(eEventElement elementtype, long Id) { return -1; }
            public long GetUniqueId() { return -1; }
            public void FreeUniqueId(Int64 Id) { }
            public long ServerTime() { return DateTime.UtcNow.Ticks; }
            public void ManagedDispose() { _factory.ManagedDispose(); }
            public IEnumerable<IxTimeSliceInfo> GetTimeSliceInfo() { return new List<IxTimeSliceInfo>(); }
        }
    }
}
