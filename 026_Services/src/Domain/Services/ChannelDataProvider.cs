/*
 * Keeps a reference-counted set of subscribed channel ids, requests their data through a requester
 * made by the factory, and hands the results to registered callbacks. Incoming containers land in
 * _Buffer through OnReceive. When readyForDispatch allows, they are processed and merged into
 * _Cache, and into _ClassCCache when formula channels are subscribed. The service is then asked to
 * call back into Dispatch, which delivers the cache to non-raw clients or the last container to
 * raw clients. Locator, resolution, online and permanent-archive changes either clear the cache
 * and queue a new main request in _RequestQueue, or request only the missing time span.
 * OnRequestMessage drives the queue forward through triggerNextRequest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Registers itself as the requester's callback in createChannelRequester, so OnReceive and
    /// OnRequestMessage are entered by the requester, while the public subscription and locator
    /// methods are entered by the service. Shared state is guarded by locks taken on the
    /// collections themselves (_Clients, _Buffer, _Cache, _ClassCCache, _ReferenceCounting) and by
    /// volatile flags.
    /// </summary>
    public class ChannelDataProvider : IxChannelDataProvider, IxChannelDataCallback, IxTraceProvider
    {
        #region Fields

        /// <summary>
        /// One entry per registered callback. Raw selects which dispatch path delivers to it.
        /// ChannelIds records the ids this client added, which UnsubscribeCallBack uses to release
        /// exactly those references.
        /// </summary>
        private class ChannelDataProviderClient
        {
            public IxChannelDataCallback Callback;
            public bool Raw;
            public List<long> ChannelIds = new List<long>();
        }

        // provider parameter
        private const long _maxTimeWait = 500L;
        /// <summary>
        /// readyForDispatch treats a buffer holding at least this many time stamps as full enough
        /// to merge into the cache. _maxTimeWait (500 ms) is the delay added to _nextUpdate
        /// whenever a dispatch deadline is renewed.
        /// </summary>
        private const long _maxBufferCount = 100L;
        /// <summary>
        /// In OnReceive, if back-filled data arrives and the next dispatch deadline is less than
        /// this many milliseconds away, the deadline is pushed _maxTimeWait further out and the
        /// data stays buffered.
        /// </summary>
        private const long _timeGapToNextDispatch = 100L;

        private DPService _service;

        /// <summary>
        /// Latest container from OnReceive, kept only so that Dispatch(true) can hand it to raw
        /// clients.
        /// </summary>
        private IxChannelDataContainer _lastUpdate;

        // provider name
        private string _Name;

        // ssi api.
        private IxSsiManagedFactory _SsiFactory;
        private List<ChannelDataProviderClient> _Clients = new List<ChannelDataProviderClient>();
        private IxChannelDataRequester _ChannelDataRequester;

        // provider operation objects
        private ChannelDataProcessor _ChannelProcessor;
        /// <summary>
        /// Collects incoming containers until they are merged into _Cache; after every merge and in
        /// clearProvider this field is replaced by a new empty container.
        /// </summary>
        private ChannelDataContainer _Buffer = new ChannelDataContainer();
        /// <summary>
        /// _Cache holds the processed data sent to non-raw clients; _ClassCCache collects the
        /// buffered input that ProcessFormulas and ProcessFormula read for formula channels.
        /// </summary>
        private ChannelDataContainer _Cache = new ChannelDataContainer(50000, true);
        private ChannelDataContainer _ClassCCache = new ChannelDataContainer(50000, true);
        private List<ChannelInfo> _ChannelInfo = new List<ChannelInfo>();

        /// <summary>
        /// Maps a formula channel id to the non-zero parameter channel ids of its formula; a key's
        /// presence is what isCClassChannel tests.
        /// </summary>
        private Dictionary<long, List<long>> _CClassFormulas = new Dictionary<long, List<long>>();

        /// <summary>
        /// Current Used Provider Time Range ...
        /// </summary>
        private eDataProviderTimeRange _eProvidedTimeRange;

        /// <summary>
        /// Counts subscriptions per channel id across all clients and the reference phasor. An
        /// entry is removed when it reaches zero, so Keys is exactly the set of channels still
        /// needed and is passed as the channel list of each main request.
        /// </summary>
        private SortedDictionary<long, int> _ReferenceCounting = new SortedDictionary<long, int>();

        // request parameter
        private ChannelDataRequestQueue _RequestQueue = new ChannelDataRequestQueue();

        /// <summary>
        /// Margin given to Trim and TrimLeft; trace_StopRequest divides ticks by the same number to
        /// report seconds.
        /// </summary>
        private long _luft = 10000000L; // 10_000_000 ticks.
        /// <summary>
        /// Stays false until the first ChangeLocator. Before that, added channels are only
        /// registered through addWithoutRequest, because no time range exists to request.
        /// </summary>
        private bool _bLocatorInit;

        /// <summary>
        /// _CurrentLocator is the range last applied on a mouse-up; _CurrentRealLocator is the
        /// latest range received, including during a drag. The difference between the two decides
        /// which time span ChangeLocator and manageLocatorChange still have to request.
        /// </summary>
        private LocatorInformation _CurrentLocator = new LocatorInformation(0, 0, 0, 0, 0);
        private LocatorInformation _CurrentRealLocator = new LocatorInformation(0, 0, 0, 0, 0);

        /// <summary>
        /// estimateNewResolution accepts a new value only outside these factors of the current one.
        /// With current 100 and 0.75 / 1.25, a value of 120 is ignored while 75 or 125 is taken.
        /// The constructor overwrites both defaults.
        /// </summary>
        private double _lowerResolutionThreashold = 0.75;
        private double _upperResolutionThreashold = 1.25;

        /// <summary>
        /// Time range loaded by LoadTimeSlice; checkPermanentChange leaves archive mode once the
        /// viewed range no longer intersects it.
        /// </summary>
        private TimeRange _loadedPermanentArchive = new TimeRange(0, 0);

        /// <summary>
        /// Span ticks divided by 10000 (ticks per millisecond) and by the pixel width, i.e.
        /// milliseconds per pixel; passed with every request.
        /// </summary>
        private int _currentResolution;
        /// <summary>
        /// Decides trimming mode in trimCache and makes getRightSubscrptionTime return its online
        /// value.
        /// </summary>
        private volatile bool _IsOnline;
        /// <summary>
        /// Set by ChangeOnline and by ChangeResolution (its sibling flag) and consumed by the next
        /// mouse-up ChangeLocator, which is where the actual re-request happens.
        /// </summary>
        private volatile bool _bIsOnlineSwitch;
        private volatile bool _bIsResolutionChange;
        /// <summary>
        /// True only while dispatchContainer is delivering; readyForDispatch then refuses to merge
        /// new data into the cache.
        /// </summary>
        private volatile bool _bStartDispatching;
        /// <summary>
        /// Keeps at most one pending Dispatch request posted to the service; cleared in Dispatch's
        /// finally block.
        /// </summary>
        private volatile bool _bDispatchingEventSent;
        private volatile bool _bRequesterStarted;
        private volatile bool _bRequestFinished;
        /// <summary>
        /// Starts true and is cleared only by message type 1 in OnRequestMessage; while true, most
        /// paths queue requests without triggering them.
        /// </summary>
        private volatile bool _bRequesterDisconnected = true;
        /// <summary>
        /// Tells OnReceive and flushBuffer whether to feed _ClassCCache and run ProcessFormulas.
        /// </summary>
        private volatile bool _bClassCSubscripted;

        /// <summary>
        /// Zero means live data; a non-zero value selects a permanent archive and is passed into
        /// every request.
        /// </summary>
        private volatile int _permanentNumber;
        /// <summary>
        /// Starts at 0; SetPixelWidth keeps it within 20 to 5000. Resolution calculations divide by
        /// it.
        /// </summary>
        private volatile int _pixel;

        /// <summary>
        /// Tick deadline for the next dispatch of data that is not new; 0 until readyForDispatch or
        /// OnReceive first sets it.
        /// </summary>
        private long _nextUpdate;
        /// <summary>
        /// Consumed by the first offline getRightSubscrptionTime call, or cleared by ChangeOnline,
        /// so the special right edge is used at most once.
        /// </summary>
        private volatile bool _bFirstSwitch = true;

        #endregion


        #region Trace Function & Watchers
        /// <summary>
        /// Incremented when a dispatch is posted and decremented in Dispatch(false), giving the
        /// number of open events; only changed while a trace callback is set.
        /// </summary>
        long trace__CountEvents;

        /// <summary>
        /// Each stopwatch times one processing stage, is reported with trace_AddInfo and reset
        /// right after; none runs without a trace callback.
        /// </summary>
        Stopwatch trace_newContainerWatch = new Stopwatch();
        Stopwatch trace_CacheWatch = new Stopwatch();
        Stopwatch trace_BufferWatch = new Stopwatch();
        Stopwatch trace_ProcessWatch = new Stopwatch();
        Stopwatch trace_ForumlaWatch = new Stopwatch();
        Stopwatch trace_DispatchWatch = new Stopwatch();
        Stopwatch trace_ThreadWatch = new Stopwatch();
        DateTime _StartRequest;

        /// <summary>
        /// Latest value per trace key; _traceMessages is emptied completely whenever it grows past
        /// 100 entries.
        /// </summary>
        Dictionary<string, string> _traceDic = new Dictionary<string, string>();
        List<string> _traceMessages = new List<string>();
        IxTraceCallback _cb = null;
        #endregion region
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="Factory"></param>
        /// <param name="ChannelList"></param>
        public ChannelDataProvider(DPService service, string Name, IxSsiManagedFactory Factory, IEnumerable<ChannelInfo> ChannelList, eDataProviderTimeRange eTimeRange, double lowertreashold, double uppertreashhold)
        {
            _Name = Name;
            _SsiFactory = Factory;
            _eProvidedTimeRange = eTimeRange;
            _service = service;
            _lowerResolutionThreashold = lowertreashold;
            _upperResolutionThreashold = uppertreashhold;

            // The processor is built before the requester, and the requester is created last with
            // this instance as its callback. If creation throws, _ChannelDataRequester stays null
            // and the provider is left disconnected.
            _ChannelProcessor = new ChannelDataProcessor(_SsiFactory);
            // Remains disconnected until the requester reports message type 1, at which point
            // OnRequestMessage reloads everything through UpdateProvider.
            _bRequesterDisconnected = true;

            _ChannelDataRequester = createChannelRequester();
        }


        /// <summary>
        /// 
        /// </summary>
        public ChannelDataProcessor Processor
        {
            get { return _ChannelProcessor; }
        }


        /// <summary>
        /// unsubscribe all event 
        /// </summary>
        public void Dispose()
        {
            // Clients are cleared first so that any later dispatch finds nobody to deliver to. The
            // cache is emptied only when channels are still counted, and then the requester is
            // disposed and dropped.
            lock (_Clients)
            {
                _Clients.Clear();
            }
            if (containsChannels())
            {
                clearProvider();
            }
            if (_ChannelDataRequester != null)
            {
                _ChannelDataRequester.Dispose();
                _ChannelDataRequester = null;
            }
        }

        /// <summary>
        /// Only changes which locator edges later requests use; nothing is re-requested here.
        /// </summary>
        public void SetProvidedTimeRange(Interfaces.eDataProviderTimeRange eTimeRange)
        {
            _eProvidedTimeRange = eTimeRange;
        }

        /// <summary>
        /// callback that will be called when a subscribed timespan is updated
        /// </summary>
        /// <param name="Callback"></param>
        public void SubscribeRawCallBack(IxChannelDataCallback Callback)
        {
            // A callback that is already registered is left as it is, whatever its Raw flag, so
            // registering the same callback as raw after a normal subscription keeps it non-raw.
            lock (_Clients)
            {

                if (_Clients.Count > 0)
                {
                    foreach (ChannelDataProviderClient dpcl in _Clients)
                    {
                        if (Callback == dpcl.Callback)
                        {
                            return;
                        }
                    }
                }

                // A new raw client starts with no channel ids; raw clients receive every container
                // unprocessed through dispatchRaw.
                ChannelDataProviderClient cl = new ChannelDataProviderClient();
                cl.Callback = Callback;
                cl.Raw = true;

                _Clients.Add(cl);
            }
        }

        /// <summary>
        /// callback that will be called when a subscribed timespan is updated
        /// </summary>
        /// <param name="Callback"></param>
        public void SubscribeCallBack(IxChannelDataCallback Callback)
        {
            lock (_Clients)
            {

                if (_Clients.Count > 0)
                {
                    foreach (ChannelDataProviderClient dpcl in _Clients)
                    {
                        if (Callback == dpcl.Callback)
                        {
                            return;
                        }
                    }
                }

                // Non-raw clients are served the processed cache by dispatchContainer.
                ChannelDataProviderClient cl = new ChannelDataProviderClient();
                cl.Callback = Callback;
                cl.Raw = false;

                _Clients.Add(cl);
            }
        }

        public void SubscribeCallBack(IxChannelDataCallback Callback, IEnumerable<long> ChannelIds)
        {
            // A null or empty id list registers nothing; otherwise AddChannelIds finds the client
            // by the callback that was just subscribed.
            if (ChannelIds != null && ChannelIds.Count() > 0)
            {
                SubscribeCallBack(Callback);
                AddChannelIds(Callback, ChannelIds);
            }
        }

        /// <summary>
        /// Unsubscribe a callback
        /// </summary>
        /// <param name="Callback"></param>
        public void UnsubscribeCallBack(IxChannelDataCallback Callback)
        {
            // Every id this client held loses one reference, and ids whose count falls to zero are
            // removed from the requester; requester errors are traced rather than thrown.
            lock (_Clients)
            {

                foreach (ChannelDataProviderClient dpcl in _Clients)
                {
                    if (Callback == dpcl.Callback)
                    {
                        removeReferenceCount(dpcl.ChannelIds);

                        foreach (long l in dpcl.ChannelIds)
                        {
                            if (refCount(l) == 0)
                            {
                                try
                                {
                                    //remove item if there is no necessity to refresh ...                                    
                                    _ChannelDataRequester.Remove(l);
                                }
                                catch (Exception e)
                                {
                                    SiguardExceptionTraceHelper.TraceEx("ChannelDataRequester.Stop", e);
                                }
                            }
                        }
                        // The loop ends immediately after removing the entry, so the modified list
                        // is not enumerated further.
                        _Clients.Remove(dpcl);
                        break;
                    }
                }
            }
            // Checked after the lock is released; once no client is left, the running request is
            // stopped.
            if (_Clients.Count == 0)
            {
                stopRequest();
            }
        }

        /// <summary>
        /// Add a new ChannelId
        /// </summary>
        /// <param name="Callback"></param>
        /// <param name="ChannelId"></param>
        public void AddChannelId(IxChannelDataCallback Callback, long ChannelId)
        {
            // Finds the client for Callback and adds one reference for ChannelId. The first
            // reference starts the data flow; any later one serves the id from the cache.
            lock (_Clients)
            {
                foreach (ChannelDataProviderClient dpcl in _Clients)
                {
                    if (Callback == dpcl.Callback)
                    {
                        // A repeated id for the same client is not stored twice, but the reference
                        // count below still grows and the cached data is sent again right away.
                        if (!dpcl.ChannelIds.Contains(ChannelId))
                        {
                            dpcl.ChannelIds.Add(ChannelId);
                        }
                        else
                        {
                            trace_AddMessage("Dispatch Channel From Cache: " + ChannelId);
                            this.dispatchChannel(ChannelId);
                        }

                        addReferenceCount(ChannelId);

                        // Only the first reference clears stale values of this id from both caches
                        // before new data is fetched.
                        if (refCount(ChannelId) == 1)
                        {
                            lock (_Cache)
                            {
                                _Cache.clear(ChannelId);
                            }
                            lock (_ClassCCache)
                            {
                                _ClassCCache.clear(ChannelId);
                            }

                            // Each parameter of a formula channel is added recursively for the
                            // same client; the lock on _Clients is re-entrant. If every parameter
                            // already had data the formula is computed at once, otherwise it is
                            // filled when ProcessFormulas runs on incoming containers.
                            if (isCClassChannel(ChannelId))
                            {
                                _bClassCSubscripted = true;
                                bool bReady = true;

                                foreach (long l in _CClassFormulas[ChannelId])
                                {
                                    trace_AddMessage("Add CClass Formula: " + ChannelId);
                                    if (refCount(l) == 0)
                                    {
                                        bReady = false;
                                    }
                                    this.AddChannelId(dpcl.Callback, l);
                                }
                                if (bReady)
                                {
                                    processFormula(ChannelId);
                                }
                            }
                            else
                            {
                                trace_AddMessage("Add Channel: " + ChannelId);
                                // While the requester runs, an additional request for this one
                                // channel is added, spanning the real locator online or the
                                // applied locator offline. When it is idle, the channel is
                                // registered and a main request for all counted channels is
                                // queued; before the first locator the channel is only registered.
                                if (_bLocatorInit)
                                {
                                    if (_bRequesterStarted)
                                    {
                                        if (_IsOnline)
                                        {
                                            ChannelDataRequest reqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, ChannelId, _permanentNumber);
                                            startAdditionalRequest(reqdata);
                                        }
                                        else
                                        {
                                            ChannelDataRequest reqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, ChannelId, _permanentNumber);
                                            startAdditionalRequest(reqdata);
                                        }
                                    }
                                    else
                                    {
                                        addWithoutRequest(ChannelId, _RequestQueue.Compression);
                                        _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                                        if (!_bRequesterDisconnected)
                                        {
                                            triggerNextRequest();
                                        }
                                    }
                                }
                                else
                                {
                                    addWithoutRequest(ChannelId, _RequestQueue.Compression);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Add a set of new ChannelIds
        /// </summary>
        /// <param name="Callback"></param>
        /// <param name="ChannelIds"></param>
        public void AddChannelIds(IxChannelDataCallback CallBack, IEnumerable<long> ChannelIds)
        {

            lock (_Clients)
            {
                foreach (ChannelDataProviderClient dpcl in _Clients)
                {
                    if (CallBack == dpcl.Callback)
                    {

                        // newchlist collects the ids that got their first reference here;
                        // createdChlist keeps the plain, non-formula ones among them so that a
                        // single request covers all of them.
                        List<long> newchlist = new List<long>();
                        List<long> createdChlist = new List<long>();

                        foreach (long l in ChannelIds)
                        {
                            // The count is raised before the check, so a value of 1 below means
                            // this call created the first reference.
                            addReferenceCount(l);
                            if (!dpcl.ChannelIds.Contains(l))
                            {
                                dpcl.ChannelIds.Add(l);
                            }
                            if (refCount(l) == 1)
                            {
                                lock (_Cache)
                                {
                                    _Cache.clear(l);
                                }
                                lock (_ClassCCache)
                                {
                                    _ClassCCache.clear(l);
                                }
                                newchlist.Add(l);
                            }
                            else
                            {
                                trace_AddMessage("Dispatch Channel From Cache: " + l);
                                dispatchChannel(l);
                            }
                        }
                        if (newchlist.Count > 0)
                        {
                            foreach (long l in newchlist)
                            {
                                trace_AddMessage("Add Channel: " + l);
                                // Formula channels expand into their parameters, just as in
                                // AddChannelId, and never enter createdChlist themselves.
                                if (isCClassChannel(l))
                                {
                                    trace_AddMessage("Add CClass Formula: " + l);
                                    _bClassCSubscripted = true;
                                    bool bReady = true;

                                    foreach (long l2 in _CClassFormulas[l])
                                    {
                                        trace_AddMessage("Add CClass Formula: " + l);
                                        if (refCount(l2) == 0)
                                        {
                                            bReady = false;
                                        }
                                        AddChannelId(dpcl.Callback, l2);
                                    }
                                    if (bReady)
                                    {
                                        processFormula(l);
                                    }
                                }
                                else
                                {
                                    createdChlist.Add(l);
                                }
                            }
                        }
                        if (createdChlist.Count > 0)
                        {
                            // When the requester runs, both branches build the additional request
                            // from _CurrentRealLocator. When it is idle, the main request is
                            // queued before the channels are registered with the requester.
                            if (_bLocatorInit)
                            {
                                if (_bRequesterStarted)
                                {
                                    if (_IsOnline)
                                    {
                                        ChannelDataRequest reqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, createdChlist, _permanentNumber);
                                        trace_AddMessage("-> start additional channel request");
                                        startAdditionalRequest(reqdata);
                                    }
                                    else
                                    {
                                        ChannelDataRequest reqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, createdChlist, _permanentNumber);
                                        trace_AddMessage("-> start additional channel request");
                                        startAdditionalRequest(reqdata);
                                    }
                                }
                                else
                                {
                                    trace_AddMessage("-> add main request");
                                    _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, createdChlist, _permanentNumber);
                                    foreach (long l in createdChlist)
                                    {
                                        addWithoutRequest(l, _RequestQueue.Compression);
                                    }
                                    trace_AddMessage("-> trigger next request");
                                    if (!_bRequesterDisconnected)
                                    {
                                        triggerNextRequest();
                                    }
                                }
                            }
                            else
                            {
                                foreach (long l in createdChlist)
                                {
                                    trace_AddMessage("-> add without request");
                                    addWithoutRequest(l, _RequestQueue.Compression);
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// remove a channelid
        /// </summary>
        /// <param name="ChannelId"></param>
        public void RemoveChannelId(IxChannelDataCallback CallBack, long ChannelId)
        {
            // Drops this client's hold on ChannelId and one reference; cleanup happens only when
            // the count reaches zero.
            lock (_Clients)
            {
                foreach (ChannelDataProviderClient dpcl in _Clients)
                {
                    if (CallBack == dpcl.Callback)
                    {
                        if (dpcl.ChannelIds.Contains(ChannelId))
                        {
                            dpcl.ChannelIds.Remove(ChannelId);
                        }
                        removeReferenceCount(ChannelId);
                        if (refCount(ChannelId) == 0)
                        {
                            try
                            {
                                trace_AddMessage("Remove Channel: " + ChannelId);
                                if (dpcl.ChannelIds.Contains(ChannelId))
                                {
                                    dpcl.ChannelIds.Remove(ChannelId);
                                }

                                // At zero, a formula channel first recomputes _bClassCSubscripted,
                                // with its own entry already gone from the counts, then releases
                                // each parameter recursively and removes the formula here and in
                                // the service. A plain channel is removed from the requester, and
                                // the request stops once no channel is counted.
                                if (isCClassChannel(ChannelId))
                                {
                                    CheckForCClassSubscription();
                                    trace_AddMessage("Remove CClass Formula: " + ChannelId);
                                    foreach (long l in _CClassFormulas[ChannelId])
                                    {
                                        this.RemoveChannelId(dpcl.Callback, l);
                                    }
                                    this.RemoveFormula(ChannelId);
                                    _service.RemoveFormula(ChannelId);
                                }
                                else
                                {
                                    _ChannelDataRequester.Remove(ChannelId);
                                    if (!containsChannels())
                                    {
                                        stopRequest();
                                        _RequestQueue.Clear();
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                SiguardExceptionTraceHelper.TraceEx("RemoveChannelId", e);
                            }
                        }
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// remove a channelid
        /// </summary>
        /// <param name="ChannelId"></param>
        public void RemoveChannelIds(IxChannelDataCallback CallBack, IEnumerable<long> ChannelIds)
        {
            // Same release rules as RemoveChannelId, applied per id; requester errors for one id
            // are traced and do not stop the loop.
            lock (_Clients)
            {
                foreach (ChannelDataProviderClient dpcl in _Clients)
                {
                    if (CallBack == dpcl.Callback)
                    {
                        foreach (long l in ChannelIds)
                        {
                            if (dpcl.ChannelIds.Contains(l))
                            {
                                dpcl.ChannelIds.Remove(l);
                            }
                            removeReferenceCount(l);
                            if (refCount(l) == 0)
                            {
                                try
                                {
                                    trace_AddMessage("Remove Channel: " + l);
                                    if (dpcl.ChannelIds.Contains(l))
                                    {
                                        dpcl.ChannelIds.Remove(l);
                                    }
                                    if (isCClassChannel(l))
                                    {
                                        CheckForCClassSubscription();
                                        trace_AddMessage("Remove CClass Formula: " + l);
                                        foreach (long lx in _CClassFormulas[l])
                                        {
                                            this.RemoveChannelId(dpcl.Callback, lx);
                                        }
                                        this.RemoveFormula(l);
                                        _service.RemoveFormula(l);
                                    }
                                    else
                                    {
                                        _ChannelDataRequester.Remove(l);
                                        if (!containsChannels())
                                        {
                                            stopRequest();
                                            _RequestQueue.Clear();
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    SiguardExceptionTraceHelper.TraceEx("RemoveChannelId", e);
                                }
                            }
                        }

                        // Checked once more after the loop, so the request stops and the queue is
                        // emptied when the last channel went away.
                        if (!containsChannels())
                        {
                            stopRequest();
                            _RequestQueue.Clear();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Subscript
        /// </summary>
        public IEnumerable<long> SubscriptedChannelIds
        {
            // Returns the live key collection of the dictionary, so its contents follow later
            // subscription changes.
            get { return _ReferenceCounting.Keys; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Pixel"></param>
        public void SetPixelWidth(int newPixel)
        {
            // Clamps the width, so 10 becomes 20 and 8000 becomes 5000.
            newPixel = Math.Min(5000, Math.Max(newPixel, 20));

            // Only growth past the upper factor reacts. With _pixel 1000 and factor 1.25, 1200 is
            // ignored and 1300 is taken; a smaller width never changes _pixel here. Because _pixel
            // starts at 0, the first call is always taken.
            if (newPixel > (_pixel * _upperResolutionThreashold))
            {
                _pixel = newPixel;
                int realResolution = _currentResolution;
                if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftToRight)
                {
                    long Delta = _CurrentLocator.DeltaRightLeft();
                    if (0 != Delta)
                    {
                        // A ten-minute span is 6,000,000,000 ticks; divided by 10000 that is
                        // 600,000 ms, and over 1200 pixels it gives a resolution of 500. With a
                        // zero span the current resolution is kept.
                        realResolution = (int)(Delta / 10000L / newPixel);
                    }
                }
                else
                {
                    long Delta = _CurrentLocator.DeltaRightLeftLocator();
                    if (0 != Delta)
                    {
                        realResolution = (int)(Delta / 10000L / newPixel);
                    }
                }
                bool bRes = estimateNewResolution(realResolution);

                if (!bRes)
                {
                    return;
                }

                trace_resolutionchange();

                _bIsResolutionChange = true;

                // An accepted resolution with known channels and locator discards all data and
                // requeues one main request over the applied locator.
                if (containsChannels() && _bLocatorInit)
                {
                    clearProvider();
                    stopRequest();
                    _RequestQueue.Clear();
                    _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                    trace_jobcount();
                    if (!_bRequesterDisconnected)
                    {
                        triggerNextRequest();
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ChannelId"></param>
        /// <param name="Active"></param>
        public void SetReferencePhasor(long ChannelId, bool Active)
        {
            // An id of -1 is always treated as a deactivation.
            if (ChannelId == -1)
            {
                Active = false;
            }

            // Activation counts the phasor like a subscription, and its first reference requests
            // data by the same rules as AddChannelId.
            if (Active)
            {
                addReferenceCount(ChannelId);
                if (refCount(ChannelId) == 1)
                {

                    if (_bLocatorInit)
                    {
                        if (_bRequesterStarted)
                        {
                            if (_IsOnline)
                            {
                                ChannelDataRequest rqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, ChannelId, _permanentNumber);
                                startAdditionalRequest(rqdata);
                            }
                            else
                            {
                                ChannelDataRequest rqdata = _RequestQueue.AddChannelRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, ChannelId, _permanentNumber);
                                startAdditionalRequest(rqdata);
                            }
                        }
                        else
                        {
                            List<long> chlist = new List<long>(); chlist.Add(ChannelId);
                            _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, chlist, _permanentNumber);
                            addWithoutRequest(ChannelId, _RequestQueue.Compression);
                            if (!_bRequesterDisconnected)
                            {
                                triggerNextRequest();
                            }
                        }
                    }
                    else
                    {
                        addWithoutRequest(ChannelId, _RequestQueue.Compression);
                    }
                }
                long oldRef;
                lock (_Cache)
                {
                    // The processor returns the previously active reference id, or 0 when there
                    // was none. A non-zero value has its reference released and leaves the
                    // requester when that was its last one.
                    oldRef = _ChannelProcessor.SetReferencePhasor(ChannelId, Active, ref _Cache);
                    if (0 != oldRef)
                    {
                        removeReferenceCount(oldRef);
                        if (refCount(oldRef) == 0)
                        {
                            _ChannelDataRequester.Remove(oldRef);
                        }
                    }
                }
                // A count other than 1 means the channel already had data, so the updated cache
                // goes out at once; a new channel waits for its data instead.
                if (refCount(ChannelId) != 1)
                {
                    dispatchContainer();
                }
            }
            else
            {
                lock (_Cache)
                {
                    // On deactivation the processor is updated and the cache dispatched before the
                    // reference is released; -1 is never removed from the requester.
                    _ChannelProcessor.SetReferencePhasor(ChannelId, Active, ref _Cache);
                }
                dispatchContainer();
                removeReferenceCount(ChannelId);
                if (refCount(ChannelId) == 0 && ChannelId != -1)
                {
                    _ChannelDataRequester.Remove(ChannelId);
                }
            }
        }

        /// <summary>
        /// completely clear the cache and renew the data set and do the request.
        /// </summary>
        public void UpdateProvider()
        {
            // Stops the requester and discards buffer and both caches before queueing a fresh main
            // request for every counted channel; without an initialized locator it only clears.
            stopRequest();

            trace_AddMessage("clear provider");
            clearProvider();

            _RequestQueue.Clear();

            if (_bLocatorInit)
            {
                _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentLocator), getRightSubscrptionTime(_CurrentLocator), _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                trace_jobcount();
                triggerNextRequest();
            }
        }

        /// <summary>
        /// called when TimeRange resolution has changed
        /// </summary>
        /// <param name="Resolution"></param>
        public void ChangeResolution(int Resolution)
        {
            // In locator mode the incoming resolution is scaled to the locator span and to 1200
            // pixels. For 1000 with a locator half the full span and _pixel 600: 1000 × ½ = 500,
            // then 500 × 1200 / 600 = 1000. A zero full span becomes 2 to avoid division by zero.
            if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftLocatorToRightLocator)
            {
                long OriginalDelta = _CurrentRealLocator.DeltaRightLeft();
                if (OriginalDelta == 0)
                {
                    OriginalDelta = 2;
                }
                long Delta = _CurrentRealLocator.DeltaRightLeftLocator();
                if (Delta == 0)
                {
                    Delta = 1;
                }
                if (_pixel != 0)
                {
                    // original calced res on original range multiply with real res on locator range divide visible range * 1200 pixel desired
                    Resolution = (int)((Resolution * Delta / OriginalDelta) * 1200L / _pixel);
                }
            }
            bool bRes = estimateNewResolution(Resolution);

            if (!bRes)
            {
                return;
            }
            trace_resolutionchange();
            trace_flush();

            // Only marks the change; the data is requested again on the next mouse-up
            // ChangeLocator.
            _bIsResolutionChange = true;
        }

        /// <summary>
        /// called when application switching from online to offline or vice vers
        /// </summary>
        /// <param name="IsOnline"></param>
        public void ChangeOnline(bool IsOnline)
        {
            // Acts only on a real transition. _bFirstSwitch is cleared so getRightSubscrptionTime
            // no longer uses its first-call edge, and the switch is applied on the next mouse-up
            // only once a locator exists.
            if (_IsOnline != IsOnline)
            {
                _IsOnline = IsOnline;
                trace_online();
                trace_flush();

                _bFirstSwitch = false;
                if (_bLocatorInit)
                {
                    _bIsOnlineSwitch = true;
                }
            }
        }

        /// <summary>
        /// trigger new locator time span
        /// </summary>
        /// <param name="tempLoc"></param>
        public void ChangeLocator(LocatorInformation locator)
        {
            trace_AddMessage("change locator");
            trace_AddMessage(locator.DebugString());

            // Every call stores the new range and trims both caches, even while dragging; requests
            // are issued only when MouseUp is set.
            _CurrentRealLocator = new LocatorInformation(locator);

            trimCache();

            if (_CurrentRealLocator.MouseUp)
            {
                checkPermanentChange(_CurrentRealLocator.Left, _CurrentRealLocator.Right);
                trace_locatorChange();
                // On mouse-up a pending resolution change comes first, then a pending online
                // switch, and only otherwise are the missing time deltas requested.
                if (_bIsResolutionChange)
                {
                    _bIsResolutionChange = false;
                    if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftLocatorToRightLocator && _CurrentRealLocator.DeltaRightLeftLocator() != 0 && _pixel != 0)
                    {
                        // In locator mode the resolution is recomputed directly from the locator
                        // span, without the threshold check in estimateNewResolution.
                        _currentResolution = (int)(_CurrentRealLocator.DeltaRightLeftLocator() / 10000L / _pixel);
                    }

                    if (containsChannels())
                    {
                        checkPermanentChange(locator.Left, locator.Right);
                        clearProvider();
                        stopRequest();
                        _RequestQueue.Clear();
                        _RequestQueue.AddMainRequest(getLeftSubscrptionTime(_CurrentRealLocator), getRightSubscrptionTime(_CurrentRealLocator), _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                        if (!_bRequesterDisconnected)
                        {
                            triggerNextRequest();
                        }
                        trace_jobcount();
                    }
                }
                else if (_bIsOnlineSwitch)
                {
                    _bIsOnlineSwitch = false;
                    // An online switch always leaves a loaded permanent archive, dropping its data
                    // before anything is requested.
                    if (_permanentNumber != 0)
                    {
                        trace_AddMessage("Leave PermanentArchive: " + _permanentNumber);
                        _permanentNumber = 0;
                        _loadedPermanentArchive.Left = 0L;
                        _loadedPermanentArchive.Right = 0L;
                        stopRequest();
                        clearProvider();
                    }
                    if (containsChannels())
                    {
                        stopRequest();
                        _RequestQueue.Clear();
                        if (_IsOnline)
                        {
                            // Online, only data newer than the cache is requested: the left edge
                            // is the later of the locator start and the cache's newest time, and
                            // the right edge comes from getRightSubscrptionTime.
                            long left = Math.Max(getLeftSubscrptionTime(_CurrentRealLocator), _Cache.MaxTime);
                            long right = getRightSubscrptionTime(_CurrentRealLocator);
                            _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                            if (!_bRequesterDisconnected)
                            {
                                triggerNextRequest();
                            }
                            // request left delta if there is any
                            if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftToRight)
                            {
                                // If the locator now starts before the oldest cached stamp, the
                                // gap up to _Cache.MinTime is added as a time request on the
                                // running requester.
                                if (_CurrentRealLocator.Left < _Cache.MinTime)
                                {
                                    ChannelDataRequest req = _RequestQueue.AddTimeRequest(_CurrentRealLocator.Left, _Cache.MinTime, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                                    startAdditionalTimeRequest(req);
                                }
                            }
                            else
                            {
                                if (_CurrentRealLocator.LeftLocator < _Cache.MinTime)
                                {
                                    ChannelDataRequest req = _RequestQueue.AddTimeRequest(_CurrentRealLocator.LeftLocator, _Cache.MinTime, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                                    startAdditionalTimeRequest(req);
                                }
                            }
                        }
                    }
                }
                else if (containsChannels())
                {
                    // request only the timespan that is additionally requested. to the left and the right side ...
                    long left = 0L;
                    long right = 0L;
                    bool bQueue = false;

                    checkPermanentChange(locator.Left, locator.Right);

                    // With cached data only the missing side is requested; with an empty cache the
                    // whole range is requested.
                    if (_Cache.TimeStamps().Count() > 0)
                    {
                        if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftLocatorToRightLocator)
                        {
                            manageLocatorChange(_CurrentRealLocator);
                        }
                        else if (getLeftSubscrptionTime(_CurrentLocator) > getLeftSubscrptionTime(_CurrentRealLocator) && _Cache.MinTime > getLeftSubscrptionTime(_CurrentRealLocator) && getRightSubscrptionTime(_CurrentLocator) < getRightSubscrptionTime(_CurrentRealLocator) && _Cache.MaxTime < getRightSubscrptionTime(_CurrentRealLocator))
                        {
                            // tempLocator is extended to left and to the right at the same time -> 2 requests myust be sent
                            left = getLeftSubscrptionTime(_CurrentRealLocator);
                            right = Math.Min(getLeftSubscrptionTime(_CurrentLocator), _Cache.MinTime);

                            _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                            left = Math.Max(getRightSubscrptionTime(_CurrentLocator), _Cache.MaxTime);
                            right = getRightSubscrptionTime(_CurrentRealLocator);
                            _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);

                            trace_jobcount();
                            trace_AddMessage("2 Requests Added");
                            if (!_bRequesterDisconnected)
                            {
                                triggerNextRequest();
                            }

                            bQueue = false;
                        }
                        else if (getLeftSubscrptionTime(_CurrentLocator) > getLeftSubscrptionTime(_CurrentRealLocator) && _Cache.MinTime > getLeftSubscrptionTime(_CurrentRealLocator))
                        {
                            left = getLeftSubscrptionTime(_CurrentRealLocator);
                            right = Math.Min(getLeftSubscrptionTime(_CurrentLocator), _Cache.MinTime);
                            bQueue = true;
                            trace_AddMessage("Request left Delta");
                        }
                        else if (getRightSubscrptionTime(_CurrentLocator) < getRightSubscrptionTime(_CurrentRealLocator) && _Cache.MaxTime < getRightSubscrptionTime(_CurrentRealLocator))
                        {
                            left = Math.Max(getRightSubscrptionTime(_CurrentLocator), _Cache.MaxTime);
                            right = getRightSubscrptionTime(_CurrentRealLocator);
                            bQueue = true;
                            trace_AddMessage("Request right Delta");
                        }
                    }
                    else
                    {
                        // With an empty cache in locator mode, a changed locator span re-estimates
                        // the resolution before everything is cleared and reloaded.
                        if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftLocatorToRightLocator)
                        {
                            if (_CurrentLocator.DeltaLeftRightLocatorChanged(_CurrentRealLocator))
                            {
                                int newres = (int)(_CurrentRealLocator.DeltaRightLeftLocator() / 10000L / _pixel);
                                estimateNewResolution(newres);
                            }
                        }

                        clearProvider();
                        stopRequest();
                        _RequestQueue.Clear();

                        bQueue = true;
                        left = getLeftSubscrptionTime(_CurrentRealLocator);
                        right = getRightSubscrptionTime(_CurrentRealLocator);
                        trace_AddMessage("Request full timespan");
                    }

                    if (bQueue)
                    {
                        // An idle or offline requester gets the delta as a queued main request; a
                        // running online requester gets it as an additional time request, which
                        // AddTimeRequest may not create.
                        if (!_bRequesterStarted || !_IsOnline)
                        {
                            _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                            if (!_bRequesterDisconnected)
                            {
                                triggerNextRequest();
                            }
                        }
                        else
                        {
                            ChannelDataRequest reqdata = _RequestQueue.AddTimeRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                            if (reqdata != null) startAdditionalTimeRequest(reqdata);
                        }
                    }
                }
                // _CurrentLocator moves only on mouse-up, so during a drag it stays the base
                // against which deltas are measured.
                _CurrentLocator = new LocatorInformation(locator);
            }
            if (!_bLocatorInit)
            {
                // The first call of all, mouse-up or not, marks the locator as known and takes it
                // as the applied range.
                _bLocatorInit = true;
                _CurrentLocator = new LocatorInformation(locator);
            }
        }


        public void AddDynamicLimit(long ChannelId, ILimitData limitData)
        {
            // Dynamic limits live in the processor; the provider only forwards them.
            _ChannelProcessor.AddDynamicLimit(ChannelId, limitData);
            trace_dynamicLimits();
        }

        public void RemoveDynamicLimit(long ChannelId, ILimitData limitData)
        {
            _ChannelProcessor.RemoveDynamicLimit(ChannelId, limitData);
            trace_dynamicLimits();
        }

        public void RemoveDynamicLimit(long ChannelId)
        {
            _ChannelProcessor.RemoveDynamicLimit(ChannelId);
            trace_dynamicLimits();
        }

        public void RemoveDynamicLimit(long ChannelId, List<ILimitData> limitData)
        {
            _ChannelProcessor.RemoveDynamicLimit(ChannelId, limitData);
            trace_dynamicLimits();
        }

        /// <summary>
        /// Adding a Formula
        /// </summary>
        /// <param name="ChannelId"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public bool AddFormula(ChannelInfo cinfo, IxFormula formula)
        {
            // When the processor accepts the formula, its non-zero parameter ids are recorded
            // under cinfo.Id, which makes that id a formula channel from then on. Dictionary.Add
            // throws if the id is already registered.
            bool bRes = _ChannelProcessor.AddFormula(formula);
            if (bRes)
            {
                List<long> childs = new List<long>();
                foreach (long l in formula.ParameterChannelIds())
                {
                    if (l != 0)
                    {
                        childs.Add(l);
                    }
                }
                _CClassFormulas.Add(cinfo.Id, childs);
            }

            _ChannelProcessor.AddFormula(formula);

            trace_formulas();
            return bRes;
        }

        public void PersistFormula(long ChannelId)
        {
            // Turns a formula channel into a plain one: each client's hold on the parameters is
            // released, the mapping is removed and the processor drops the formula.
            if (_CClassFormulas.ContainsKey(ChannelId))
            {
                foreach (ChannelDataProviderClient cl in _Clients)
                {
                    foreach (long l in _CClassFormulas[ChannelId])
                    {
                        if (cl.ChannelIds.Contains(l))
                        {
                            this.RemoveChannelId(cl.Callback, l);
                        }
                    }
                }
                _CClassFormulas.Remove(ChannelId);
            }
            _ChannelProcessor.RemoveFormula(ChannelId);

            // Each client holding the id gives up one reference. If that brings the count to zero,
            // the id is added again through AddChannelId, which now treats it as a plain channel,
            // clears its cache entries and requests its data.
            if (refCount(ChannelId) > 0)
            {
                foreach (ChannelDataProviderClient cl in _Clients)
                {
                    if (cl.ChannelIds.Contains(ChannelId))
                    {
                        removeReferenceCount(ChannelId);
                        if (refCount(ChannelId) == 0)
                        {
                            trace_AddMessage("Remove Channel: " + ChannelId);
                            if (cl.ChannelIds.Contains(ChannelId))
                            {
                                cl.ChannelIds.Remove(ChannelId);
                            }
                            this.AddChannelId(cl.Callback, ChannelId);
                        }
                    }
                }
                trace_formulas();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ChannelId"></param>
        public void RemoveFormula(long ChannelId)
        {
            // Every client holding the formula id is unsubscribed. RemoveChannelId calls back into
            // this method at zero count, so the mapping may already be gone when it is removed
            // here, which Dictionary.Remove tolerates.
            if (_CClassFormulas.ContainsKey(ChannelId))
            {
                foreach (ChannelDataProviderClient cl in _Clients)
                {
                    if (cl.ChannelIds.Contains(ChannelId))
                    {
                        this.RemoveChannelId(cl.Callback, ChannelId);
                    }
                }
                _CClassFormulas.Remove(ChannelId);
            }
            _ChannelProcessor.RemoveFormula(ChannelId);
            trace_formulas();
        }

        private bool isCClassChannel(long ChannelId)
        {
            if (_CClassFormulas.ContainsKey(ChannelId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="configuration"></param>
        public void SetConfigurationData(List<ChannelInfo> channelinfo)
        {
            // Replaces the channel configuration, then drops every counted id the new list does
            // not contain, whatever its count. The ids are removed from the requester and the
            // counts but stay in the clients' ChannelIds.
            lock (_ChannelInfo)
            {
                _ChannelInfo.Clear();
                _ChannelInfo.AddRange(channelinfo);

                lock (_ReferenceCounting)
                {
                    // Iterating a snapshot is required because entries are removed from the
                    // dictionary inside the loop.
                    foreach (long ch in _ReferenceCounting.Keys.ToList())
                    {
                        bool bFound = false;

                        foreach (ChannelInfo chinfo in _ChannelInfo)
                        {
                            if (chinfo.Id == ch)
                            {
                                bFound = true;
                                break;
                            }
                        }

                        if (!bFound)
                        {
                            if (_ChannelDataRequester != null)
                            {
                                try
                                {
                                    //remove item if there is no necessity to refresh ...
                                    _ChannelDataRequester.Remove(ch);
                                }
                                catch (Exception e)
                                {
                                    SiguardExceptionTraceHelper.TraceEx("ChannelDataRequester.Remove", e);
                                }
                            }
                            _ReferenceCounting.Remove(ch);
                        }
                    }
                }
            }
        }

        public void LoadTimeSlice(long From, long To, int Permnum)
        {
            // Enters permanent-archive mode with the given number and range, discards all data and
            // starts the main request directly instead of through triggerNextRequest.
            _permanentNumber = Permnum;
            _loadedPermanentArchive.Left = From;
            _loadedPermanentArchive.Right = To;
            stopRequest();
            clearProvider();

            _RequestQueue.Clear();
            ChannelDataRequest rd = _RequestQueue.AddMainRequest(From, To, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
            startMainRequest(rd);
        }

        void checkPermanentChange(long From, long To)
        {
            // Only acts in archive mode. When the viewed range no longer intersects the loaded
            // one, archive mode ends, and offline the live data is reloaded through
            // UpdateProvider.
            if (_permanentNumber != 0)
            {
                TimeRange range = new TimeRange(From, To);
                if (!_loadedPermanentArchive.Intersects(range) && !range.Intersects(_loadedPermanentArchive))
                {
                    _permanentNumber = 0;
                    trace_AddMessage("Leave PermanentArchive: " + _permanentNumber);
                    _loadedPermanentArchive.Left = 0L;
                    _loadedPermanentArchive.Right = 0L;
                    if (!_IsOnline)
                    {
                        UpdateProvider();
                    }
                }
            }
        }

        #region Requester Response Handler

        /// <summary>
        /// 
        /// </summary>
        /// <param name="messagetype"></param>
        /// <param name="message"></param>
        public void OnRequestMessage(long messagetype, long message)
        {
            // Once the service has started its global dispose, requester messages are ignored.
            if (_service.GlobalDisposeStarted)
            {
                return;
            }
            trace_RequestMessage(messagetype, message);

            // Type 5 hands the message value to the queue's SetRequestFinished, flushes the buffer
            // without waiting for the batch to fill, and starts the next queued main job.
            if (messagetype == 5L)
            {
                _bRequestFinished = true;
                _RequestQueue.SetRequestFinished(message);
                trace_jobcount();
                flushBuffer();
                trace_requesterBusy();
                triggerNextRequest();
                return;
            }
            if (messagetype == 9L)
            {
                return;
            }

            // Type 3 marks the requester as stopped and disconnected, so later paths queue work
            // without triggering it.
            if (messagetype == 3L)
            {
                _bRequesterStarted = false;
                _bRequesterDisconnected = true;
                return;
            }
            // Type 1 after a disconnection clears the flag and reloads all data; repeated type 1
            // messages while connected do nothing. Other types are only traced.
            if (messagetype == 1L)
            {
                if (_bRequesterDisconnected)
                {
                    _bRequesterDisconnected = false;
                    UpdateProvider();
                }
                return;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="container"></param>
        public void OnReceive(IxChannelDataContainer container)
        {
            if (_service.GlobalDisposeStarted)
            {
                return;
            }
            // the service's events run on the UI thread, which waits for _Buffer in clearProvider: raise them unlocked
            if (hasRawClients())
            {
                // Raw clients get each container unprocessed; _lastUpdate holds only the most
                // recent one, so a container that arrives before the service calls Dispatch(true)
                // replaces the earlier one.
                trace_IncEvent();
                _lastUpdate = container;
                _service.Dispatch(this, true);
            }
            bool timeChanged = false;
            lock (_Buffer)
            {
                trace_newcontainer(container);
                trace_startNewContainer();

                trace_startBuffer();
                _Buffer.addContainer(container);
                trace_stopBuffer();
                trace_buffer();
                trace_stopNewContainer();

                // Back-filled data, whose newest stamp is older than the cache end, is held back
                // when a deadline exists and is under 100 ms away or already past. The deadline
                // moves to now + 500 ms and the data stays buffered.
                if (_Buffer.TimeStamps().Last() < _Cache.MaxTime && _nextUpdate != 0)
                {
                    if (_nextUpdate - SiguardTimeConverter.Now < TimeSpan.FromMilliseconds(_timeGapToNextDispatch).Ticks)
                    {
                        _nextUpdate = SiguardTimeConverter.Now + TimeSpan.FromMilliseconds(_maxTimeWait).Ticks;
                        return;
                    }
                }
                // Formula input is filled and ProcessFormulas runs over the buffered stamps first,
                // then the buffer is pre-processed, merged into _Cache and post-processed, and a
                // new empty buffer replaces it.
                if (readyForDispatch(_Buffer.TimeStamps().Count()))
                {
                    trace_startCache();
                    lock (_Cache)
                    {
                        if (_bClassCSubscripted)
                        {
                            lock (_ClassCCache)
                            {
                                trace_startFormula();
                                _ClassCCache.addContainer(_Buffer);
                                _ChannelProcessor.ProcessFormulas(_Buffer.TimeStamps(), _ClassCCache, _Cache);
                                trace_stopFormula();
                            }
                        }

                        trace_startProcess();
                        _ChannelProcessor.PreProcessContainer(_Buffer);
                        trace_stopProcess();
                        _Cache.addContainer(_Buffer);
                        trace_startProcess();
                        // just process ChannelsAffected by new container ...
                        _ChannelProcessor.PostProcessContainer(_Buffer, _Cache);
                        trace_stopProcess();

                        // new Buffer ...
                        _Buffer = new ChannelDataContainer();
                    }
                    trace_stopCache();
                    trace_cache();
                    trace_IncEvent();
                    timeChanged = true;
                }
            }
            // The service is notified after the buffer lock is released, so that handlers which
            // wait in clearProvider cannot block on it.
            if (timeChanged)
                dispatchTimeChange();
        }

        private void dispatchTimeChange()
        {
            // Reports the newest cached time on every merge, but posts at most one pending
            // Dispatch, so a burst of containers leads to a single delivery.
            _service.OnTimeChange(_Cache.MaxTime);
            if (!_bDispatchingEventSent)
            {
                _bDispatchingEventSent = true;
                _service.Dispatch(this, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Dispatch(bool bRaw)
        {
            try
            {
                // A non-raw dispatch sends the processed cache; a raw one re-sends the last
                // received container.
                if (!bRaw)
                {
                    trace_DecEvent();
                    dispatchContainer();
                }
                else
                {
                    dispatchRaw(_lastUpdate);
                }

                trace_flush();
            }
            catch (Exception e)
            {
                SiguardExceptionTraceHelper.TraceEx("Dispatch", e);
            }
            finally
            {
                // Cleared in every case, even after an exception or a raw dispatch, so the next
                // merge can post another dispatch.
                _bDispatchingEventSent = false;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// create request containers based on current and new locator time
        /// </summary>
        /// <param name="temploc"></param>
        private void manageLocatorChange(LocatorInformation temploc)
        {
            long left = 0;
            long right = 0;
            bool bQueue = false;

            // A changed locator span re-estimates the resolution, and an accepted value discards
            // all data and requests the full locator range instead of deltas.
            if (_CurrentLocator.DeltaLeftRightLocatorChanged(temploc))
            {
                int res = (int)(temploc.DeltaRightLeftLocator() / 10000L / _pixel);
                bool bRes = estimateNewResolution(res);
                if (bRes)
                {
                    // res has changed -> clear and request new data ...
                    clearProvider();
                    stopRequest();
                    _RequestQueue.Clear();
                    _RequestQueue.AddMainRequest(getLeftSubscrptionTime(temploc), getRightSubscrptionTime(temploc), _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                    trace_jobcount();
                    if (!_bRequesterDisconnected)
                    {
                        triggerNextRequest();
                    }
                    return;
                }
            }
            // Locator-mode counterpart of the delta handling in ChangeLocator; both sides widened
            // queue two main requests.
            if (getLeftSubscrptionTime(_CurrentLocator) > getLeftSubscrptionTime(temploc) && _Cache.MinTime > getLeftSubscrptionTime(_CurrentRealLocator) && getRightSubscrptionTime(_CurrentLocator) < getRightSubscrptionTime(temploc) && _Cache.MaxTime < getRightSubscrptionTime(_CurrentRealLocator))
            {
                // tempLocator is extended to left and to the right at the same time -> 2 requests myust be sent
                left = getLeftSubscrptionTime(temploc);
                right = Math.Min(getLeftSubscrptionTime(_CurrentLocator), _Cache.MinTime);

                _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                left = Math.Max(getRightSubscrptionTime(_CurrentLocator), _Cache.MaxTime);
                right = getRightSubscrptionTime(temploc);
                _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);

                trace_jobcount();
                trace_AddMessage("2 Requests Added");
                if (!_bRequesterDisconnected)
                {
                    triggerNextRequest();
                }

                bQueue = false;
            }
            else if (getLeftSubscrptionTime(_CurrentLocator) > getLeftSubscrptionTime(temploc) && _Cache.MinTime > getLeftSubscrptionTime(temploc))
            {
                left = getLeftSubscrptionTime(temploc);
                right = Math.Max(getLeftSubscrptionTime(_CurrentLocator), _Cache.MinTime);
                bQueue = true;
                trace_AddMessage("Request left Delta");
            }
            else if (getRightSubscrptionTime(_CurrentLocator) < getRightSubscrptionTime(temploc) && _Cache.MaxTime < getRightSubscrptionTime(temploc))
            {
                // The right delta is requested only when its computed left edge lies before its
                // right edge.
                left = Math.Min(getRightSubscrptionTime(_CurrentLocator), _Cache.MaxTime);
                right = getRightSubscrptionTime(temploc);
                if (left < right)
                {
                    bQueue = true;
                }
                trace_AddMessage("Request right Delta");
            }

            if (bQueue)
            {
                // Same choice as in ChangeLocator: an idle or offline requester gets a queued main
                // request, a running online one an additional time request.
                if (!_bRequesterStarted || !_IsOnline)
                {
                    _RequestQueue.AddMainRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                    if (!_bRequesterDisconnected)
                    {
                        triggerNextRequest();
                    }
                }
                else
                {
                    ChannelDataRequest reqdata = _RequestQueue.AddTimeRequest(left, right, _currentResolution, _ReferenceCounting.Keys, _permanentNumber);
                    if (reqdata != null)
                    {
                        startAdditionalTimeRequest(reqdata);
                    }
                }
            }
        }

        /// <summary>
        /// refresh all subscripting callers ...
        /// </summary>
        /// <param name="ChannelId"></param>
        private void dispatchChannel(long ChannelId)
        {
            lock (_Clients)
            {
                if (_Clients.Count > 0)
                {
                    trace_dispatch();
                    // Only this channel is marked changed, but the whole cache goes to every
                    // client, raw ones included; with no clients the request is stopped instead.
                    _Cache.setChannelChanged(ChannelId);
                    IxChannelDataContainer outx = _Cache;

                    if (outx != null)
                    {
                        foreach (ChannelDataProviderClient dpcl in _Clients)
                        {
                            try
                            {
                                dpcl.Callback.OnReceive(outx);
                            }
                            catch (Exception e)
                            {
                                SiguardExceptionTraceHelper.TraceEx("dispatchChannel", e);
                            }
                        }
                    }
                }
                else
                {
                    stopRequest();
                }
            }
        }

        /// <summary>
        /// refresh all subscripting callers ...
        /// </summary>
        private void dispatchContainer()
        {
            // Locks _Clients before _Cache. Only non-raw clients get the cache, and only when it
            // holds stamps. FlushChanges runs after every client has seen the changes, and an
            // empty cache keeps its pending changes.
            lock (_Clients)
            {
                if (_Clients.Count > 0)
                {
                    trace_dispatch();
                    trace_startdispatch();
                    lock (_Cache)
                    {
                        if (_Cache.TimeStamps().Count() > 0)
                        {
                            _bStartDispatching = true;

                            foreach (ChannelDataProviderClient dpcl in _Clients)
                            {
                                if (!dpcl.Raw)
                                {
                                    try
                                    {
                                        dpcl.Callback.OnReceive(_Cache);
                                    }
                                    catch (Exception e)
                                    {
                                        SiguardExceptionTraceHelper.TraceEx("dispatchContainer", e);
                                    }
                                }
                            }
                            _bStartDispatching = false;
                            _Cache.FlushChanges();
                            trace_stopdispatch();
                        }
                    }
                }
                else
                {
                    stopRequest();
                }
            }
        }

        /// <summary>
        /// refresh all subscripting callers ...
        /// </summary>
        private void dispatchRaw(IxChannelDataContainer container)
        {
            // Sends the container unchanged to raw clients only; containers without stamps are
            // skipped.
            if (_Clients.Count > 0)
            {
                trace_dispatch();
                trace_startdispatch();
                if (container.TimeStamps().Count() > 0)
                {
                    foreach (ChannelDataProviderClient dpcl in _Clients)
                    {
                        if (dpcl.Raw)
                        {
                            try
                            {
                                dpcl.Callback.OnReceive(container);
                            }
                            catch (Exception e)
                            {
                                SiguardExceptionTraceHelper.TraceEx("dispatchContainer", e);
                            }
                        }
                    }
                }
            }
        }

        private void CheckForCClassSubscription()
        {
            // True when any counted id is a formula channel; recomputed when a formula channel is
            // released.
            foreach (long l in _ReferenceCounting.Keys)
            {
                if (isCClassChannel(l))
                {
                    _bClassCSubscripted = true;
                    return;
                }
            }
            _bClassCSubscripted = false;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ChannelId"></param>
        /// <returns></returns>
        private bool containsChannels()
        {
            bool bRes = false;
            lock (_ReferenceCounting)
            {
                bRes = _ReferenceCounting.Keys.Count > 0;
            }
            return bRes;
        }

        /// <summary>
        /// 
        /// </summary>
        private void startMainRequest(ChannelDataRequest RequestData)
        {
            // Runs only with a requester, a request, at least one counted channel and no request
            // already running. The handle is stored on the request, and clearing _bRequestFinished
            // makes readyForDispatch wait for size or completion again.
            if (_ChannelDataRequester != null && RequestData != null && _ReferenceCounting.Keys.Count > 0 && !_bRequesterStarted)
            {
                try
                {
                    _bRequesterStarted = true;

                    long handle = _ChannelDataRequester.Start(RequestData.From, RequestData.To, RequestData.Resolution, RequestData.PermanentId);
                    RequestData.Handle = handle;
                    _bRequestFinished = false;
                    trace_StartRequest(RequestData);
                    trace_requesterBusy();
                }
                catch (Exception e)
                {
                    SiguardExceptionTraceHelper.TraceEx("ChannelDataRequester.Start", e);
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="RequestData"></param>
        private void startAdditionalRequest(ChannelDataRequest RequestData)
        {
            // Only joins a running request. A single channel uses the single-channel Add with
            // Compression, several use the list overload with MultiCompression.
            if (_bRequesterStarted)
            {
                if (RequestData.Channels.Count() == 1)
                {
                    RequestData.Handle = _ChannelDataRequester.Add(RequestData.Channel, RequestData.Compression, RequestData.From, RequestData.To, RequestData.PermanentId);
                }
                else
                {
                    RequestData.Handle = _ChannelDataRequester.Add(RequestData.Channels, RequestData.MultiCompression, RequestData.From, RequestData.To, RequestData.PermanentId);
                }
                _bRequestFinished = false;
                trace_StartRequest(RequestData);
                trace_requesterBusy();
                trace_flush();
            }
        }

        private void startAdditionalTimeRequest(ChannelDataRequest RequestData)
        {
            // Both branches send the channel list with MultiCompression to the running requester.
            if (_bRequesterStarted)
            {
                if (RequestData.Channels.Count() == 1)
                {
                    RequestData.Handle = _ChannelDataRequester.Add(RequestData.Channels, RequestData.MultiCompression, RequestData.From, RequestData.To, RequestData.PermanentId);
                }
                else
                {
                    RequestData.Handle = _ChannelDataRequester.Add(RequestData.Channels, RequestData.MultiCompression, RequestData.From, RequestData.To, RequestData.PermanentId);
                }
                _bRequestFinished = false;
                trace_StartRequest(RequestData);
                trace_requesterBusy();
                trace_flush();
            }
        }


        /// <summary>
        /// 
        /// </summary>
        private void stopRequest()
        {
            if (_ChannelDataRequester != null)
            {
                try
                {
                    // Stops only a running request, clearing the flag before Stop is called;
                    // errors are traced.
                    if (_bRequesterStarted)
                    {
                        _bRequesterStarted = false;
                        trace_StopRequest();
                        _ChannelDataRequester.Stop();
                        trace_requesterBusy();
                        trace_flush();
                    }
                }
                catch (Exception e)
                {
                    SiguardExceptionTraceHelper.TraceEx("ChannelDataRequester.Start", e);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void clearProvider()
        {
            // Takes _Buffer before _Cache and _ClassCCache, the same order OnReceive and
            // flushBuffer use, and replaces the buffer with a new empty container.
            lock (_Buffer)
            {
                lock (_Cache)
                {
                    _Cache.clear();
                }
                lock (_ClassCCache)
                {
                    _ClassCCache.clear();
                }
                _Buffer = new ChannelDataContainer();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ChannelId"></param>
        private void addWithoutRequest(long ChannelId, int Compression)
        {
            try
            {
                // Registers the channel with the requester without a time range, so a later main
                // request includes it; errors are traced, not thrown.
                _ChannelDataRequester.Add(ChannelId, Compression);
            }
            catch (Exception e)
            {
                SiguardExceptionTraceHelper.TraceEx("addWithoutRequest", e);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void triggerNextRequest()
        {
            // Does nothing unless the queue reports it is ready for a main request. A running
            // request is stopped before the next main job starts.
            if (_RequestQueue.ReadyForMainRequest())
            {
                ChannelDataRequest RequestData = _RequestQueue.GetNextMainJob();
                if (RequestData != null)
                {
                    if (_bRequesterStarted)
                    {
                        stopRequest();
                    }
                    startMainRequest(RequestData);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private IxChannelDataRequester createChannelRequester()
        {
            IxChannelDataRequester Requester = null;
            try
            {
                // Returns null on failure; the error is traced and the provider stays marked
                // disconnected.
                Requester = _SsiFactory.CreateChannelRequester(this);
            }
            catch (Exception e)
            {
                _bRequesterDisconnected = true;
                SiguardExceptionTraceHelper.TraceEx("createChannelRequester", e);
            }
            return Requester;
        }

        private int addReferenceCount(long ChannelId)
        {
            lock (_ReferenceCounting)
            {
                if (_ReferenceCounting.ContainsKey(ChannelId))
                {
                    _ReferenceCounting[ChannelId] = _ReferenceCounting[ChannelId] + 1;
                }
                else
                {
                    _ReferenceCounting.Add(ChannelId, 1);
                }
            }
            // Returns the count after the increment; a new id starts at 1.
            return _ReferenceCounting[ChannelId];
        }

        private void removeReferenceCount(long ChannelId)
        {
            lock (_ReferenceCounting)
            {
                // Unknown ids are ignored, and an entry is removed when it reaches zero, so no
                // entry is ever kept at zero or below.
                if (_ReferenceCounting.ContainsKey(ChannelId))
                {
                    _ReferenceCounting[ChannelId] = _ReferenceCounting[ChannelId] - 1;
                    if (_ReferenceCounting[ChannelId] == 0)
                    {
                        _ReferenceCounting.Remove(ChannelId);
                    }
                }
            }
        }

        private void removeReferenceCount(IEnumerable<long> ChannelIds)
        {
            foreach (long l in ChannelIds)
            {
                removeReferenceCount(l);
            }
        }

        private int refCount(long ChannelId)
        {
            // Returns 0 for ids with no entry; reads without taking the lock.
            if (_ReferenceCounting.ContainsKey(ChannelId))
            {
                return _ReferenceCounting[ChannelId];
            }
            return 0;
        }

        private void flushBuffer()
        {
            bool timeChanged = false;
            lock (_Buffer)
            {
                // Runs the same merge as OnReceive, but whenever the buffer holds stamps, without
                // asking readyForDispatch.
                if (_Buffer.TimeStamps().Count() > 0 )
                {
                    trace_startCache();
                    lock (_Cache)
                    {
                        if (_bClassCSubscripted)
                        {
                            lock (_ClassCCache)
                            {
                                trace_startFormula();
                                _ClassCCache.addContainer(_Buffer);
                                _ChannelProcessor.ProcessFormulas(_Buffer.TimeStamps(), _ClassCCache, _Cache);
                                trace_stopFormula();
                            }
                        }

                        trace_startProcess();
                        _ChannelProcessor.PreProcessContainer(_Buffer);
                        trace_stopProcess();
                        _Cache.addContainer(_Buffer);
                        trace_startProcess();
                        // just process ChannelsAffected by new container ...
                        _ChannelProcessor.PostProcessContainer(_Buffer, _Cache);
                        trace_stopProcess();

                        // new Buffer ...
                        _Buffer = new ChannelDataContainer();
                    }
                    trace_stopCache();
                    trace_cache();
                    trace_IncEvent();
                    timeChanged = true;
                }
            }
            if (timeChanged)
                dispatchTimeChange();
        }


        private void trimCache()
        {
            lock (_Cache)
            {
                // Online only old data is trimmed, to the left of the locator start with the _luft
                // margin, so the newest data stays. Offline both ends are trimmed, using the
                // locator's plain Right edge whatever the time range mode.
                if (_IsOnline)
                {
                    _Cache.TrimLeft(getLeftSubscrptionTime(_CurrentRealLocator), _luft);
                }
                else
                {
                    _Cache.Trim(getLeftSubscrptionTime(_CurrentRealLocator), _CurrentRealLocator.Right, _luft);
                }

                // Above 15000 time stamps the cache is cut with TrimLeft(10000); the formula cache
                // below gets the same limit.
                if (_Cache.TimeStamps().Count() > 15000)
                {
                    System.Diagnostics.Trace.WriteLine("Error - Cache Overflow, reduce Cache from 15000 timestamps to 10000 timestamps");
                    _Cache.TrimLeft(10000L);
                }
            }


            lock (_ClassCCache)
            {
                if (_IsOnline)
                {
                    _ClassCCache.TrimLeft(getLeftSubscrptionTime(_CurrentRealLocator), _luft);
                }
                else
                {
                    _ClassCCache.Trim(getLeftSubscrptionTime(_CurrentRealLocator), _CurrentRealLocator.Right, _luft);
                }

                if (_ClassCCache.TimeStamps().Count() > 15000)
                {
                    System.Diagnostics.Trace.WriteLine("Error - ClassCCache Overflow, reduce Cache from 15000 timestamps to 10000 timestamps");
                    _ClassCCache.TrimLeft(10000L);
                }
            }

        }

        private void processFormula(long ChannelId)
        {
            // Computes one formula from the cached inputs under both cache locks and sends the
            // result straight away.
            lock (_Cache)
            {
                lock (_ClassCCache)
                {
                    _ChannelProcessor.ProcessFormula(ChannelId, _ClassCCache, _Cache);
                    dispatchChannel(ChannelId);
                }
            }
        }

        private bool readyForDispatch(int Count)
        {
            bool bRes = false;

            // A full buffer counts as ready. During a dispatch nothing is ready and the deadline
            // moves out. A stopped requester makes any buffer ready, and a finished request is
            // ready once its deadline has passed, which also renews it. Example: 120 stamps,
            // requester running, not finished: ready by size.
            if (Count >= _maxBufferCount)
            {
                bRes = true;
            }

            if (_bStartDispatching)
            {
                _nextUpdate = SiguardTimeConverter.Now + TimeSpan.FromMilliseconds(_maxTimeWait).Ticks;
                bRes = false;
            }
            else
            {

                if (!_bRequesterStarted)
                {
                    bRes = true;
                }

                if (_bRequestFinished && _nextUpdate < SiguardTimeConverter.Now)
                {
                    _nextUpdate = SiguardTimeConverter.Now + TimeSpan.FromMilliseconds(_maxTimeWait).Ticks;
                    bRes = true;
                }
            }

            return bRes;
        }

        private bool hasRawClients()
        {
            // Reads _Clients without taking its lock.
            foreach (ChannelDataProviderClient cl in _Clients)
            {
                if (cl.Raw)
                {
                    return true;
                }
            }
            return false;
        }

        private bool estimateNewResolution(int realResolution)
        {
            // With current 200 and factors 1.25 / 0.75, 250 or more and 150 or less are taken and
            // anything between is rejected. While the current value is 0, any non-negative value
            // passes the first test.
            if (realResolution >= _currentResolution * _upperResolutionThreashold)
            {
                _currentResolution = realResolution;
                return true;
            }
            else if (realResolution <= _currentResolution * _lowerResolutionThreashold)
            {
                _currentResolution = realResolution;
                return true;
            }
            return false;
        }

        private long getLeftSubscrptionTime(LocatorInformation locator)
        {
            // Uses the outer left edge or the left locator, depending on the time range mode, and
            // never returns less than 0.
            if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftToRight)
            {
                return Math.Max(locator.Left, 0L);
            }
            return Math.Max(locator.LeftLocator, 0L);
        }

        private long getRightSubscrptionTime(LocatorInformation locator)
        {
            // Online the literal 2 is returned instead of a time.
            if (_IsOnline)
            {
                return 2L;
            }

            // The first offline call after construction returns the literal 1 when the right edge
            // is at or after the current time, and clears the flag whether or not it does.
            if (_bFirstSwitch)
            {
                _bFirstSwitch = false;
                if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftToRight)
                {
                    if (locator.Right >= SiguardTimeConverter.Now)
                    {
                        return 1L;
                    }
                }
                else
                {
                    if (locator.RightLocator >= SiguardTimeConverter.Now)
                    {
                        return 1L;
                    }
                }
            }

            if (_eProvidedTimeRange == eDataProviderTimeRange.fromLeftToRight)
            {
                return locator.Right;
            }
            return locator.RightLocator;

        }

        public IxChannelDataContainer GetCacheCopy()
        {
            IxChannelDataContainer bla = null;
            lock (_Cache)
            {
                // Builds a new container from the cache while the cache lock is held.
                bla = new ChannelDataContainer(_Cache);
            }
            return bla;
        }


        public IxEventDataContainer GetEventCopy()
        {
            // Always returns null.
            return null;
        }

        public void SubscribeForTrace(IxTraceCallback cb)
        {
            // Only the first subscriber is kept. It immediately gets all current trace values and
            // messages, and later calls are ignored until UnsubscribeForTrace.
            if (_cb == null)
            {
                _cb = cb;

                trace_cache();
                trace_buffer();
                trace_requesterBusy();
                trace_resolutionchange();
                trace_dispatch();
                trace_jobcount();
                trace_online();
                trace_locatorChange();
                trace_flush();
            }
        }

        public void UnsubscribeForTrace()
        {
            if (_cb != null)
            {
                // Takes the same lock on the callback that trace_flush and trace_formulas use
                // before dropping it.
                lock (_cb)
                {
                    _cb = null;
                }
            }
        }
        #endregion

        #region Trace

        private void trace_RequestMessage(long MessageType, long Message)
        {
            if (_cb != null)
            {
                trace_AddMessage("Requester Message: " + SsiResponseMessageTypes.DebugString(MessageType) + ": " + Message);
            }

        }

        private void trace_newcontainer(IxChannelDataContainer container)
        {
            if (_cb != null)
            {
                // Size is stamps times channels; a container with 50 stamps and 8 channels reports
                // 400.
                long size = container.TimeStamps().Count() * container.ChannelIds().Count();
                trace_AddInfo("CacheUpdate", SiguardTimeConverter.DebugStringUtc(DateTime.UtcNow.Ticks));
                trace_AddInfo("NewChannelSize", size.ToString());
            }
        }

        private void trace_online()
        {
            trace_AddMessage("Context has changed");
            if (_cb != null)
            {
                trace_AddInfo("Context", _IsOnline.ToString());
            }
        }


        private void trace_resolutionchange()
        {
            trace_AddMessage("Resolution has Changed");
            if (_cb != null)
            {
                trace_AddInfo("CurrentRequestResolution", _currentResolution.ToString());
            }
        }

        private void trace_jobcount()
        {
            if (_cb != null)
            {
                trace_AddInfo("CountRequests", _RequestQueue.Count.ToString());
            }
        }

        private void trace_cache()
        {
            if (_cb != null)
            {
                lock (_Cache)
                {
                    trace_AddInfo("CacheUpdate", SiguardTimeConverter.DebugStringUtc(DateTime.UtcNow.Ticks));
                    trace_AddInfo("CacheTimeFrom", SiguardTimeConverter.DebugStringUtc(_Cache.MinTime));
                    trace_AddInfo("CacheTimeTo", SiguardTimeConverter.DebugStringUtc(_Cache.MaxTime));
                    trace_AddInfo("CacheTimeStamps", _Cache.TimeStamps().Count().ToString());
                    trace_AddInfo("CacheChannels", _Cache.ChannelIds().Count().ToString());
                }
            }
        }

        private void trace_buffer()
        {
            if (_cb != null)
            {
                trace_AddInfo("BufferTimeFrom", SiguardTimeConverter.DebugStringUtc(_Buffer.MinTime));
                trace_AddInfo("BufferTimeTo", SiguardTimeConverter.DebugStringUtc(_Buffer.MaxTime));
                trace_AddInfo("BufferTimeStamps", _Buffer.TimeStamps().Count().ToString());
                trace_AddInfo("BufferChannels", _Buffer.ChannelIds().Count().ToString());
            }
        }

        private void trace_StartRequest(ChannelDataRequest req)
        {
            Trace.WriteLine("Request Started from: " + SiguardTimeConverter.DebugStringUtc(req.From) + "\nTo: " + SiguardTimeConverter.DebugStringUtc(req.To));
            trace_AddMessage("Send StartRequest");
            if (_cb != null)
            {
                // The start time is recorded only while a trace callback is set; trace_StopRequest
                // measures from it.
                _StartRequest = DateTime.UtcNow;
                trace_AddInfo("CurrentRequestResolution", req.Resolution.ToString());
                trace_AddInfo("CurrentRequestFrom", SiguardTimeConverter.DebugStringUtc(req.From));
                trace_AddInfo("CurrentRequestTo", SiguardTimeConverter.DebugStringUtc(req.To));
                trace_AddInfo("CurrentRequestPerm", req.PermanentId.ToString());
            }
        }

        private void trace_StopRequest()
        {
            // Whole seconds by integer division, so a 2.9-second request shows as 2 sec.
            long timeelapsed = DateTime.UtcNow.Ticks - _StartRequest.Ticks;
            trace_AddMessage("Send Stop Request");
            trace_AddMessage("Duration of last Request: " + (timeelapsed / 10000000L) + "sec.");
            trace_line();
        }

        private void trace_dispatch()
        {
            if (_cb != null)
            {
                trace_flush();
            }
        }

        private void trace_dynamicLimits()
        {
        }




        private void trace_requesterBusy()
        {
            // The ready message is logged whether or not a trace callback is set; the busy flag
            // only with one.
            if (_RequestQueue.ReadyForMainRequest())
            {
                trace_AddMessage("Requester Ready");
            }
            if (_cb != null)
            {
                trace_AddInfo("busy", _bRequesterStarted.ToString());
            }
        }


        private void trace_locatorChange()
        {
            trace_AddMessage("LocatorChange: Mouse Up!");
            if (_cb != null)
            {
                trace_AddInfo("Left", SiguardTimeConverter.DebugStringUtc(_CurrentLocator.Left));
                trace_AddInfo("Right", SiguardTimeConverter.DebugStringUtc(_CurrentLocator.Right));
                trace_AddInfo("LeftLocator", SiguardTimeConverter.DebugStringUtc(_CurrentLocator.LeftLocator));
                trace_AddInfo("RightLocator", SiguardTimeConverter.DebugStringUtc(_CurrentLocator.RightLocator));
            }
        }

        private void trace_formulas()
        {
            if (_cb != null)
            {
                lock (_cb)
                {
                    trace_AddMessage("Formula Added");
                }
            }
        }

        private void trace_startNewContainer()
        {
            if (_cb != null)
            {
                trace_newContainerWatch.Start();
            }
        }

        private void trace_stopNewContainer()
        {
            if (_cb != null)
            {
                trace_newContainerWatch.Stop();
                trace_AddInfo("PerfNewContainer", trace_newContainerWatch.ElapsedTicks.ToString());
                trace_newContainerWatch.Reset();
            }
        }

        private void trace_startFormula()
        {
            if (_cb != null)
            {
                trace_ForumlaWatch.Start();
            }
        }

        private void trace_stopFormula()
        {
            if (_cb != null)
            {
                trace_ForumlaWatch.Stop();
                trace_AddInfo("PerfFormula", trace_ForumlaWatch.ElapsedTicks.ToString());
                trace_ForumlaWatch.Reset();
            }
        }

        private void trace_startProcess()
        {
            if (_cb != null)
            {
                trace_ProcessWatch.Start();
            }
        }

        private void trace_stopProcess()
        {
            if (_cb != null)
            {
                trace_ProcessWatch.Stop();
                trace_AddInfo("PerfProcess", trace_ProcessWatch.ElapsedTicks.ToString());
                trace_ProcessWatch.Reset();
            }
        }

        private void trace_startBuffer()
        {
            if (_cb != null)
            {
                trace_BufferWatch.Start();
            }
        }

        private void trace_stopBuffer()
        {
            if (_cb != null)
            {
                trace_BufferWatch.Stop();
                trace_AddInfo("PerfBuffer", trace_BufferWatch.ElapsedTicks.ToString());
                trace_BufferWatch.Reset();
            }
        }

        private void trace_startCache()
        {
            if (_cb != null)
            {
                trace_CacheWatch.Start();
            }
        }

        private void trace_stopCache()
        {
            if (_cb != null)
            {
                trace_CacheWatch.Stop();
                trace_AddInfo("PerfCache", trace_CacheWatch.ElapsedTicks.ToString());
                trace_CacheWatch.Reset();
            }
        }

        private void trace_startdispatch()
        {
            if (_cb != null)
            {
                trace_DispatchWatch.Start();
            }
        }

        private void trace_stopdispatch()
        {
            if (_cb != null)
            {
                trace_DispatchWatch.Stop();
                trace_AddInfo("PerfDispatch", trace_DispatchWatch.ElapsedTicks.ToString());
                trace_DispatchWatch.Reset();
            }
        }

        private void trace_IncEvent()
        {
            if (_cb != null)
            {
                // Starts the latency watch when a dispatch is posted; trace_DecEvent stops it in
                // Dispatch(false) and reports the elapsed ticks and the open event count.
                trace_ThreadWatch.Start();
                trace__CountEvents++;
            }
        }

        private void trace_DecEvent()
        {
            if (_cb != null)
            {
                trace_ThreadWatch.Stop();
                trace__CountEvents--;
                trace_AddInfo("PerfLatency", trace_ThreadWatch.ElapsedTicks.ToString());
                trace_AddInfo("OpenEvents", trace__CountEvents.ToString());
                trace_AddInfo("PerfLastDispatch", SiguardTimeConverter.DebugStringUtc(DateTime.UtcNow.Ticks));
                trace_ThreadWatch.Reset();

            }
        }

        private void trace_AddInfo(string Key, string Name)
        {
            lock (_traceDic)
            {
                // Each key keeps only its latest value.
                if (_traceDic.ContainsKey(Key))
                {
                    _traceDic[Key] = Name;
                }
                else
                {
                    _traceDic.Add(Key, Name);
                }
            }
        }

        private void trace_line()
        {
            lock (_traceMessages)
            {
                _traceMessages.Add("----------------------------------------------");
                // Adding the 101st entry empties the list completely, so it never holds more than
                // 100 entries.
                if (_traceMessages.Count > 100)
                {
                    _traceMessages.Clear();
                }
            }
        }

        private void trace_AddMessage(string Message)
        {
            lock (_traceMessages)
            {
                _traceMessages.Add(DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond + ": " + Message);
                if (_traceMessages.Count > 100)
                {
                    _traceMessages.Clear();
                }
            }
        }

        private void trace_flush()
        {
            if (_cb != null)
            {
                // Sends both the value dictionary and the message list under the callback lock,
                // and only when a callback is set.
                lock (_cb)
                {
                    lock (_traceDic)
                    {
                        _cb.UpdateTrace(_traceDic);
                        _cb.UpdateTrace(_traceMessages);
                    }
                }
            }
        }
        #endregion
    }
}
