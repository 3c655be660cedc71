/*
 * Adjusts channel data held in ChannelDataContainer objects: it re-expresses phasor angles
 * relative to a chosen reference channel, flags samples against per-channel dynamic limits, and
 * computes formula channels. SetReferencePhasor switches the reference by undoing the old shift
 * and applying the new one. PreProcessContainer applies the reference shift and the limit flags to
 * one container, and PostProcessContainer carries the shift between a buffer and a container. The
 * reference series is kept inside the container under the key _refSubChannelId. A phasor sample
 * with RefPhasorId -1 counts as not yet shifted, which keeps any sample from being shifted twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class ChannelDataProcessor
    {
        /// <summary>
        /// Channel whose angles serve as the reference; it is only acted on while
        /// _addReferencePhasor is true.
        /// </summary>
        private long _RefChannelId;
        /// <summary>
        /// True while a reference is in effect; SetReferencePhasor reads it to decide whether an
        /// earlier shift must be undone first.
        /// </summary>
        private bool _addReferencePhasor;
        private bool _bPssSim;

        /// <summary>
        /// Formulas keyed by the channel id each one reports through ChannelId(); there is at most
        /// one formula per id, and AddFormula keeps the first one registered.
        /// </summary>
        private Dictionary<Int64, IxFormula> _Formulas = new Dictionary<Int64, IxFormula>();
        /// <summary>
        /// Per-channel limit lists; AddDynamicLimit keeps at most one entry per limit type in each
        /// list.
        /// </summary>
        private Dictionary<Int64, List<ILimitData>> _DynamicLimits = new Dictionary<Int64, List<ILimitData>>();
        /// <summary>
        /// Container key under which the reference channel's series is stored, so
        /// removeOldReferencePhasor and PostProcessContainer can read the reference angles from
        /// there.
        /// </summary>
        private long _refSubChannelId = 989898;
        private Dictionary<Int64,Int32> _factors = new Dictionary<Int64,Int32>();

        public ChannelDataProcessor(IxSsiManagedFactory SSIFactory)
        {

        }

        /// <summary>
        /// Drops all dynamic limits and formulas; the reference phasor settings and the PSS factors
        /// are left as they are.
        /// </summary>
        public void Clear()
        {
            _DynamicLimits.Clear();
            _Formulas.Clear();
        }

        /// <summary>
        /// Undoes the shift of the previous reference, if one was active, before applying the new
        /// one, so angles are never shifted against two references. Returns the previous reference
        /// id, or 0 when none was active. Example: with reference 5 active, SetReferencePhasor(7,
        /// true, ref c) restores the angles shifted against 5, shifts them against 7 and returns 5;
        /// a later call with active false only undoes 7.
        /// </summary>
        public Int64 SetReferencePhasor(Int64 RefId,Boolean active,
            ref ChannelDataContainer Container)
        {
            Int64 oldRefId = 0;
            if (_addReferencePhasor)
            {
                removeOldReferencePhasor(Container, _RefChannelId);
                oldRefId = _RefChannelId;
            }
            _RefChannelId = RefId;
            _addReferencePhasor = active;
            if (_addReferencePhasor)
            {
                addReferencePhasor(Container, _RefChannelId);
            }
            return oldRefId;
        }

        /// <summary>
        /// Returns a new list, so callers can add or remove entries without touching the stored
        /// list, though the limit objects in it are shared; an unknown channel gives an empty list.
        /// </summary>
        public List<ILimitData> DynamicLimits(Int64 ChannelId)
        {
            if (_DynamicLimits.ContainsKey(ChannelId))
                return _DynamicLimits[ChannelId].ToList();
            return new List<ILimitData>();
        }

        /// <summary>
        /// A limit whose Type matches one already stored for the channel updates that stored
        /// object's Value and Enabled in place, and the passed object is not kept; otherwise it is
        /// appended, or it starts a new list for a channel seen for the first time.
        /// </summary>
        public void AddDynamicLimit(Int64 ChannelId, ILimitData LimitData)
        {
            if (_DynamicLimits.ContainsKey(ChannelId))
            {
                foreach (ILimitData old in _DynamicLimits[ChannelId])
                {
                    if (old.Type == LimitData.Type)
                    {
                        Boolean x = old.Enabled;
                        Boolean y = LimitData.Enabled;
                        // The stored object stays in the list, so limit objects that callers got
                        // earlier from DynamicLimits show the new value.
                        old.Value = LimitData.Value;
                        old.Enabled = LimitData.Enabled;
                        return;
                    }
                }
                _DynamicLimits[ChannelId].Add(LimitData);
            }
            else
            {
                List<ILimitData> list = new List<ILimitData>();
                list.Add(LimitData);
                _DynamicLimits.Add(ChannelId, list);
            }
        }

        /// <summary>
        /// Removes each listed limit that is found in the channel's list; entries are matched by
        /// ILimitData equality, and ones not present are skipped.
        /// </summary>
        public void RemoveDynamicLimit(Int64 ChannelId, List<ILimitData> LimitData)
        {
            foreach (ILimitData limit in LimitData)
            {
                if (_DynamicLimits.ContainsKey(ChannelId) && _DynamicLimits[ChannelId].Contains(limit))
                {
                    _DynamicLimits[ChannelId].Remove(limit);
                }
            }
        }

        /// <summary>
        /// Uses the same matching as the list overload, for a single limit; an unknown channel or
        /// an absent limit changes nothing.
        /// </summary>
        public void RemoveDynamicLimit(Int64 ChannelId, ILimitData LimitData)
        {
            if (_DynamicLimits.ContainsKey(ChannelId) && _DynamicLimits[ChannelId].Contains(LimitData))
            {
                _DynamicLimits[ChannelId].Remove(LimitData);
            }
        }
        /// <summary>
        /// Drops every limit of the channel, so PreProcessContainer stops flagging its samples.
        /// </summary>
        public void RemoveDynamicLimit(Int64 ChannelId)
        {
            if (_DynamicLimits.ContainsKey(ChannelId))
            {
                _DynamicLimits.Remove(ChannelId);
            }
        }
        
        /// <summary>
        /// Carries the reference shift across two containers. If buffer lacks the reference
        /// channel, the reference series stored in container shifts the phasors in buffer and is
        /// then added to buffer under _refSubChannelId. Otherwise the series stored in buffer
        /// shifts the phasor channels that exist only in container. Nothing happens while no
        /// reference is active.
        /// </summary>
        public void PostProcessContainer(ChannelDataContainer buffer,ChannelDataContainer container)
        {
            if (_addReferencePhasor)
            {
                if (buffer.ChannelIds().Contains(_RefChannelId) == false)
                {
                    SortedDictionary<long, IxChannelData> refTimeSlice;
                    refTimeSlice = container.CloneTimeSlice(_refSubChannelId);
                    // A missing or empty reference series leaves buffer untouched.
                    if (refTimeSlice != null && refTimeSlice.Count > 0)
                    {
                        foreach (var item in refTimeSlice)
                        {
                            IDictionary<Int64, IxChannelData> timeslice = buffer.Values(item.Key);
                            foreach (var channel in timeslice)
                            {
                                // The shift is applied only at timestamps where the reference
                                // sample's RefPhasorId is -1. Each phasor in buffer at that
                                // timestamp has the reference angle subtracted, for example 50
                                // minus 20 gives 30, and is tagged with the reference id.
                                if (channel.Value.Type == eChannelDataType.Phasor && item.Value.RefPhasorId == -1)
                                {
                                    channel.Value.Angle -= item.Value.Angle;
                                channel.Value.RefPhasorId = _RefChannelId;
                                }
                            }
                        }
                        // Keeps the reference angles in buffer under the same key that
                        // removeOldReferencePhasor reads to undo the shift.
                        buffer.addChannelValue(_refSubChannelId, refTimeSlice);
                    }
                }
                else
                {
                    IDictionary<Int64, IxChannelData> timeslice;
                    timeslice = buffer.CloneTimeSlice(_refSubChannelId);

                    // Without a stored series in buffer there is nothing to shift against.
                    if (timeslice != null && timeslice.Count > 0)
                    {
                        IEnumerable<Int64> channels;
                        channels = container.ChannelIds();
                        foreach (var channel in channels)
                        {
                            // The stored reference series itself is skipped, so it keeps the
                            // original angles.
                            if (channel != _refSubChannelId)
                            {
                                // Channels also present in buffer are not shifted here; only
                                // channels that exist in container alone are changed.
                                if (buffer.ChannelIds().Contains(channel) == false)
                                {
                                    // A channel counts as a phasor by the type of its last value.
                                    if (container.LastValue(channel).Type == eChannelDataType.Phasor)
                                    {
                                        // Flags the channel as changed because its angles are
                                        // about to change.
                                        container.setChannelChanged(channel);
                                        foreach (var item in container.TimeSlice(channel))
                                        {
                                            // RefPhasorId -1 marks a sample that has not been
                                            // shifted, so no sample is shifted twice; timestamps
                                            // absent from the reference series are left alone.
                                            if (timeslice.ContainsKey(item.Key) && item.Value.RefPhasorId == -1)
                                            {
                                                item.Value.Angle -= timeslice[item.Key].Angle;
                                                item.Value.RefPhasorId = _RefChannelId;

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
        /// Applies the reference shift and then the dynamic limit flags to every sample of the
        /// container. Returns at once when there are no limits, no reference and no PSS simulation,
        /// because there is nothing to apply.
        /// </summary>
        public void PreProcessContainer(ChannelDataContainer container)
        {
            DateTime start = DateTime.Now;
            if (_DynamicLimits.Count == 0 && !_addReferencePhasor && !_bPssSim)
                return;

            // Only one PreProcessContainer pass at a time runs on this processor.
            lock (_DynamicLimits)
            {
                if (_addReferencePhasor)
                {
                    // Samples already tagged with a reference keep their angles, so repeating this
                    // on each pass only shifts new samples.
                    addReferencePhasor(container, _RefChannelId);
                }
                // dynamic limits
                IEnumerable<Int64> timestamps;
                timestamps = container.TimeStamps();

                // Each sample of a channel that has limits is checked against that channel's whole
                // limit list.
                foreach (var item in timestamps)
                {
                    IDictionary<Int64, IxChannelData> timeslice;
                    timeslice = container.Values(item);
                    foreach (var channel in timeslice)
                    {
                        if (_DynamicLimits.ContainsKey(channel.Key))
                        {
                            processDynamicLimit(channel.Value, _DynamicLimits[channel.Key]);

                        }
                    }
                }

            }
 
            DateTime end = DateTime.Now;
        }

        // from c# container add formula channels
        public void ProcessFormula(long ChannelId,ChannelDataContainer classCContainer,ChannelDataContainer container)
        {
            // Unlike ProcessFormulas, this runs the single formula for ChannelId over every
            // timestamp of classCContainer without checking that its parameter channels exist. It
            // stores the result under ChannelId; an unknown id or an empty result adds nothing.
            if (_Formulas.ContainsKey(ChannelId))
            {
                IxFormula f = _Formulas[ChannelId];
                IDictionary<Int64, IxChannelData> calculated = f.Invoke(classCContainer.TimeStamps(), classCContainer);
                if (calculated != null && calculated.Count > 0)
                {
                    // add to store 
                    container.addChannelValue(ChannelId, calculated);
                }
            }
        }

        /// <summary>
        /// Runs every registered formula whose parameter channels all have data in classCContainer,
        /// over the given timestamps, and adds each non-empty result to container. Locks are taken
        /// in the order _Formulas first, then classCContainer.
        /// </summary>
        public void ProcessFormulas(IEnumerable<Int64> TimeStamps,ChannelDataContainer classCContainer, ChannelDataContainer container)
        {
            // A null or empty source, or having no formulas, skips all work.
            if (classCContainer != null && classCContainer.TimeStamps().Count() > 0 && _Formulas.Count > 0)
            {

                Boolean calculate;
                lock (_Formulas)
                {

                    lock (classCContainer)
                    {
                        foreach (var item in _Formulas)
                        {
                            calculate = true;
                            // One missing parameter channel is enough to skip the formula; for
                            // example, a formula over channels 3 and 4 is skipped when only
                            // channel 3 has data.
                            foreach (Int64 channel in item.Value.ParameterChannelIds())
                            {
                                if (classCContainer.ChannelIds().Contains(channel) == false)
                                {
                                    calculate = false;
                                    break;
                                }
                            }

                            if (calculate)
                            {
                                IDictionary<Int64, IxChannelData> calculated = item.Value.Invoke(TimeStamps, classCContainer);
                                // Results go in through addChannelValues and only the dictionary
                                // values are passed, unlike ProcessFormula, which stores the
                                // result under the channel id.
                                if (calculated != null && calculated.Count > 0)
                                {
                                    // add to store 

                                    container.addChannelValues(calculated.Values);
                                }
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Registers a formula under its own ChannelId(); if that id already has a formula, the
        /// existing one stays and the new one is ignored. Always returns true, even when nothing
        /// was added.
        /// </summary>
        public Boolean AddFormula(IxFormula formula)
        {
            lock (_Formulas)
            {
                if (_Formulas.ContainsKey(formula.ChannelId()) == false)
                {
                    _Formulas.Add(formula.ChannelId(), formula);
                }
            }
            return true;
        }

        /// <summary>
        /// Removing an id that has no formula changes nothing.
        /// </summary>
        public void RemoveFormula(Int64 ChannelId)
        {
            lock (_Formulas)
            {
                if (_Formulas.ContainsKey(ChannelId))
                {
                    _Formulas.Remove(ChannelId);
                }
            }
        }
        /// <summary>
        /// Shifts every phasor channel of Container to be relative to RefChannelId and stores the
        /// reference series under _refSubChannelId. The series is obtained before the loop changes
        /// any angles. The reference channel is itself a phasor and is not excluded, so its own
        /// samples are shifted too. Example: a reference angle of 20 and a phasor angle of 50 at
        /// the same timestamp give 30, and RefPhasorId becomes RefChannelId. Does nothing when the
        /// reference channel has no samples.
        /// </summary>
        private void addReferencePhasor(ChannelDataContainer Container,Int64 RefChannelId)
        {
            IDictionary<Int64, IxChannelData> timeslice;
            timeslice = Container.CloneTimeSlice(RefChannelId);

            if (timeslice != null && timeslice.Count > 0)
            {
                Container.addChannelValue(_refSubChannelId, timeslice);
                IEnumerable<Int64> channels;
                channels = Container.ChannelIds();
                IDictionary<Int64, IxChannelData> ptimeslice;
                foreach (var channel in channels)
                {
                    // The stored series is excluded so it keeps the reference angles needed to
                    // undo the shift.
                    if (channel != _refSubChannelId)
                    {
                        if (Container.LastValue(channel).Type == eChannelDataType.Phasor)
                        {
                            Container.setChannelChanged(channel);
                            ptimeslice = Container.TimeSlice(channel);
                            foreach (var item in ptimeslice)
                            {
                                if (timeslice.ContainsKey(item.Key) && item.Value.RefPhasorId == -1)
                                {
                                    item.Value.Angle -= timeslice[item.Key].Angle;
                                    item.Value.RefPhasorId = RefChannelId;
                                }
                            }
                        }
                    }
                }

 
            }

        }

        /// <summary>
        /// Reverses addReferencePhasor using the angles stored under _refSubChannelId. Each phasor
        /// sample tagged with OldRefChannelId gets the reference angle added back and RefPhasorId
        /// reset to -1; for example, 30 plus 20 gives 50. Every channel also has its right-data
        /// flag cleared, and the stored series is then removed. Nothing changes when no series is
        /// stored.
        /// </summary>
        private void removeOldReferencePhasor(ChannelDataContainer Container, Int64 OldRefChannelId)
        {
            IDictionary<Int64, IxChannelData> timeslice;
            timeslice = Container.TimeSlice(_refSubChannelId);

            if (timeslice != null && timeslice.Count > 0)
            {
                IEnumerable<Int64> channels;
                channels = Container.ChannelIds();
                IDictionary<Int64, IxChannelData> ptimeslice;
                foreach (var channel in channels)
                {
                    Container.setRightDataFlag(channel,false);
                    
                    if (Container.LastValue(channel).Type == eChannelDataType.Phasor)
                    {
                        Container.setChannelChanged(channel);
                        ptimeslice = Container.TimeSlice(channel);
                        foreach (var item in ptimeslice)
                        {
                            if (timeslice.ContainsKey(item.Key) && item.Value.RefPhasorId == OldRefChannelId)
                            {
                                item.Value.Angle += timeslice[item.Key].Angle;
                                item.Value.RefPhasorId = -1;
                            }
                        }
                    }
                }
                // The series is removed only after all channels are restored, because the loop
                // above reads its angles.
                Container.clear(_refSubChannelId);
            }
        }

        /// <summary>
        /// Sets or clears limit bits in value.State for each limit. An enabled limit sets its
        /// type's Active and Violated bits when the sample lies on that limit's side: below the
        /// threshold for LOW types and above it for HIGH types. A sample equal to the threshold, or
        /// on the other side, leaves State unchanged, so bits set earlier stay set. A disabled
        /// limit clears both bits of its type whatever the value. Example: an enabled LOW_1 at 10
        /// and a sample of 8 set LimitLow1Active and LimitLow1Violated.
        /// </summary>
        private void processDynamicLimit(IxChannelData value,List<ILimitData> limits)
        {
            // check each limit
            foreach (ILimitData limit in limits)
            {
                if(limit.Enabled)
                {
                    if (value.Value < limit.Value)
                    {
                        if (limit.Type == eLimitType.LOW_1)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitLow1Violated);
                            var limitActi = createBit(eChannelDataBits.LimitLow1Active);
                            value.State |= limitActi;
                            value.State |= limitViol;
                        }
                        else if (limit.Type == eLimitType.LOW_2)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitLow2Violated);
                            var limitActi = createBit(eChannelDataBits.LimitLow2Active);
                            value.State |= limitViol;
                            value.State |= limitActi;
                        }
                        else if (limit.Type == eLimitType.LOW_3)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitLow3Violated);
                            var limitActi = createBit(eChannelDataBits.LimitLow3Active);
                            value.State |= limitViol;
                            value.State |= limitActi;
                        }

                    }
                    else if(value.Value > limit.Value )
                    {
                        if(limit.Type == eLimitType.HIGH_3)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitHigh3Violated);
                            var limitActi = createBit(eChannelDataBits.LimitHigh3Active);
                            value.State |= limitViol;
                            value.State |= limitActi;
                        }
                        else if(limit.Type == eLimitType.HIGH_2)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitHigh2Violated);
                            var limitActi = createBit(eChannelDataBits.LimitHigh2Active);
                            value.State |= limitViol;
                             value.State |= limitActi;
                        }
                        else if (limit.Type == eLimitType.HIGH_1)
                        {
                            var limitViol = createBit(eChannelDataBits.LimitHigh1Violated);
                            var limitActi = createBit(eChannelDataBits.LimitHigh1Active);
                            value.State |= limitViol;
                            value.State |= limitActi;
                        }
           
                    }
                }
                else
                {
                    if (limit.Type == eLimitType.LOW_1)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitLow1Active);
                        var limitViol = createBit(eChannelDataBits.LimitLow1Violated);
                        value.State &= ~ limitActi;
                        value.State &= ~ limitViol;
                    }
                    else if (limit.Type == eLimitType.LOW_2)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitLow2Active);
                        var limitViol = createBit(eChannelDataBits.LimitLow2Violated);
                        value.State &= ~limitActi;
                        value.State &= ~limitViol;
                    }
                    else if (limit.Type == eLimitType.LOW_3)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitLow3Active);
                        var limitViol = createBit(eChannelDataBits.LimitLow3Violated);
                        value.State &= ~limitActi;
                        value.State &= ~limitViol;
                   }
                    else if (limit.Type == eLimitType.HIGH_1)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitHigh1Active);
                        var limitViol = createBit(eChannelDataBits.LimitHigh1Violated);
                        value.State &= ~limitActi;
                        value.State &= ~limitViol;
                    }
                    else if (limit.Type == eLimitType.HIGH_2)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitHigh2Active);
                        var limitViol = createBit(eChannelDataBits.LimitHigh2Violated);
                        value.State &= ~limitActi;
                        value.State &= ~limitViol;
                    }
                    else if (limit.Type == eLimitType.HIGH_3)
                    {
                        var limitActi = createBit(eChannelDataBits.LimitHigh3Active);
                        var limitViol = createBit(eChannelDataBits.LimitHigh3Violated);
                        value.State &= ~limitActi;
                        value.State &= ~limitViol;
                    }
                }
            }
        }
        /// <summary>
        /// Turns a bit position into a mask; for example, an enum member with value 3 gives 2^3 =
        /// 8. The mask is combined with |= to set the bit and with &amp;= ~ to clear it.
        /// </summary>
        private Int64 createBit(eChannelDataBits bit)
        {
            Int32 num = (int)bit;
            Int64 result = ((Int64)Math.Pow(2, num));
            return result;
        }

        public IxChannelDataContainer CalculcatePSS(IxChannelDataContainer container) {

            return new ChannelDataContainer();
        }

        /// <summary>
        /// Keeps the caller's dictionary itself, so later changes the caller makes to it are
        /// visible here.
        /// </summary>
        public void SetPssCalculation(Dictionary<Int64, Int32> factors) {

            _factors = factors;
        }
    }
}
