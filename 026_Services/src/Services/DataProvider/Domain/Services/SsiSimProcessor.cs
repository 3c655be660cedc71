/*
 * Simulates channel and event data when no server is present. SsiSimProcessor keeps one cbData per
 * registered channel callback in a dictionary that its registration, add, remove, start, stop and
 * clear methods lock. A background worker walks the started requests and builds up to 50 phasor
 * samples for each from tables made in the constructor. It delivers the containers after releasing
 * the lock, then sends a finished message when a request is done. A callback must be registered
 * with addRequester first, since add, remove, start, stop and clear ignore unknown callbacks.
 * SSIEventSimulator runs separately on its own thread and pushes batches of alternating random
 * events every 500 ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// State of one channel request. A TimeTo of 1 means up to now and 2 means live; any other
    /// value is an end time in ticks.
    /// </summary>
    public class cbData
    {
        public long TimeFrom;
        public long TimeTo;
        /// <summary>
        /// Time of the last sample produced. The worker compares it with TimeTo and with the clock
        /// to decide when the request is done.
        /// </summary>
        public long CurrentTime;
        public bool Start = false;
        /// <summary>
        /// In milliseconds; createContainer multiplies it by TimeSpan.TicksPerMillisecond, so 50
        /// gives steps of 500,000 ticks.
        /// </summary>
        public long Resolution = 50;
        public long Handle;
        /// <summary>
        /// Set on a live request once it has caught up with the clock, so its finished message goes
        /// out only once.
        /// </summary>
        public bool Finished;

        /// <summary>
        /// Duplicates are kept, and each sample carries one value per entry.
        /// </summary>
        public List<long> ChannelIds = new List<long>();
        public bool OfflineFetch = true;
        // earlier ranges added to a running live request: fetched beside it, each finished on its own
        public List<cbData> Beside = new List<cbData>();
    }

    /// <summary>
    /// Generates event batches on its own background thread, which the constructor starts and which
    /// stays idle until Start. Start, Stop and the worker share the range, position and handle
    /// fields without a lock.
    /// </summary>
    public class SSIEventSimulator
    {
        //switch the incrementing
        SSIManagedLibrary.eEventTransition _inc;
        Thread _Worker;
        long _Start, _Current, _Stop;
        private bool _bEnd = false;
        private bool _bStop = true;
        SSIManagedLibrary.IxThickEventDataCallback _cb;
        long _currentHandle;

        public SSIEventSimulator(SSIManagedLibrary.IxThickEventDataCallback cb)
        {
            _cb = cb;
            _Worker = new Thread(work);
            _Worker.IsBackground = true;
            _inc = SSIManagedLibrary.eEventTransition.Appearing;
            _Worker.Start();

            // The field already starts true, so the running worker only sleeps until Start.
            _bStop = true;
        }

        /// <summary>
        /// A Stop value of 2 makes the request live: events keep coming up to the clock, and it
        /// never finishes on its own.
        /// </summary>
        public void Start(long Start, long Stop, long Handle)
        {
            _currentHandle = Handle;
            _bStop = false;
            _Start = Start;
            _Current = Start;
            _Stop = Stop;
        }
        public void Stop()
        {
            _bStop = true;
            // The finished message is sent on the caller's thread; the handle then becomes -2, so
            // a second Stop reports -2.
            _cb.OnRequestMessage(SsiResponseMessageTypes.mtRequestFinished, _currentHandle);
            _currentHandle = -2;
        }
        public void Dispose()
        {
            _bEnd = true;
            // Waits at most 200 ms, less than the worker's 500 ms sleep, so it can return before
            // the thread ends; the thread is a background thread and does not keep the process
            // alive.
            _Worker.Join(200);
        }

        private void work()
        {
            while (!_bEnd)
            {
                if (!_bStop)
                {
                    // A live request gets a container every cycle, even an empty one once it has
                    // caught up; a bounded one only while _Current is below _Stop.
                    if (_Stop == 2 || (_Current < _Stop) )
                    {
                        SSIManagedLibrary.IxEventDataContainer container = createContainer();
                        if (_cb != null)
                        {
                            _cb.OnReceiveEvent(_currentHandle, container);
                        }
                    }
                    else
                    {
                        // Reached on the cycle after the position passed _Stop; the finished
                        // message carries the request's handle before it becomes -2.
                        _bStop = true;
                        _cb.OnRequestMessage(SsiResponseMessageTypes.mtRequestFinished, _currentHandle);
                        _currentHandle = -2;
                    }
                }
                Thread.Sleep(500);
            }
        }
        private SSIManagedLibrary.IxEventDataContainer createContainer()
        {
            SSIManagedLibrary.EventDataContainer cont = new SSIManagedLibrary.EventDataContainer();

            // 100,000,000 ticks is 10 seconds, so a full batch of 50 covers 500 seconds of event
            // time per 500 ms cycle.
            long step = (long)100000000;
            int j = 0;
            int count = 50;
            for (j = 0; j < count; j++)
            {
                // A live request never gets an event ahead of the clock, because the loop stops
                // before stepping past now.
                if (_Stop == 2 && _Current + step > DateTime.UtcNow.Ticks) break;
                _Current += step;
                SSIManagedLibrary.IxEventData ev = createRandomEvent(_Current);
                cont.AddEvent(ev);
                // A bounded request adds the event before this check, so its last event can lie up
                // to one step past _Stop. For example, _Current = _Stop - 5 s gives a final event
                // at _Stop + 5 s.
                if(_Stop != 2 && _Current > _Stop)break;
                if (_Current > DateTime.UtcNow.Ticks) break;
            }
            return cont;
        }
        private SSIManagedLibrary.IxEventData createRandomEvent(long Tick)
        {
            long[] numbers = new long[] {(long)10, (long)20, (long)31, (long)35, (long)40, (long)50};
            Random rd = new Random();
            SSIManagedLibrary.EventData ev = new SSIManagedLibrary.EventData();
            ev.ComputerName = "test";
            ev.ElementName = "Name";
            // Next(0, 6) returns 0 to 5, an index into the six ids; a new Random is made for each
            // event.
            ev.ElementId = numbers[rd.Next(0, 6)];
            ev.ElementType = SSIManagedLibrary.eEventElement.eChannel;
            ev.Transition = SSIManagedLibrary.eEventTransition.Appearing;
            ev.Time = Tick;
            ev.Message = "Message";
            // This assignment decides the transition. _inc then flips, and because it is a field,
            // consecutive events alternate Appearing and Disappearing even across batches.
            ev.Transition = _inc;
            if (_inc == SSIManagedLibrary.eEventTransition.Appearing)
            {
                _inc = SSIManagedLibrary.eEventTransition.Disappearing;
            }
            else
            {
                _inc = SSIManagedLibrary.eEventTransition.Appearing;
            }

            return ev;

        }

    }

    /// <summary>
    /// Owns the request table and the worker thread that fills and finishes requests.
    /// </summary>
    public class SsiSimProcessor
    {
        private Thread _Worker;
        private List<double> values = new List<double>();
        private List<double> angles = new List<double>();
        private IConfigurationService _service;
        private List<IChartMeasurement> _list;
        /// <summary>
        /// The tables hold as many entries as this had in the constructor, but createContainer
        /// reads it on every sample. Changing it later moves the index range: values above 201 can
        /// index past the tables, and 1 makes the modulus zero.
        /// </summary>
        public int maxValues = 200;
        private volatile bool _dispose = false;
        /// <summary>
        /// Keyed by callback object; the dictionary itself is the lock for changes to it and to its
        /// cbData entries.
        /// </summary>
        private volatile Dictionary<SSIManagedLibrary.IxChannelDataCallback, cbData> _Requester = new Dictionary<SSIManagedLibrary.IxChannelDataCallback, cbData>();

        public SsiSimProcessor(IConfigurationService service)
        {
            // Runs before the worker starts, so the tables are complete when Work first reads
            // them.
            nSackVoll();
            _service = service;
            _list = _service.ChartMeasurementList;
            _Worker = new Thread(Work);
            _Worker.Name = "SsiSimulatorWorker";
            _Worker.IsBackground = true;
            _Worker.Start();
        }

        public void addRequester(SSIManagedLibrary.IxChannelDataCallback requester)
        {
            lock (_Requester)
            {
                // Dictionary.Add throws ArgumentException if this callback is already registered.
                _Requester.Add(requester, new cbData());
            }
        }

        public void removeRequester(SSIManagedLibrary.IxChannelDataCallback requester)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(requester))
                {
                    _Requester.Remove(requester);
                }
            }
        }

        public void add(SSIManagedLibrary.IxChannelDataCallback cb, long ChannelId)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(cb))
                {
                    // Only lists the channel: the request is neither started nor given a range.
                    _Requester[cb].ChannelIds.Add(ChannelId);
                }
            }
        }

        public void add(SSIManagedLibrary.IxChannelDataCallback cb, long ChannelId, long TimeFrom, long TimeTo, long Handle)
        {

            lock (_Requester)
            {
                // A running live request keeps its own range when a bounded range arrives; the new
                // range is fetched beside it instead.
                if (_Requester.ContainsKey(cb) && _Requester[cb].Start && 2 == _Requester[cb].TimeTo && 2 != TimeTo)
                {
                    // Entries are matched by handle, so ids added under one handle, as the
                    // requester's list overload does, share one entry and finish together.
                    cbData beside = _Requester[cb].Beside.Find(b => b.Handle == Handle);
                    if (beside == null)
                    {
                        // Starts at once from TimeFrom at the live request's resolution, and is
                        // reported finished with its own handle.
                        beside = new cbData { TimeFrom = TimeFrom, TimeTo = TimeTo, CurrentTime = TimeFrom, Resolution = _Requester[cb].Resolution, Handle = Handle, Start = true };
                        _Requester[cb].Beside.Add(beside);
                    }
                    beside.ChannelIds.Add(ChannelId);
                }
                else if (_Requester.ContainsKey(cb))
                {
                    _Requester[cb].ChannelIds.Add(ChannelId);
                    // Otherwise the main request takes the new range. If it is already running,
                    // CurrentTime and Handle stay as they are, so it carries on towards the new
                    // TimeTo from where it is.
                    _Requester[cb].TimeFrom = TimeFrom;
                    _Requester[cb].TimeTo = TimeTo;
                    if (_Requester[cb].Start == false)
                    {
                        _Requester[cb].CurrentTime = TimeFrom;
                        _Requester[cb].Handle = Handle;
                        _Requester[cb].Finished = false;
                        _Requester[cb].Start = true;
                    }
                }
            }
        }

        public void remove(SSIManagedLibrary.IxChannelDataCallback cb, long ChannelId)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(cb))
                {
                    // List.Remove drops one occurrence, so an id added twice needs two removals;
                    // beside entries keep their ids.
                    _Requester[cb].ChannelIds.Remove(ChannelId);
                    if (_Requester[cb].ChannelIds.Count == 0)
                    {
                        _Requester[cb].Start = false;
                        // Message 1 with argument 0 goes to the callback while the lock is held,
                        // so the worker cannot begin its next collection until the callback
                        // returns.
                        cb.OnRequestMessage(1, 0);
                    }
                }
            }
        }

        public void start(SSIManagedLibrary.IxChannelDataCallback cb, long TimeFrom, long TimeTo, long Resolution, long Handle)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(cb))
                {
                    // Without channels the range is only stored and the request stays stopped; a
                    // later ranged add then starts it from TimeFrom.
                    if (_Requester[cb].ChannelIds.Count > 0)
                    {
                        _Requester[cb].Start = true;
                    }
                    // These are set even while the request runs, so calling start again restarts
                    // it from TimeFrom under the new handle.
                    _Requester[cb].TimeFrom = TimeFrom;
                    _Requester[cb].CurrentTime = TimeFrom;
                    _Requester[cb].TimeTo = TimeTo;
                    _Requester[cb].Resolution = Resolution;
                    _Requester[cb].Handle = Handle;
                    _Requester[cb].Finished = false;
                }
            }
        }

        public void stop(SSIManagedLibrary.IxChannelDataCallback cb)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(cb))
                {
                    _Requester[cb].Start = false;
                    // No message is sent, and the beside ranges go with the main request.
                    _Requester[cb].Beside.Clear();
                }
            }
        }

        public void clear(SSIManagedLibrary.IxChannelDataCallback cb)
        {
            lock (_Requester)
            {
                if (_Requester.ContainsKey(cb))
                {
                    _Requester[cb].Start = false;
                    _Requester[cb].Beside.Clear();
                    // Channels are removed too, so a later start does nothing until channels are
                    // added again.
                    _Requester[cb].ChannelIds.Clear();
                    _Requester[cb].Start = false;
                    // Unlike stop, clear notifies the callback, with the same message 1 that
                    // remove sends.
                    cb.OnRequestMessage(1, 0);
                }
            }
        }
        private void Work()
        {
            // Reused every cycle; it holds the containers built under the lock so they can be
            // delivered after the lock is released.
            List<KeyValuePair<IxChannelDataCallback, IxChannelDataContainer>> Data2Send = new List<KeyValuePair<IxChannelDataCallback, IxChannelDataContainer>>();
            long timeStart = 0, timeSend = 0;
            // Milliseconds: the wait is at least time_cycl and at most time_max.
            long time_cycl = 25, time_max = 50;
            DateTime now;

            while (_dispose == false)
            {
                Data2Send.Clear();
                // With no requesters, timeStart and timeSend keep the last cycle's values; both
                // are 0 at first, which gives a 50 ms wait.
                if (_Requester.Count > 0)
                {
                    now = DateTime.UtcNow;
                    timeStart = now.Ticks;
                    lock (_Requester)
                    {
                        foreach (var item in Requests())
                        {
                            if (item.Value.Start == true)
                            {
                                // createContainer advances CurrentTime as it builds, so each
                                // request moves forward while the lock is held.
                                SSIManagedLibrary.IxChannelDataContainer container = createContainer(item.Value);
                                // Empty containers, such as those from a live request already at
                                // the clock, are not sent.
                                if (container.TimeStamps().Count() > 0)
                                {
                                    Data2Send.Add(new KeyValuePair<IxChannelDataCallback, IxChannelDataContainer>(item.Key, container));
                                }
                            }
                        }
                    }

                    timeSend = DateTime.UtcNow.Ticks;
                    foreach (var item in Data2Send)
                    {
                        // Delivered outside the lock, so slow receivers do not hold up other
                        // threads calling add, start or stop.
                        item.Key.OnReceive(item.Value);
                    }

                    List<KeyValuePair<IxChannelDataCallback, cbData>> requesters;
                    lock (_Requester)
                    {
                        // A snapshot list; the checks below read and set the cbData fields after
                        // the lock has been released.
                        requesters = Requests();
                    }
                    foreach (var item in requesters)
                    {
                        // a request up to now (To 1) finishes there, a bounded one at its end
                        if (item.Value.Start == true && item.Value.TimeTo != 2 && (1 == item.Value.TimeTo ? item.Value.CurrentTime >= timeSend : item.Value.TimeTo < item.Value.CurrentTime))
                        {
                            // createContainer does not look at TimeTo, so a bounded request's last
                            // container can hold up to 50 samples beyond it before this stops the
                            // request. A beside entry stopped here is pruned by the next Requests
                            // call.
                            item.Value.Start = false;
                            item.Key.OnRequestMessage(SsiResponseMessageTypes.mtRequestFinished, item.Value.Handle);
                        }
                        else if (item.Value.Start == true && item.Value.TimeTo == 2 && !item.Value.Finished && item.Value.CurrentTime >= timeSend)
                        {
                            // a live request has delivered the archived part up to now: it goes on live
                            item.Value.Finished = true;
                            // Finished stays set, so this message goes out only once, while Start
                            // stays true and later cycles keep adding samples as the clock moves.
                            item.Key.OnRequestMessage(SsiResponseMessageTypes.mtRequestFinished, item.Value.Handle);
                        }
                    }
                }
                // timeSend and timeStart are ticks, while the limits are milliseconds. A
                // collection taking 20,000 ticks (2 ms) gives 50 - 20000, so Max picks 25; only a
                // gap under 25 ticks gives more than 25.
                int wait = Convert.ToInt16(Math.Max(time_cycl, time_max - (long)timeSend + (long)timeStart));
                Thread.Sleep(wait);
            }
        }

        /// <summary>The requests of all requesters, with the ranges fetched beside their live requests (finished ones dropped).</summary>
        private List<KeyValuePair<IxChannelDataCallback, cbData>> Requests()
        {
            List<KeyValuePair<IxChannelDataCallback, cbData>> requests = new List<KeyValuePair<IxChannelDataCallback, cbData>>();
            foreach (var item in _Requester)
            {
                requests.Add(item);
                // Prunes beside entries whose Start went false in an earlier finish check. The
                // main entry is listed whether or not it is started, and callers test Start.
                item.Value.Beside.RemoveAll(b => !b.Start);
                requests.AddRange(item.Value.Beside.Select(b => new KeyValuePair<IxChannelDataCallback, cbData>(item.Key, b)));
            }
            return requests;
        }

        private SSIManagedLibrary.IxChannelDataContainer createContainer(cbData data)
        {
            SSIManagedLibrary.ChannelDataContainer container = new ChannelDataContainer();
            long now = DateTime.UtcNow.Ticks;
            // At most 50 samples per call, so a request far behind the clock catches up in steps;
            // with Resolution 50, one call covers 2.5 s.
            int j = 50;
            // A request at or ahead of the clock gets an empty container.
            if (data.CurrentTime < now)
            {
                int k;
                double v;
                double a;

                for (k = 0; data.CurrentTime < now && k < j; k++)
                {
                    // Resolution must be positive: 0 leaves CurrentTime where it is and makes the
                    // division below throw on the worker thread.
                    data.CurrentTime += data.Resolution * TimeSpan.TicksPerMillisecond;
                    // The index follows absolute time, so an instant gives the same value in every
                    // request with this resolution. For example, Resolution 50 and CurrentTime
                    // 1,000,000,000 give 2000 % 199 = 10. Indices run from 0 to maxValues - 2.
                    int i = (int)(data.CurrentTime / (data.Resolution * TimeSpan.TicksPerMillisecond) % (maxValues - 1));
                    v = values[i];
                    a = angles[i];

                    // Every channel of the request gets the same value and angle at each instant.
                    foreach (long id in data.ChannelIds)
                    {
                        SSIManagedLibrary.IxChannelData ch = new SSIManagedLibrary.PhasorChannelData(id, data.CurrentTime, v, a, 0);
                        container.addChannelValue(ch);
                    }
                }
            }
            return container;
        }

        /// <summary>
        /// Fills both tables with maxValues entries. current grows by 1,000,000 × i each step, so
        /// current - start is 1,000,000 × i(i+1)/2, for example 6,000,000 at i = 3, and the clock
        /// reading cancels out. Entry 0 is 0 in both tables because its amplitude is 0.
        /// </summary>
        private void nSackVoll()
        {

            long start = DateTime.Now.Ticks;
            long current = start;

            for (int i = 0; i < this.maxValues; i++)
            {
                current += 1000000 * i;
                values.Add(createValue(start, current, 1000 * i, 100000));
                angles.Add(createAngle(start, current, 5000 * i, 500000));
            }
        }

        /// <summary>
        /// Returns the magnitude of sin(multi × diff) × amp × 50; Math.Max(result, -result) drops
        /// the sign.
        /// </summary>
        public double createValue(long Start, long Current, double amp, long resolution)
        {
            double freq = 0.125;
            double multi = (2 * Math.PI) / freq;

            long diff = Current - Start;
            double result = Math.Sin(multi * diff) * amp * 50;

            return Math.Max(result, -result);
        }

        /// <summary>
        /// Same phase as createValue but uses a cosine without the factor 50 and keeps its sign, so
        /// angles can be negative.
        /// </summary>
        public double createAngle(long Start, long Current, double amp, long resolution)
        {
            double freq = 0.125;
            double multi = (2 * Math.PI) / freq;

            long diff = Current - Start;
            double result = Math.Cos(multi * diff) * amp;

            return result;
        }
    }
}
