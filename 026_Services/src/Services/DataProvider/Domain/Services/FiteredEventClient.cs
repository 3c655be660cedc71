/*
 * Filters raw events down to chosen channels and PMU or PDC devices for one subscriber.
 * FilteredIsdEventClient reuses the same flow to keep appearing ISD events. AddContainer runs each
 * incoming event through the virtual isFilteredData and adds the matches to a held container. For
 * eEvents subscriptions the matches accumulate and are clipped to the locator range, while for
 * other types each call replaces the contents with the latest batch. Dispatch passes the container
 * to the raw callback when it has changed and the client is not busy. SetTimeRange deletes events
 * from a narrowed eEvents range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class FiteredEventClient : IxEventDataClient
    {
        protected IxEventDataCallback _callback;
        //Events already "processed" and waiting to be handled by the client's callback.
        protected EventDataContainer _container = new EventDataContainer();
        protected bool _bUpdated = false;
        protected bool _busy = false;
        protected long _currentTime = 0;
        protected TimeRange _locatorTimeRange = new TimeRange(0, 0);
        protected TimeRange _clientTimeRange = new TimeRange(0, 0);
        protected eEventSubscriptionType _type;
        /// <summary>
        /// Element ids matched against events of type eChannel. This list stays empty when the
        /// constructor gets null, so no channel event passes.
        /// </summary>
        protected List<long> _channels = new List<long>();
        /// <summary>
        /// Element ids matched against ePDC and ePMUdevice events. This list stays empty when the
        /// constructor gets null.
        /// </summary>
        protected List<long> _pmudevices = new List<long>();
        public FiteredEventClient(
            eEventSubscriptionType SubType, 
            IEnumerable<long>Channels,
            IEnumerable<long>PmuDevices,
            IxEventDataCallback callback,
            TimeRange tr)
        {
            _type = SubType;
            _callback = callback;
            _locatorTimeRange = tr;
            if (Channels != null)
            {
                _channels.AddRange(Channels);
            }
            if (PmuDevices != null)
            {
                _pmudevices.AddRange(PmuDevices);
            }
        }
        public virtual bool Busy
        {
            get
            {
                return _busy;
            }
        }
        public virtual eEventSubscriptionType Type
        {
            get { return _type; }
        }
        public virtual eEventDataClientType ClientType
        {
            get { return eEventDataClientType.eRawFiltered; }
        }
        /// <summary>
        /// Delivers only when the container has changed and the client is not busy. The flag is
        /// cleared after delivery, so each change goes out once.
        /// </summary>
        public virtual void Dispatch()
        {
            lock (_container)
            {
                if (_bUpdated && !_busy)
                {
                    _callback.OnReceiveEvent(_container);
                    _bUpdated = false;
                }
            }
        }
        /// <summary>
        /// Empties the held events and dispatches immediately, so a non-busy subscriber sees an
        /// empty container.
        /// </summary>
        public virtual void Clear()
        {
            _container.Clear();
            _bUpdated = true;
            Dispatch();
        }
        /// <summary>
        /// Example for eEvents: with locator range 100..500, a container spanning 600..800 does not
        /// intersect it and is reported unaffected. Every other subscription type returns true.
        /// </summary>
        public virtual bool IsAffected(IxEventDataContainer container)
        {
            if (_type == eEventSubscriptionType.eEvents)
            {
                TimeRange tr = new TimeRange(
                    container.MinTime,
                    container.MaxTime);

                if (_locatorTimeRange.Intersects(tr))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return true;
        }
        public virtual void AddContainer(IxEventDataContainer container)
        {
            lock (_container)
            {
                // Non-eEvents subscriptions keep only the latest batch. The contents are cleared,
                // the matching events are re-added, and _bUpdated is set even when nothing
                // matched, so an empty result is still dispatched.
                if (_type != eEventSubscriptionType.eEvents)
                {
                    _container.Clear();
                    //just add the raw events with the right channels or PMUs
                    foreach (var kvp in container.Events())
                    {
                        var data  = kvp.Value;
                        foreach (var evt_raw in data)
                        {
                            if (isFilteredData(evt_raw))
                            {
                                _container.AddEvent(evt_raw);
                            }
                        }
                    }
                    _bUpdated = true;
                }
                else if (container.MinTime < _locatorTimeRange.Left ||
                    container.MaxTime > _locatorTimeRange.Right)
                {
                    // The container reaches outside the locator range, so only its subset inside
                    // the range is filtered. Example: range 100..500 with a container spanning
                    // 50..300 keeps the matching events from 100..300. Here _bUpdated is set only
                    // when at least one event passes.
                    IxEventDataContainer subSet = container.GetSubSet(_locatorTimeRange);
                    foreach (var kvp in subSet.Events())
                    {
                        var data = kvp.Value;
                        foreach (var evt_raw in data)
                        {
                            if (isFilteredData(evt_raw))
                            {
                                _container.AddEvent(evt_raw);
                                _bUpdated = true;
                            }
                        }
                    }
                    subSet.Clear();
                }
                else
                {
                    // The container lies fully inside the locator range, so every event is
                    // filtered directly and appended to what is already held.
                    foreach (var kvp in container.Events())
                    {
                        var data = kvp.Value;
                        foreach (var evt_raw in data)
                        {
                            if (isFilteredData(evt_raw))
                            {
                                _container.AddEvent(evt_raw);
                                _bUpdated = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A channel event passes only if its id is in _channels. A PDC or PMU-device event passes
        /// only if its id is in _pmudevices. Every other element type is rejected.
        /// </summary>
        protected virtual bool isFilteredData(IxEventData data)
        {
            if (data.ElementType == eEventElement.eChannel)
            {
                if (_channels.Contains(data.ElementId))
                {
                    return true;
                }
            }
            else if (data.ElementType == eEventElement.ePDC ||
                    data.ElementType == eEventElement.ePMUdevice)
            {
                if (_pmudevices.Contains(data.ElementId))
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Example: old range 100..500 and new range 200..400 delete 100..200 and 400..500. A new
        /// Right of 2 skips the right-side deletion. The bounds are stored for every type.
        /// </summary>
        public virtual void SetTimeRange(TimeRange tr)
        {
            if (_type == eEventSubscriptionType.eEvents)
            {
                if (tr.Left > _locatorTimeRange.Left)
                {
                    TimeRange range = new TimeRange(_locatorTimeRange.Left, tr.Left);
                    lock (_container)
                    {
                        _container.DeleteEvents(range);
                    }
                    _bUpdated = true;
                }
                if (tr.Right != 2L && tr.Right < _locatorTimeRange.Right)
                {
                    TimeRange range = new TimeRange(tr.Right, _locatorTimeRange.Right);
                    lock (_container)
                    {
                        _container.DeleteEvents(range);
                    }
                    _bUpdated = true;
                }

            }
            _locatorTimeRange.Left = tr.Left;
            _locatorTimeRange.Right = tr.Right;
        }
        public virtual void SetCurrentTime(long time)
        {
            if (time != _currentTime)
            {
                _currentTime = time;
            }
        }
        /// <summary>
        /// Has no effect, and the range passed in is not stored.
        /// </summary>
        public virtual void SetClientTimeRange(TimeRange tr)
        {
        }

        public virtual void SetClientBusy(bool busy)
        {
            _busy = busy;
        }
        public virtual IxEventPresentationCallback Callback
        {
            get { return null; }
        }
        public virtual IxEventDataCallback RawCallback
        {
            get { return _callback; }
        }
        public virtual TimeRange TimeRange
        {
            get { return _locatorTimeRange; }
        }
    }
    /// <summary>
    /// Fixed to eAlarmsIsd with no channel or device lists. It therefore takes the non-eEvents
    /// paths of the base class: each AddContainer replaces the held events with the latest batch,
    /// and IsAffected accepts every container.
    /// </summary>
    public class FilteredIsdEventClient : FiteredEventClient, IxEventDataClient
    {
        public FilteredIsdEventClient(
            IxEventDataCallback callback,
            TimeRange tr)
            : base(eEventSubscriptionType.eAlarmsIsd, null, null, callback, tr)
        {

        }
        /// <summary>
        /// Replaces the channel and device matching: only eISD elements with an Appearing
        /// transition pass, and _channels and _pmudevices are not consulted.
        /// </summary>
        protected override bool isFilteredData(IxEventData eventData)
        {
            if ((eventData.ElementType == eEventElement.eISD) &&
                (eventData.Transition == eEventTransition.Appearing))
            {
                return true;
            }
            return false;
        }
    }
}
