namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class to store a chunk of channel data values.
    /// </summary>
    public class ChannelDataContainer : IxChannelDataContainer
    {
        /// <summary>
        /// Container holding channel values.
        /// </summary>
        private SortedDictionary<long, SortedDictionary<long, IxChannelData>> _dataContainer = new SortedDictionary<long, SortedDictionary<long, IxChannelData>>();

        /// <summary>
        /// List of all time stamps in our container.
        /// </summary>
        private List<long> _timeStamps = new List<long>();

        /// <summary>
        /// Channel properties.
        /// </summary>
        private SortedDictionary<long, ChannelProperties> _channelProps = new SortedDictionary<long, ChannelProperties>();

        /// <summary>
        /// Stores last chunk when a diagram is not updated immediatelay.
        /// </summary>
        private ChannelDataContainer _lastChunk;

        /// <summary>
        /// Bool for last chunk storage.
        /// </summary>
        private bool _StoreLastChunk;

        /// <summary>
        /// Shared empty value that Value and LastValue return on every miss. All callers get this
        /// same instance, so a change made to it shows up in every later miss.
        /// </summary>
        private IxChannelData m_EmptyChannelValue = new ChannelData();

        /// <summary>
        /// Max Number of timestamps
        /// </summary>
        private int _nMaxNumberTimeStamps = 100000;
        //----------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelDataContainer"/> class.
        /// </summary>
        public ChannelDataContainer()
        {
            // int.MaxValue means "no cap". Trim skips the count-based cut only for exactly this
            // value.
            _nMaxNumberTimeStamps = int.MaxValue;
            _StoreLastChunk = false;
        }

        /// <summary>
        /// With StoreLastChunk true, addContainer collects incoming chunks in _lastChunk so that
        /// LastUpdate can hand out only the data added since the last FlushChanges.
        /// maxNumberTimeStamps is the cap that Trim applies to the number of distinct timestamps.
        /// </summary>
        public ChannelDataContainer(int maxNumberTimeStamps, bool StoreLastChunk)
        {
            _StoreLastChunk = StoreLastChunk;
            _nMaxNumberTimeStamps = maxNumberTimeStamps;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelDataContainer"/> class.
        /// </summary>
        /// <param name="container">IxChannelDataContainer. Cannot be null.</param>
        public ChannelDataContainer(IxChannelDataContainer container)
        {
            _nMaxNumberTimeStamps = int.MaxValue;
            _StoreLastChunk = false;
            // container must not be null. TimeSlice returns an IDictionary, so the merging
            // overload of addChannelValue runs, and every copied channel ends up flagged Changed
            // in the new container.
            IEnumerable<long> channelIds = container.ChannelIds();
            if (channelIds != null && channelIds.Count() > 0)
            {
                foreach (long chid in channelIds)
                {
                    addChannelValue(chid, container.TimeSlice(chid));
                }
            }
        }

        /// <summary>
        /// Runs on the finalizer thread and takes the same locks as the public methods.
        /// </summary>
        ~ChannelDataContainer()
        {
            clear();
        }
        //----------------------------------------------------------------------

        /// <summary>
        /// Returns true if channel changed.
        /// </summary>
        /// <param name="ChannelId">id of channel.</param>
        /// <returns>true if changed.</returns>
        public bool ChannelChanged(long ChannelId)
        {
            lock (_channelProps)
            {
                if (_channelProps.ContainsKey(ChannelId))
                {
                    // Changed is set by the add paths and reset only by FlushChanges or clear.
                    return _channelProps[ChannelId].Changed;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if channel is only updated wirth right data part.
        /// </summary>
        /// <param name="ChannelId">id of channel.</param>
        /// <returns>true if only right data have to be fetched.</returns>
        public bool ChannelUpdateRight(long ChannelId)
        {
            lock (_channelProps)
            {
                if (_channelProps.ContainsKey(ChannelId))
                {
                    // RightDataOnly is set when appended data lies strictly after the newest time
                    // already stored for the channel. It is never reset to false except by
                    // FlushChanges or clear.
                    return _channelProps[ChannelId].RightDataOnly;
                }
            }

            return false;
        }
        //----------------------------------------------------------------------

        /// <summary>
        /// Returns the last container.
        /// </summary>
        /// <returns>reference to last updated container.</returns>
        public IxChannelDataContainer LastUpdate()
        {
            // With chunk storage on, this returns only what arrived since the last FlushChanges.
            // Otherwise it returns the whole container.
            if (_StoreLastChunk && _lastChunk != null)
            {
                return _lastChunk;
            }

            return this;
        }

        /// <summary>
        /// Returns all times used in container.
        /// </summary>
        /// <returns>all times.</returns>
        public IEnumerable<long> TimeStamps()
        {
            // Returns a copy, so the caller can enumerate without holding any lock. Order is the
            // order in which stamps were first added.
            List<long> timeStamps = new List<long>();
            // Lock order in this class is _dataContainer before _timeStamps. Taking them the other
            // way round in a new method can deadlock against the existing ones.
            lock (_dataContainer)
            {
                lock (_timeStamps)
                {
                    if (_timeStamps.Count > 0)
                    {
                        timeStamps.AddRange(_timeStamps);
                    }
                }
            }

            return timeStamps;
        }

        /// <summary>
        /// Returns all channel ids used in container.
        /// </summary>
        /// <returns>ids.</returns>
        public IEnumerable<long> ChannelIds()
        {
            List<long> channelIds = new List<long>();
            lock (_dataContainer)
            {
                if (_dataContainer.Count > 0)
                {
                    channelIds.AddRange(_dataContainer.Keys.ToList());
                }
            }

            return channelIds;
        }

        /// <summary>
        /// Returns a dictionary of channelids and channel values for the specific timestamp.
        /// </summary>
        /// <param name="timestamp">time in utc of values.</param>
        /// <returns>Sorted dictionary telling ChannelId and associated channel value. Is empty if nothing wad found for timestamp.</returns>
        public IDictionary<long, IxChannelData> Values(long timestamp)
        {
            // A channel with no entry at this timestamp is left out rather than given the empty
            // value.
            Dictionary<long, IxChannelData> container = new Dictionary<long, IxChannelData>();
            lock (_dataContainer)
            {
                if (_dataContainer.Count > 0)
                {
                    foreach (KeyValuePair<long, SortedDictionary<long, IxChannelData>> con in _dataContainer)
                    {
                        if (con.Value.ContainsKey(timestamp))
                        {
                            container.Add(con.Key, con.Value[timestamp]);
                        }
                    }
                }
            }

            return container;
        }

        /// <summary>
        /// Gets a channel value from container.
        /// </summary>
        /// <param name="ChannelId">Id of the channel value.</param>
        /// <param name="timestamp">Timestamp of the channel value.</param>
        /// <returns>Channel value.</returns>
        public IxChannelData Value(long ChannelId, long timestamp)
        {
            SortedDictionary<long, IxChannelData> container;
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId) && _dataContainer[ChannelId].ContainsKey(timestamp))
                {
                    container = _dataContainer[ChannelId];
                    if (container.ContainsKey(timestamp))
                    {
                        return container[timestamp];
                    }
                }
            }

            return m_EmptyChannelValue;
        }

        /// <summary>
        /// Returns Time itself if it is stored. Otherwise it returns the stamp that precedes, in
        /// list order, the first stamp &gt;= Time.
        /// </summary>
        public long NextBestTime(long Time)
        {
            // 0 when no stored stamp comes before Time. Example: stamps added as 10, 20, 30. Time
            // 25 gives 20, Time 5 gives 0, Time 20 gives 20.
            long res = 0;
            lock (_timeStamps)
            {
                if (_timeStamps.Contains(Time))
                    return Time;

                foreach (long ts in _timeStamps)
                {
                    if (ts >= Time)
                        break;
                    res = ts;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns all time information for specified channel.
        /// </summary>
        /// <param name="ChannelId">id of the channel.</param>
        /// <returns>dictionary with time as key and channelvalue as value.</returns>
        public IDictionary<long, IxChannelData> TimeSlice(long ChannelId)
        {
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId))
                {
                    // The dictionary is a copy so callers can iterate after the lock is released.
                    // The values are the same instances; CloneTimeSlice gives copies.
                    return new SortedDictionary<long, IxChannelData>(_dataContainer[ChannelId]);
                }
            }

            // An unknown channel yields an empty dictionary, never null.
            return new SortedDictionary<long, IxChannelData>();
        }

        /// <summary>
        /// Returns all time information for specified channel.
        /// </summary>
        /// <param name="ChannelId">id of the channel.</param>
        /// <returns>dictionary with time as key and channelvalue as value.</returns>
        public IDictionary<double, IxChannelData> dTimeSlice(long ChannelId)
        {
            Dictionary<double, IxChannelData> container = new Dictionary<double, IxChannelData>();
            IDictionary<long, IxChannelData> slice = TimeSlice(ChannelId);
            if (slice != null && slice.Count > 0)
            {
                foreach (KeyValuePair<long, IxChannelData> timeVal in slice)
                {
                    container.Add(SiguardTimeConverter.UtcDoubleFromUtcTicks(timeVal.Key), timeVal.Value);
                }
            }

            return container;
        }

        /// <summary>
        /// Returns latest channelvalue of channel.
        /// </summary>
        /// <param name="ChannelId">id of channel.</param>
        /// <returns>reference to last value.</returns>
        public IxChannelData LastValue(long ChannelId)
        {
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId) && _dataContainer[ChannelId].Count > 0)
                {
                    long maxTime = _dataContainer[ChannelId].Keys.Max();
                    return _dataContainer[ChannelId][maxTime];
                }
            }

            return m_EmptyChannelValue;
        }

        /// <summary>
        /// Returns the maximum time contained in this container.
        /// </summary>
        public long MaxTime
        {
            get
            {
                lock (_timeStamps)
                {
                    if (_timeStamps.Count > 0)
                    {
                        // 0 doubles as the "empty" result, so callers cannot tell an empty
                        // container from one whose only stamp is 0. Trim and TrimLeft rely on 0
                        // meaning "nothing stored".
                        return _timeStamps.Max();
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the minimum time contained in this container.
        /// </summary>
        public long MinTime
        {
            get
            {
                lock (_timeStamps)
                {
                    if (_timeStamps.Count > 0)
                    {
                        return _timeStamps.Min();
                    }
                }

                return 0;
            }
        }
        //----------------------------------------------------------------------

        /// <summary>
        /// Adds a channel value to the container.
        /// </summary>
        /// <param name="ChannelId">Id of the channel.</param>
        /// <param name="Dictionary">Sorted dictionary of value containers.</param>
        public void addChannelValue(long ChannelId, SortedDictionary<long, IxChannelData> Dictionary)
        {
            // This overload replaces the channel's whole slice rather than merging. Which overload
            // runs depends on the static type of the argument: a SortedDictionary lands here, any
            // other IDictionary merges. Null or empty input leaves the channel untouched. The copy
            // keeps later changes to the caller's dictionary out of this container.
            if (Dictionary != null && Dictionary.Count > 0)
            {
                lock (_dataContainer)
                {
                    if (_dataContainer.ContainsKey(ChannelId))
                    {
                        _dataContainer[ChannelId] = new SortedDictionary<long, IxChannelData>(Dictionary);
                    }
                    else
                    {
                        _dataContainer.Add(ChannelId, new SortedDictionary<long, IxChannelData>(Dictionary));
                    }

                    lock (_timeStamps)
                    {
                        foreach (long time in Dictionary.Keys)
                        {
                            if (!_timeStamps.Contains(time))
                            {
                                _timeStamps.Add(time);
                            }
                        }
                    }

                    setChannelChanged(ChannelId);
                }
            }
        }

        /// <summary>
        /// Adds a channel value to the container.
        /// </summary>
        /// <param name="ChannelId">Id of the channel.</param>
        /// <param name="Dictionary">Sorted dictionary of value containers.</param>
        public void addChannelValue(long ChannelId, IDictionary<long, IxChannelData> Dictionary)
        {
            // Merging overload: existing times are overwritten, new times are added. It marks the
            // channel Changed but never sets RightDataOnly.
            if (Dictionary != null && Dictionary.Count > 0)
            {
                lock (_dataContainer)
                {
                    lock (_timeStamps)
                    {
                        // Flagged before the data is written. Both locks are held, so no reader
                        // sees the flag without the data.
                        setChannelChanged(ChannelId);
                        if (_dataContainer.ContainsKey(ChannelId))
                        {
                            foreach (KeyValuePair<long, IxChannelData>
                                channelData in Dictionary)
                            {
                                if (_dataContainer[ChannelId].ContainsKey(
                                    channelData.Key))
                                {
                                    _dataContainer[ChannelId][channelData.Key]
                                        = channelData.Value;
                                }
                                else
                                {
                                    _dataContainer[ChannelId].Add(
                                        channelData.Key,
                                        channelData.Value);
                                    if (!_timeStamps.Contains(
                                        channelData.Key))
                                    {
                                        _timeStamps.Add(channelData.Key);
                                    }
                                }//else
                            }
                        }
                        else
                        {
                            SortedDictionary<long, IxChannelData> newContainer
                                = new SortedDictionary
                                <long, IxChannelData>();
                            foreach (KeyValuePair<long, IxChannelData>
                                channelData in Dictionary)
                            {
                                newContainer.Add(
                                    channelData.Key,
                                    channelData.Value);
                                if (!_timeStamps.Contains(
                                    channelData.Key))
                                {
                                    _timeStamps.Add(channelData.Key);
                                }
                            }

                            _dataContainer.Add(ChannelId, newContainer);
                        }//else
                    }
                }
            }
        }

        /// <summary>
        /// Adds a channel value to the container.
        /// </summary>
        /// <param name="val">value container.</param>
        public void addChannelValue(IxChannelData val)
        {
            // Null is ignored. The value is filed under its own Id and Time.
            if (val != null)
            {
                lock (_dataContainer)
                {
                    if (_dataContainer.ContainsKey(val.Id))
                    {
                        if (_dataContainer[val.Id].ContainsKey(val.Time))
                        {
                            _dataContainer[val.Id][val.Time] = val;
                        }
                        else
                        {
                            _dataContainer[val.Id].Add(val.Time, val);
                        }

                        setChannelChanged(val.Id);
                    }
                    else
                    {
                        _dataContainer.Add(val.Id, new SortedDictionary<long, IxChannelData>());
                        _dataContainer[val.Id].Add(val.Time, val);
                        setChannelChanged(val.Id);
                    }

                    lock (_timeStamps)
                    {
                        if (!_timeStamps.Contains(val.Time))
                        {
                            _timeStamps.Add(val.Time);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds all values as container to channel data container.
        /// </summary>
        /// <param name="channelData">Enumeration of data values.</param>
        public void addChannelValues(IEnumerable<IxChannelData> channelData)
        {
            if (channelData != null && channelData.Count() > 0)
            {
                foreach (IxChannelData value in channelData)
                {
                    addChannelValue(value);
                }
            }
        }

        /// <summary>
        /// Adds channel values in time-order to each channel.
        /// </summary>
        /// <param name="Dictionary">Channelid with respective timestamps and values.</param>
        public void addChannelValues(IDictionary<long, IxChannelData> Dictionary)
        {
            // The dictionary key is taken as the channel id, while the time comes from the value's
            // Time and the value's own Id is not consulted. So each call can add at most one value
            // per channel.
            if (Dictionary != null && Dictionary.Count > 0)
            {
                lock (_dataContainer)
                {
                    foreach (KeyValuePair<long, IxChannelData> keyval1 in Dictionary)
                    {
                        if (_dataContainer.ContainsKey(keyval1.Key))
                        {
                            setChannelChanged(keyval1.Key);
                            SortedDictionary<long, IxChannelData> channelslice = _dataContainer[keyval1.Key];
                            // Example: channel holds times 100..200 and the new value has Time
                            // 250, so RightDataOnly becomes true. A value at 150 leaves the flag
                            // as it was.
                            if (channelslice.Count > 0 && channelslice.Keys.Max() < keyval1.Value.Time)
                            {
                                setRightDataFlag(keyval1.Key, true);
                            }

                            if (channelslice.ContainsKey(keyval1.Value.Time))
                            {
                                channelslice[keyval1.Value.Time] = keyval1.Value;
                            }
                            else
                            {
                                _dataContainer[keyval1.Key].Add(keyval1.Value.Time, keyval1.Value);
                            }
                        }
                        else
                        {
                            _dataContainer.Add(keyval1.Key, new SortedDictionary<long, IxChannelData>());
                            _dataContainer[keyval1.Key].Add(keyval1.Value.Time, keyval1.Value);
                        }

                        if (!_timeStamps.Contains(keyval1.Value.Time))
                        {
                            lock (_timeStamps)
                            {
                                _timeStamps.Add(keyval1.Value.Time);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds content of container to current.
        /// </summary>
        /// <param name="container">container to be added.</param>
        public void addContainer(IxChannelDataContainer container)
        {
            // container must not be null.
            if (container.TimeStamps().Count() > 0)
            {
                IEnumerable<long> ChannelIds = container.ChannelIds();

                if (ChannelIds != null && ChannelIds.Count() > 0)
                {
                    // The first chunk is kept by reference, not copied. Later chunks are merged
                    // into that same object, and FlushChanges clears it, so the caller's container
                    // is modified after the call. A non-ChannelDataContainer as first chunk throws
                    // InvalidCastException.
                    if (_StoreLastChunk)
                    {
                        if (_lastChunk != null)
                        {
                            _lastChunk.addContainer(container);
                        }
                        else
                        {
                            _lastChunk = (ChannelDataContainer)container;
                        }
                    }

                    foreach (long chid in ChannelIds)
                    {
                        IDictionary<long, IxChannelData> container2 = container.TimeSlice(chid);
                        if (container2 != null && container2.Count > 0)
                        {
                            setChannelChanged(chid);
                            lock (_dataContainer)
                            {
                                if (_dataContainer.ContainsKey(chid))
                                {
                                    SortedDictionary<long, IxChannelData> channel = _dataContainer[chid];
                                    if (channel.Count > 0)
                                    {
                                        // Example: stored 100..200, incoming 250..300 sets
                                        // RightDataOnly. Incoming 150..300 overlaps, so the flag
                                        // keeps its previous value.
                                        if (channel.Max(keyVal => keyVal.Key) < container2.Min(keyVal => keyVal.Key))
                                        {
                                            setRightDataFlag(chid, true);
                                        }

                                        setChannelChanged(chid);
                                    }

                                    foreach (KeyValuePair<long, IxChannelData> keyVal in container2)
                                    {
                                        if (_dataContainer[chid].ContainsKey(keyVal.Key))
                                        {
                                            _dataContainer[chid][keyVal.Key] = keyVal.Value;
                                        }
                                        else
                                        {
                                            _dataContainer[chid].Add(keyVal.Key, keyVal.Value);
                                        }

                                        lock (_timeStamps)
                                        {
                                            if (!_timeStamps.Contains(keyVal.Key))
                                            {
                                                _timeStamps.Add(keyVal.Key);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A channel seen for the first time gets a copy of the
                                    // incoming slice.
                                    _dataContainer.Add(chid, new SortedDictionary<long, IxChannelData>(container2));

                                    foreach (KeyValuePair<long, IxChannelData> keyVal in container2)
                                    {
                                        lock (_timeStamps)
                                        {
                                            if (!_timeStamps.Contains(keyVal.Key))
                                            {
                                                _timeStamps.Add(keyVal.Key);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims container to a maximum number of timestamps to left of given time as right-border. 
        /// </summary>
        /// <param name="TimestampsCount">max number of timestamps for this channel.</param>
        /// <returns>returns true if trim was executed.</returns>
        public bool TrimLeft(long TimestampsCount)
        {
            // Returns false when the list holds no more than TimestampsCount stamps. A left or
            // right of 0 also means no trim.
            bool changed = false;
            long left = 0;
            long right = 0;
            lock (_dataContainer)
            {
                lock (_timeStamps)
                {
                    if (_timeStamps.Count > 0)
                    {
                        left = _timeStamps.First();
                    }

                    int ncounter = 0;
                    foreach (long nStamp in _timeStamps)
                    {
                        right = nStamp;
                        ncounter++;
                        if (ncounter > TimestampsCount)
                            break;
                    }

                    if (ncounter <= TimestampsCount)
                    {
                        right = 0;
                    }
                }
            }

            if (left != 0 && right != 0)
            {
                // Both bounds are inclusive; see clear(begin, end).
                clear(left, right);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Trims container to a maximum number of timestamps to left of given time as right-border. 
        /// </summary>
        /// <param name="Left">Given left-border.</param>
        /// <param name="Delta">Tick size to be kept.</param>
        /// <returns>returns true if trim was executed.</returns>
        public bool TrimLeft(long Left, long Delta)
        {
            // Clears from the oldest stamp up to Left - Delta inclusive. Example: oldest 100, Left
            // 500, Delta 50 clears 100..450. Returns true whenever any stamp exists, whether or
            // not a range was cleared.
            bool changed = false;
            long timestamp = 0;
            long border = Left;
            lock (_timeStamps)
            {
                if (_timeStamps.Count > 0)
                {
                    timestamp = _timeStamps.Min();
                }
            }

            if (timestamp > 0)
            {
                if (border - Delta > timestamp)
                {
                    clear(timestamp, border - Delta);
                }

                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Trims container with double the size provided.
        /// </summary>
        /// <param name="Left">Left timestamp.</param>
        /// <param name="Right">Right timestamp.</param>
        /// <param name="Delta">One tick described in timestamp.</param>
        /// <returns>returns true in case of success.</returns>
        public bool Trim(long Left, long Right, long Delta)
        {
            // Keeps only stamps strictly inside (Left - Delta, Right + Delta); the bounds
            // themselves are removed because clear is inclusive. Example: Left 1000, Right 2000,
            // Delta 100, stamps 500..3000. This clears 500..900 and 2100..3000, leaving 901..2099.
            bool res = false;
            long left = Left;
            long right = Right;
            long minTime = 0;
            long maxTime = 0;
            long minTime2 = 0;
            long maxTime2 = 0;
            lock (_timeStamps)
            {
                if (_timeStamps.Count > 0)
                {
                    minTime = _timeStamps.Min();
                    maxTime = _timeStamps.Max();
                }

                // Only applies when a finite cap was given. It is measured on the stamp set before
                // the range clears below run.
                if (_nMaxNumberTimeStamps != int.MaxValue && _timeStamps.Count > _nMaxNumberTimeStamps)
                {
                    maxTime2 = _timeStamps.OrderBy(t => t).ElementAt(_timeStamps.Count - _nMaxNumberTimeStamps);
                    minTime2 = minTime;
                }
            }//lock

            // minTime > 0 guards the empty case, where minTime stays 0.
            if (minTime < (left - Delta) && minTime > 0)
            {
                res = true;
                clear(minTime, left - Delta);
            }

            if ((right + Delta) < maxTime)
            {
                res = true;
                clear(right + Delta, maxTime);
            }

            if (minTime2 > 0 && maxTime2 > 0)
            {
                clear(minTime2, maxTime2);
                res = true;
            }

            return res;
        }
        //----------------------------------------------------------------------

        /// <summary>
        /// Clears this container.
        /// </summary>
        public void clear()
        {
            lock (_dataContainer)
            {
                lock (_timeStamps)
                {
                    // Lock order is _dataContainer, then _timeStamps, then _channelProps.
                    _timeStamps.Clear();
                }

                lock (_channelProps)
                {
                    _channelProps.Clear();
                }

                foreach (KeyValuePair<long, SortedDictionary<long, IxChannelData>> containers in _dataContainer)
                {
                    while (containers.Value.Count > 0)
                    {
                        containers.Value.Remove(containers.Value.First().Key);
                    }

                    containers.Value.Clear();
                }

                _dataContainer.Clear();
            }
        }

        /// <summary>
        /// Clears the timeslice of the specified channel.
        /// </summary>
        /// <param name="ChannelId">Id of the channel.</param>
        public void clear(long ChannelId)
        {
            // The shared stamp list is emptied only when no channel is left, since other channels
            // may still use the same stamps.
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId))
                {
                    _dataContainer[ChannelId].Clear();
                    _dataContainer.Remove(ChannelId);
                }

                if (_dataContainer.Count == 0)
                {
                    lock (_timeStamps)
                    {
                        _timeStamps.Clear();
                    }
                }

                if (_channelProps.ContainsKey(ChannelId))
                {
                    _channelProps.Remove(ChannelId);
                }
            }
        }

        /// <summary>
        /// Clears all values in the time range specified by begin and end.
        /// </summary>
        /// <param name="begin">Begin of time range to clear.</param>
        /// <param name="end">End of time range to clear.</param>
        public void clear(long begin, long end)
        {
            // Matching stamps are gathered first because removing from _timeStamps while
            // enumerating it would throw. Both bounds are inclusive.
            List<long> colors;
            lock (_dataContainer)
            {
                if (_dataContainer.Count > 0 && _timeStamps.Count > 0)
                {
                    colors = new List<long>();
                    lock (_timeStamps)
                    {
                        foreach (long timestamp in _timeStamps)
                        {
                            if (timestamp >= begin && timestamp <= end)
                            {
                                colors.Add(timestamp);
                            }
                        }

                        foreach (long key in colors)
                        {
                            foreach (KeyValuePair<long, SortedDictionary<long, IxChannelData>> pair in _dataContainer)
                            {
                                if (pair.Value.Keys.Contains(key))
                                {
                                    pair.Value.Remove(key);
                                }

                                // A channel emptied here keeps its key, so it still appears in
                                // ChannelIds.
                                if (pair.Value.Count == 0)
                                {
                                    pair.Value.Clear();
                                }
                            }

                            _timeStamps.Remove(key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flushes only the changes information.
        /// </summary>
        public void FlushChanges()
        {
            // Resets Changed and RightDataOnly for every channel. Stored data is kept.
            lock (_channelProps)
            {
                _channelProps.Clear();
            }

            // Clearing _lastChunk also clears the first container handed to addContainer, since it
            // is held by reference.
            if (_lastChunk != null)
            {
                _lastChunk.clear();
            }

            _lastChunk = null;
        }

        //----------------------------------------------------------------------

        /// <summary>
        /// Returns a subset of this container.
        /// </summary>
        /// <param name="ChannelId">id of requested channel.</param>
        /// <returns>subset container.</returns>
        public IxChannelDataContainer getSubSet(long ChannelId)
        {
            // Goes through the SortedDictionary overload, so the slice is copied but the values
            // are shared. The subset has no cap, stores no last chunk, and has every copied
            // channel flagged Changed.
            ChannelDataContainer subContainer = new ChannelDataContainer();
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId))
                {
                    SortedDictionary<long, IxChannelData> keyValues =
                        _dataContainer[ChannelId];
                    subContainer.addChannelValue(ChannelId, keyValues);
                }
            }

            return subContainer;
        }

        /// <summary>
        /// Returns a subset of this container.
        /// </summary>
        /// <param name="ChannelIds">ids of requested channel.</param>
        /// <returns>subset container.</returns>
        public IxChannelDataContainer getSubSet(IEnumerable<long>
            ChannelIds)
        {
            ChannelDataContainer subContainer = new ChannelDataContainer();
            if (ChannelIds == null || ChannelIds.Count() == 0)
            {
                return subContainer;
            }

            lock (_dataContainer)
            {
                foreach (long channelId in ChannelIds)
                {
                    if (_dataContainer.ContainsKey(channelId))
                    {
                        SortedDictionary<long, IxChannelData>
                            keyValues = _dataContainer[channelId];
                        subContainer.addChannelValue(channelId, keyValues);
                    }
                }
            }

            return subContainer;
        }

        /// <summary>
        /// Returns a subset of this container.
        /// </summary>
        /// <param name="Min">time stamp.</param>
        /// <param name="Max">time stamp.</param>
        /// <param name="ChannelIds">ids to requested channels.</param>
        /// <returns>subset container.</returns>
        public IxChannelDataContainer getSubSet(long Min, long Max, IEnumerable<long>
            ChannelIds)
        {
            // Min and Max are inclusive. Values are re-filed by their own Id and Time, so those
            // are expected to match the map keys they sit under.
            ChannelDataContainer subContainer = new ChannelDataContainer();
            if (ChannelIds == null || ChannelIds.Count() == 0)
            {
                return subContainer;
            }
            lock (_dataContainer)
            {
                if (_dataContainer.Count > 0)
                {
                    foreach (KeyValuePair<long, SortedDictionary<long, IxChannelData>>
                        containers in _dataContainer)
                    {
                        if (ChannelIds.Contains(containers.Key))
                        {
                            foreach (KeyValuePair<long, IxChannelData>
                                data in containers.Value)
                            {
                                if (data.Key >= Min &&
                                    data.Key <= Max)
                                {
                                    subContainer.addChannelValue(
                                        data.Value);
                                }
                            }
                        }//if
                    }//foreach
                }
            }

            return subContainer;
        }

        /// <summary>
        /// Releases the copy to current timeslice.
        /// </summary>
        /// <param name="ChannelId">Channel for that the copy is needed.</param>
        /// <returns>reference to SortedDictionary or null.</returns>
        public SortedDictionary<long, IxChannelData> CloneTimeSlice(long ChannelId)
        {
            // Values are deep-copied through Clone. An unknown channel gives an empty dictionary,
            // not null.
            SortedDictionary<long, IxChannelData> container = new SortedDictionary<long,
                IxChannelData>();
            lock (_dataContainer)
            {
                if (_dataContainer.ContainsKey(ChannelId))
                {
                    SortedDictionary<long, IxChannelData> Value
                        = _dataContainer[ChannelId];
                    foreach (KeyValuePair<long, IxChannelData>
                        keyVal in Value)
                    {
                        container.Add(keyVal.Key, (IxChannelData)
                            keyVal.Value.Clone());
                    }
                }
            }

            return container;
        }

        //----------------------------------------------------------------------

        /// <summary>
        /// Sets a flag that tells if just the last few datat values are needed.
        /// </summary>
        /// <param name="ChannelId">id of channel.</param>
        /// <param name="Realtime">true if just the last few values are needed.</param>
        public void setRightDataFlag(long ChannelId, bool Realtime)
        {
            lock (_channelProps)
            {
                if (_channelProps.ContainsKey(ChannelId))
                {
                    _channelProps[ChannelId].RightDataOnly = Realtime;
                }
                else
                {
                    // A channel first seen here is also marked Changed.
                    ChannelProperties props = new ChannelProperties();
                    props.Changed = true;
                    props.RightDataOnly = Realtime;
                    _channelProps.Add(ChannelId, props);
                }
            }
        }

        /// <summary>
        /// Sets the flag to changed.
        /// </summary>
        /// <param name="ChannelId">id of changed channel.</param>
        public void setChannelChanged(long ChannelId)
        {
            lock (_channelProps)
            {
                if (_channelProps.ContainsKey(ChannelId))
                {
                    _channelProps[ChannelId].Changed = true;
                }
                else
                {
                    ChannelProperties props = new ChannelProperties();
                    props.Changed = true;
                    props.RightDataOnly = false;
                    _channelProps.Add(ChannelId, props);
                }
            }
        }

        /// <summary>
        /// Appends a chunk of data to last chunk container, if has been created..
        /// </summary>
        /// <param name="container">Container to add to current.</param>
        private void appendOnLastChunk(IxChannelDataContainer container)
        {
            if (_lastChunk != null)
            {
                foreach (long channelId in container.ChannelIds())
                {
                    _lastChunk.addChannelValue(channelId, container.TimeSlice(channelId));
                }
            }
        }

        /// <summary>
        /// Some channel properties.
        /// </summary>
        private class ChannelProperties
        {
            /// <summary>
            /// Flag that describes, whether just the right of the data has to be 
            /// fetched or everything.
            /// </summary>
            public bool RightDataOnly;

            /// <summary>
            /// Channel changed flag.
            /// </summary>
            public bool Changed;
        }
    }
}
