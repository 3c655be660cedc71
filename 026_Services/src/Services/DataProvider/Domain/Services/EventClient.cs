/*
 * Accumulates raw events for one subscriber and delivers them to its raw callback. For eEvents
 * subscriptions, IsAffected accepts a container only if its time span intersects the locator
 * range. Other subscription types accept every container. AddContainer appends the incoming
 * events, cut down to the locator range when the container reaches outside it. Dispatch hands over
 * the held container when it has changed and the client is not busy. For eEvents subscriptions,
 * SetTimeRange deletes the events in the part of the old range that the new range drops.
 */
using System;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class EventClient : IxEventDataClient
    {
        private IxEventDataCallback _callback;
        //Events already "processed" and waiting to be handled by the client's callback.
        private EventDataContainer _container = new EventDataContainer();
        /// <summary>
        /// Set by every change to the container and cleared only after a successful delivery in
        /// Dispatch.
        /// </summary>
        private bool _bUpdated = false;
        /// <summary>
        /// While true, Dispatch delivers nothing but keeps _bUpdated, so the changes are delivered
        /// after busy is cleared.
        /// </summary>
        private bool _busy = false;
        private long _currentTime = 0;
        private TimeRange _locatorTimeRange = new TimeRange(0, 0);
        private TimeRange _clientTimeRange = new TimeRange(0, 0);
        private eEventSubscriptionType _type;

        public EventClient(
            eEventSubscriptionType SubType,
            IxEventDataCallback callback,
            TimeRange tr)
        {
            _type = SubType;
            _callback = callback;
            _locatorTimeRange = tr;
        }
        public eEventSubscriptionType Type
        {
            get { return _type; }
        }
        public eEventDataClientType ClientType
        {
            get { return eEventDataClientType.eRawFiltered; }
        }
        /// <summary>
        /// The callback receives the held container object itself, while the container lock is
        /// still held.
        /// </summary>
        public void Dispatch()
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
        /// Empties the held events and forces a Dispatch, so a non-busy subscriber receives an
        /// empty container.
        /// </summary>
        public void Clear()
        {
            _container.Clear();
            _bUpdated = true;
            Dispatch();
        }
        /// <summary>
        /// Example for eEvents: with locator range 100..500, a container spanning 450..700
        /// intersects it and returns true, while one spanning 600..700 returns false.
        /// </summary>
        public bool IsAffected(IxEventDataContainer container)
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
        public void AddContainer(IxEventDataContainer container)
        {
            lock (_container)
            {
                // Example: with locator range 100..500, a container spanning 50..300 has MinTime
                // below Left, so only its subset within 100..500 is added.
                if (container.MinTime < _locatorTimeRange.Left ||
                    container.MaxTime > _locatorTimeRange.Right)
                {
                    IxEventDataContainer subSet = container.GetSubSet(_locatorTimeRange);
                    _container.AddEventContainer(subSet);
                    subSet.Clear();

                    _bUpdated = true;
                }
                else
                {
                    // Events are appended to what is already held, so containers accumulate across
                    // calls until SetTimeRange or Clear removes them.
                    _container.AddEventContainer(container);
                    _bUpdated = true;
                }
            }
        }
        /// <summary>
        /// Example: old range 100..500 and new range 200..400 delete 100..200 and 400..500. A new
        /// Right of 2 leaves the right side untouched.
        /// </summary>
        public void SetTimeRange(TimeRange tr)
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
            // The bounds are recorded for every subscription type. Only eEvents subscriptions
            // delete events when the range changes.
            _locatorTimeRange.Left = tr.Left;
            _locatorTimeRange.Right = tr.Right;
        }
        public void SetCurrentTime(System.Int64 time)
        {
            if (time != _currentTime)
            {
                _currentTime = time;
            }
        }
        /// <summary>
        /// Has no effect, and the range passed in is not stored.
        /// </summary>
        public  void SetClientTimeRange(TimeRange tr)
        {
        }

        public void SetClientBusy(bool busy)
        {
            _busy = busy;
        }
        public bool Busy
        {
            get { return _busy; }
        }
        /// <summary>
        /// This client works only through its raw callback, so the presentation callback is null.
        /// </summary>
        public IxEventPresentationCallback Callback
        {
            get { return null; }
        }
        public IxEventDataCallback RawCallback
        {
            get { return _callback; }
        }
        public TimeRange TimeRange
        {
            get { return _locatorTimeRange; }
        }
    }
}
