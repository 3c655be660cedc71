using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Stores and accesses Events in an Container.
    /// </summary>
    public class EventDataContainer: IxEventDataContainer , IDisposable
    {
        /// <summary>
        /// Declared without a modifier, so it is private. It is raised only from checkForOverflow,
        /// after the contents have already been dropped.
        /// </summary>
        event EventHandler<EventArgs> OnOverFlow;

        /// <summary>
        /// holds Events; the key is the Timestamp
        /// </summary>
        private SortedDictionary<long,  List<IxEventData>> _eventIndex;
        /// <summary>
        /// Holds SiguardTimeConverter.Now ticks of the last change, and stays 0 until the first
        /// add.
        /// </summary>
        private long _lastUpdate;
        /// <summary>
        /// Kept by hand next to _eventIndex. Every add or remove of a list entry must adjust it,
        /// because emptied lists can stay as keys and the key count says nothing about the event
        /// count.
        /// </summary>
        private int _Count;
        /// <summary>
        /// Holds EventIndex keys with empty event data lists.
        /// </summary>
        private List<long> _emptyEventDataLists;

        public void Dispose()
        {
            this.Clear();
        }

        /// <summary>
        /// long.MaxValue works as "no limit", because the key count can never exceed it.
        /// </summary>
        private long _maxTimeStamps = long.MaxValue;

        /// <summary>
        /// Creates a new Event Container 
        /// </summary>
        public EventDataContainer()
        {
            _maxTimeStamps = long.MaxValue;
            _eventIndex = new SortedDictionary<long, List<IxEventData>>();
            _emptyEventDataLists = new List<long>();
        }
        /// <summary>
        /// Calls the constructor.
        /// </summary>
        /// <param name="MaxTimeStamps">Sets the overflow limit. If the number of timestamps exceeds this number,
        /// the contents are cleared.</param>
        public EventDataContainer(long MaxTimeStamps)
        {
            _maxTimeStamps = MaxTimeStamps;
            _eventIndex = new SortedDictionary<long, List<IxEventData>>();
            _emptyEventDataLists = new List<long>();
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        ~EventDataContainer()
        {
            _eventIndex.Clear();
        }

        /// <summary>
        /// Creates a copy of the actual EventDataContainer
        /// </summary>
        /// <returns>An IxEventDataContainer set as clone</returns>
        public IxEventDataContainer Clone() 
        {
            // The clone gets the same limit and holds the same IxEventData objects, not copies of
            // them.
            EventDataContainer result = new EventDataContainer(this._maxTimeStamps);
            result.AddEventContainer(this);
            return result;
        }
        /// <summary>
        /// Creates a new container which contains all new Events ,<paramref name="addContainer"/> contains and not the
        /// actual container. Do not implement unnesseccary infos into the new Container i.e. if an Event of the Event
        /// Container (a) exists in the comparing Container (b) the events in the new container are coming from (b).
        /// </summary>
        /// <param name="addContainer">Contains infos which have to be merged into the EventContainer.</param>
        /// <returns>An IxEventDataContainer with new data in comparison to the actual Event Data Container (empty if both are the same), or null if <paramref name="addContainer"/> is null</returns>
        public IxEventDataContainer Delta(IxEventDataContainer addContainer) 
        {
            // A null argument gives null, not an empty container.
            if (addContainer == null)
            {
                return null;
            }

             int eqData=0;

             long minTime = long.MaxValue;
             long maxTime = 0;
             // The result has no overflow limit, so a large delta is never cleared on its own.
             EventDataContainer result = new EventDataContainer();

             bool allreadyExists = false;

             // If addContainer is this same container, the nested locks use one reentrant monitor,
             // and the result is empty.
             lock (_eventIndex)
             {
                 foreach (long contkey in addContainer.TimeStamps() )
                 {
                     // A timestamp unknown here means none of its events can be present, so they
                     // are taken over without comparing.
                     if (_eventIndex.ContainsKey(contkey) == false)
                     {
                         //The key is not existing in the actual (base) container (this)
                         result.AddEvents(addContainer.Events(contkey));
                     }
                     else
                     {
                         List<IxEventData> existingEventList = _eventIndex[contkey];
                         foreach (IxEventData sourceData in addContainer.Events(contkey))
                         {
                             allreadyExists = false;
                             // Presence is decided by the stored item's Equals(IxEventData). For
                             // EventData this ignores Message and ComputerName.
                             foreach (IxEventData comparedata in existingEventList)
                             {
                                 if (comparedata.Equals(sourceData))
                                 {
                                     //keep track of some values for debug
                                     minTime = Math.Min(contkey, minTime);
                                     maxTime = Math.Max(contkey, maxTime);
                                     allreadyExists = true ;
                                     eqData++;
                                     break;
                                 }
                             }
                             if (allreadyExists == false)
                             {
                                 result.AddEvent(sourceData);
                             }
                         }
                     }
                 }
             }

            return result;
        }
        /// <summary>
        /// Returns the Event based on the Row-Parameter in the actual Container.
        /// </summary>
        /// <param name="Row">Number of Event which should be returned.(0 based)</param>
        /// <returns>IxEventData</returns>
        public IxEventData Event(int Row) 
        {
             // Walks the index in time order, so each call costs up to Count steps. A negative
             // Row, or one at or past Count, yields null.
             int i=0;
             IxEventData result;
             lock (_eventIndex)
             {
                 foreach (KeyValuePair <long, List <IxEventData>> eventLst in _eventIndex)
                 {
                     foreach (IxEventData data in eventLst.Value)
                     {
                         if (i == Row)
                         {
                             result = data;
                             return result;
                         }
                         i += 1;
                     }
                 }
             }
             return null;

        }
        /// <summary>
        /// Is used to return all Events based on the time parameter.
        /// </summary>
        /// <param name="Time">Time-Stamp for the selected event.</param>
        /// <returns>A List of IxEventData with the Key "Time". Returns an empty List if
        /// no event with the Time is available.</returns>
        public IEnumerable<IxEventData> Events(long Time)
        {
             List <IxEventData> result = new List<IxEventData>();
             lock (_eventIndex)
             {
                 // The list is copied, so the caller may change the container while using the
                 // result.
                 if (_eventIndex.ContainsKey(Time) == true)
                 {
                     result.AddRange(_eventIndex[Time]);
                 }
             }
             return result;
        }
        /// <summary>
        /// Is used to return a List of all events sorted by TIME, ASC. The List may be empty.
        /// </summary>
        /// <returns>List of key="TIME, IxEventData</returns>
        public SortedDictionary <long, List <IxEventData>> Events()
        {
             // Returns the live dictionary, not a copy, and without taking the lock. Changes made
             // through it update neither Count nor LastUpdate.
             return _eventIndex;

        }

        /// <summary>
        /// Returns all events in reverse time order.
        /// </summary>
        public IEnumerable <IxEventData> EventsBackwards() 
        {
             // A stack enumerates the last pushed item first. The newest timestamp therefore comes
             // out first, and events sharing one timestamp come out in reverse insertion order.
             Stack <IxEventData> result = new Stack<IxEventData>();
             lock (_eventIndex)
             {
                 foreach (KeyValuePair <long, List <IxEventData>> eventLst in _eventIndex)
                 {
                     foreach (IxEventData data in eventLst.Value)
                     {
                         result.Push(data);
                     }
                 }
             }
             return result;
        }
        /// <summary>
        /// Returns the available Timestamps as list.
        /// </summary>
        /// <returns>Time-Stamps; the list is empty if the container holds no events</returns>
        public IEnumerable<long> TimeStamps() 
        {
             List<long> result = new List <long>();

            // ToList takes a snapshot, so callers may add or delete events while iterating it.
            // Timestamps whose lists were emptied by AddEventsToAlarmList still appear here.
            result = _eventIndex.Keys.ToList<long>();
            return result;
        }
        /// <summary>
        /// Returns the <see cref="long"/> value of the latest timestamp as <see cref="long"/> value.
        /// </summary>
        public long MaxTime 
        {
             get 
             {
                 lock(_eventIndex)
                 {
                     // Keys with empty lists still count. On an empty container MaxTime gives
                     // long.MinValue and MinTime gives long.MaxValue, so MinTime > MaxTime marks
                     // it empty.
                     if (_eventIndex.Count > 0)
                     {
                         return _eventIndex.Keys.Max();
                     }
                 }
                 return long.MinValue;
             }
        }
        /// <summary>
        /// Returns the <see cref="long"/> value of the earliest timestamp as <see cref="long"/> value.
        /// </summary>
        public long MinTime 
        {
             get 
             {
                 lock(_eventIndex)
                 {
                     if (_eventIndex.Count > 0)
                     {
                         return _eventIndex.Keys.Min();
                     }
                 }
                 return long.MaxValue;
             }
        }
        /// <summary>
        /// Returns the last update time (utc value)of the container.
        /// </summary>
        public long LastUpdate 
        {
             get
             {
                return _lastUpdate;
             }
        }
        /// <summary>
        /// Returns a Subset of the actual container defined via <paramref name="range"/>. If <paramref name="range"/>.Right value is <see cref="Siemens.Energy.Siguard.UI.SSIManagedLibrary.SsiTimeDefinition.eFuture"/>
        /// all events with time >= <paramref name="range"/>.Left are returned.
        /// </summary>
        /// <param name="range">A <see cref="Siemens.Energy.Siguard.UI.SSIManagedLibrary.TimeRange"/> value for the Time-Range.</param>
        /// <returns>The Container containig the subset of events</returns>
        public IxEventDataContainer GetSubSet(TimeRange range) 
        {
             // Both bounds are inclusive, so a range of 100 to 200 takes events at exactly 100 and
             // 200. Only Right is mapped from eFuture; Left is compared as a raw tick.
             long Right = range.Right;
             if (Right == SsiTimeDefinition.eFuture)
             {
                 Right = long.MaxValue;
             }
             // The subset has no overflow limit, whatever this container's limit is.
             EventDataContainer result = new EventDataContainer();
             lock (_eventIndex)
             {
                 foreach (KeyValuePair<long, List<IxEventData>> data in _eventIndex)
                 {
                     if (data.Key >= range.Left && data.Key <= Right)
                     {
                         result.AddEvents(data.Value);
                     }
                 }
             }
             return result;
        }
        /// <summary>
        /// Returns a list of timestamps between two times defined by <paramref name="tr"/>
        /// </summary>
        /// <param name="tr">Time-Range</param>
        /// <returns>List of Timestamps</returns>
        private List <long> timeStampsBetweenTimeRange(TimeRange tr)
        {
            // Uses the same bounds rule as GetSubSet. It reads _eventIndex without locking, so it
            // is called only from DeleteEvents, under the lock.
            long Right = tr.Right ;
            if (Right == SsiTimeDefinition.eFuture)
            {
                Right = long.MaxValue;
            }
            List <long> result = new List<long>();
            foreach (KeyValuePair <long, List <IxEventData>> data in _eventIndex )
            {
                if (data.Key >= tr.Left  && data.Key <= Right )
                {
                    result.Add(data.Key);
                }
            }
            return result;
        }
        /// <summary>
        /// Checks if an event exists in the Container.
        /// </summary>
        /// <param name="data">Event to be checked for.</param>
        /// <returns>True if event is known in the container.</returns>
        public bool Contains(IxEventData data)
        {
             lock (_eventIndex)
             {
                 // Only the list at data.Time is searched, and each comparison is
                 // data.Equals(stored).
                 if (_eventIndex.ContainsKey(data.Time))
                 {
                     foreach (IxEventData comp in _eventIndex[data.Time])
                     {
                         if (data.Equals(comp))
                         {
                             return true;
                         }
                     }
                 }
             }
             return false;
        }

        /// <summary>
        /// Returns the number of events stored in the container.
        /// </summary>
        public int Count
        {
            get
            {
                return _Count;
            }
        }	
        /// <summary>
        /// Merges the content of <paramref name="container"/> to the current container.
        /// </summary>
        /// <param name="container">An existing IxEventDataContainer with data to be added to the current container.</param>
        public void AddEventContainer(IxEventDataContainer container ) 
        {
             // A null container leaves everything unchanged and skips the overflow check.
             if (container == null)
             {
                 return;
             }

             // Delta already filters out events present here, so the loop below adds without
             // checking again.
             IxEventDataContainer delta = this.Delta(container);
             if (delta != null && delta.Count >0)
             {
                 List <IxEventData> _tmpTimeStampLst;

                 lock(_eventIndex)
                 {
                     foreach (long timestp in delta.TimeStamps() )
                     {
                         foreach (IxEventData data in delta.Events(timestp ) )
                         {
                             if (_eventIndex.ContainsKey(data.Time))
                             {
                                 _eventIndex[data.Time].Add(data);
                                 _Count++;
                             }
                             else
                             {
                                 _tmpTimeStampLst = new List<IxEventData>();
                                 _tmpTimeStampLst.Add(data);
                                 _eventIndex.Add(data.Time, _tmpTimeStampLst);
                                 _Count++;
                             }
                         }
                     }
                 }
                 // LastUpdate moves only when something was actually added.
                 _lastUpdate = SiguardTimeConverter.Now;
             }
             // Runs even when nothing was added. If the key count is over the limit, all events
             // are dropped, including the ones just merged.
             this.checkForOverflow();
        }
        /// <summary>
        /// Adds an Enumeration of <see cref="IxEventData"/> to the container.
        /// </summary>
        /// <param name="eventData">An Enumeration of <see cref="IxEventData"/></param>
        public void AddEvents(IEnumerable <IxEventData> eventData ) 
        {
            // Duplicates are skipped and not counted, both those already stored and repeats within
            // eventData itself. There is no overflow check here.
            bool alreadyExists = false;
            lock (_eventIndex)
            {
                List<IxEventData> _tmpTimeStampLst;
                foreach (IxEventData data in eventData)
                {
                    if (this._eventIndex.ContainsKey(data.Time))
                    {
                        alreadyExists = false;
                        foreach (IxEventData existing in _eventIndex[data.Time])
                        {
                            if (existing.Equals(data))
                            {
                                alreadyExists = true ;
                                break;
                            }
                        }

                        if (alreadyExists == false)
                        {
                            this._Count++;
                            this._eventIndex[data.Time].Add(data);
                        }
                    }
                    else
                    {
                        _tmpTimeStampLst = new List<IxEventData>();
                        _tmpTimeStampLst.Add(data);
                        _Count++;
                        this._eventIndex.Add(data.Time, _tmpTimeStampLst);
                    }
                }
            }
            // Set even when eventData is empty or nothing was added.
            _lastUpdate = SiguardTimeConverter.Now;
        }
        /// <summary>
        /// Adds a single Event to the Container.
        /// </summary>
        /// <param name="data">Event to be added to the container</param>
        public void AddEvent(IxEventData data) 
        {
            bool alreadyExists = false;
            List<IxEventData> _tmpTimeStampLst;
            lock (_eventIndex)
            {
                // data must not be null, because its Time is read at once.
                if (this._eventIndex.ContainsKey(data.Time) == true)
                {
                    alreadyExists = false;
                    foreach (IxEventData existing in _eventIndex[data.Time])
                    {
                        if (existing.Equals(data))
                        {
                            alreadyExists = true ;
                            break;
                        }
                    }
                    if (alreadyExists == false)
                    {
                        this._eventIndex[data.Time].Add(data);
                        this._Count++;
                    }
                }
                else
                {
                    _tmpTimeStampLst = new List<IxEventData>();
                    _tmpTimeStampLst.Add(data);
                    this._eventIndex.Add(data.Time, _tmpTimeStampLst);
                    this._Count++;
                }
                // LastUpdate is set even when data was a duplicate.
                _lastUpdate = SiguardTimeConverter.Now;
            }
        }

        /// <summary>
        /// !!!!Local Use only!!!!
        /// 
        /// Adds a new events ans removes also disappearned events from eventContainer.
        /// NOTE: eventContainer passed from STIDatabase.Events contain also disappearing events.
        /// </summary>
        /// <param name="eventContainer">IxEventDataContainer containing raw event data.(coming from STIDatabase.Events);</param>
        public void AddEventsToAlarmList(IxEventDataContainer eventContainer)
        {
            int addedItems = 0, deletedItems = 0;

            if (eventContainer == null)
                return;

            List<IxEventData> eventDatasToDelete = new List<IxEventData>();

            // Events are handled in eventContainer's time order. An Appearing event followed by
            // its Disappearing event in one batch cancel out. Transitions other than these two are
            // ignored.
            lock (eventContainer)
            {
                foreach (KeyValuePair<long, List<IxEventData>> eL in eventContainer.Events())
                {
                    foreach (IxEventData e in eL.Value)
                    {
                        if (e.Transition == eEventTransition.Appearing)
                        {
                            addedItems++;
                            this.AddEvent(e);
                        }
                        else if (e.Transition == eEventTransition.Disappearing)
                        {
                            lock (_eventIndex)
                            {
                                // Keys are ascending, so the scan stops at the first timestamp
                                // after the disappearing event. Only events at or before it are
                                // removed.
                                foreach (long L in _eventIndex.Keys)
                                {
                                    if (L > eL.Key)
                                        break;

                                    // Matches are gathered first and deleted afterwards, because
                                    // removing from the list being enumerated would throw.
                                    eventDatasToDelete.Clear();

                                    foreach (IxEventData eExisting in _eventIndex[L])
                                    {
                                        // Every stored event at this timestamp with the same
                                        // element and incidence is removed, not just one.
                                        if (e.EqualElementIncidence(eExisting))
                                            eventDatasToDelete.Add(eExisting);
                                    }
                                    foreach (IxEventData eDelete in eventDatasToDelete)
                                    {
                                        // DeleteEvent never removes keys, so enumeration of
                                        // _eventIndex.Keys stays valid. Emptied timestamps are
                                        // recorded instead.
                                        DeleteEvent(eDelete);
                                        if (_eventIndex[eDelete.Time].Count == 0)
                                            _emptyEventDataLists.Add(eDelete.Time);
                                    }
                                    deletedItems += eventDatasToDelete.Count;
                                }
                                // Emptied keys are pruned only after the key loop ends, because
                                // removing keys during that loop would break the enumeration.
                                RemoveEmptyEventDataContainer();
                            }
                        }
                    }
                }
            }
            _lastUpdate = SiguardTimeConverter.Now;

            // clear garbage
            eventDatasToDelete.Clear();
        }
        /// <summary>
        /// Clears all events from container.
        /// </summary>
        public void Clear() 
        {
             lock (_eventIndex)
             {
                 _Count = 0;
                 // Each list is emptied as well as the dictionary, so a dictionary or list
                 // reference obtained through Events() also shows nothing.
                 foreach (KeyValuePair<long, List<IxEventData>> list in _eventIndex)
                 {
                     list.Value.Clear();
                 }
                 _eventIndex.Clear();
                 _emptyEventDataLists.Clear();
             }
         }

        /// <summary>
        /// Deletes Events from the container which are within the given Time-Range.
        /// </summary>
        /// <param name="range">Range in which events should be removed.</param>
        public void DeleteEvents(TimeRange range) 
        {
            List <long> delTimeStamps;
            lock (_eventIndex)
            {
                delTimeStamps = timeStampsBetweenTimeRange(range);
                foreach (long ts in delTimeStamps)
                {
                    // Count drops by the whole list size before the list is cleared. The key also
                    // leaves _emptyEventDataLists, so it is not pruned later.
                    this._Count = this._Count - _eventIndex[ts].Count;
                    _eventIndex[ts].Clear() ;
                    _eventIndex.Remove(ts);
                    _emptyEventDataLists.Remove(ts);
                }
            }
        }
        /// <summary>
        /// Deletes <paramref name="data"/> from the container.
        /// </summary>
        /// <param name="data">Event which should be deleted.</param>
        public void DeleteEvent(IxEventData data) 
        {
            lock (_eventIndex)
            {
                if (_eventIndex.ContainsKey(data.Time))
                {
                    foreach (IxEventData ed in _eventIndex[data.Time])
                    {
                        // Only the first equal event is removed. Returning right after Remove is
                        // required, because the list is being enumerated. The key stays even when
                        // its list is now empty, and LastUpdate is not changed.
                        if (data.Equals(ed))
                        {
                            _eventIndex[data.Time].Remove(ed);
                            this._Count--;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Compares <paramref name="container"/> with the current conatiner and deletes all
        /// events in <paramref name="container"/> which are found in the current container.
        /// </summary>
        /// <param name="container">IxEventDataContainer with events for comparison.</param>
        public void RemoveEventContainer(IxEventDataContainer container ) 
        {
             if (container == null)
             {
                 return;
             }

             // The events of container are used directly, not filtered through Delta.
             IxEventDataContainer delta = container;
             if (delta != null && delta.Count >0)
             {
                 lock (_eventIndex)
                 {
                     foreach (long ts in delta.TimeStamps() )
                     {
                         foreach (IxEventData data in delta.Events(ts))
                         {
                             if (_eventIndex.ContainsKey(data.Time) == true)
                             {
                                     foreach (IxEventData comp in _eventIndex[data.Time])
                                     {
                                         if (data.Equals(comp))
                                         {
                                             // The break below is required because this list was
                                             // just changed inside its own foreach. It also means
                                             // one stored copy is removed per event in container.
                                             _eventIndex[data.Time].Remove(comp);
                                             this._Count--;
                                             if (_eventIndex[data.Time].Count == 0)
                                             {
                                                 _eventIndex[data.Time].Clear();
                                                 _eventIndex.Remove(data.Time);
                                             }
                                             break;
                                         }
                                     }
                             }
                         }
                     }
                 }
                 _lastUpdate = SiguardTimeConverter.Now;
             }
             // Removing cannot raise the key count, so this clears only a container that was
             // already over its limit.
             this.checkForOverflow();
        }
        /// <summary>
        /// Removes empty event data lists from internal index, if there are more empty
        /// lists than a special number (1000 for example).
        /// </summary>
        private void RemoveEmptyEventDataContainer()
        {
            // Runs only when more than 2000 empty keys are recorded, and then removes the earliest
            // recorded ones. With 2500 recorded, entries 1 to 1499 are removed and 1001 stay.
            long numLimit = 1000;
            long numCounter = 0;
            List<long> removeKeys = new List<long>();

            if (this._emptyEventDataLists.Count > numLimit * 2)
            {
                foreach (long key in _emptyEventDataLists)
                {
                    numCounter++;
                    if (_emptyEventDataLists.Count - numCounter > numLimit)
                    {
                        this._eventIndex.Remove(key);
                        removeKeys.Add(key);
                    }
                }
                foreach (long key in removeKeys)
                {
                    _emptyEventDataLists.Remove(key);
                }
            }
        }
        /// <summary>
        /// Checks if <see cref="_eventIndex"/> has more timestamps than the value of <see cref="_maxTimeStamps"/>.
        /// If so Raises Event <see cref="OnOverFlow"/> and all Events in the container are deleted.
        /// Is used from inside the class!
        /// </summary>
        private void checkForOverflow()
        {
            lock (_eventIndex)
            {
                // The limit counts timestamps, including keys with empty lists, not events. When
                // it is exceeded, everything is dropped, not just the oldest.
                if ( _maxTimeStamps != int.MaxValue && _eventIndex.Count > _maxTimeStamps)
                {
                    this._eventIndex.Clear();
                    this._Count = 0;
                    this._emptyEventDataLists.Clear();
                    // The handler runs while the lock is held. Calls it makes back into this
                    // container on the same thread reenter, and calls from another thread wait.
                    if (OnOverFlow != null)
                    {
                        OnOverFlow(this, new EventArgs());
                    }
                }
            }
        }
    }
}
