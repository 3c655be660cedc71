/*
 * Feeds a presentation container for one subscriber and hands it to a presentation callback rather
 * than a raw one. For eAlarms subscriptions, incoming containers go through AddAlarmContainer. For
 * other types they go through AddEventContainer, after being cut to the locator range when they
 * reach outside it. In both cases the boolean result of the add becomes the updated flag. Dispatch
 * delivers the presentation container when it is updated and the client is not busy. SetTimeRange
 * deletes the events dropped by a narrowed eEvents range.
 */
using System;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class PresentationEventClient : IxEventDataClient
    {
        private IxEventPresentationCallback _callback;
        //Events already "processed" and waiting to be handled by the client's callback.
        private EventDataPresentationContainer _presentationEvents = new EventDataPresentationContainer();
        private bool _bUpdated = false;
        private bool _busy = false;
        private long _currentTime = 0;
        private TimeRange _locatorTimeRange = new TimeRange(0, 0);
        private TimeRange _clientTimeRange = new TimeRange(0, 0);
        private eEventSubscriptionType _type;

        public PresentationEventClient(
            eEventSubscriptionType SubType,
            IxEventPresentationCallback callback,
            TimeRange tr)
        {
            _type = SubType;
            _callback = callback;
            // Both ranges are built with the TimeRange(tr) constructor rather than by assigning
            // tr.
            _locatorTimeRange = new TimeRange(tr);
            _clientTimeRange = new TimeRange(tr);
        }
        public bool Busy
        {
            get { return _busy; }
        }
        public eEventSubscriptionType Type
        {
            get { return _type; }
        }
        public eEventDataClientType ClientType
        {
            get { return eEventDataClientType.ePresentation; }
        }

        /// <summary>
        /// Delivery happens under the same lock that AddContainer and SetTimeRange take, so the
        /// callback never sees a half-updated container.
        /// </summary>
        public void Dispatch()
        {
            lock (_presentationEvents)
            {
                if (_bUpdated && !_busy)
                {
                    _callback.OnReceive( _presentationEvents );
                    _bUpdated = false;
                }
            }
        }
        public void Clear()
        {
            // Adds an empty container of the kind that matches the subscription, then deletes
            // every event from 0 to Int64.MaxValue. The dispatch below then delivers the emptied
            // container if the client is not busy.
            if (_type == eEventSubscriptionType.eAlarms)
            {
                _presentationEvents.AddAlarmContainer(new EventDataContainer());
                _presentationEvents.DeleteEvents(new TimeRange(0, Int64.MaxValue));
            }
            else
            {
                _presentationEvents.AddEventContainer(new EventDataContainer());
                _presentationEvents.DeleteEvents(new TimeRange(0, Int64.MaxValue));
            }
            _bUpdated = true;
            Dispatch();


        }
        public bool IsAffected(IxEventDataContainer container)
        {
            if (_type == eEventSubscriptionType.eEvents)
            {
                TimeRange tr = new TimeRange(
                    container.MinTime,
                    container.MaxTime);

                if (_locatorTimeRange.Intersects(tr) )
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
            lock (_presentationEvents)
            {
                if (_type == eEventSubscriptionType.eAlarms)
                {
                    // The flag is assigned rather than combined, so a false result from the add
                    // clears an update that has not been dispatched yet.
                    _bUpdated = _presentationEvents.AddAlarmContainer(container);
                }
                else
                {
                    // A locator Right of 2 skips the right-side check. Example: with range 100..2
                    // and a container spanning 150..900, MinTime is not below 100, so the whole
                    // container is added.
                    if (container.MinTime < _locatorTimeRange.Left ||
                        (_locatorTimeRange.Right != 2L && _locatorTimeRange.Right < container.MaxTime))
                    {
                        IxEventDataContainer subSet = container.GetSubSet(_locatorTimeRange);
                        _bUpdated = _presentationEvents.AddEventContainer( subSet );
                        subSet.Clear();
                        subSet = null;
                    }
                    else
                    {
                        _bUpdated = _presentationEvents.AddEventContainer(container);
                    }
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
                    lock (_presentationEvents)
                    {
                        _presentationEvents.DeleteEvents( range );
                    }
                    _bUpdated = true;
                }
                if (tr.Right != 2L && tr.Right < _locatorTimeRange.Right)
                {
                    TimeRange range = new TimeRange(tr.Right, _locatorTimeRange.Right);
                    lock (_presentationEvents)
                    {
                        _presentationEvents.DeleteEvents(range);
                    }
                    _bUpdated = true;
                }

            }
            // The bounds are recorded for every subscription type, including eAlarms, which never
            // deletes events here.
            _locatorTimeRange.Left = tr.Left;
            _locatorTimeRange.Right = tr.Right;
        }
        public void SetCurrentTime(long time)
        {
            if (time != _currentTime)
            {
                _currentTime = time;
            }
        }
        /// <summary>
        /// Has no effect. _clientTimeRange keeps the value given to the constructor.
        /// </summary>
        public void SetClientTimeRange(TimeRange tr)
        {
        }

        public void SetClientBusy(bool busy)
        {
            _busy = busy;
        }
        /// <summary>
        /// This client delivers through the presentation callback, so RawCallback below returns
        /// null.
        /// </summary>
        public IxEventPresentationCallback Callback
        {
            get { return _callback; }
        }
        public IxEventDataCallback RawCallback
        {
            get { return null; }
        }
        public TimeRange TimeRange
        {
            get { return _locatorTimeRange; }
        }
    }

}
