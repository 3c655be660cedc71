using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI;
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class LimitService : ILimitService
    {
        #region Fields
        private IDPService m_DPService;
        private IChartService m_ChartService;
        private IConfigurationService m_ConfigService;
        private List<LimitTable> _curveLimList = new List<LimitTable>();
        private Dictionary<long, eChannelDataClass> _classList = new Dictionary<long, eChannelDataClass>();
        private int _curveLimitViewRefCounter = 0;
        private int _limitEditorRefCounter = 0;
        private SetCurveLimCallback _fn1;
        private ChangeCurveLimCallback _fn2;

        private SetTableLimCallback _fn5;
        private ChangeTableLimCallback _fn6;
        private GetTableLimCallback _fn7;
        private ClearTableLimCallback _fn8;
        private UpdateTableLimCallback _fn9;
        private ClearAllTableLimCallback _fn10;
        private RemoveTableLimCallback _fn11;
        private SetLimChangedCallback _fn12;
        #endregion

        #region Services  
        /// <summary>
        /// Set by CompositeUI when the service is built. The property is write-only, so the field
        /// is read only inside this class.
        /// </summary>
        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IDPService M_DPService
        {
            set { m_DPService = value; }
        }                                                                                                                         

        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IChartService M_ChartService
        {
            set { m_ChartService = value; }
        }

        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IConfigurationService M_ConfigService
        {
            set { m_ConfigService = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Global scope delivers the event to every subscriber in the application, not only those
        /// in this work item.
        /// </summary>
        [EventPublication("UpdateChartLimitEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<List<NewLimitData>>> UpdateChartLimitEvent;
        [EventPublication("LimitChangedEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<eLimitStatus>> LimitChangedEvent;
        #endregion

        public LimitService()
        {        
        }

        #region Properties

        /// <summary>
        /// Replacing the list changes what UpdateCurveLimitList, SaveCurveLimitValues and
        /// FinishLimitValuesForClassC work on.
        /// </summary>
        public List<LimitTable> CurveLimitList
        {
            get { return _curveLimList; }
            set { _curveLimList = value; }
        }

        /// <summary>
        /// true: if any kind of SD with a table viewer or a trace viewer is actively displayed
        /// </summary>
        public bool CheckSelectedMeasurementList
        {
            get
            {
                List<IChartMeasurement> cMeasList = new List<IChartMeasurement>();
                int selMeas = 0;
                if (m_ChartService != null)
                {
                    cMeasList = m_ChartService.GetMeasurement(selMeas);
                } 
                // Without a chart service the list stays empty and the result is false.
                return cMeasList.Count > 0;
            }
        }

        public bool CurveLimitViewEnabled
        {
            get
            {
                // Enabled while at least one view is open. Launched and Closed must be called in
                // pairs, because an extra Closed drives the counter below zero, and further
                // launches are then needed before this reports true.
                return _curveLimitViewRefCounter > 0 ? true : false;
            }
        }

        public void CurveLimitViewLaunched()
        {
            _curveLimitViewRefCounter++;
        }

        public void CurveLimitViewClosed()
        {
            _curveLimitViewRefCounter--;
        }

        public bool LimitEditorEnabled
        {
            get
            {
                // Same pairing rule as for the curve limit view counter.
                return _limitEditorRefCounter > 0 ? true : false;
            }
        }

        public void LimitEditorLaunched()
        {
            _limitEditorRefCounter++;
        }

        public void LimitEditorClosed()
        {
            _limitEditorRefCounter--;
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Methode to retrieve limit information from an unknown source
        /// </summary>
        /// <param name="selMeas">Measurement object</param>
        /// <returns></returns>
        public List<LimitTable> GetLimitData(int selMeas)
        {

            List<IChartMeasurement> cMeasList = new List<IChartMeasurement>();
            List<LimitData> config = new List<LimitData>();
            List<LimitTable> limTable = new List<LimitTable>();

            if (m_ChartService != null)
            {
                cMeasList = m_ChartService.GetMeasurement(selMeas);
            }

            // read limit data from configuration
            m_ConfigService.ParseConfig();

            // fill list for limit editor view
            foreach (IChartMeasurement cm in cMeasList)
            {
                LimitTable limC = new LimitTable();

                limC.MeasId = cm.ID;
                limC.MeasName = cm.Name;
                limC.MeasType = cm.CType.ToString();

                // note binary measurements cannot have a unit type
                if (cm.UType != null)
                {
                    limC.MeasUnit = cm.Multiplier + cm.UType.Unit;
                }
                else
                {
                    limC.MeasUnit = "Binary";
                }

                config = m_ConfigService.GetLimit(Convert.ToInt64(cm.ID)).Limits;
                
                // A measurement with no configured limits gets all six types, in the same order
                // GetMeasurementLimit uses, so the editor always has a full set of rows.
                if (config.Count == 0)
                {
                    LimitData limDataMinAll = new LimitData(eLimitType.LOW_3);
                    config.Add(limDataMinAll);
                    LimitData limDataNom = new LimitData(eLimitType.LOW_2);
                    config.Add(limDataNom);
                    LimitData limDataMaxAll = new LimitData(eLimitType.HIGH_3);
                    config.Add(limDataMaxAll);
                    LimitData limDataMinDyn = new LimitData(eLimitType.LOW_1);
                    config.Add(limDataMinDyn);
                    LimitData limDataNomRMS = new LimitData(eLimitType.HIGH_2);
                    config.Add(limDataNomRMS);
                    LimitData limDataMaxDyn = new LimitData(eLimitType.HIGH_1);
                    config.Add(limDataMaxDyn);
                }                

                limC.ConfigLimits = config;
                // get table data
                limTable.Add(limC);
            }

            // The table callback is optional. The list is built and returned whether or not it is
            // registered.
            if (_fn5 != null)
            {
                _fn5(limTable);
            }

            return limTable;
        }

        public Color SetNewTableLimit(NewLimitData newLimitData)
        {
            Color cellColor;
            // called by the table model (when the table cell has been edited)
            if (_fn6 != null)
            {
                cellColor = _fn6(newLimitData);
            }
            else
            {
                // Red is the cell color when no change-table callback is registered. The DP
                // service and curve list are updated in either case.
                cellColor = Color.Red;
            }
            // update the dynamic limit
            LimitData newLimit = new LimitData(newLimitData.LimitType);
            newLimit.Enabled = newLimitData.NewState;
            newLimit.Value = newLimitData.NewValue;
            // The DP service is updated before the local curve list. If the DP call throws, the
            // curve list keeps its old values.
            m_DPService.UpdateDynamicLimit(newLimitData.MeasurementID, newLimit);
            UpdateCurveLimitList(newLimitData);
            return cellColor;
        }

        /// <summary>
        /// Measurement class (A,B or C) is sent by the limit model
        /// </summary>
        /// <param name="measId"></param>
        /// <param name="measClass"></param>
        public void SetMeasurementClass(long measId, eChannelDataClass measClass)
        {
            if (!_classList.ContainsKey(measId))
            {
                // The first class registered for an ID wins. Later calls for the same ID are
                // ignored until RemoveMeasurementClass removes it.
                _classList.Add(measId, measClass);                    
            }
        }

        /// <summary>
        /// Measurement class (A,B or C) is requested by the GUI
        /// </summary>
        /// <param name="measId"></param>
        public eChannelDataClass GetMeasurementClass(long measId)
        {
            // Unknown measurement IDs are reported as CLASS_A.
            eChannelDataClass cls = eChannelDataClass.CLASS_A;
            if (_classList.ContainsKey(measId))
            {
                _classList.TryGetValue(measId, out cls);
            }
            return cls;
        }

        public void RemoveMeasurementClass(long measId)
        {
            _classList.Remove(measId);
        }

        /// <summary>
        /// Limit Editor (Curve Viewer) has been activated and requests limit data
        /// </summary>
        /// <param name="measurementID">ID by which the limit data must be identified</param>
        public void GetMeasurementLimit(long measurementID)
        {
            if (m_ConfigService != null)
            {
                m_ConfigService.ParseConfig();
                List<LimitData> config = m_ConfigService.GetLimit(Convert.ToInt64(measurementID)).Limits;
                
                if (config.Count == 0)
                {
                    // create the complete list as it was not contained in the configuration
                    LimitData limDataMinAll = new LimitData(eLimitType.LOW_3);
                    config.Add(limDataMinAll);
                    LimitData limDataNom = new LimitData(eLimitType.LOW_2);
                    config.Add(limDataNom);
                    LimitData limDataMaxAll = new LimitData(eLimitType.HIGH_3);
                    config.Add(limDataMaxAll);
                    LimitData limDataMinDyn = new LimitData(eLimitType.LOW_1);
                    config.Add(limDataMinDyn);
                    LimitData limDataNomRMS = new LimitData(eLimitType.HIGH_2);
                    config.Add(limDataNomRMS);
                    LimitData limDataMaxDyn = new LimitData(eLimitType.HIGH_1);
                    config.Add(limDataMaxDyn);
                }

                List<LimitData> existingLimits = new List<LimitData>();
                foreach (LimitData limitData in config)
                {
                    // These are copies, so applying the table edits below leaves the entries in
                    // config unchanged. _fn1 later receives both lists to compare.
                    LimitData limData = new LimitData(limitData.Type);
                    limData.Enabled = limitData.Enabled;
                    limData.Value = limitData.Value;

                    existingLimits.Add(limData); 
                }

                // in case limit table controls have been filled 
                // (is always the case when the limit editor is activated)                
                List<LimitTable> limTable = _fn7();
                foreach (LimitTable limC in limTable)
                {
                    if (measurementID == limC.MeasId)
                    {
                        // update the local limit data
                        foreach (LimitData config_data in existingLimits)
                        {
                            foreach (LimitData new_data in limC.NewLimits)
                            {
                                if (new_data.Type == config_data.Type)
                                {
                                    // check if status of a limit has been modified
                                    if (config_data.Enabled != new_data.Enabled)
                                    {                       
                                        config_data.Enabled = new_data.Enabled;
                                    }
                                    // check if value of a limit has been modified
                                    if (config_data.Value != new_data.Value)
                                    {
                                        config_data.Value = new_data.Value;
                                    }
                                    else
                                    {
                                        // Only the first NewLimits entry whose type matches is
                                        // applied. The enabled state is copied before the value
                                        // check, so it is taken over even when the value is equal
                                        // and this break is reached.
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                // update the initial limit values list in the limit model
                _fn1(measurementID, config, existingLimits);    

                List<NewLimitData> newLimitData = new List<NewLimitData>();
                int index = 0;
                foreach(LimitData limData in existingLimits)
                { 
                    // One entry per limit, in the same order as existingLimits, so index always
                    // points at the entry just added. StateChanged mirrors the enabled flag, and
                    // ValueChanged is always false here.
                    newLimitData.Add(new NewLimitData());
                    newLimitData[index].MeasurementID = measurementID;
                    newLimitData[index].LimitType = limData.Type;
                    newLimitData[index].StateChanged = limData.Enabled;
                    newLimitData[index].NewState = limData.Enabled;
                    newLimitData[index].ValueChanged = false;
                    newLimitData[index].NewValue = limData.Value;

                    index++;
                }

                // update the chart service limit data to be displayed in trace viewer
                UpdateLimitValuesChartService(newLimitData);                               
            }            
        }

        public void UpdateLimitValuesChartService(List<NewLimitData> limitDataList)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot make it null.
            EventHandler<DataEventArgs<List<NewLimitData>>> handler = this.UpdateChartLimitEvent;
            if (handler != null) handler(this, new DataEventArgs<List<NewLimitData>>(limitDataList));
        }

        public void UpdateLimitValuesDPService(NewLimitData newLimitData)
        {
            LimitData limit = new LimitData(newLimitData.LimitType);
            limit.Enabled = newLimitData.NewState;
            limit.Value = newLimitData.NewValue;
            m_DPService.UpdateDynamicLimit(newLimitData.MeasurementID, limit);
        }

        /// <summary>
        /// Reset the table controls
        /// (Undo message from Limit Editor)
        /// </summary>
        /// <param name="smartPart">Limit Editor</param>
        public void UpdateLimitTable(Control smartPart)
        {
            // This and the other one-line callback forwarders invoke the callback without a check.
            // The matching Set method must have been called first, otherwise a
            // NullReferenceException is thrown.
            _fn2(smartPart);
        }

        public void SaveCurveLimitValues()
        {
            _fn9(_curveLimList);
        }

        /// <summary>
        /// Save command in Limit Table Viewer has been triggered
        /// </summary>
        public void FinishLimitValues()
        {
            List<ILimitData> modifiedLimits = new List<ILimitData>();
            // get current content of all limit tables
            List<LimitTable> limTable = _fn7();

            foreach (LimitTable limC in limTable)
            {
                // get the current limit values from the table
                foreach (LimitData config_data in limC.ConfigLimits)
                {
                    foreach (LimitData new_data in limC.NewLimits)
                    {
                        if (config_data.Type == new_data.Type)
                        {
                            // check if value or status has changed
                            if (!(config_data.Enabled != new_data.Enabled || config_data.Value != new_data.Value)
                                || eChannelDataClass.CLASS_C == GetMeasurementClass(limC.MeasId))
                            {
                                break;
                            }
                            modifiedLimits.Add(new_data);
                            break;
                        }
                    }
                }
                // If there is at least one limit to be updated (new state and value) persist them
                if (modifiedLimits.Count > 0)
                {
                    m_DPService.PersistDynamicLimit(limC.MeasId, modifiedLimits);
                    // Cleared so the same list collects only the next measurement's changes. A
                    // measurement without changes leaves it empty and causes no persist call.
                    modifiedLimits.Clear();
                }
            }

            // Clean up all controls
            _fn8();
        }

        public ILimits FinishLimitValuesForClassC(long measId)
        {
            ILimits limits = new LimitList();

            // remove the modified controls object from the local list before sending the data to CurveLimitList view
            foreach (LimitTable limTable in _curveLimList)
            {
                if (limTable.MeasId == measId)
                {
                    // The break right after Remove is required. Moving on through the enumerator
                    // after changing the list would throw InvalidOperationException.
                    _curveLimList.Remove(limTable);
                    break;
                }
            }

            // clean up all controls as well (table will be updated with values for class C control a new value is valid)
            _fn11(measId);

            if (LimitChangedEvent != null)
            {
                // CHANGED_TO_NEW is sent while any table still differs from its configured limits;
                // otherwise CHANGED_TO_CONFIG.
                if (CheckTableLimitValues())
                {
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_NEW));
                }
                else
                {
                    LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_CONFIG));
                }
            }
            return limits;
        }

        public void ClearAllTableLimitValues()
        {
            _fn10();
        }

        /// <summary>
        /// If true: limit editor view will be updated (limit values have been modified)
        /// </summary>
        /// <returns></returns>
        public bool CheckTableLimitValues()
        {
            // get current content of limit table
            List<LimitTable> limTable = _fn7();

            foreach (LimitTable limC in limTable)
            {
                // get the current limit values for each measurement in the table
                foreach (LimitData config_data in limC.ConfigLimits)
                {
                    foreach (LimitData new_data in limC.NewLimits)
                    {
                        if (config_data.Type == new_data.Type)
                        {
                            // check if value or status has changed: new value
                            if (config_data.Enabled != new_data.Enabled || config_data.Value != new_data.Value)
                            {
                                // Returns on the first differing type/value pair, regardless of
                                // measurement class. An empty table list gives false.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public void RemoveTableLimitEntry(long measId)
        {
            _fn11(measId);
        }
        #endregion

        #region Callback Cmd

        // callback function provided by limit model for setting cell limit values (initial)
        public void SetCurveLimitCallback(SetCurveLimCallback fn)
        {
            _fn1 = fn;
        }

        // callback function provided by the limit model for updating modified cell limit 
        // values from the limit editor
        public void ChangeCurveLimitCallback(ChangeCurveLimCallback fn)
        {
            _fn2 = fn;
        }

        public void SetTableLimitCallback(SetTableLimCallback fn)
        {
            _fn5 = fn;
        }

        public void ChangeTableLimitCallback(ChangeTableLimCallback fn)
        {
            _fn6 = fn;
        }

        public void GetTableLimitCallback(GetTableLimCallback fn)
        {
            _fn7 = fn;
        }

        public void ClearTableLimitCallback(ClearTableLimCallback fn)
        {
            _fn8 = fn;
        }

        public void UpdateTableLimitCallback(UpdateTableLimCallback fn)
        {
            _fn9 = fn;
        }

        public void ClearAllTableLimitCallback(ClearAllTableLimCallback fn)
        {
            _fn10 = fn;
        }

        public void RemoveTableLimitCallback(RemoveTableLimCallback fn)
        {
            _fn11 = fn;
        }

        public void SetLimitChangedCallback(SetLimChangedCallback fn)
        {
            _fn12 = fn;
        }

        #endregion

        /// <summary>
        /// Method called by limit models to allow or not the Limit editor 
        /// while editing cell values
        /// If activated don't open as well a limit editor view another way (cell focus has already been left)
        /// </summary>
        /// <param name="state"></param>
        public void CellEdit(bool state)
        {
            // Requires the chart service to be injected, because it is called without a check.
            m_ChartService.CellEditActive(state);
        }

        public void LimitChanged(bool changed)
        {
            _fn12(changed);
        }

        #region PrivateMethods

        private void UpdateCurveLimitList(NewLimitData newLimitData)
        {
            // Only the first table with a matching measurement ID and its first matching limit
            // type are updated. Nothing is added when no entry matches.
            foreach (LimitTable limC in _curveLimList)
            {
                if (limC.MeasId == newLimitData.MeasurementID)
                {
                    foreach (LimitData new_data in limC.NewLimits)
                    {
                        if (new_data.Type == newLimitData.LimitType)
                        {
                            // update limit values
                            new_data.Enabled = newLimitData.NewState;
                            new_data.Value = newLimitData.NewValue;
                            break;
                        }
                    }
                    break;
                }
            }
        }
        #endregion
    }
}
