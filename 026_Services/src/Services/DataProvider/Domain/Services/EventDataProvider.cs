/*
 * Feeds event data and alarm lists from an event requester to subscribed clients. It keeps a
 * bounded event buffer, the current alarm list and a small cache of received alarm lists. Locator
 * changes arriving in ChangeLocator queue time ranges in _RequestQueue and start them one at a
 * time through startRequest, while readAlarm issues separate alarm-list reads that
 * _openAlarmRequests tracks by handle. The requester answers through OnReceiveEvent, which routes
 * a container to either the alarm path or the event buffer and event clients, and through
 * OnRequestMessage, which finishes requests and starts the next queued one. Data changes end in
 * SendDispatchEvent, and Dispatch flushes every client and runs a retry timer while any client is
 * busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using System.Diagnostics;
using System.Threading;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class EventDataProvider : IxEventDataProvider, IxThickEventDataCallback,IxTraceProvider
    {

        #region SendExtraDispatchOnBusy
        /// <summary>
        /// Period of the retry timer in milliseconds. Dispatch uses this value as both due time and
        /// period while at least one client reports busy.
        /// </summary>
        private const int SendExtraDispatchTimerPeriodeInMS = 500;
        /// <summary>
        /// Created disabled in the constructor and only switched on or off by Dispatch. Its
        /// callback comes from a SendExtraDispatchOnBusy object built around this provider.
        /// </summary>
        private Timer _sendExtraDispatchOnBusyTimer;
        private TimerCallback _sendExtraDispatchOnBusyCallBack;
        /// <summary>
        /// Snapshot of each client's Busy flag, index-aligned with _clients and taken by
        /// IsExtraDispatchNeeded. It stays null until that method first runs and is rebuilt
        /// whenever the client count differs from it.
        /// </summary>
        private List<bool> _lastClientBusyState;
        #endregion

        #region members
        /// <summary>
        /// Der Name des Providers
        /// </summary>
        private string _Name;
        /// <summary>
        /// Buffer für neue, noch zu versendene Events
        /// </summary>
        private EventDataContainer _eventBuffer = new EventDataContainer( _cMaxTimeStamps);
        /// <summary>
        /// Die aktuelle Alarmliste
        /// </summary>
        private EventDataContainer _currentAlarmList = new EventDataContainer();
        /// <summary>
        /// Buffer für die fertig geladenen Alarmlisten
        /// </summary>
        private SortedDictionary<long, IxEventDataContainer> _alarmBuffer = new SortedDictionary<long, IxEventDataContainer>();
        /// <summary>
        /// Alle offenen Alarmanfragen
        /// </summary>
        private SortedDictionary<long, long> _openAlarmRequests = new SortedDictionary<long, long>();
        /// <summary>
        /// Die Liste der Clients
        /// </summary>
        private List<IxEventDataClient> _clients = new List<IxEventDataClient>();
        /// <summary>
        /// Online-Flag
        /// </summary>
        private volatile bool _bOnline = true;
        /// <summary>
        /// Der Event wird gerade geladen
        /// </summary>
        private volatile bool _bRequesterBusy = false;
        /// <summary>
        /// Flag ob die Verbindung unterbrochen ist (Umstieg auf Offline-Mode)
        /// </summary>
        private volatile bool _bRequesterDisconnected = true;
        /// <summary>
        /// Der Event wurde vom ThickClient gestartet, innerhalb der Locatorgrenzen, und der Client ist daher online
        /// </summary>
        /// <remarks>Ertste flanke setzt neue alarmliste, danach wird nicht mehr benötigt, nach timeout wieder capturen</remarks>
        private volatile bool _bOnlineSwitch = true;
        /// <summary>
        /// Der Provider hat schon einen Locator bekommen
        /// </summary>
        private volatile bool _bLocatorInited = false;
        /// <summary>
        /// Die Timestamps des Locators
        /// </summary>
        private LocatorInformation _currentLocator = new LocatorInformation(0, 0, 0, 0, 0);
        /// <summary>
        /// aktuelle Warteschlange
        /// </summary>
        private EventDataReqeustQueue _RequestQueue = new EventDataReqeustQueue();
        /// <summary>
        /// Alle Channel
        /// </summary>
        List<ChannelInfo> _channelInfo = new List<ChannelInfo>();
        /// <summary>
        /// Der geladene Permanentenzeitraum
        /// </summary>
        TimeRange _loadedPermanentArchive = new TimeRange(0, 0);
        /// <summary>
        /// Gibt an ob eine neue Alarmliste angefordert wird und noch nicht geladen wurde
        /// </summary>
        private bool _bWaitForNewAlarmlist = false;
        /// <summary>
        /// Konfigurationsservice
        /// </summary>
        private IConfigurationService _configService = null;
        /// <summary>
        /// Maximaler Abstand einer Alarmliste zum Ende des Intervalls
        /// </summary>
        /// <remarks>Wenn die Alarmliste vom Rand zu weit weg ist, wird eine neue Alarmliste angefordert</remarks>
        private const long _cMaxDelta = 3000000000;
        /// <summary>
        /// Maximale Anzahl Messages, die der Buffer enthalten kann.
        /// </summary>
        /// <remarks>assumes max 500 events per timestamp,assumes average packet size 10
        /// (500/10)*(1/60sec)*(60min)*(8Stunden Offlinecache) ~ 25 000
        /// </remarks>
        private const long _cMaxTimeStamps = 25000;

        /// <summary>
        /// Source of the requester. When this is null, createEventRequester returns null, and
        /// startRequest, readAlarm and stopRequest then do nothing.
        /// </summary>
        private IxSsiManagedFactory _SsiFactory = null;
        /// <summary>
        /// Helper, um die Erstellung eines Requesters zu isolieren
        /// </summary>
        /// <returns></returns>
        private IxEventDataRequester createEventRequester()
        {
            IxEventDataRequester eventRequester = null;
            if (_SsiFactory != null)
            {
                try
                {
                    // Passes this provider, which implements the callback interface, as the
                    // requester's callback target.
                    eventRequester = _SsiFactory.CreateEventRequester(this);
                }
                catch (Exception ex)
                {
                    // A failed creation leaves the provider without a requester and marks the
                    // connection as broken. The exception is traced and not rethrown, so
                    // construction still completes.
                    _bRequesterDisconnected = true;
                    //Trace Error
                    SiguardExceptionTraceHelper.TraceEx("createEventRequester", ex);
                }
            }
            return eventRequester;
        }
        /// <summary>
        /// Der Service, der den Provider erstellt hat
        /// </summary>
        private DPService _service = null;
        /// <summary>
        /// Der benutzte Requester
        /// </summary>
        IxEventDataRequester _requester = null;
        /// <summary>
        /// Der benutzte Processor (singleton)
        /// </summary>
        EventMessageProcessor _eventMessageProcessor = null;
        /// <summary>
        /// Die aktuell geladene Permanentennummer, nur lokal in diesem Service sichtbar, deshalb nicht alle
        /// Inhalte und Strukturen müssen das auch kennen
        /// </summary>
        int _PermanentNumber = 0;
        #endregion

        /// <summary>
        /// The requester is created first and may come back null. The shared EventMessageProcessor
        /// instance is then configured with lookup tables from the configuration service.
        /// ToDictionary throws if two chart measurements share an ID, which aborts construction.
        /// The retry timer is created last.
        /// </summary>
        public EventDataProvider(string Name, IxSsiManagedFactory factory, DPService service, IConfigurationService configService)
        {
            _service = service;
            _SsiFactory = factory;
            _Name = Name;
            _configService = configService;
            _requester = createEventRequester();
            _eventMessageProcessor = EventMessageProcessor.Instance;
            _eventMessageProcessor.SetConfig(_configService.ChartMeasurementList.ToDictionary(cml => cml.ID, cml => cml.Name),
                                    _configService.PmuDeviceNames,
                                    _configService.PmuNames,
                                    _configService.IsdNames,
                                    _configService.EventDict,
                                    _configService.EventTransition );

            // Timer stoppen
            _sendExtraDispatchOnBusyCallBack = new TimerCallback(new SendExtraDispatchOnBusy(this).CheckAndSendExtraDispatch);
            // Timeout.Infinite for both due time and period keeps the timer idle until Dispatch
            // changes it.
            _sendExtraDispatchOnBusyTimer = new Timer(_sendExtraDispatchOnBusyCallBack, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Releases the requester only if Dispose has not done so already, because Dispose sets the
        /// field to null after releasing it.
        /// </summary>
        ~EventDataProvider()
        {
            if (_requester != null)
            {
                _requester.ManagedDispose();
            }
        }

        /// <summary>
        /// After the requester is released and nulled, neither the finalizer nor a later
        /// startRequest, readAlarm or stopRequest call touches it again.
        /// </summary>
        public void Dispose()
        {
            if (_requester != null)
            {
                _requester.ManagedDispose();
                _requester = null;
            }
            _currentAlarmList.Clear();
            _eventBuffer.Clear();
            _alarmBuffer.Clear();
            // The client list is cleared under its lock, so a Dispatch running on another thread
            // finishes its loop before the list is emptied.
            lock (_clients)
            {
                _clients.Clear();
            }
        }


        #region IEventDataProvider Members

        public string Name
        {
            get { return _Name; }
        }


        /// <summary>
        /// hasClients is sampled before the client is added, so only the first subscriber starts
        /// the provider, and only when no trace callback is attached. The new client starts with
        /// the current locator's bounds and current time. updateNewClient then sends it what is
        /// already buffered, all inside the _clients lock, so Dispatch waits until the client has
        /// its initial data.
        /// </summary>
        public void Subscribe(IxEventPresentationCallback callback, eEventSubscriptionType options)
        {
            bool waschanging = hasClients();
            lock (_clients)
            {
                TimeRange range = new TimeRange(_currentLocator.LeftLocator, _currentLocator.RightLocator);
                PresentationEventClient newClient = new PresentationEventClient(options, callback, range);
                newClient.SetCurrentTime(_currentLocator.CurrentLocator);
                _clients.Add(newClient);

                if (!waschanging)
                {
                    // startProvider runs inside the lock and ends in ChangeLocator, which takes
                    // the same lock again. Monitor allows this on the same thread.
                    startProvider();
                }

                updateNewClient(newClient);
            }
        }


        /// <summary>
        /// Removes only the first client whose Callback matches. The break is also required because
        /// removing from a List inside foreach would make the next iteration throw. When neither
        /// clients nor a trace callback remain, the provider stops fetching but keeps its buffers.
        /// </summary>
        public void Unsubscribe(IxEventPresentationCallback callback)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.Callback == callback)
                    {
                        _clients.Remove(client);
                        break;
                    }
                }
            }
            if (!hasClients())
            {
                stopProvider();
            }
        }


        /// <summary>
        /// Follows the same steps as the presentation Subscribe, but the client is later found
        /// through RawCallback instead of Callback.
        /// </summary>
        public void Subscribe(IxEventDataCallback callback, eEventSubscriptionType options)
        {
            bool waschanging = hasClients();
            lock (_clients)
            {
                TimeRange range = new TimeRange(_currentLocator.LeftLocator, _currentLocator.RightLocator);
                EventClient newClient = new EventClient(options, callback, range);
                newClient.SetCurrentTime(_currentLocator.CurrentLocator);
                _clients.Add(newClient);
                if (!waschanging)
                {
                    startProvider();
                }

                updateNewClient(newClient);
            }
        }


        /// <summary>
        /// Registers a FiteredEventClient limited to the given channel and device ids. Otherwise it
        /// follows the same start-and-seed sequence as Subscribe.
        /// </summary>
        public void SubscribeFiltered(IxEventDataCallback callback, eEventSubscriptionType options, IEnumerable<long> Channelids, IEnumerable<long> PmuDevices)
        {
            bool waschanging = hasClients();
            lock (_clients)
            {
                TimeRange range = new TimeRange(_currentLocator.LeftLocator, _currentLocator.RightLocator);
                FiteredEventClient newClient = new FiteredEventClient(options, Channelids, PmuDevices, callback, range);
                newClient.SetCurrentTime(_currentLocator.CurrentLocator);
                _clients.Add(newClient);
                if (!waschanging)
                {
                    startProvider();
                }

                updateNewClient(newClient);
            }
        }

        /// <summary>
        /// This overload builds a FilteredIsdEventClient from only the callback and range. The
        /// options argument is not passed to it.
        /// </summary>
        public void SubscribeFiltered(IxEventDataCallback callback, eEventSubscriptionType options)
        {
            bool waschanging = hasClients();
            lock (_clients)
            {
                TimeRange range = new TimeRange(_currentLocator.LeftLocator, _currentLocator.RightLocator);
                FilteredIsdEventClient newClient = new FilteredIsdEventClient(callback, range);
                newClient.SetCurrentTime(_currentLocator.CurrentLocator);
                _clients.Add(newClient);
                if (!waschanging)
                {
                    startProvider();
                }

                updateNewClient(newClient);
            }
        }
        /// <summary>
        /// Matches on RawCallback, so it removes the first client added through any of the
        /// event-data Subscribe, SubscribeFiltered or SubscribeConfigChange methods with this
        /// callback.
        /// </summary>
        public void Unsubscribe(IxEventDataCallback callback)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.RawCallback == callback)
                    {
                        _clients.Remove(client);
                        break;
                    }
                }
            }
            if (!hasClients())
            {
                stopProvider();
            }
        }


        /// <summary>
        /// Config-change clients are created like other subscribers. Their Type decides whether
        /// updateNewClient and later routing give them event containers or alarm lists.
        /// </summary>
        public  void SubscribeConfigChange(IxEventDataCallback callback, eEventSubscriptionType options)
        {
            bool waschanging = hasClients();
            lock (_clients)
            {
                TimeRange range = new TimeRange(_currentLocator.LeftLocator, _currentLocator.RightLocator);
                ConfigChangeEventClient newClient = new ConfigChangeEventClient(options, callback, range);
                newClient.SetCurrentTime(_currentLocator.CurrentLocator);
                _clients.Add(newClient);

                if (!waschanging)
                {
                    startProvider();
                }

                updateNewClient(newClient);
            }

        }


        /// <summary>
        /// Works the same way as Unsubscribe(IxEventDataCallback): the first client with a matching
        /// RawCallback is removed, whatever its kind.
        /// </summary>
        public void UnsubscribeConfigChange(IxEventDataCallback callback)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.RawCallback == callback)
                    {
                        _clients.Remove(client);
                        break;
                    }
                }
            }
            if (!hasClients())
            {
                stopProvider();
            }
        }


        /// <summary>
        /// Only the first presentation client with this callback gets the new top/bottom range, and
        /// rows is not used. The change is recorded for tracing when a trace callback is set.
        /// </summary>
        public void SetShownRange(IxEventPresentationCallback callback, long top,long bottom, long rows)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.Callback == callback)
                    {
                        client.SetClientTimeRange(new TimeRange(top, bottom));
                        trace_clientRangeChanged(client);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// There is no break here, so every client registered with this callback gets the flag.
        /// Dispatch reads the flag to decide whether the retry timer keeps running.
        /// </summary>
        public void SetClientBusy(IxEventPresentationCallback callback, bool Busy)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.Callback == callback)
                    {
                        client.SetClientBusy(Busy);
                    }
                }
            }
        }

        /// <summary>
        /// RawCallback variant of SetClientBusy. It also updates every matching client.
        /// </summary>
        public void SetClientBusy(IxEventDataCallback callback, bool Busy)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.RawCallback == callback)
                    {
                        client.SetClientBusy(Busy);
                    }
                }
            }
        }
        /// <summary>
        /// Uses a type test against FiteredEventClient, so only clients of that type, or of types
        /// derived from it, get the flag.
        /// </summary>
        public void SetAllFilteredEventClientsBusy(bool busy)
        {
            lock (_clients)
            {
                foreach (IxEventDataClient client in _clients)
                {
                    if (client is FiteredEventClient)
                    {
                        client.SetClientBusy(busy);
                    }
                }
            }
        }

        #endregion

        #region IxEventDataCallback Members

        /// <summary>
        /// The handle tells the two kinds of reply apart. A handle that readAlarm recorded in
        /// _openAlarmRequests marks an alarm list, and any other handle carries range events. Every
        /// container first passes through the shared message processor under a lock on the
        /// container itself. Both paths end with SendDispatchEvent.
        /// </summary>
        public void OnReceiveEvent(long Handle, IxEventDataContainer container)
        {
            // Once the owning service has begun its global dispose, incoming data is dropped
            // without processing.
            if (_service.GlobalDisposeStarted) return;
            trace_newContainer(container);
            lock (container)
            {
                trace_startprocessnewcontainer();
                _eventMessageProcessor.ProcessEvents(container);
                trace_stopprocessnewcontainer();
            }

            // The handle stays in _openAlarmRequests after its list arrives. It is removed only
            // when OnRequestMessage reports type 5 for it, or when stopRequest clears all open
            // reads.
            if (_openAlarmRequests.ContainsKey(Handle))
            {
                lock (_openAlarmRequests)
                {
                    foreach (KeyValuePair<long, long> kv in _openAlarmRequests)
                    {
                        if (kv.Key == Handle)
                        {
                            //nur speichern wenn die aktuelle Locatorzeit noch übereinstimmt
                            //oder der Client im Online Modus ist
                            if (kv.Value == _currentLocator.CurrentLocator || _bOnline)
                            {
                                // Lists are cached under the container's MaxTime. A later list
                                // with the same MaxTime replaces the earlier one instead of making
                                // Add throw.
                                if (_alarmBuffer.ContainsKey(container.MaxTime))
                                {
                                    _alarmBuffer[container.MaxTime] = container;
                                }
                                else
                                {
                                    _alarmBuffer.Add(container.MaxTime, container);
                                }

                                processNewAlarmList(container);
                            }
                        }
                    }
                }
            }
            else
            {
                // Range and live events are stored in the bounded event buffer first, so late
                // subscribers and later locator changes can be served from it through GetSubSet.
                lock (_eventBuffer)
                {
                    _eventBuffer.AddEventContainer(container);
                }

                //sende an clients
                lock (_clients)
                {
                    foreach (IxEventDataClient client in _clients)
                    {
                        // Only eEvents clients take raw events here. Other client kinds receive
                        // the alarm list through processNewEventListForAlarms.
                        if (client.Type == eEventSubscriptionType.eEvents)
                        {
                            //falls im online Modus komplett senden, ansonsten nur falls der Zeitstempel übereinstimmt
                            if (_bOnline || client.IsAffected(container))
                            {
                                client.AddContainer(container);
                            }
                        }
                    }
                }

                // The alarm list is updated after the clients have been handed the container and
                // before the next statement empties it.
                processNewEventListForAlarms(container);

                //pro Performance den Container  löschen
                container.Clear();
            }

            // Runs for both alarm and event replies, after the container has been handed on.
            SendDispatchEvent();
        }

        /// <summary>
        /// The existing comments name message types 5, 3 and 1. Any other type is only traced.
        /// </summary>
        public void OnRequestMessage(long MessageType, long MessageContent)
        {
            if (_service.GlobalDisposeStarted) return;
            trace_RequestMessage(MessageType, MessageContent);

            //das passiert falls die Anfrage von der Alarmliste $null/leer ist
            if (MessageType == 5)
            {
                lock (_openAlarmRequests)
                {
                    // A type-5 message carrying a handle from readAlarm closes that alarm read and
                    // ends the wait for a new list. Any other handle is treated as the end of a
                    // range request.
                    if (_openAlarmRequests.ContainsKey(MessageContent))
                    {
                        _openAlarmRequests.Remove(MessageContent);
                        _bWaitForNewAlarmlist=false;
                    }
                    else
                    {
                        if (_RequestQueue.CurrentRequest != null)
                        {
                            // FinishRequest is skipped when the current request's To is 2, the
                            // upper bound that ChangeLocator uses in online mode. Otherwise the
                            // request is finished at the buffer's newest time.
                            if (_RequestQueue.CurrentRequest.To != 2)
                            {
                                _RequestQueue.FinishRequest(MessageContent, _eventBuffer.MaxTime);
                            }
                        }
                        else
                        {
                            _RequestQueue.FinishRequest(MessageContent, _eventBuffer.MaxTime);    
                        }
                        
                        // Clearing the busy flag lets tryStartNextReqeust start the next queued
                        // range, since only one range request runs at a time.
                        _bRequesterBusy = false;
                        trace_chache();
                        tryStartNextReqeust();
                    }
                }
                return;
            }
            //Server ist nicht da, starte offline Modus ohne Verzögerung
            if (MessageType == 3)
            {
                // No buffers are reset here. The provider only records that the requester is idle
                // and disconnected.
                _bRequesterBusy = false;
                _bRequesterDisconnected = true;
                return;
            }
            //Server ist da, reset die Daten um den Online Modus zu erzwingen
            if (MessageType == 1)
            {
                // The reset happens only while the connection is marked as broken. Any request is
                // stopped, cached alarms, events and the queue are dropped, and a dispatch lets
                // clients refresh. _bRequesterDisconnected starts true, so the first type-1
                // message after construction takes this path.
                if (_bRequesterDisconnected)
                {
                    stopRequest();
                    _alarmBuffer.Clear();
                    _eventBuffer.Clear();
                    _RequestQueue.Reset();
                    SendDispatchEvent();
                    return;
                }
            }
            //	Nothing to do!
            return;
        }

        #endregion

        #region public HelperMethods

        /// <summary>
        /// Stops the ThreadSync stopwatch that SendDispatchEvent started, so the trace shows the
        /// delay between requesting a dispatch and performing it. Every client is dispatched
        /// whether busy or not. The retry timer is armed at 500 ms if any client was busy and
        /// stopped otherwise. Trace data is flushed after the lock is released.
        /// </summary>
        public void Dispatch()
        {
            trace_stopThreadSync();
            lock (_clients)
            {
                trace_startDispatchPresentation();
                bool anyClientBusy = false;
                foreach (IxEventDataClient client in _clients)
                {
                    if (client.Busy==true)
                    {
                        anyClientBusy = true;
                    }
                    
                    client.Dispatch();
                }

                if (anyClientBusy)
                {
                    //Es müssen Nachversände getätigt werden, daher den Timer aktivieren
                    _sendExtraDispatchOnBusyTimer.Change(SendExtraDispatchTimerPeriodeInMS, SendExtraDispatchTimerPeriodeInMS);
                }
                else
                {
                    //Timer stoppen, da keine neue Daten mehr gesendet werden müssen.
                    _sendExtraDispatchOnBusyTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }

                trace_stopDispatchPresentation();
            }

            flushTrace();
        }

        /// <summary>
        /// Reports whether any busy flag changed since the previous call, using
        /// _lastClientBusyState as memory. When the snapshot is missing or the client count
        /// differs, it is rebuilt and the result is true if any client is busy. Example: snapshot
        /// [false, true] and current flags [false, false] give true, and the snapshot becomes
        /// [false, false]. An immediate second call gives false.
        /// </summary>
        public bool IsExtraDispatchNeeded()
        {
            bool returnValue = false;
            if (_lastClientBusyState == null || _lastClientBusyState.Count != _clients.Count)
            {
                _lastClientBusyState = new List<bool>(_clients.Count);
                foreach (IxEventDataClient client in _clients)
                {
                    _lastClientBusyState.Add(client.Busy);
                    if (client.Busy == true)
                    {
                        returnValue = true;
                    }
                }
            }
            else
            {
                for(int index=0; index<_clients.Count;index++)
                {
                    if ((_clients[index].Busy != _lastClientBusyState[index] ))
                    {
                        returnValue = true;
                        _lastClientBusyState[index] = _clients[index].Busy;
                    }
                }
            }
            
            return returnValue;
        }


        /// <summary>
        /// Starts the ThreadSync stopwatch, then passes this provider to the owning service's
        /// Dispatch with false as the second argument.
        /// </summary>
        public void SendDispatchEvent()
        {
            trace_startThreadSync();
            _service.Dispatch(this,false );
        }

        #endregion

        #region IxTraceProvider Members

        /// <summary>
        /// The trace callback counts as a client in hasClients, so subscribing for trace alone
        /// starts the provider and keeps it fetching. Only one trace callback is held, and a second
        /// subscription replaces the first.
        /// </summary>
        public void SubscribeForTrace(IxTraceCallback cb)
        {
            bool waschanging = hasClients();
            _cb = cb;

            if (!waschanging)
            {
                startProvider();
            }
        }

        /// <summary>
        /// Dropping the trace callback stops the provider only if no data clients remain.
        /// </summary>
        public void UnsubscribeForTrace()
        {
            _cb = null;

            if (!hasClients())
            {
                stopProvider();
            }
        }

        #endregion

        #region private HelperMethods
        /// <summary>
        /// Startet das erneute laden der Daten aus dem eventRequester.
        /// </summary>
        /// <remarks>Wird z.B. bei Connect, oder Permanent = Online gebraucht, da sonst der Timestamp Link korrupt ist.</remarks>
        public void UpdateProvider()
        {
            //Alarmanfragen stoppen
            stopRequest();
            //Alarmbuffer löschen
            _alarmBuffer.Clear();
            //Eventlist löschen
            _eventBuffer.Clear();
            // The queue is reset together with the buffers it describes, so startProvider at the
            // end requests the current window without relying on earlier coverage.
            _RequestQueue.Reset();
            //alle Clients löschen
            foreach (IxEventDataClient client in _clients)
            {
                // Clients drop their content. The alarm list is then replaced by an empty
                // container rather than null, so processNewEventListForAlarms still runs and
                // processAlarm re-reads the list.
                client.Clear();
            }

            //Alarmlist löschen
            _currentAlarmList = new EventDataContainer();

            //Requester neu starten
            startProvider();
        }

        /// <summary>
        /// Tracemethoden, falls keine Capturethread laufen soll
        /// </summary>
        #region Trace

        private IxTraceCallback _cb;
        /// <summary>
        /// Each stopwatch times one stage. It is started and stopped only while a trace callback is
        /// set, and after stopping, its tick count is written with trace_AddInfo and the stopwatch
        /// is reset.
        /// </summary>
        Stopwatch trace_newContainerWatch = new Stopwatch();
        Stopwatch trace_dispatchPresentation = new Stopwatch();
        Stopwatch trace_dispatchFiltered = new Stopwatch();
        Stopwatch trace_ThreadSync = new Stopwatch();
        Stopwatch trace_processNewcontainer = new Stopwatch();

        /// <summary>
        /// Writes the queue's debug counts for loaded holes and open requests, plus the event
        /// buffer's bounds and sizes, into the trace dictionary. Unlike most trace helpers, it does
        /// not check _cb.
        /// </summary>
        void trace_chache()
        {
            trace_AddInfo("EventCacheHoles", _RequestQueue.DebugLoaded().ToString());
            trace_AddInfo("EventRangeRequest", _RequestQueue.DebugOpenRequests().ToString());
            trace_AddInfo("EventMin", SiguardTimeConverter.DebugStringUtc(_eventBuffer.MinTime));
            trace_AddInfo("EventMax", SiguardTimeConverter.DebugStringUtc(_eventBuffer.MaxTime));
            trace_AddInfo("EventTimeStampCount", _eventBuffer.TimeStamps().Count().ToString());
            trace_AddInfo("EventCount", _eventBuffer.Count.ToString());
        }

        void trace_RequestMessage(long messageType, long message)
        {
            if (_cb != null)
            {
                trace_AddInfo("RequesterMessage", "MessageType: " + messageType + " Message:" + message);
            }
        }

        /// <summary>
        /// Records the buffer state before the new container is processed, then the container's own
        /// time span, its count and the time it was received.
        /// </summary>
        void trace_newContainer(IxEventDataContainer container)
        {
            if (_cb != null)
            {

                trace_AddInfo("EventCount", _eventBuffer.Count.ToString());
                trace_AddInfo("EventTimeStampCount", _eventBuffer.TimeStamps().Count().ToString());
                trace_AddInfo("EventMin", SiguardTimeConverter.DebugStringUtc(_eventBuffer.MinTime));
                trace_AddInfo("EventMax", SiguardTimeConverter.DebugStringUtc(_eventBuffer.MaxTime));

                trace_AddInfo("EventLastUpdateFrom", SiguardTimeConverter.DebugStringUtc(container.MinTime));
                trace_AddInfo("EventLastUpdateTo", SiguardTimeConverter.DebugStringUtc(container.MaxTime));
                trace_AddInfo("EventLastUpdateCount", container.Count.ToString());
                trace_AddInfo("EventLastUpdate", SiguardTimeConverter.DebugStringUtc(SiguardTimeConverter.Now));
            }
        }

        void trace_clientRangeChanged(IxEventDataClient client)
        {
            if ((_cb != null))
            {
                trace_AddInfo("message", "Client changed Range to: " + SiguardTimeConverter.DebugStringUtc(client.TimeRange.Left) + " To " + SiguardTimeConverter.DebugStringUtc(client.TimeRange.Right));
            }
        }

        void trace_changeonline()
        {
            if (_cb != null)
            {
                trace_AddInfo("message", "Online: " + _bOnline.ToString());
            }
        }

        void trace_startDispatchFiltered()
        {
            if (_cb != null)
            {
                trace_dispatchFiltered.Start();
            }
        }
        void trace_stopDispatchFiltered()
        {
            if (_cb != null)
            {
                trace_dispatchFiltered.Stop();
                trace_AddInfo("PerfDispatchGoogle", trace_dispatchPresentation.ElapsedTicks.ToString());
                trace_dispatchPresentation.Reset();
            }
        }

        void trace_startDispatchPresentation()
        {
            if (_cb != null)
            {
                trace_dispatchPresentation.Start();
            }
        }
        void trace_stopDispatchPresentation()
        {
            if (_cb != null)
            {
                trace_dispatchPresentation.Stop();
                trace_AddInfo("PerfDispatch", trace_dispatchPresentation.ElapsedTicks.ToString());
                trace_dispatchPresentation.Reset();
            }
        }

        void trace_startNewContainer()
        {
            if (_cb != null)
            {
                trace_dispatchPresentation.Start();
            }
        }
        void trace_stopNewContainer()
        {
            if (_cb != null)
            {
                trace_dispatchPresentation.Stop();
                trace_AddInfo("PerfProcessNewContainer", trace_dispatchPresentation.ElapsedTicks.ToString());
                trace_dispatchPresentation.Reset();
            }
        }

        void trace_startThreadSync()
        {
            if (_cb != null)
            {
                trace_ThreadSync.Start();
            }
        }
        /// <summary>
        /// Paired with trace_startThreadSync in SendDispatchEvent and called at the start of
        /// Dispatch.
        /// </summary>
        void trace_stopThreadSync()
        {
            if (_cb != null)
            {
                trace_ThreadSync.Stop();
                trace_AddInfo("PerfThreadSync", trace_ThreadSync.ElapsedTicks.ToString());
                trace_ThreadSync.Reset();
            }
        }


        void trace_startprocessnewcontainer()
        {
            if (_cb != null)
            {
                trace_processNewcontainer.Start();
            }
        }
        void trace_stopprocessnewcontainer()
        {
            if (_cb != null)
            {
                trace_processNewcontainer.Stop();
                trace_AddInfo("PerfProcessNewContainer", trace_processNewcontainer.ElapsedTicks.ToString());
                trace_processNewcontainer.Reset();
            }
        }

        /// <summary>
        /// _traceDic keeps one value per key until flushTrace. _traceMessages holds time-stamped
        /// lines and separator lines.
        /// </summary>
        Dictionary<string, string> _traceDic = new Dictionary<string, string>();
        List<string> _traceMessages = new List<string>();
        /// <summary>
        /// A later value overwrites an earlier one under the same key, so between two flushes only
        /// the newest value per key is sent.
        /// </summary>
        void trace_AddInfo(string Key, string Name)
        {
            lock (_traceDic)
            {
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

        void trace_line()
        {
            lock (_traceMessages)
            {
                _traceMessages.Add("----------------------------------------------");
                // Same cap as trace_AddMessage: the list is emptied entirely once it exceeds 100
                // entries.
                if (_traceMessages.Count > 100)
                {
                    _traceMessages.Clear();
                }
            }
        }
        void trace_AddMessage(string Message)
        {
            lock (_traceMessages)
            {
                _traceMessages.Add(DateTime.Now.ToShortTimeString() + ": " + Message);
                // The list is emptied rather than trimmed. The 101st entry clears all of them,
                // including itself.
                if (_traceMessages.Count > 100)
                {
                    _traceMessages.Clear();
                }
            }
        }

        /// <summary>
        /// Sends the messages first and then the key/value pairs, and empties both. This is done
        /// under the _traceDic lock, so trace_AddInfo cannot insert between sending and clearing.
        /// </summary>
        void flushTrace()
        {
            if (_cb != null)
            {
                lock (_traceDic)
                {
                    _cb.UpdateTrace(_traceMessages);
                    _cb.UpdateTrace(_traceDic);
                    _traceDic.Clear();
                    _traceMessages.Clear();
                }
            }
        }

        #endregion

        /// <summary>
        /// Startet die gesamte Liveschleife des Providers
        /// </summary>
        private void startProvider()
        {
            // Without an initialised locator there is nothing to request yet, and the first
            // ChangeLocator call takes over. Otherwise the current locator is replayed through
            // ChangeLocator as a copy with MouseUp set and its bounds shifted by one, so it
            // differs from _currentLocator in every position. Example: left/right/current
            // 100/200/150 becomes 99/201/151. The shifted copy then becomes the stored locator.
            if (_bLocatorInited)
            {
                LocatorInformation info = new LocatorInformation(_currentLocator);
                info.MouseUp = true;
                info.LeftLocator = info.LeftLocator - 1;
                info.RightLocator = info.RightLocator + 1;
                info.CurrentLocator = info.CurrentLocator + 1;
                ChangeLocator(info);
            }
        }
        /// <summary>
        /// Stoppt die gesamte Liveschleife des Providers
        /// </summary>
        private void stopProvider()
        {
            //nur aufhoeren zu holen, nicht den Buffer wegwerfen
            if (_bRequesterBusy)
            {
                // Only a running request is stopped. The event and alarm buffers stay, so a later
                // subscriber can be served from them.
                stopRequest();
            }
            _RequestQueue.ClearRequest();
        }
        
        
        /// <summary>
        /// Hilfsrutine, um terminate aufzurufen
        /// </summary>
        private void stopRequest()
        {
            // Stops the requester and forgets every open alarm read. Replies that later arrive for
            // those handles no longer match _openAlarmRequests in OnReceiveEvent.
            if (_requester != null)
            {
                lock (_requester)
                {
                    _requester.Stop();
                    _bRequesterBusy = false;
                    _bWaitForNewAlarmlist = false;
                    _openAlarmRequests.Clear();
                }
            }
        }
        /// <summary>
        /// Starts a range read for the current archive number and returns its handle, or -2 when
        /// there is no requester. Reversed bounds are swapped unless To is 2 or long.MinValue, or
        /// From is long.MaxValue. Example: From 500 and To 100 start (100, 500), while From 500 and
        /// To 2 pass unchanged. The busy flag then blocks tryStartNextReqeust until
        /// OnRequestMessage clears it.
        /// </summary>
        private long startRequest(long From, long To)
        {
            long returnValue = -2;
            if (_requester != null)
            {
                lock (_requester)
                {
                    if (From > To && 2 != To && To != long.MinValue
                        && From != long.MaxValue)
                    {
                        long temp = To;
                        To = From;
                        From = temp;
                    }
                    returnValue = _requester.Start(From, To, _PermanentNumber);
                    _bRequesterBusy = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the alarm list for Time unless a read for that exact time is already open. It
        /// records handle→time so OnReceiveEvent can recognise the reply. Returns the new handle,
        /// or -50 when there is no requester or the read would duplicate an open one. Setting the
        /// wait flag stops offline events from being merged into the old list.
        /// </summary>
        private long readAlarm(long Time)
        {
            long returnValue = -50;

            trace_AddInfo("Read Alarm", "Read");

            if (_requester != null)
            {
                lock (_openAlarmRequests)
                {
                    if (!_openAlarmRequests.Values.Contains(Time))
                    {
                        _bWaitForNewAlarmlist = true;
                        returnValue = _requester.Read(Time, _PermanentNumber);
                        // If the requester returns a handle that is already recorded, the handle
                        // keeps its original time and the new time is not stored.
                        if (!_openAlarmRequests.ContainsKey(returnValue))
                        {
                            _openAlarmRequests.Add(returnValue, Time);
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Does nothing while a range request is running, or when there is no subscriber (a trace
        /// callback counts as one). Otherwise it takes the queue's next request, if any, starts it,
        /// and stores the handle on it so FinishRequest can refer to it later.
        /// </summary>
        private void tryStartNextReqeust()
        {
            //neue Anfrage starten falls fertig mit der vorhandenen Anfrage, der Client noch existiert und die Anfrage online war
            if (!_bRequesterBusy)
            {
                if (hasClients())
                {
                    EventDataRequest request = _RequestQueue.GetNextRequest();

                    if (request != null)
                    {
                        request.Handle = startRequest(request.From, request.To);
                    }
                }
            }
        }

        /// <summary>
        /// Behandelt das hinzufügen eines neuen Clients, oder eines bufferstarts
        /// </summary>
        /// <param name="client"></param>
        private void updateNewClient(IxEventDataClient client)
        {
            // Event clients get the buffered events inside their own range immediately. The
            // temporary subset is cleared after the dispatch.
            if (client.Type == eEventSubscriptionType.eEvents)
            {
                //start requesting events
                IxEventDataContainer container = _eventBuffer.GetSubSet(client.TimeRange);
                client.AddContainer(container);
                client.Dispatch();
                container.Clear();
            }
            else
            {
                //falls der Online Modus noch nicht gestartet ist, und die lokale Alarmliste nicht aktuell ist, jetzt holen
                if (_currentAlarmList == null || _currentAlarmList.TimeStamps().Count() == 0)
                {
                    // With no usable alarm list, online mode reads one at the current position.
                    // Offline, only the first client triggers a read, at the left locator. Later
                    // clients wait for the list that processNewAlarmList sends to every non-event
                    // client.
                    if (_bOnline)
                    {
                        _bWaitForNewAlarmlist = true;
                        readAlarm(_currentLocator.CurrentLocator);
                    }
                    else
                    {
                        _bWaitForNewAlarmlist = true;
                        //erster Client erhält automatisch die Force-Offline, der Alarmrequest kommt dann mit einer verzögerung vom Timelink
                        if (_clients.Count == 1)
                            {
                            readAlarm(_currentLocator.LeftLocator);
                        }
                    }
                }
                else
                {
                    //sonst aktuelle alarmliste schicken
                    client.AddContainer(_currentAlarmList);
                    client.Dispatch();
                }
            }
        }

        /// <summary>
        /// Unkonkreter Sicherheitscheck
        /// </summary>
        /// <returns></returns>
        private bool hasClients()
        {
            // The trace callback counts as a client. Every start and stop decision uses this
            // check, so an attached trace keeps requests running even with no data clients.
            if (_clients.Count > 0)
            {
                return true;
            }
            else
            {
                if (_cb != null)
                {
                    return true;

                }
            }
            return false;
        }


        #region EventRoutinen

        /// <summary>
        /// Resolution has no effect on this provider.
        /// </summary>
        public void ChangeResolution(int Resolution)
        {
            //nothing to do here
        }

        public void ChangeOnline(bool IsOnline)
        {
            try
            {
                // Only an actual change of mode sets _bOnlineSwitch. The next qualifying
                // ChangeLocator call then discards running requests and reads a fresh alarm list
                // for the new mode.
                if (_bOnline != IsOnline)
                {
                    trace_changeonline();
                    _bOnline = IsOnline;
                    _bOnlineSwitch = true;
                }
            }
            catch (Exception ex)
            {
                //Trace Error
                SiguardExceptionTraceHelper.TraceEx("ChangeOnline", ex);
            }
        }

        /// <summary>
        /// The first call adopts the locator, and with no clients the locator is only stored. The
        /// main block runs when there are clients and the mouse is released, or whenever the left
        /// bound moved right. It handles leaving an archive slice, rebuilds requests when the mode
        /// switched or the selection moved, updates the alarm list when the current position moved,
        /// and finally stores the locator. An exception is traced and swallowed, and then
        /// _currentLocator keeps its old value.
        /// </summary>
        public void ChangeLocator(LocatorInformation locator)
        {
            try
            {
                if (!_bLocatorInited)
                {
                    _currentLocator = new LocatorInformation(locator);
                    _bLocatorInited = true;
                }
                //falls es keine clients mehr gibt, entweder Locator auf 0 resetten, oder so lassen
                if (!hasClients())
                {
                    _currentLocator = new LocatorInformation(locator);
                    //falls bekanntermaßen noch clients da sind, auf falsche Events überprüfen
                }
                else if (locator.Left > _currentLocator.Left)
                {
                    // A left bound moving right takes older events out of view. They are removed
                    // before any later step reads the buffer.
                    checkBuffer(locator);
                }

                if ((hasClients() && (locator.MouseUp || //erst wenn die Maus losgelassen wird, da bei gedrückter Maus keine endgültige Einstellung gegeben ist.
                    !_bLocatorInited)) //oder noch nie gesetzt wurde
                    || locator.Left > _currentLocator.Left
                    )
                {
                    // Runs before any new request, so leaving an archive slice resets
                    // _PermanentNumber before startRequest or readAlarm uses it.
                    checkPermanentChange(locator.Left, locator.Right);

                    if (_bOnlineSwitch || locator.SelectionMoved(_currentLocator))
                    {
                        TimeRange range = null;

                        // Offline, the request covers the visible window. Online, its upper bound
                        // is 2, which startRequest leaves unswapped and OnRequestMessage does not
                        // finish.
                        if (!_bOnline)
                        {
                            range = new TimeRange(locator.LeftLocator, locator.RightLocator);
                        }
                        else
                        {
                            range = new TimeRange(locator.LeftLocator, 2);
                        }

                        if (_bOnlineSwitch)
                        {
                            // The mode switch is handled once here. The running request and the
                            // queue are discarded, and a new alarm list is read: offline at the
                            // current position, online at the left edge.
                            _bOnlineSwitch = false;
                            stopRequest();
                            _RequestQueue.Reset();
                            checkBuffer(locator);

                            //wenn als letztes im Offline Schleife gewesen ist,
                            //alte alarmliste nehmen und alles weitere nachschieben

                            if (!_bOnline)
                            {
                                //dadurch das man nicht mehr auf der aktuell anzufordernden Zeit ist muss hier auch die Abfrage beendet
                                //und eventl. eine neue Abfrage gestartet werden ( mit Bug 6036 ist das jetzt auch der Fall)
                                if (_RequestQueue.CurrentRequest != null)
                                {
                                    // Offline, the queue's current request is finished explicitly
                                    // at the buffer's newest time before the alarm read.
                                    _RequestQueue.FinishRequest(_RequestQueue.CurrentRequest.Handle, _eventBuffer.MaxTime);
                                }

                                _bWaitForNewAlarmlist = true;
                                readAlarm(locator.CurrentLocator);
                            }
                            else
                            {
                                _bWaitForNewAlarmlist = true;
                                readAlarm(locator.LeftLocator);
                            }

                            //Offline Reqeust leeren
                            _RequestQueue.ClearRequest();
                        }

                        // The range is added after ClearRequest, so this request is the one that
                        // stays queued and is started.
                        _RequestQueue.AddRequest(range);
                        tryStartNextReqeust();

                        //sende die im Eventbuffer liegenden events an die clients
                        IxEventDataContainer container = _eventBuffer.GetSubSet(range);

                        // Each event client's window is set to the new range. Online, every such
                        // client gets the subset. Offline, only clients affected by it get data,
                        // but an empty subset still triggers Dispatch so those clients show the
                        // empty window.
                        lock (_clients)
                        {
                            foreach (IxEventDataClient client in _clients)
                            {
                                if (client.Type == eEventSubscriptionType.eEvents)
                                {
                                    client.SetTimeRange(range);
                                    if (_bOnline || client.IsAffected(container))
                                    {
                                        client.AddContainer(container);
                                        client.Dispatch();
                                    }
                                    else
                                        if (container.Count == 0)
                                        {
                                            client.Dispatch();
                                        }
                                }
                            }
                        }

                        container.Clear();
                    }

                    // The new position is compared with the stored one before _currentLocator is
                    // overwritten below, because processAlarm needs the old position to tell the
                    // direction of movement.
                    if (locator.CurrentLocationMoved(_currentLocator))
                    {
                        processAlarm(locator.CurrentLocator, _currentLocator.CurrentLocator);
                    }
                    // This locator becomes the reference for the next call's comparisons,
                    // including the Left check at the top.
                    _currentLocator = new LocatorInformation(locator);
                }
            }
            catch (Exception ex)
            {
                //Trace Error
                SiguardExceptionTraceHelper.TraceEx("OnLocatorChange", ex);
            }
        }

        public void SetConfigurationData(List<ChannelInfo> channelinfo)
        {
            // Replaces the channel list with the given entries. The argument list object itself is
            // not stored.
            _channelInfo.Clear();
            _channelInfo.AddRange(channelinfo);
        }
        #endregion

        #region AlarmRoutinen
        /// <summary>
        /// Holt die aktuelle Alarmliste
        /// </summary>
        /// <param name="Time">Die Zeit</param>
        /// <returns>Alarmliste als Key oder 0 wenn nichts gefunden</returns>
        private long getAvailableAlarmList(long Time)
        {
            // Walks the sorted keys in ascending order, so the last key not after Time wins: keys
            // 100, 200 and 300 with Time 250 give 200. 0 means nothing found. It is also returned
            // when the best key is more than _cMaxDelta away: key 6000000000 for Time 10000000000
            // differs by 4000000000 and yields 0.
            long alarmTime = 0;
            foreach (KeyValuePair<long, IxEventDataContainer> kv in _alarmBuffer)
            {
                if (kv.Key <= Time)
                {
                    alarmTime = kv.Key;
                }
            }
            if (alarmTime != 0 && Math.Abs(alarmTime - Time) > _cMaxDelta)
            {
                alarmTime = 0; //zu welt weg, kann gelöscht werden
            }

            //alle 10 abfragen den Buffer löschen, falls doch noch übrig geblieben, die aktuelle einfügen,da sonst die aktuelle Liste immer wieder
            //neu geholt werden muss, falls die Fragezeit links was von alle außerhalb der 10 letzten liegt,
            if (_alarmBuffer.Count > 10)
            {
                // Once more than 10 lists are cached, the cache is emptied and only the current
                // alarm list is put back, keyed by the current locator time.
                _alarmBuffer.Clear();

                if (_currentAlarmList != null)
                {
                    //einfach manuell adden
                    _alarmBuffer.Add(_currentLocator.CurrentLocator, _currentAlarmList);
                }
            }

            return alarmTime;
        }

        private void processNewAlarmList(IxEventDataContainer container)
        {
            bool needsUpdate = false;

            // _currentAlarmList refers to a clone rather than the container kept in _alarmBuffer,
            // so later AddEventsToAlarmList calls go to the clone. needsUpdate is always true on
            // this path.
            _currentAlarmList = (EventDataContainer)container.Clone();
            //neue daten direkt übertragen
            needsUpdate = true;

            if (needsUpdate)
            {
                //sende an clients
                lock (_clients)
                {
                    foreach (IxEventDataClient client in _clients)
                    {
                        // Non-event clients get the whole list: every such client online, and
                        // offline only those whose IsAffected accepts the list.
                        if (client.Type != eEventSubscriptionType.eEvents)
                        {
                            //falls im online Modus komplett senden, ansonsten nur falls der Zeitstempel übereinstimmt
                            if (_bOnline || client.IsAffected(_currentAlarmList))
                            {
                                client.AddContainer(_currentAlarmList);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Die Alarmliste testen, und ggblfs anpassen
        /// </summary>
        /// <param name="CurrentLocator">nachgesehene Position</param>
        /// <param name="lastCurrentLocator">Letzte verwendete Position</param>
        private void processAlarm(long CurrentLocator, long lastCurrentLocator)
        {
            // Brings the alarm list to a new current position. It reuses a cached list or reads
            // one if none exists, and re-reads an empty list. Moving left, it falls back to an
            // older cached list; moving right in offline mode, it extends the current list. The
            // list is sent and a dispatch requested only when it was updated here; otherwise the
            // answer arrives later through OnReceiveEvent.
            bool needsUpdate = false;
            if (_currentAlarmList == null)
            {
                long alarmTime = getAvailableAlarmList(CurrentLocator);
                if (alarmTime != 0)
                {
                    _currentAlarmList = (EventDataContainer)_alarmBuffer[alarmTime];
                }
            }
            //wenn es Lücken gibt, nochmal neue Alarmliste holen
            if (_currentAlarmList == null)
            {
                _bWaitForNewAlarmlist = true;
                readAlarm(CurrentLocator);
            }

            if (_currentAlarmList != null)
            {
                //die aktuelle Alarmliste ist leer
                if (_currentAlarmList.TimeStamps().Count() == 0)
                {
                    // An empty list is treated like a missing one. It is read again for the new
                    // position, and nothing is sent now.
                    readAlarm(CurrentLocator);
                    needsUpdate = false;
                }
                else
                {
                    //Bewegung nach links
                    if (CurrentLocator < lastCurrentLocator)
                    {
                        // Moving left, the current list may be newer than the position. An older
                        // cached list is therefore taken, and events from its end up to the
                        // position are added.
                        lock (_alarmBuffer)
                        {
                            long alarmTime = getAvailableAlarmList(CurrentLocator);

                            //Wenn nicht gefunden->holen
                            if (alarmTime == 0)
                            {
                                _bWaitForNewAlarmlist = true;
                                readAlarm(CurrentLocator);
                                needsUpdate = false;
                            }
                            else //wenn de gesuchte Liste gefunden wurde
                            {
                                needsUpdate = true;
                                //neue Liste abrufen und aktualisieren
                                _currentAlarmList = (EventDataContainer)_alarmBuffer[alarmTime].Clone();
                                //Nachfehlende events an die alarmliste anhängen
                                TimeRange range = new TimeRange(_currentAlarmList.MaxTime, CurrentLocator);
                                //nicht auf der permanent anfordern
                                if (_PermanentNumber == 0 && _RequestQueue.HasHole(range))
                                {
                                    //userRequest
                                    _RequestQueue.AddRequest(range);
                                    tryStartNextReqeust();
                                    needsUpdate = false;//zwingt auf neue events zu warten
                                }
                                else
                                {
                                    IxEventDataContainer newevents = _eventBuffer.GetSubSet(range);
                                    _currentAlarmList.AddEventsToAlarmList(newevents);
                                    newevents.Clear();
                                    needsUpdate = true;
                                }

                            }
                        }
                    }
                    else //wenn Bewegung nach rechts
                    {
                        // Moving right in online mode needs nothing here, because
                        // processNewEventListForAlarms already appends live events.
                        if (!_bOnline)
                        {
                            //alle events dazwischen holen
                            TimeRange range = new TimeRange(_currentAlarmList.MaxTime, CurrentLocator);
                            //nicht auf der permanent anfordern
                            if (_PermanentNumber == 0 && _RequestQueue.HasHole(range))
                            {
                                // Offline, an unloaded gap is filled by reading a complete list at
                                // the new position instead of requesting the missing events.
                                readAlarm(CurrentLocator);
                            }
                            else
                            {
                                //sende an alarmliste
                                IxEventDataContainer newevents = _eventBuffer.GetSubSet(range);
                                _currentAlarmList.AddEventsToAlarmList(newevents);
                                newevents.Clear();
                                needsUpdate = true;
                            }
                        }
                    }
                }
            }

            // Both blocks test the same flag: non-event clients get the list first, then a
            // dispatch is requested.
            if (needsUpdate)
            {
                //sende an clients
                lock (_clients)
                {
                    foreach (IxEventDataClient client in _clients)
                    {
                        if (client.Type != eEventSubscriptionType.eEvents)
                        {
                            //falls im online Modus komplett senden, ansonsten nur falls der Zeitstempel übereinstimmt
                            if (_bOnline || client.IsAffected(_currentAlarmList))
                            {
                                client.AddContainer(_currentAlarmList);
                            }
                        }
                    }
                }

            }
            if (needsUpdate)
            {
                // Bug 6036 refreshs anstoßen
                SendDispatchEvent();
            }
        }

        private void checkPermanentChange(long From, long To)
        {
            // Only matters while an archive slice is loaded, meaning _PermanentNumber is not 0. If
            // the new window intersects the loaded slice in neither direction, the slice is left:
            // the number and bounds go back to 0 and clients are cleared. In offline mode,
            // UpdateProvider then reloads everything.
            if (_PermanentNumber != 0)
            {
                TimeRange range = new TimeRange(From, To);
                if (!_loadedPermanentArchive.Intersects(range) &&
                    !range.Intersects(_loadedPermanentArchive))
                {
                    _PermanentNumber = 0;
                    trace_AddMessage("Leave PermanentArchive: " + _PermanentNumber);
                    _loadedPermanentArchive.Left = 0;
                    _loadedPermanentArchive.Right = 0;
                    foreach (IxEventDataClient client in _clients)
                    {
                        client.Clear();
                    }

                    if (!_bOnline)
                    {
                        // weiterhin im Offline Modus
                        UpdateProvider();
                    }
                }
            }
        }

        /// <summary>
        /// Prüft ob es Events im Buffer gibt die älter sind als der Locator,
        /// löscht diese events aus dem Buffer
        /// </summary>
        /// <param name="locatorInformation">Die Locator Folge</param>
        private void checkBuffer(LocatorInformation locatorInformation)
        {
            // Example: the buffer starts at 100 and the new left is 250. Events in the range
            // 100–250 are deleted, and the queue is told to clear its cache left of 250. Nothing
            // happens when the buffer already starts at or after the left edge.
            if (_eventBuffer.MinTime < locatorInformation.Left)
            {
                lock (_eventBuffer)
                {
                    _eventBuffer.DeleteEvents(new TimeRange(_eventBuffer.MinTime, locatorInformation.Left));
                }
                _RequestQueue.ClearCacheLeft(locatorInformation.Left);
            }
        }

        /// <summary>
        /// Verarbeitet eine neue Event-Data Liste auf Alarme
        /// </summary>
        /// <param name="container">Die neue Container</param>
        private void processNewEventListForAlarms(IxEventDataContainer container)
        {
            //sicherheitscheck das es vor der permanentenintialisierung doch geht
            if (_currentAlarmList == null)
            {
                // The list is null only after LoadTimeSlice and before the next list arrives, so
                // events are not merged in that window.
                return;
            }

            bool needsUpdate = false;
            // Online, every received event goes into the list, and clients affected by the
            // container get the updated list.
            if (_bOnline)
            {
                //im Online Modus einfach komplett das empfangene Event an die Alarmliste senden
                _currentAlarmList.AddEventsToAlarmList(container);
                needsUpdate = true;

            }
            else
            {
                //falls nicht die Alarmliste geholt wird, überprüfen ob die events überlappen, falls ja anhängen/anfügen
                if (!_bWaitForNewAlarmlist)
                {
                    TimeRange eventrange = new TimeRange(container.MinTime, container.MaxTime);
                    TimeRange alarmrange = new TimeRange(_currentAlarmList.MaxTime, _currentLocator.CurrentLocator);
                    if (eventrange.Intersects(alarmrange))
                    {
                        _currentAlarmList.AddEventsToAlarmList(container.GetSubSet(alarmrange));
                    }

                }
            }

            if (needsUpdate)
            {
                //sende an clients
                lock (_clients)
                {
                    foreach (IxEventDataClient client in _clients)
                    {
                        if (client.Type != eEventSubscriptionType.eEvents && _bOnline &&
                            client.IsAffected(container))
                        {
                            client.AddContainer(_currentAlarmList);
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Switches to an archive slice. The number is passed to every later Start and Read, and
        /// the bounds let checkPermanentChange detect leaving the slice. Buffered data, requests
        /// and client content are all dropped and the alarm list becomes null. _bOnlineSwitch makes
        /// the next qualifying ChangeLocator call restart requests and read a new alarm list.
        /// </summary>
        public void LoadTimeSlice(long From, long To, int Permnum)
        {
            _PermanentNumber = Permnum;
            _loadedPermanentArchive.Left = From;
            _loadedPermanentArchive.Right = To;
            stopRequest();
            _alarmBuffer.Clear();
            _eventBuffer.Clear();
            _RequestQueue.Reset();
            foreach (IxEventDataClient client in _clients)
            {
                client.Clear();
            }

            //Alarmlist löschen
            _currentAlarmList = null;

            _bOnlineSwitch = true;
        }



        /// <summary>
        /// Always returns null, so callers must handle a missing copy.
        /// </summary>
        public IxEventDataContainer GetEventCopy()
        {
            return null;
        }


        /// <summary>
        /// Always returns null, like GetEventCopy.
        /// </summary>
        public IxChannelDataContainer GetCacheCopy()
        {
            return null;
        }
    }

}
