/*
 * Keeps the limit editor's tabular limits in two parallel forms and answers calls routed through
 * ILimitService. When the service is injected, the handler gives it seven private methods as
 * callbacks, so all loading, editing, querying and clearing arrive through the service. limList
 * holds the caller's latest configuration list, while unsavedLimList holds deep copies whose
 * NewLimits carry the user's edits across reloads. Each LimitTable pairs ConfigLimits (loaded
 * values) with NewLimits (edited values), matched by Type. After loads and edits the two halves
 * are compared, and LimitChangedEvent reports whether any limit differs from its configured value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor
{
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
    using System.Drawing;
    using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

    /// <summary>
    /// Besides the constructor, every method is private and is referenced only in the callback
    /// registrations of the service setter.
    /// </summary>
    class LimitHandler
    {
        #region LimitService

        /// <summary>
        /// Assigned once through injection; ChangeTableLimitValues and both clear methods
        /// dereference it, so they assume injection has already happened.
        /// </summary>
        private ILimitService m_LimitService;

        [ServiceDependency]
        public ILimitService M_LimitService
        {
            // Every assignment registers all seven callbacks at once. The property has no getter,
            // so the class reads the service only through the backing field.
            set 
            {
                m_LimitService = value;
                m_LimitService.SetTableLimitCallback(SetTableLimitValues);
                m_LimitService.ChangeTableLimitCallback(ChangeTableLimitValues);
                m_LimitService.GetTableLimitCallback(GetTableLimitValues);
                m_LimitService.UpdateTableLimitCallback(UpdateTableLimitValues);
                m_LimitService.ClearTableLimitCallback(ClearLimitTable);
                m_LimitService.ClearAllTableLimitCallback(ClearAllLimitTable);
                m_LimitService.RemoveTableLimitCallback(RemoveTableLimitEntry);
            }
        }

        #endregion

        #region events

        //event to indicate a change of limits
        [EventPublication("LimitChangedEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<eLimitStatus>> LimitChangedEvent;

        #endregion

        #region members

        /// <summary>
        /// Working copy handed out by GetTableLimitValues. Entries added by SetTableLimitValues and
        /// UpdateTableLimitValues are fresh deep copies, but ClearLimitTable refills it with the
        /// service's own curve entries. It survives repeated loads and is emptied only by the clear
        /// methods or shrunk by RemoveTableLimitEntry.
        /// </summary>
        List<LimitTable> unsavedLimList = new List<LimitTable>();
        /// <summary>
        /// Refers to the very list last passed to SetTableLimitValues, not a copy, so clearing it
        /// here also empties that caller's list object, and edits to its NewLimits are visible to
        /// the caller.
        /// </summary>
        List<LimitTable> limList = new List<LimitTable>();

        #endregion

        #region public methods

        public LimitHandler()
        {
        }

        //set the table limit from the config values
        private void SetTableLimitValues(List<LimitTable> configLimitList)
        {
            // Entries of the caller's list are changed in place below: each entry's NewLimits is
            // replaced by fresh clones of its ConfigLimits, which discards any edits held there.
            limList = configLimitList;

            //for first entry
            //create a new list with clone of the original list
            //so that the original config list maintains the config value
            if (unsavedLimList.Count == 0)
            {
                // With no working copy yet there are no edits to restore, so the incoming
                // NewLimits simply mirror ConfigLimits.
                foreach (LimitTable LimEntry in limList)
                {
                    List<LimitData> newLimDataList = new List<LimitData>();
                    foreach (LimitData LimData in LimEntry.ConfigLimits)
                    {
                        LimitData clone = new LimitData(LimData.Type);
                        clone.Enabled = LimData.Enabled;
                        clone.Value = LimData.Value;
                        newLimDataList.Add(clone);
                    }
                    LimEntry.NewLimits = newLimDataList;
                }

                // Two separate clone lists are built for each entry, so later edits to the working
                // NewLimits cannot alter the working ConfigLimits used as the comparison baseline.
                foreach (LimitTable Entry in limList)
                {
                    LimitTable NewEntry = new LimitTable();
                    NewEntry.MeasId = Entry.MeasId;
                    NewEntry.MeasType = Entry.MeasType;
                    NewEntry.MeasUnit = Entry.MeasUnit;

                    List<LimitData> LimitDataList = new List<LimitData>();
                    List<LimitData> NewLimitDataList = new List<LimitData>();
                    foreach (LimitData Data in Entry.ConfigLimits)
                    {
                        LimitData newData = new LimitData(Data.Type);
                        LimitData newData1 = new LimitData(Data.Type);
                        newData.Enabled = Data.Enabled;
                        newData1.Enabled = Data.Enabled;
                        newData.Value = Data.Value;
                        newData1.Value = Data.Value;
                        LimitDataList.Add(newData);
                        NewLimitDataList.Add(newData1);
                    }
                    NewEntry.ConfigLimits = LimitDataList;
                    NewEntry.NewLimits = NewLimitDataList;
                    unsavedLimList.Add(NewEntry);
                }
            }
            else       //if table loaded with first values
            {
                //for  newly added measurement in group
                //previously loaded measurements remain intact with user data
                foreach (LimitTable limEntry in limList)
                {
                    // The reset is repeated before edits are restored, so any limit without a
                    // stored edit falls back to its configured value.
                    List<LimitData> newLimDataList = new List<LimitData>();
                    foreach (LimitData LimData in limEntry.ConfigLimits)
                    {
                        LimitData clone = new LimitData(LimData.Type);
                        clone.Enabled = LimData.Enabled;
                        clone.Value = LimData.Value;
                        newLimDataList.Add(clone);
                    }
                    limEntry.NewLimits = newLimDataList;

                    // Only the first working entry with a matching MeasId is used. Within it, each
                    // limit takes Enabled and Value from the first working limit of the same Type,
                    // and types missing from the working entry keep the configured value. Example:
                    // configured High=10 and working High=12 leave limList's NewLimits High at 12,
                    // while its ConfigLimits stays at 10.
                    foreach (LimitTable unsavedEntry in unsavedLimList)
                    {
                        if (unsavedEntry.MeasId == limEntry.MeasId)
                        {
                            foreach (LimitData configLimit in limEntry.NewLimits)
                            {
                                foreach (LimitData unSavedLimit in unsavedEntry.NewLimits)
                                {
                                    if (unSavedLimit.Type == configLimit.Type)
                                    {
                                        configLimit.Enabled = unSavedLimit.Enabled;
                                        configLimit.Value = unSavedLimit.Value;
                                        break;
                                    }
                                }                              
                            }
                            break;
                        }
                    }
                }

                // Working entries that already exist are left untouched, including their
                // ConfigLimits, so reloading with different configured values does not refresh
                // that baseline for known measurements.
                foreach (LimitTable loadLimEntry in limList)
                {
                    // Set to true when the measurement is already in the working list; only
                    // measurements without a match are copied in.
                    bool newMeas = false;
                    foreach (LimitTable unsavedEntry in unsavedLimList)
                    {
                        if (loadLimEntry.MeasId == unsavedEntry.MeasId)
                        {
                            newMeas = true;
                            break;
                        }
                    }
                    if (!newMeas)
                    {
                        LimitTable NewEntry = new LimitTable();
                        NewEntry.MeasId = loadLimEntry.MeasId;
                        NewEntry.MeasType = loadLimEntry.MeasType;
                        NewEntry.MeasUnit = loadLimEntry.MeasUnit;

                        List<LimitData> LimitDataList = new List<LimitData>();
                        List<LimitData> NewLimitDataList = new List<LimitData>();
                        foreach (LimitData Data in loadLimEntry.ConfigLimits)
                        {
                            LimitData newData = new LimitData(Data.Type);
                            LimitData newData1 = new LimitData(Data.Type);
                            newData.Enabled = Data.Enabled;
                            newData1.Enabled = Data.Enabled;
                            newData.Value = Data.Value;
                            newData1.Value = Data.Value;
                            LimitDataList.Add(newData);
                            NewLimitDataList.Add(newData1);
                        }
                        NewEntry.ConfigLimits = LimitDataList;
                        NewEntry.NewLimits = NewLimitDataList;
                        unsavedLimList.Add(NewEntry);
                    }
                }
            }

            // check if there are any changes to limit values or limit status
            // and invoke the limit change event
            bool limChanged = false;
            // The comparison and the event are skipped entirely when nobody subscribes.
            if (LimitChangedEvent != null)
            {
                foreach (LimitTable l in unsavedLimList)
                {
                    foreach(LimitData limCfg in l.ConfigLimits)
                    {
                        foreach(LimitData limSaved in l.NewLimits)
                        {
                            // A limit counts as changed if Enabled or Value differs from its
                            // same-Type counterpart, and the scan stops at the first changed
                            // limit. Example: configured (true, 5) against edited (true, 5) breaks
                            // with no change, while (true, 7) sets the flag. A limit with no
                            // same-Type counterpart is not counted.
                            if(limCfg.Type == limSaved.Type)
                            {
                                if(limCfg.Enabled != limSaved.Enabled)
                                    limChanged = true;

                                if(limCfg.Value == limSaved.Value)
                                    break;

                                limChanged = true;
                                break;
                            }
                        }
                        if(limChanged)
                            break;
                    }
                    if(limChanged)
                        break;
                }

                // A load with no differences reports UNCHANGED, whereas ChangeTableLimitValues
                // reports an edit back to the configured values as CHANGED_TO_CONFIG.
                if (limChanged)
                {
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_NEW));
                }
                else
                {
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.UNCHANGED));
                }
            }
        }

        //to update the bit color after the controls of the limit table
        //and update the limit data values
        private System.Drawing.Color ChangeTableLimitValues(NewLimitData newLimit)
        {
            // Red is what comes back when no limList entry has the measurement ID, when that entry
            // holds no limit of the requested type, or when neither StateChanged nor ValueChanged
            // is set.
            System.Drawing.Color newColor = Color.Red;
            // Only the first limList entry with the measurement ID is handled; the break
            // statements end the scan whether or not a change was applied.
            foreach (LimitTable limEntry in limList)
            {
                if (limEntry.MeasId == newLimit.MeasurementID)
                {
                    // StateChanged takes precedence: if both flags are set, only the enabled state
                    // is applied and the value change is ignored.
                    if (newLimit.StateChanged)          //if change in the state of the limit
                    {
                        foreach (LimitData configLimit in limEntry.ConfigLimits)
                        {
                            if (configLimit.Type == newLimit.LimitType)
                            {
                                foreach (LimitData entry in limEntry.NewLimits)
                                {
                                    if (newLimit.LimitType == entry.Type)
                                    {
                                        entry.Enabled = newLimit.NewState;
                                        // The edit is compared with the configured state, so
                                        // toggling back restores the original look. Orange with
                                        // OrigState false marks a difference; AppWorkspace with
                                        // OrigState true marks a match. OrigState is written into
                                        // the caller's NewLimitData object.
                                        if (newLimit.NewState != configLimit.Enabled)
                                        {
                                            newLimit.OrigState = false;
                                            newColor = Color.Orange;
                                            break;
                                        }
                                        else
                                        {
                                            newLimit.OrigState = true;
                                            newColor = SystemColors.AppWorkspace;
                                            break;
                                        }
                                    }
                                }
                                // The same edit is mirrored into the working copy, so
                                // GetTableLimitValues returns it and a later SetTableLimitValues
                                // restores it.
                                foreach (LimitTable unsavedLimEntry in unsavedLimList)
                                {
                                    if (unsavedLimEntry.MeasId == newLimit.MeasurementID)
                                    {
                                        foreach (LimitData unsavedLim in unsavedLimEntry.NewLimits)
                                        {
                                            if (unsavedLim.Type == newLimit.LimitType)
                                            {
                                                unsavedLim.Enabled = newLimit.NewState;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                    else if (newLimit.ValueChanged)         //if chagne in the limit value
                    {
                        // Mirrors the state branch for Value. Example: configured 50 and new value
                        // 55 gives Orange; entering 50 again gives AppWorkspace. The working copy
                        // is updated the same way.
                        foreach (LimitData configLimit in limEntry.ConfigLimits)
                        {
                            if (configLimit.Type == newLimit.LimitType)
                            {
                                foreach (LimitData entry in limEntry.NewLimits)
                                {
                                    if (newLimit.LimitType == entry.Type)
                                    {
                                        entry.Value = newLimit.NewValue;
                                        if (newLimit.NewValue != configLimit.Value)
                                        {
                                            newLimit.OrigState = false;
                                            newColor = Color.Orange;
                                            break;
                                        }
                                        else
                                        {
                                            newLimit.OrigState = true;
                                            newColor = SystemColors.AppWorkspace;
                                            break;
                                        }
                                    }
                                }
                                foreach (LimitTable unsavedLimEntry in unsavedLimList)
                                {
                                    if (unsavedLimEntry.MeasId == newLimit.MeasurementID)
                                    {
                                        foreach (LimitData unsavedLim in unsavedLimEntry.NewLimits)
                                        {
                                            if (unsavedLim.Type == newLimit.LimitType)
                                            {
                                                unsavedLim.Value = newLimit.NewValue;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // check if there are any changes to limit values or limit status
            // and invoke the limit change event
            if (LimitChangedEvent != null)
            {
                bool limChanged = false;
                // Unlike SetTableLimitValues, this check walks limList, whose NewLimits received
                // the edit above, rather than the working copy.
                foreach (LimitTable limEntry in limList)
                {
                    foreach (LimitData configLimit in limEntry.ConfigLimits)
                    {
                        foreach (LimitData unsavedLimEntry in limEntry.NewLimits)
                        {
                            if (configLimit.Type == unsavedLimEntry.Type)
                            {
                                if (configLimit.Enabled != unsavedLimEntry.Enabled)
                                    limChanged = true;

                                if (configLimit.Value == unsavedLimEntry.Value)
                                    break;

                                limChanged = true;
                                break;
                            }
                        }
                        if (limChanged)
                            break;
                    }
                    if (limChanged)
                        break;
                }

                // CHANGED_TO_CONFIG here means every limit in limList again equals its configured
                // value.
                if (limChanged)
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_NEW));
                else
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_CONFIG));
                // The service learns the result only when the event has subscribers, because this
                // call sits inside the subscriber check.
                m_LimitService.LimitChanged(limChanged);
            }
            return newColor;
        }

        private List<LimitTable> GetTableLimitValues()
        {
            // Returns the working list itself, so callers see later changes to it, and any changes
            // they make alter this handler's state.
            return unsavedLimList;
        }

        //update the limit of newly selected measurement group
        //previous values remain intact
        private void UpdateTableLimitValues(List<LimitTable> newLimList)
        {
            // Merges a further group into the working copy without touching limList or raising
            // LimitChangedEvent.
            foreach (LimitTable newEntry in newLimList)
            {
                bool exsitingMeas = false;
                foreach (LimitTable oldEntry in unsavedLimList)
                {
                    if (oldEntry.MeasId == newEntry.MeasId)
                    {
                        exsitingMeas = true;
                        // For a known measurement, both halves are overwritten from the incoming
                        // entry, matched by Type. Incoming types missing from the stored entry are
                        // dropped, and stored types missing from the incoming entry keep their
                        // values.
                        foreach (LimitData newLimData in newEntry.ConfigLimits)
                        {
                            foreach (LimitData oldLimData in oldEntry.ConfigLimits)
                            {
                                if (newLimData.Type == oldLimData.Type)
                                {
                                    oldLimData.Enabled = newLimData.Enabled;
                                    oldLimData.Value = newLimData.Value;
                                    break;
                                }
                            }
                        }
                        foreach (LimitData newLimData in newEntry.NewLimits)
                        {
                            foreach (LimitData oldLimData in oldEntry.NewLimits)
                            {
                                if (newLimData.Type == oldLimData.Type)
                                {
                                    oldLimData.Enabled = newLimData.Enabled;
                                    oldLimData.Value = newLimData.Value;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                // Unknown measurements are deep-copied, taking NewLimits from the incoming entry
                // rather than cloning ConfigLimits as SetTableLimitValues does.
                if (!exsitingMeas)
                {
                    LimitTable NewEntry = new LimitTable();
                    NewEntry.MeasId = newEntry.MeasId;
                    NewEntry.MeasType = newEntry.MeasType;
                    NewEntry.MeasUnit = newEntry.MeasUnit;

                    List<LimitData> LimitDataList = new List<LimitData>();
                    foreach (LimitData LimData in newEntry.ConfigLimits)
                    {
                        LimitData newData = new LimitData(LimData.Type);
                        newData.Enabled = LimData.Enabled;
                        newData.Value = LimData.Value;
                        LimitDataList.Add(newData);
                    }

                    List<LimitData> NewLimitDataList = new List<LimitData>();
                    foreach (LimitData LimData in newEntry.NewLimits)
                    {
                        LimitData newData = new LimitData(LimData.Type);
                        newData.Enabled = LimData.Enabled;
                        newData.Value = LimData.Value;
                        NewLimitDataList.Add(newData);
                    }

                    NewEntry.ConfigLimits = LimitDataList;
                    NewEntry.NewLimits = NewLimitDataList;
                    unsavedLimList.Add(NewEntry);
                }
            }
        }

        //clear the tabular limit, keeping only the curve limits
        private void ClearLimitTable()
        {
            // Clearing limList also empties the list last passed to SetTableLimitValues, because
            // the field refers to that list object.
            limList.Clear();
            unsavedLimList.Clear();
            List<LimitTable> tempCurveLimitList = new List<LimitTable>();
            // Keeps only those service curve entries whose measurement the service currently
            // classes as CURVE; all other entries are dropped from the service's list.
            foreach (LimitTable limEntry in m_LimitService.CurveLimitList)
            {
                if (eChannelDataClass.CURVE == m_LimitService.GetMeasurementClass(limEntry.MeasId))
                {
                    tempCurveLimitList.Add(limEntry);
                }
            }
            // The filtered entries are gathered in a temporary list first because the service list
            // is cleared before being refilled. The same LimitTable objects then seed the working
            // list as well, so edits made through the working list reach the service's curve list.
            m_LimitService.CurveLimitList.Clear();
            m_LimitService.CurveLimitList.AddRange(tempCurveLimitList);
            unsavedLimList.AddRange(tempCurveLimitList);
        }

        //clear the complete tabular limit
        private void ClearAllLimitTable()        
        {
            // Unlike ClearLimitTable, this also discards the curve limits held by the service.
            limList.Clear();
            unsavedLimList.Clear();
            m_LimitService.CurveLimitList.Clear();
        }

        //remove a particular measurement because it is no longer there
        private void RemoveTableLimitEntry(long measId)
        {
            // Removes only the first entry with the ID, and limList is not changed. The break
            // right after Remove is required, because modifying a List<T> during foreach makes the
            // next MoveNext throw.
            foreach (LimitTable l in unsavedLimList)
            {
                if (l.MeasId == measId)
                {
                    unsavedLimList.Remove(l);
                    break;
                }
            }
        }
        #endregion
    }
}
