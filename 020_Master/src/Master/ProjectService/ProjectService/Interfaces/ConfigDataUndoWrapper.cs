/*
 * Wraps one live configuration object behind IConfigData and keeps numbered snapshots of it so
 * that edits can be undone and redone. Configuration snapshots and graphics-model XML generations
 * share one position counter, so each step number lives in History, in GeoHistory or in both, and
 * UpdateType records what kind of change produced that step. Callers edit through the forwarding
 * members, which act on the current object, and then call SaveChanges to record a new step and
 * notify the project service. Recording a step after an Undo first discards every step above the
 * current position, and each history is trimmed from its lowest key once it grows past the cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.ProjectService.Constants;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    public class ConfigDataUndoWrapper : IConfigData, ICloneable
    {
        private IProjectService pService = null;
        private IGEService gService = null;
        /// <summary>
        /// The object that every forwarding member reads and writes. Undo, Redo, Clear and both
        /// AddNewGeneration overloads replace it, so references taken from it earlier no longer
        /// point at the current configuration.
        /// </summary>
        private IConfigData _CurrentConfigData = null;
        private int _CurrentPosition = 0;
        /// <summary>
        /// History cap. The count is checked before each add, so a history holding 501 entries
        /// drops its lowest key before the next add and never holds more than 501 entries.
        /// </summary>
        private int _MaxCount = 500;
        /// <summary>
        /// Configuration snapshots keyed by step number. Undo and Redo never make an entry live
        /// directly; they take a TurboCopy of it instead.
        /// </summary>
        private Dictionary<Int32, IConfigData> History = new Dictionary<Int32, IConfigData>();
        /// <summary>
        /// Graphics-model generations keyed by the same step numbers as History. A key can appear
        /// here alone, or next to a History key when AddFirstGeoGeneration stores at a position
        /// that already holds a configuration.
        /// </summary>
        private Dictionary<int, XmlDocument> GeoHistory = new Dictionary<int, XmlDocument>();
        /// <summary>
        /// Kind of change recorded for each step. It is read and written only through
        /// CurrentUpdateType, keyed by the current position.
        /// </summary>
        private Dictionary<Int32, eProjectUpdateType> UpdateType = new Dictionary<Int32, eProjectUpdateType>();

        /// <summary>
        /// The passed object becomes the live one, while step 0 of History receives the TurboCopy
        /// result instead of FirstConfigData itself. No graphics service is set yet, so geo steps
        /// stay inert until GraphicService is assigned.
        /// </summary>
        public ConfigDataUndoWrapper(IConfigData FirstConfigData, IProjectService prService)
        {
            pService = prService;
            _CurrentConfigData = FirstConfigData;
            _CurrentPosition = 0;
            History.Add(_CurrentPosition, (IConfigData)FirstConfigData.TurboCopy());
        }

        /// <summary>
        /// Write-only. Until it is set, neither geo recording method stores anything and
        /// setGeoGeneration does nothing.
        /// </summary>
        public IGEService GraphicService
        {
            set
            {
                gService = value;
            }
        }

        /// <summary>
        /// Returns to an empty state at position 0 with both histories emptied, so CanUndo and
        /// CanRedo report false. A later parameterless AddNewGeneration then records at position 1
        /// with nothing stored at 0.
        /// </summary>
        public void Clear()
        {
            // an empty configuration, as before the first project: the validators that closing runs read it
            _CurrentConfigData = new ConfigData();
            _CurrentPosition = 0;
            History.Clear();
            GeoHistory.Clear();
        }

        /// <summary>
        /// A step exists below if either history holds the previous position. Example: with History
        /// {0, 1}, GeoHistory {2} and position 2, this is true through History key 1.
        /// </summary>
        public bool CanUndo()
        {
            if (History.ContainsKey(_CurrentPosition - 1)) return true;
            if (GeoHistory.ContainsKey(_CurrentPosition - 1)) return true;
            return false;
        }

        /// <summary>
        /// Mirrors CanUndo one position up. Keys above the current position only exist after an
        /// Undo, because every new step first removes them.
        /// </summary>
        public bool CanRedo()
        {
            if (History.ContainsKey(_CurrentPosition + 1)) return true;
            if (GeoHistory.ContainsKey(_CurrentPosition + 1)) return true;
            return false;
        }

        /// <summary>
        /// History wins when both maps hold the next position, so a step stored in both restores
        /// only the configuration here, while Undo also reapplies the graphics generation.
        /// </summary>
        public bool Redo()
        {
            Boolean wasUpdated = false;

            lock (_CurrentConfigData)
            {
                if (History.ContainsKey(_CurrentPosition + 1))
                {
                    // Redo one step forward
                    this._CurrentPosition++;
                    // Takes a TurboCopy of the stored entry rather than the entry itself, as Undo
                    // does.
                    _CurrentConfigData = (IConfigData)History[_CurrentPosition].TurboCopy();
                    wasUpdated = true;
                }
                else if (GeoHistory.ContainsKey(_CurrentPosition + 1))
                {
                    // Redo one step forward
                    this._CurrentPosition++;
                    XmlDocument xmlDoc = GeoHistory[_CurrentPosition];
                    // A geo-only step leaves the configuration as it is and only pushes the stored
                    // XML back into the graphics model.
                    setGeoGeneration(xmlDoc);
                    wasUpdated = true;
                }
            }

            return wasUpdated;
        }

        /// <summary>
        /// Steps back to position minus one. A configuration step there is restored, and if the
        /// same position also holds a graphics generation, that XML is reapplied as well. Example:
        /// when the constructor and AddFirstGeoGeneration both used position 0, undoing from 1 to 0
        /// restores both the configuration and the first graphics generation.
        /// </summary>
        public Boolean Undo()
        {
            Boolean wasUpdated = false;

            lock (_CurrentConfigData)
            {
                if(History.ContainsKey(_CurrentPosition - 1))
                {
                    // Undo one step back
                    this._CurrentPosition--;
                    _CurrentConfigData = (IConfigData)History[_CurrentPosition].TurboCopy();
                    wasUpdated = true;

                    if (GeoHistory.ContainsKey(_CurrentPosition))
                    {
                        // Undo one step back
                        XmlDocument xmlDoc = GeoHistory[_CurrentPosition];
                        setGeoGeneration(xmlDoc);
                    }
                }
                else if (GeoHistory.ContainsKey(_CurrentPosition - 1))
                {
                    // Undo one step back
                    this._CurrentPosition--;

                    // Geo-only step below. The position moves and the graphics model is reset,
                    // while the configuration stays unchanged.
                    XmlDocument xmlDoc = GeoHistory[_CurrentPosition];
                    setGeoGeneration(xmlDoc);
                    wasUpdated = true;
                }
            }

            return wasUpdated;
        }

        /// <summary>
        /// Restarts the configuration history from the given object: the object becomes step 0 and
        /// a TurboCopy of it becomes live. GeoHistory is left as it is, and the method returns true
        /// in every case.
        /// </summary>
        public bool AddNewGeneration(IConfigData firstGeneration)
        {
            bool wasUpdated = true;

            _CurrentConfigData = (IConfigData)firstGeneration.TurboCopy();
            _CurrentPosition = 0;

            // Set after the position reset so that IGNORED is stored under key 0.
            CurrentUpdateType = eProjectUpdateType.IGNORED;

            History.Clear();
            // The argument itself is stored, so the caller's object now backs step 0.
            History.Add(_CurrentPosition, firstGeneration);

            return wasUpdated;
        }

        /// <summary>
        /// Replaces the whole graphics history with the model's current generation at the current
        /// position, which need not be 0. It returns true even when no graphics service is set and
        /// nothing was stored, and it stores whatever the model returns, null included.
        /// </summary>
        public bool AddFirstGeoGeneration()
        {
            bool wasUpdated = true;
            
            if (gService != null)
            {
                GeoHistory.Clear();
                XmlDocument xmlDoc = gService.GeModel.GetGeneration();
                GeoHistory.Add(_CurrentPosition, xmlDoc);
            }
            
            return wasUpdated;
        }

        /// <summary>
        /// Records a graphics step. It returns false without touching any history when no graphics
        /// service is set or the model returns no generation.
        /// </summary>
        public bool AddNewGeoGeneration()
        {
            bool wasUpdated = false;
            if (gService != null)
            {   
                XmlDocument xmlDoc = gService.GeModel.GetGeneration();
                
                // If the Xml used for comparison is null, then return;
                // Else add it to the Geo undo/redo stack
                if (xmlDoc == null)
                {
                    wasUpdated = false;
                }
                else
                {
                    // Need to remove any generations that are higher than the current one
                    removeGenerationHigherThan(_CurrentPosition);

                    // Need to trim the geo history data structure
                    if (GeoHistory.Count > _MaxCount)
                    {
                        // Only the lowest GeoHistory key is trimmed here. History is trimmed
                        // separately in AddNewGeneration, so the two maps can begin at different
                        // positions.
                        Int32 min = this.GeoHistory.Keys.Min();
                        GeoHistory.Remove(min);
                    }
                    
                    // Finally add the new configuration
                    _CurrentPosition++;
                    // Dictionary.Add throws on an existing key. The redo-branch removal just above
                    // is what keeps position plus one free.
                    GeoHistory.Add(_CurrentPosition, xmlDoc);

                    CurrentUpdateType = eProjectUpdateType.eGraphics;

                    wasUpdated = true;
                }
            }
            
            return wasUpdated;
        }

        /// <summary>
        /// Records the live configuration as a new step. With no live object it only creates an
        /// empty ConfigData and returns false, so that first call records nothing.
        /// </summary>
        public bool AddNewGeneration()
        {
            bool wasUpdated = false;

            // Allow this only when an initial project is available
            if (_CurrentConfigData == null)
            {
                _CurrentConfigData = new ConfigData();
                wasUpdated = false;
            }
            else
            {
                // Removing the redo branch, trimming and adding the new step all run under a lock
                // on the live object, the same object Undo and Redo lock on entry.
                lock (_CurrentConfigData)
                {
                    // Need to remove any generations that are higher than the current one
                    removeGenerationHigherThan(_CurrentPosition);

                    // Need to trim the History dataset structure
                    if (this.History.Count > _MaxCount)
                    {
                        // Drops the lowest History key before adding once the count has passed
                        // _MaxCount.
                        Int32 min = this.History.Keys.Min();
                        History.Remove(min);
                    }


                    // Finally add the new configuration
                    IConfigData nextGeneration = (IConfigData)_CurrentConfigData.TurboCopy();
                    // The stored step and the new live object come from two separate TurboCopy
                    // calls, one on the old live object and one on its result.
                    _CurrentConfigData = (IConfigData)nextGeneration.TurboCopy();
                    _CurrentPosition++;
                    // No update type is written here; SaveChanges stores it at the new position
                    // right after this call.
                    History.Add(_CurrentPosition, nextGeneration);

                    wasUpdated = true;
                }
            }

            return wasUpdated;

        }

        /**
         * Methods used for the purpose of automatic determination of project update type
         */
        public eProjectUpdateType CurrentUpdateType
        {
            // Reads the type stored for the current position. Positions never written report
            // IGNORED.
            get
            {
                if (UpdateType.ContainsKey(_CurrentPosition))
                    return UpdateType[_CurrentPosition];
                else
                    return eProjectUpdateType.IGNORED;
            }
            // Overwrites or adds the entry for the current position, so the position must already
            // have moved before a new step can be labelled.
            set
            {
                if (UpdateType.ContainsKey(_CurrentPosition))
                    UpdateType[_CurrentPosition] = value;
                else
                    UpdateType.Add(_CurrentPosition, value);
            }
        }

        /// <summary>
        /// Clones only the live configuration. The result carries no undo history and is not a
        /// wrapper.
        /// </summary>
        public Object Clone()
        {
            return this._CurrentConfigData.Clone();
        }

        /// <summary>
        /// Records a configuration step labelled IGNORED.
        /// </summary>
        public void SaveChanges()
        {
            SaveChanges(eProjectUpdateType.IGNORED);
        }

        /// <summary>
        /// eGraphics records a graphics step and any other value records a configuration step. The
        /// type is then stored at the resulting position, and the project service is notified with
        /// the same value. If no step was added (no graphics service, no generation or no live
        /// configuration), the position has not moved, so the type of the existing step is
        /// overwritten.
        /// </summary>
        public void SaveChanges(eProjectUpdateType module)
        {
            if (module == eProjectUpdateType.eGraphics)
            {
                this.AddNewGeoGeneration();
                this.CurrentUpdateType = eProjectUpdateType.eGraphics;
                this.pService.ProjectDataUpdate(module);
            }
            else
            {
                this.AddNewGeneration();
                this.CurrentUpdateType = module;
                this.pService.ProjectDataUpdate(module);
            }
        }

        /// <summary>
        /// This and every member below forward to the live object. After Undo, Redo or
        /// AddNewGeneration they act on the restored object, and changes made through them become a
        /// step only when SaveChanges runs.
        /// </summary>
        public bool IsIdUsed(UInt32 id)
        {
            return _CurrentConfigData.IsIdUsed(id);
        }
        
        public bool GetAllIndices(uint RefID, ref short iPMUDev, ref short iPMU, ref short iRef)
        {
            return _CurrentConfigData.GetAllIndices(RefID, ref iPMUDev, ref iPMU, ref iRef);
        }
        
        public Int16 GetPMURefIndex(UInt32 refID, Int16 iPMUDev, Int16 iPMU)
        {
            return _CurrentConfigData.GetPMURefIndex(refID, iPMUDev, iPMU);
        }
        
        public void UpdateMeasurementCrossReferences()
        {
            _CurrentConfigData.UpdateMeasurementCrossReferences();
        }
        
        public void ConfigTestGenerator(uint NoNewID)
        {
            _CurrentConfigData.ConfigTestGenerator(NoNewID);
        }

        /// <summary>
        /// SystemConfig instance covering shared general system parameters
        /// </summary>
        public SystemConfig Common
        {
            get { return _CurrentConfigData.Common; }
        }

        public bool DeleteCalculation(uint uiCalcID)
        {
            return _CurrentConfigData.DeleteCalculation(uiCalcID);
        }

        public bool AddNewCalculation(Calculation MyCalculation)
        {
            return _CurrentConfigData.AddNewCalculation(MyCalculation);
        }

        public bool DeletePDCServer(int id)
        {
            return _CurrentConfigData.DeletePDCServer(id);
        }

        public bool DeletePMUServer(int pmuServerId, int internalPDCServerId)
        {
            return _CurrentConfigData.DeletePMUServer(pmuServerId, internalPDCServerId);
        }

        public bool DeleteMC(int internalPDCServerID, int pmuServerID, int refID4Channel)
        {
            return _CurrentConfigData.DeleteMC(internalPDCServerID, pmuServerID, refID4Channel);
        }

        public bool upMC(int internalPDCServerID, int pmuServerID, int refID4Channel)
        {
            return _CurrentConfigData.upMC(internalPDCServerID, pmuServerID, refID4Channel);
        }

        public bool downMC(int internalPDCServerID, int pmuServerID, int refID4Channel)
        {
            return _CurrentConfigData.downMC(internalPDCServerID, pmuServerID, refID4Channel);
        }

        public bool NewPDCServer()
        {
            return _CurrentConfigData.NewPDCServer();
        }

        public bool NewPMUServer(int pdc)
        {
            return _CurrentConfigData.NewPMUServer(pdc);
        }

        public int NewMC(int pdc, int pmu)
        {
            return _CurrentConfigData.NewMC(pdc, pmu);
        }

        public bool DuplicatePDCServer(int id)
        {
            return _CurrentConfigData.DuplicatePDCServer(id);
        }

        public bool DuplicatePMUServer(int pdc, int pmu)
        {
            return _CurrentConfigData.DuplicatePMUServer(pdc, pmu);
        }

        public bool DeletePSR(int psr)
        {
            return _CurrentConfigData.DeletePSR(psr);
        }

        public bool DeleteISD(int isd)
        {
            return _CurrentConfigData.DeleteISD(isd);
        }

        public bool DeleteNoseCurve(int nc)
        {
            return _CurrentConfigData.DeleteNoseCurve(nc);
        }

        public bool DuplicateISD(int isd)
        {
            return _CurrentConfigData.DuplicateISD(isd);
        }

        public bool DuplicateNoseCurve(int nc)
        {
            return _CurrentConfigData.DuplicateNoseCurve(nc);
        }

        public bool NewNoseCurve()
        {
            return _CurrentConfigData.NewNoseCurve();
        }

        public bool NewISD()
        {
            return _CurrentConfigData.NewISD();
        }

        public bool DeepCopyTest()
        {
            return _CurrentConfigData.DeepCopyTest();
        }

        public bool DeleteSite(string isd_id, string site_id)
        {
            return _CurrentConfigData.DeleteSite(isd_id, site_id);
        }

        public bool DuplicatePSR(int psr)
        {
            return _CurrentConfigData.DuplicatePSR(psr);
        }

        public bool NCNameIsDuplicate(string name, string id)
        {
            return _CurrentConfigData.NCNameIsDuplicate(name, id);
        }

        public bool ISDNameIsDuplicate(string name, string id)
        {
            return _CurrentConfigData.ISDNameIsDuplicate(name, id);
        }

        public bool PDCServerNameIsDuplicate(string name, string internalpdcServerId)
        {
            return _CurrentConfigData.PDCServerNameIsDuplicate(name, internalpdcServerId);
        }

        public bool PDCInternalNameIsDuplicate(string name, string internalpdcServerId)
        {
            return _CurrentConfigData.PDCInternalNameIsDuplicate(name, internalpdcServerId);
        }

        public bool PDCServerIDIsDuplicate(string id, string internalpdcServerId)
        {
            return _CurrentConfigData.PDCServerIDIsDuplicate(id, internalpdcServerId);
        }

        public bool Remote_identical_2_LocalAddress(string internalid)
        {
            return _CurrentConfigData.Remote_identical_2_LocalAddress(internalid);
        }

        public bool PMUStationNameIsDuplicate(string stationname, string internalpdcServerId, string pmuinarray)
        {
            return _CurrentConfigData.PMUStationNameIsDuplicate(stationname, internalpdcServerId, pmuinarray);
        }

        public bool PMUServerIDIsDuplicate(string internalpdcServerId, string pmuServerId, string pmuinarray)
        {
            return _CurrentConfigData.PMUServerIDIsDuplicate(internalpdcServerId, pmuServerId, pmuinarray);
        }

        /// <summary>
        /// Arrays and objects returned by these getters belong to the live object at the time of
        /// the call. Fetch them again after Undo or Redo, because those replace that object.
        /// </summary>
        public PowerSystemState PSS
        {
            get { return _CurrentConfigData.PSS; }
        }

        public UnitTypes UT
        {
            get { return _CurrentConfigData.UT; }
        }

        public Events Evnts
        {
            get { return _CurrentConfigData.Evnts; }
        }

        public Func[] Functions
        {
            get { return _CurrentConfigData.Functions; }
        }

        public Measurement[] Measurements
        {
            get { return _CurrentConfigData.Measurements; }
        }

        /// <summary>
        /// Count setters write straight into the live object and are recorded only by the next
        /// SaveChanges.
        /// </summary>
        public int NoMeasurements 
        { 
            get { return _CurrentConfigData.NoMeasurements; }
            set { _CurrentConfigData.NoMeasurements = value; }
        }

        public int NoFunctions
        {
            get { return _CurrentConfigData.NoFunctions; }
            set { _CurrentConfigData.NoFunctions = value; }
        }

        public PDCServer[] PDCServers
        {
            get { return _CurrentConfigData.PDCServers; }
        }

        public int NoPDCServers 
        { 
            get
            {
                return _CurrentConfigData.NoPDCServers;
            }
            set
            {
                _CurrentConfigData.NoPDCServers = value;
            }
        }

        public int IDConfigData
        {
            get
            {
                return _CurrentConfigData.IDConfigData;
            }
            set
            {
                _CurrentConfigData.IDConfigData = value;
            }
        }

        public NoseCurve[] NCs
        {
            get { return _CurrentConfigData.NCs; }
        }

        public int NoUnitTypes 
        { 
            get { return _CurrentConfigData.NoUnitTypes; }
            set { _CurrentConfigData.NoUnitTypes = value; }
        }

        public int NoNoseCurves 
        { 
            get { return _CurrentConfigData.NoNoseCurves; }
            set { _CurrentConfigData.NoNoseCurves = value; }
        }

        public Calculation[] Calculations
        {
            get { return _CurrentConfigData.Calculations; }
        }

        public int NoCalculations 
        { 
            get { return _CurrentConfigData.NoCalculations; }
            set { _CurrentConfigData.NoCalculations = value; }
        }

        public ApplicationResult[] ApplicationResults
        {
            get { return _CurrentConfigData.ApplicationResults; }
        }

        public int NoApplicationResults 
        { 
            get { return _CurrentConfigData.NoApplicationResults; }
            set { _CurrentConfigData.NoApplicationResults = value; }
        }

        public PMUDev[] PMUDevs
        {
            get { return _CurrentConfigData.PMUDevs; }
        }

        public int NoPMUDevs 
        { 
            get { return _CurrentConfigData.NoPMUDevs; }
            set { _CurrentConfigData.NoPMUDevs = value; }
        }

        public ISD[] ISDs
        {
            get { return _CurrentConfigData.ISDs; }
        }

        public int NoISDs 
        { 
            get { return _CurrentConfigData.NoISDs; }
            set { _CurrentConfigData.NoISDs = value; }
        }

        public string ISDsName
        {
            get { return _CurrentConfigData.ISDsName; }
            set { _CurrentConfigData.ISDsName = value; }
        }

        public int ISDsID
        {
            get { return _CurrentConfigData.ISDsID; }
            set { _CurrentConfigData.ISDsID = value; }
        }

        public PSR[] PSRs
        {
            get { return _CurrentConfigData.PSRs; }
        }

        public string ProjectName
        {
            get { return _CurrentConfigData.ProjectName; }
            set { _CurrentConfigData.ProjectName = value; }
        }

        public string PSRsName
        {
            get { return _CurrentConfigData.PSRsName; }
            set { _CurrentConfigData.PSRsName = value; }
        }

        public uint PSRsID
        {
            get { return _CurrentConfigData.PSRsID; }
            set { _CurrentConfigData.PSRsID = value; }
        }

        public int NoPSRs 
        { 
            get { return _CurrentConfigData.NoPSRs; }
            set { _CurrentConfigData.NoPSRs = value; }
        }

        public uint PSRsMaxTime
        {
            get { return _CurrentConfigData.PSRsMaxTime; }
            set { _CurrentConfigData.PSRsMaxTime = value; }
        }

        public uint PSRsMinTime
        {
            get { return _CurrentConfigData.PSRsMinTime; }
            set { _CurrentConfigData.PSRsMinTime = value; }
        }

        public short GenerateID4Site()
        {
            return _CurrentConfigData.GenerateID4Site();
        }

        public short GenerateID4Site(string id_4_isd)
        {
            return _CurrentConfigData.GenerateID4Site(id_4_isd);
        }

        public short GenerateID4PMUDev()
        {
            return _CurrentConfigData.GenerateID4PMUDev();
        }

        public short GenerateID4PMU()
        {
            return _CurrentConfigData.GenerateID4PMU();
        }

        /**
         * set the new geographical generation
         */
        private void setGeoGeneration(XmlDocument xmlDoc)
        {
            // Without a graphics service the stored XML is not applied, yet Undo and Redo still
            // move the position.
            if (gService != null)
            {
                gService.GeModel.SetGeneration(xmlDoc);
            }
        }

        /**
         * Delete a generation that is higher than a specific generation
         */
        private void removeGenerationHigherThan(int Generation)
        {
            // Keys are collected first and removed afterwards, because a Dictionary cannot be
            // modified while it is being enumerated. Example: at position 3 with keys 0 to 5, keys
            // 4 and 5 are removed from History, GeoHistory and UpdateType alike.
            List<int> generationsToRemove = new List<int>();

            // constant history
            foreach (KeyValuePair<int, IConfigData> keyValPair in History)
            {
                if (keyValPair.Key > Generation)
                    generationsToRemove.Add(keyValPair.Key);
            }

            // remove constant data
            foreach (int key in generationsToRemove)
            {
                History.Remove(key);
            }

            // geo history
            generationsToRemove.Clear();
            // The list is reused for each map, so it is cleared before the next map's keys are
            // collected.
            foreach (KeyValuePair<int, XmlDocument> keyValPair in GeoHistory)
            {
                if (keyValPair.Key > Generation)
                    generationsToRemove.Add(keyValPair.Key);
            }

            // remove geo data
            foreach (int key in generationsToRemove)
            {
                GeoHistory.Remove(key);
            }

            // remove UpdataType
            generationsToRemove.Clear();
            foreach (KeyValuePair<int, eProjectUpdateType> keyValPair in UpdateType)
            {
                if (keyValPair.Key > Generation)
                    generationsToRemove.Add(keyValPair.Key);
            }
            
            foreach (int key in generationsToRemove)
            {
                UpdateType.Remove(key);
            }

            generationsToRemove.Clear();
        }
    }
}
