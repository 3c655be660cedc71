/*
 * Holds one in-memory project configuration in fixed-size arrays: devices, measurements,
 * calculations, application results, nose curves, PDC servers, ISDs, PSRs and functions. Each
 * array is paired with a counter that stores the index of the last used slot, with -1 meaning
 * empty. The parameterless constructor fills every array with fresh objects up front, so the add,
 * delete, duplicate and move methods only change slots and counters. Adds write at counter + 1
 * after a capacity check, deletes shift later slots down one place through HCloner.DeepCopy, and
 * lookups scan from 0 up to the counter. ID generators derive new IDs from the smallest and
 * largest ID in use and probe for a free value, while the duplicate checks compare string forms.
 * ConfigTestGenerator resets the counters and builds a sample data set whose references use the
 * same ID arithmetic as the measurements it creates.
 */
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using System;
using System.Linq;
using Library = Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    public class ConfigData : IConfigData, ICloneable
    {
        /// <summary>
        /// Shared by all instances. Each constructor increments it and passes the new value to
        /// IDConfigData, so the first ConfigData built in the process gets ID 0, the next one 1,
        /// and so on.
        /// </summary>
        private static int NoConfigData = -1;

        /// <summary>
        /// Capacity limits used by the add and duplicate methods. An add is refused once the
        /// matching counter reaches the limit minus one, which is the last index of an array of
        /// that length; for example, with a limit of 1000 an add is refused at counter 999.
        /// </summary>
        private const int cMaxPMUDevs = 100;
        private const int cMaxPMUs = 100;
        private const int cMaxMeasurements = 4000;
        private const int cMaxCalculations = 1000;
        private const int cMaxApplicationResults = 1000;
        private const int cMaxNoseCurves = 1000;
        private const int cMaxPDCServers = 10;
        private const int cMaxISD = 100;
        private const int cMaxPSR = 100;
        private const int cMaxFunctions = 100;

        /// <summary>
        /// These three single objects are created with the instance. The copy constructor replaces
        /// them with the result of HCloner.DeepCopy on the source's objects.
        /// </summary>
        private PowerSystemState _PSS = new PowerSystemState();
        private SystemConfig _Common = new SystemConfig();
        private UnitTypes _UT = new UnitTypes();
        /// <summary>
        /// Fixed-size arrays that the parameterless constructor allocates and fills. Only slots 0
        /// up to the matching No* counter hold live entries; slots beyond it are placeholders, or
        /// leftovers from deletes that still carry old data.
        /// </summary>
        private PMUDev[] _PMUDevs;
        private Measurement[] _Measurements;
        private Calculation[] _Calculations;
        private ApplicationResult[] _ApplicationResults;
        private NoseCurve[] _NCs;
        private PDCServer[] _PDCServers;
        private ISD[] _ISDs;
        private PSR[] _PSRs;
        private Func[] _Functions;
        private Events _Evnts = new Events();
        /// <summary>
        /// Each No* counter stores the index of the last live entry, not a count: -1 means empty,
        /// and 2 means three entries in slots 0 to 2. For this reason every scan in this class
        /// loops with &lt;= counter.
        /// </summary>
        private int _NoPMUDevs = -1;
        private int _NoMeasurements = -1;
        private int _NoCalculations = -1;
        private int _NoApplicationResults = -1;
        private int _NoNoseCurves = -1;
        /// <summary>
        /// Overwritten by both constructors from the shared NoConfigData counter, so -1 only shows
        /// on an instance that neither constructor has finished.
        /// </summary>
        private int _IDConfigData = -1;

        private int _NoPDCServers = -1;
        private int _NoISDs = -1;
        private int _NoUnitTypes = -1;
        /// <summary>
        /// Group-level header values for the ISDs and PSRs as a whole. In this class they are only
        /// set by ConfigTestGenerator and carried over by the copy constructor; no method links
        /// them to individual array entries.
        /// </summary>
        private int _ISDsID = 0;
        private string _ISDsName = "";
        private string _ProjectName;
        private int _NoPSRs = -1;
        private uint _PSRsID = 0;
        private string _PSRsName = "";
        private uint _PSRsMinTime = 0;
        private uint _PSRsMaxTime = 0;
        private int _NoFunctions = -1;

        /// <summary>Initializes a new instance of the <see cref="ConfigData" /> class.</summary>
        public ConfigData()
        {
            // The increment comes before the assignment, and that order gives each instance a
            // distinct IDConfigData.
            NoConfigData++;
            IDConfigData = NoConfigData;
            // A short loop index is wide enough here because the largest array filled,
            // _Measurements, has 4000 slots.
            short i = 0;

            // Generate all needed object

            _PMUDevs = new PMUDev[100];
            // Every slot is filled so that later code can read and write fields at any index up to
            // the capacity without null checks. The device, calculation, result, function, nose
            // curve, ISD and PSR arrays use literal sizes that equal their cMax constants.
            for (i = 0; i < 100; i++)
            {
                _PMUDevs[i] = new PMUDev();
            }

            _Measurements = new Measurement[cMaxMeasurements];
            for (i = 0; i < cMaxMeasurements; i++)
            {
                _Measurements[i] = new Measurement();
            }

            _Calculations = new Calculation[1000];
            for (i = 0; i < 1000; i++)
            {
                _Calculations[i] = new Calculation();
            }

            _ApplicationResults = new ApplicationResult[1000];
            for (i = 0; i < 1000; i++)
            {
                _ApplicationResults[i] = new ApplicationResult();
            }

            _Functions = new Func[100];
            for (i = 0; i < 100; i++)
            {
                _Functions[i] = new Func();
            }

            _PDCServers = new PDCServer[cMaxPDCServers];
            for (i = 0; i < cMaxPDCServers; i++)
            {
                _PDCServers[i] = new PDCServer();
            }

            _NCs = new NoseCurve[1000];
            for (i = 0; i < 1000; i++)
            {
                _NCs[i] = new NoseCurve();
            }

            _ISDs = new ISD[100];
            for (i = 0; i < 100; i++)
            {
                _ISDs[i] = new ISD();
            }

            _PSRs = new PSR[100];
            for (i = 0; i < 100; i++)
            {
                _PSRs[i] = new PSR();
            }

            // _Evnts is replaced with a second fresh Events object, so the one created by the
            // field initializer is dropped.
            _Evnts = new Events();
        }

        /// <summary>Initializes a new instance of the <see cref="ConfigData" /> class.</summary>
        /// <param name="original">The original.</param>
        public ConfigData(IConfigData original)
        {
            // The new instance takes its own IDConfigData from the shared counter instead of the
            // source's ID.
            NoConfigData++;
            IDConfigData = NoConfigData;

            // Counters and plain values are copied as they are. The counters must match the copied
            // arrays so that scans over 0..counter see the same live entries as in the source.
            _NoPMUDevs = original.NoPMUDevs;
            _NoNoseCurves = original.NoNoseCurves;
            _NoMeasurements = original.NoMeasurements;
            _NoCalculations = original.NoCalculations;
            _NoApplicationResults = original.NoApplicationResults;
            _NoFunctions = original.NoFunctions;

            _NoISDs = original.NoISDs;
            _NoPSRs = original.NoPSRs;
            _NoPDCServers = original.NoPDCServers;
            _NoUnitTypes = original.NoUnitTypes;
            _ProjectName = original.ProjectName;

            _ISDsID = original.ISDsID;
            _ISDsName = original.ISDsName;

            // Arrays and single objects go through HCloner.DeepCopy, so whether edits on this
            // instance reach the source depends on that method. DeepCopyTest probes the same
            // question for HCloner.TurboCopy.
            _Measurements = HCloner.DeepCopy(original.Measurements);
            _Calculations = HCloner.DeepCopy(original.Calculations);
            _Common = HCloner.DeepCopy(original.Common);
            _NCs = HCloner.DeepCopy(original.NCs);
            _PDCServers = HCloner.DeepCopy(original.PDCServers);
            _ISDs = HCloner.DeepCopy(original.ISDs);
            _PSRs = HCloner.DeepCopy(original.PSRs);

            _PSRsName = original.PSRsName;
            _PSRsID = original.PSRsID;
            _PSRsMaxTime = original.PSRsMaxTime;
            _PSRsMinTime = original.PSRsMinTime;

            _UT = HCloner.DeepCopy(original.UT);
            _PSS = HCloner.DeepCopy(original.PSS);
            _PMUDevs = HCloner.DeepCopy(original.PMUDevs);
            _Evnts = HCloner.DeepCopy(original.Evnts);
            _Functions = HCloner.DeepCopy(original.Functions);
            _ApplicationResults = HCloner.DeepCopy(original.ApplicationResults);
        }

        /// <summary>Used to create an independet deep copy</summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies the whole instance through HCloner.DeepCopy and casts the result back. Unlike
            // the copy constructor, this method does not touch the shared counter itself, so the
            // copy's IDConfigData is whatever HCloner.DeepCopy produces.
            ConfigData copy = (ConfigData)HCloner.DeepCopy(this);

            return copy;
        }

        #region TBD

        /// <summary>
        /// Both SaveChanges overloads have empty bodies, so calling either one changes nothing in
        /// this object.
        /// </summary>
        public void SaveChanges()
        {
        }

        public void SaveChanges(eProjectUpdateType module)
        {
        }

        #endregion TBD

        #region Properties

        /// <summary>Gets or sets the unique ConfigId.</summary>
        /// <value>The unique Config EventID.</value>
        public int IDConfigData
        {
            // The constructors set this from the shared counter, but the setter accepts any value
            // and does not check that it is unique.
            get { return _IDConfigData; }
            set { _IDConfigData = value; }
        }

        /// <summary>Gets or sets the number of nose curves.</summary>
        /// <value>The number of nose curves.</value>
        public int NoNoseCurves
        {
            // Like every No* property, this is the last used index of its array. Setting it
            // directly changes which slots every scan treats as live, so it must stay in step with
            // the array contents.
            get { return _NoNoseCurves; }
            set { _NoNoseCurves = value; }
        }

        /// <summary>Gets or sets the number of PDC servers.</summary>
        /// <value>The number of PDC servers.</value>
        public int NoPDCServers
        {
            get
            {
                return _NoPDCServers;
            }
            set
            {
                _NoPDCServers = value;
            }
        }

        /// <summary>Gets or sets the number of ISD.</summary>
        /// <value>The number of ISD's.</value>
        public int NoISDs
        {
            get { return _NoISDs; }
            set { _NoISDs = value; }
        }

        /// <summary>Gets or sets the number of Units Recorder types.</summary>
        /// <value>The number of Units Recorder types.</value>
        public int NoUnitTypes
        {
            get { return _NoUnitTypes; }
            set { _NoUnitTypes = value; }
        }

        /// <summary>Gets or sets the ISD name.</summary>
        /// <value>The ISD name.</value>
        public string ISDsName
        {
            get { return _ISDsName; }
            set { _ISDsName = value; }
        }

        /// <summary>Gets or sets the ISD ID.</summary>
        /// <value>The ISD ID.</value>
        public int ISDsID
        {
            get { return _ISDsID; }
            set { _ISDsID = value; }
        }

        /// <summary>Gets or sets the number of PSR's</summary>
        /// <value>The number of PSR's.</value>
        public int NoPSRs
        {
            get
            {
                return _NoPSRs;
            }
            set
            {
                _NoPSRs = value;
            }
        }

        /// <summary>Gets or sets the name of the PSR.</summary>
        /// <value>The name of the PSR.</value>
        public string PSRsName
        {
            get { return _PSRsName; }
            set { _PSRsName = value; }
        }

        /// <summary>
        /// Null on a new instance until a caller sets it; the copy constructor carries it over from
        /// the source.
        /// </summary>
        public string ProjectName
        {
            get { return _ProjectName; }
            set { _ProjectName = value; }
        }

        /// <summary>Gets or sets the PSR ID.</summary>
        /// <value>The PSR ID.</value>
        public uint PSRsID
        {
            get { return _PSRsID; }
            set { _PSRsID = value; }
        }

        /// <summary>Gets or sets the minimum time for PSR.</summary>
        /// <value>The minimum time.</value>
        public uint PSRsMinTime
        {
            get { return _PSRsMinTime; }
            set { _PSRsMinTime = value; }
        }

        /// <summary>Gets or sets the maximum time for PSRs.</summary>
        /// <value>The maximum time.</value>
        public uint PSRsMaxTime
        {
            get { return _PSRsMaxTime; }
            set { _PSRsMaxTime = value; }
        }

        /// <summary>Gets or sets the number of calculations.</summary>
        /// <value>The number of calculations.</value>
        public int NoCalculations
        {
            get
            {
                return _NoCalculations;
            }
            set
            {
                _NoCalculations = value;
            }
        }

        /// <summary>Gets or sets the number of measurements.</summary>
        /// <value>The number of measurements.</value>
        public int NoMeasurements
        {
            get
            {
                return _NoMeasurements;
            }
            set
            {
                _NoMeasurements = value;
            }
        }

        /// <summary>Gets or sets the number of application results.</summary>
        /// <value>The number of application results.</value>
        public int NoApplicationResults
        {
            get
            {
                return _NoApplicationResults;
            }
            set
            {
                _NoApplicationResults = value;
            }
        }

        /// <summary>Gets or sets the number of PMU devs.</summary>
        /// <value>The number of PMU devs.</value>
        public int NoPMUDevs
        {
            get
            {
                return _NoPMUDevs;
            }
            set
            {
                _NoPMUDevs = value;
            }
        }

        /// <summary>Gets or sets the number of functions.</summary>
        /// <value>The number of functions.</value>
        public int NoFunctions
        {
            get
            {
                return _NoFunctions;
            }
            set
            {
                _NoFunctions = value;
            }
        }

        /// <summary>
        /// Gets the unit types.
        /// </summary>
        /// <value>The UT.</value>
        public UnitTypes UT
        {
            // The read-only properties return the stored objects themselves, so callers edit this
            // configuration in place through them.
            get { return _UT; }
        }

        /// <summary>
        /// Gets the common.
        /// </summary>
        /// <value>The common.</value>
        public SystemConfig Common
        {
            get { return _Common; }
        }

        /// <summary>
        /// Gets the nose curves.
        /// </summary>
        /// <value>The nose curves.</value>
        public NoseCurve[] NCs
        {
            // Returns the internal array, not a copy. Writes through it change this configuration,
            // and callers must stop at NoNoseCurves because the later slots are placeholders or
            // leftovers from deletes.
            get { return _NCs; }
        }

        /// <summary>
        /// Gets the PDC servers.
        /// </summary>
        /// <value>The PDC servers.</value>
        public PDCServer[] PDCServers
        {
            get { return _PDCServers; }
        }

        /// <summary>
        /// Gets the ISDs.
        /// </summary>
        /// <value>The ISD.</value>
        public ISD[] ISDs
        {
            get { return _ISDs; }
        }

        /// <summary>
        /// Gets the PSRs.
        /// </summary>
        /// <value>The PSRs.</value>
        public PSR[] PSRs
        {
            get { return _PSRs; }
        }

        /// <summary>
        /// Gets the functions.
        /// </summary>
        /// <value>The functions.</value>
        public Func[] Functions
        {
            get { return _Functions; }
        }

        /// <summary>
        /// Gets the power system statos.
        /// </summary>
        /// <value>The power system statos.</value>
        public PowerSystemState PSS
        {
            get { return _PSS; }
        }

        /// <summary>
        /// Gets the calculations.
        /// </summary>
        /// <value>The calculations.</value>
        public Calculation[] Calculations
        {
            get { return _Calculations; }
        }

        /// <summary>
        /// Gets the application results.
        /// </summary>
        /// <value>The application results.</value>
        public ApplicationResult[] ApplicationResults
        {
            get { return _ApplicationResults; }
        }

        /// <summary>
        /// Gets the measurements.
        /// </summary>
        /// <value>The measurements.</value>
        public Measurement[] Measurements
        {
            // Holds up to 4000 entries, and only 0..NoMeasurements are live.
            // UpdateMeasurementCrossReferences keeps each entry's RefPMUDev, RefPMU and RefIndex
            // in line with the PMU reference tables.
            get { return _Measurements; }
        }

        /// <summary>
        /// Gets the PMU devices.
        /// </summary>
        /// <value>The PMU devices.</value>
        public PMUDev[] PMUDevs
        {
            // Each device has its own NoPMUs counter and PMUs array, and each PMU has its own
            // NoRef counter and Ref array, all following the same last-index convention.
            get { return _PMUDevs; }
        }

        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <value>The events.</value>
        public Events Evnts
        {
            get { return _Evnts; }
        }

        #endregion Properties

        #region calculations

        /// <summary>Gets the index of the PMU dev,  to the Refid.</summary>
        /// <param name="RefID">The reference ID.</param>
        /// <param name="iPMUDev">The i PMU dev, index to the PMUDev that contains the ID.</param>
        /// <param name="iPMU">The i PMU, index to the PMU that contains the ID.</param>
        /// <param name="iRef">The i ref, index to the PMURef that contains the ID.</param>
        /// <returns></returns>
        public bool GetAllIndices(uint RefID, ref short iPMUDev, ref short iPMU, ref short iRef)
        {
            // The ref parameters themselves serve as loop variables, so on a match they already
            // hold the device, PMU and reference indexes. For generated device ID 10, RefID 102
            // returns true with 0, 0, 1. On a miss the method returns false and iPMUDev ends at
            // NoPMUDevs + 1.
            for (iPMUDev = 0; iPMUDev <= NoPMUDevs; iPMUDev++)
            {
                for (iPMU = 0; iPMU <= _PMUDevs[iPMUDev].NoPMUs; iPMU++)
                {
                    for (iRef = 0; iRef <= _PMUDevs[iPMUDev].PMUs[iPMU].NoRef; iRef++)
                    {
                        if (_PMUDevs[iPMUDev].PMUs[iPMU].Ref[iRef].RefID == RefID)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches the reference list of one PMU for refID and returns its slot, or -1 when it is
        /// absent. Unlike GetAllIndices, the caller must already know valid device and PMU indexes.
        /// </summary>
        public short GetPMURefIndex(uint refID, short iPMUDev, short iPMU)
        {
            for (short iRef = 0; iRef <= _PMUDevs[iPMUDev].PMUs[iPMU].NoRef; iRef++)
            {
                if (_PMUDevs[iPMUDev].PMUs[iPMU].Ref[iRef].RefID == refID)
                {
                    return iRef;
                }
            }
            return -1;
        }

        /// <summary>
        /// Deletes the calculation.
        /// </summary>
        /// <param name="uiCalcID">The ui calc ID.</param>
        /// <returns></returns>
        public bool DeleteCalculation(uint uiCalcID)
        {
            bool rc = false;
            int j = -1;

            // The first pass finds the slot of the calculation with this ID. If no live entry
            // matches, j stays -1 and the method returns false without changing anything.
            for (int i = 0; i <= (NoCalculations); i++)
            {
                if (Calculations[i].ID == uiCalcID)
                {
                    j = i;
                    break;
                }
            }
            if (0 > j)
            {
                return rc;
            }
            // Later entries move down one slot through HCloner.DeepCopy, so the live range has no
            // gaps. Example: with NoCalculations 3 and the match at slot 1, slot 1 gets a copy of
            // slot 2 and slot 2 a copy of slot 3. The counter then drops to 2, and slot 3 falls
            // outside the live range.
            for (int i = j; i < (NoCalculations); i++)
            {
                Calculations[i] = HCloner.DeepCopy(Calculations[i + 1]);
            }
            NoCalculations--;

            // delete references
            for (int i = 0; i <= (NoCalculations); i++)
            {
                // In every remaining calculation, a RefID entry equal to the deleted ID is set to
                // 0 rather than removed. NoRefIDs stays the same; it is a last index, which is why
                // the bound is NoRefIDs + 1.
                for (int k = 0; k < (Calculations[i].NoRefIDs + 1); k++)
                {
                    if (Calculations[i].RefID[k] == uiCalcID)
                    {
                        Calculations[i].RefID[k] = 0;
                    }
                }
            }

            rc = true;

            return rc;
        }

        /// <summary>Adds the new calculation.</summary>
        /// <param name="MyCalculation">My calculation.</param>
        /// <returns></returns>
        public bool AddNewCalculation(Calculation MyCalculation)
        {
            // Three checks run in this order: a null argument, an ID already held by a live
            // calculation, then capacity. Each failure shows a message through
            // Library.ErrorInfoHandler.Show and returns false, with nothing stored.
            bool rc = true;
            if (MyCalculation != null)
            {
                for (int i = 0; i < (NoCalculations + 1); i++)
                {
                    if (Calculations[i].ID == MyCalculation.ID)
                    {
                        Library.ErrorInfoHandler.Show(" ID of the new calculation already exists. ", "DuplicateCalculation");
                        rc = false;
                        break;
                    }
                }
            }
            else
            {
                Library.ErrorInfoHandler.Show(" The new calculation is not initialized. ", "DuplicateCalculation");
                rc = false;
            }

            // With cMaxCalculations at 1000, the add is refused once NoCalculations reaches 999,
            // meaning all 1000 slots are live.
            if (rc && NoCalculations >= (cMaxCalculations - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have more than " + cMaxCalculations.ToString() + " Calculations ", "AddNewCalculation");
                rc = false;
            }

            if (rc)
            {
                // The counter is raised first so the entry lands in the first free slot. What gets
                // stored is the result of HCloner.DeepCopy, not the caller's instance.
                NoCalculations++;
                Calculations[NoCalculations] = HCloner.DeepCopy(MyCalculation);
            }
            return rc;
        }

        #endregion calculations

        #region datastructure

        /// <summary>Deletes the PDC server. </summary>
        /// <param name="internalID">The id.</param>
        /// <returns></returns>
        public bool DeletePDCServer(int internalID)
        {
            // Matches on internalPDCServerID, the key every PDC server method here uses, not on
            // PDCServerID. The removal follows the same shift-and-decrement pattern as
            // DeleteCalculation, with no cleanup of references.
            int j = -1;
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == internalID)
                {
                    j = i;
                    break;
                }
            }
            bool rc = false;
            if (0 > j)
            {
                return rc;
            }
            for (int i = j; i < (NoPDCServers); i++)
            {
                PDCServers[i] = HCloner.DeepCopy(PDCServers[i + 1]);
            }
            NoPDCServers--;
            rc = true;
            return rc;
        }

        /// <summary>Deletes a PMU server. </summary>
        /// <param name="internalPDCServerId">The id.</param>
        /// <param name="pmu">The PMU.</param>
        /// <returns>Bool</returns>
        public bool DeletePMUServer(int internalPDCServerId, int pmu)
        {
            int j = -1;
            int k = -1;
            bool rc = false;

            // The server is found by its internal ID. pmu is taken as the slot index inside that
            // server's PMUServers array, and a negative value makes the call return false.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == internalPDCServerId)
                {
                    j = i;
                    k = pmu;
                    if (j >= 0 && k >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return false;
            }
            // Moves the later PMU servers down one slot and lowers the counter. Example: with
            // NoPMUServers 2 and pmu 0, slots 0 and 1 get copies of slots 1 and 2, and the counter
            // becomes 1.
            for (int i = k; i < PDCServers[j].NoPMUServers; i++)
            {
                PDCServers[j].PMUServers[i] = HCloner.DeepCopy(PDCServers[j].PMUServers[i + 1]);
            }
            PDCServers[j].NoPMUServers--;
            return rc;
        }

        /// <summary>Deletes a MC. </summary>
        /// <param name="internalPDCServerID">The id.</param>
        /// <param name="pmu_position">The pmu_position.</param>
        /// <param name="mc_position">The mc_position.</param>
        /// <returns></returns>
        public bool DeleteMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            int j = -1;
            bool rc = false;
            // Finds the PDC server by internal ID and accepts the PMU server slot only when it is
            // non-negative. mc_position is checked separately, and either failure returns false
            // before anything changes.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == internalPDCServerID)
                {
                    j = i;
                    if (j >= 0 && pmu_position >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return false;
            }
            if (mc_position < 0)
            {
                return false;
            }

            // Here the counter is lowered before the shift, so the loop bound is already the new
            // last index, and the loop still copies slot i + 1 into slot i for every later
            // channel. Example: NoMeasurementChannels 3 and mc_position 1 set the counter to 2,
            // then slot 1 gets a copy of slot 2 and slot 2 a copy of slot 3.
            PDCServers[j].PMUServers[pmu_position].NoMeasurementChannels -= 1;
            for (int i = mc_position; i <= PDCServers[j].PMUServers[pmu_position].NoMeasurementChannels; i++)
            {
                PDCServers[j].PMUServers[pmu_position].PMUServerMCs[i] = HCloner.DeepCopy(PDCServers[j].PMUServers[pmu_position].PMUServerMCs[i + 1]);
            }
            return rc;
        }

        /// <summary>Up moves a MC. </summary>
        /// <param name="internalPDCServerID">The id.</param>
        /// <param name="pmu_position">The pmu_position.</param>
        /// <param name="mc_position">The mc_position.</param>
        /// <returns></returns>
        public bool upMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            int j = -1;
            bool rc = false;
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == internalPDCServerID)
                {
                    j = i;
                    if (j >= 0 && pmu_position >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return false;
            }
            // Position 0 has no channel above it, so any position below 1 is refused.
            if (mc_position < 1)
            {
                return false;
            }

            // Swaps the channel with the one before it. The upper channel is saved as a copy, the
            // lower channel's object moves up as the same instance, and the saved copy is copied
            // again into the lower slot.
            PMUServerMC temp = HCloner.DeepCopy(PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position - 1]);
            PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position - 1] = PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position];
            PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position] = HCloner.DeepCopy(temp);

            return rc;
        }

        /// <summary>Down moves a MC. </summary>
        /// <param name="internalPDCServerID">The id.</param>
        /// <param name="pmu_position">The pmu_position.</param>
        /// <param name="mc_position">The mc_position.</param>
        /// <returns></returns>
        public bool downMC(int internalPDCServerID, int pmu_position, int mc_position)
        {
            int j = -1;
            bool rc = false;
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == internalPDCServerID)
                {
                    j = i;
                    if (j >= 0 && pmu_position >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return false;
            }
            // The last channel sits at index NoMeasurementChannels and cannot move further down,
            // so that index and anything beyond it are refused.
            if (mc_position >= PDCServers[j].PMUServers[pmu_position].NoMeasurementChannels)
            {
                return false;
            }

            // Unlike upMC, both slots receive HCloner.DeepCopy results. The later channel is saved
            // first so that it survives being overwritten.
            PMUServerMC temp = HCloner.DeepCopy(PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position + 1]);

            PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position + 1] = HCloner.DeepCopy(PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position]);
            PDCServers[j].PMUServers[pmu_position].PMUServerMCs[mc_position] = HCloner.DeepCopy(temp);

            return rc;
        }

        /// <summary>Adds new PDC server, dataset or configuration file text. </summary>
        /// <returns></returns>
        public bool NewPDCServer()
        {
            // The new entry, including its generated internal ID, is prepared before the capacity
            // check. A refused call therefore still runs GenerateID4PDCServer but stores nothing.
            // NoPMUServers -1 marks the server as having no PMU servers.
            PDCServer temp = new PDCServer();
            temp.internalPDCServerID = GenerateID4PDCServer();
            temp.NoPMUServers = -1;
            temp.name = string.Empty;
            temp.PDCServerName = string.Empty;

            // At most 10 PDC servers: the add is refused once NoPDCServers is 9.
            if (NoPDCServers >= (cMaxPDCServers - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have more than " + cMaxPDCServers.ToString() + " PDCServers ", "ConfigData.NewPDCServer");
                return false;
            }

            NoPDCServers++;
            PDCServers[NoPDCServers] = HCloner.DeepCopy(temp);

            return true;
        }

        /// <summary>Adds new PMU server.</summary>
        /// <param name="pdc">The pdc. </param>
        /// <returns></returns>
        public bool NewPMUServer(int pdc)
        {
            PMUServer pmuServer = new PMUServer();
            int i = -1;
            // The loop has no break, so if several live servers share the internal ID, the last
            // one wins. If none matches, i stays -1 and the method returns false.
            for (int j = 0; j <= NoPDCServers; j++)
            {
                if (PDCServers[j].internalPDCServerID == pdc)
                {
                    i = j;
                }
            }

            if (i < 0)
            {
                return false;
            }

            // Refused once the server's NoPMUServers reaches cMaxPMUs - 1, which is 99, meaning
            // 100 live PMU servers.
            if (PDCServers[i].NoPMUServers >= (cMaxPMUs - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have more than " + cMaxPMUDevs.ToString() + " PMUServers ", "ConfigData.NewPMUServer");
                return false;
            }
            pmuServer.stationName = string.Empty;

            PDCServers[i].NoPMUServers++;
            PDCServers[i].PMUServers[PDCServers[i].NoPMUServers] = HCloner.DeepCopy(pmuServer);
            return true;
        }

        /// <summary>Adds new MC. </summary>
        /// <param name="pdc">The pdc.</param>
        /// <param name="pmu">The PMU.</param>
        /// <returns></returns>
        public int NewMC(int pdc, int pmu)
        {
            int i = -1;
            int j = -1;
            bool rc = false;
            for (int k = 0; k <= NoPDCServers; k++)
            {
                if (PDCServers[k].internalPDCServerID == pdc)
                {
                    i = k;
                    j = pmu;
                    if (i >= 0 && j >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return -1;
            }

            // Capacity is compared with cMaxPMUs - 1, so one PMU server takes at most 100
            // channels, at indexes 0 to 99.
            if ((PDCServers[i].PMUServers[j].NoMeasurementChannels) >= (cMaxPMUs - 1))
            {
                Library.ErrorInfoHandler.Show("You are not allowed to have more than " + cMaxPMUs.ToString() + " Channels ", " ConfigData.NewMC");
                return -1;
            }

            PMUServerMC temp2 = new PMUServerMC();
            // Returns the new channel's index, which equals the raised counter; any failure
            // returns -1. Example: a server whose channel counter is -1 returns 0 for its first
            // channel.
            PDCServers[i].PMUServers[pmu].NoMeasurementChannels++;
            PDCServers[i].PMUServers[pmu].PMUServerMCs[PDCServers[i].PMUServers[pmu].NoMeasurementChannels] = HCloner.DeepCopy(temp2);
            return PDCServers[i].PMUServers[pmu].NoMeasurementChannels;
        }

        /// <summary>Duplicates the PDC server. </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public bool DuplicatePDCServer(int id)
        {
            int j = -1;
            bool rc = false;
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID == id)
                {
                    j = i;
                    break;
                }
            }
            if (j < 0)
            {
                return rc;
            }
            if (NoPDCServers >= (cMaxPDCServers - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have more than " + cMaxPDCServers.ToString() + " PDCServers ", "ConfigData.NewPDCServer");
                return rc;
            }

            // The duplicate goes into the first free slot before its ID is generated, so the
            // generator sees the source's ID twice and cannot hand it out again. The internal name
            // is set to empty, while PDCServerName and every other field are kept from the source.
            NoPDCServers++;
            PDCServers[NoPDCServers] = HCloner.DeepCopy(PDCServers[j]);
            PDCServers[NoPDCServers].internalPDCServerID = GenerateID4PDCServer();
            PDCServers[NoPDCServers].name = string.Empty;

            return true;
        }

        /// <summary>Duplicates the PMU server. </summary>
        /// <param name="pdc">The PDC.</param>
        /// <param name="pmu">The PMU.</param>
        /// <returns></returns>
        public bool DuplicatePMUServer(int pdc, int pmu)
        {
            int i = -1;
            int j = -1;
            bool rc = false;
            for (int k = 0; k <= NoPDCServers; k++)
            {
                if (PDCServers[k].internalPDCServerID == pdc)
                {
                    i = k;
                    j = pmu;
                    if (i >= 0 && j >= 0)
                    {
                        rc = true;
                        break;
                    }
                }
            }
            if (!rc)
            {
                return false;
            }

            // (NoPMUServers + 1) >= cMaxPMUs is the same bound as NoPMUServers >= 99 in
            // NewPMUServer.
            if ((PDCServers[i].NoPMUServers + 1) >= cMaxPMUs)
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have more than " + cMaxPMUDevs.ToString() + " PMUServers. ", "ConfigData.DuplicatePMUServer");
                return false;
            }

            PDCServers[i].NoPMUServers++;
            // The appended copy keeps the source's stationName and PMUServerID.
            // PMUStationNameIsDuplicate and PMUServerIDIsDuplicate report both entries until one
            // of them is changed.
            PDCServers[i].PMUServers[PDCServers[i].NoPMUServers] = HCloner.DeepCopy(PDCServers[i].PMUServers[j]);
            return true;
        }

        /// <summary>Deletes the specified PSR.</summary>
        /// <param name="psr">The PSR.</param>
        /// <returns></returns>
        public bool DeletePSR(int psr)
        {
            // Matches on PsrID and removes the entry with the same shift-and-decrement as the
            // other deletes. References to the PSR held elsewhere, such as application results,
            // are left as they are.
            int j = -1;
            for (int i = 0; i <= NoPSRs; i++)
            {
                if (PSRs[i].PsrID == psr)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            for (int i = j; i < NoPSRs; i++)
            {
                PSRs[i] = HCloner.DeepCopy(PSRs[i + 1]);
            }
            NoPSRs--;
            rc = true;
            return rc;
        }

        /// <summary>
        /// Deletes the SITE from the Config data.
        /// </summary>
        /// <param name="isd_id">The isd_id.</param>
        /// <param name="site_id">The site_id.</param>
        /// <returns></returns>
        public bool DeleteSite(string isd_id, string site_id)
        {
            // Both IDs arrive as strings, and a null or empty value returns false before any
            // parsing. After that, site_id must parse as a 16-bit integer, or Convert.ToInt16
            // throws.
            if (isd_id == null)
            {
                return false;
            }
            if (site_id == null)
            {
                return false;
            }
            if (isd_id == "")
            {
                return false;
            }
            if (site_id == "")
            {
                return false;
            }

            var i = 0;

            // The parsed number is compared with SiteID. The ISD match below instead compares
            // isd_id with the string form of each ISD's ID, so "01" would not match ID 1.
            var id_4_site = Convert.ToInt16(site_id);

            // foreach walks the whole fixed array, so i counts positions, and the method returns
            // false once i passes NoISDs without a match. i also indexes ISDs for the job updates,
            // where ISDs[i] is the same object as isd.
            foreach (ISD isd in ISDs)
            {
                if (NoISDs < i)
                {
                    return false;
                }

                if (isd.ID.ToString() == isd_id)
                {
                    int j = -1;

                    // find index to site
                    for (int k = 0; k <= isd.NoSites; k++)
                    {
                        // The matching slot is zeroed and deactivated before the shift. If it is
                        // the last live site, nothing overwrites it, so the slot left beyond the
                        // counter holds SiteID 0 rather than the old ID.
                        if (isd.Site[k].SiteID == id_4_site)
                        {
                            j = k;
                            // delete references
                            isd.Site[k].SiteID = 0;
                            isd.Site[k].IsActive = false;
                            break;
                        }
                    }
                    var rc = false;
                    if (0 > j)
                    {
                        return rc;
                    }

                    // Later sites move down one slot through HCloner.DeepCopy, and NoSites drops
                    // by one.
                    for (int k = j; k < (isd.NoSites); k++)
                    {
                        isd.Site[k] = HCloner.DeepCopy(isd.Site[k + 1]);
                    }
                    isd.NoSites--;

                    // update all jobs
                    for (int ic_jobNr = 0; ic_jobNr < 2; ic_jobNr++)
                    {
                        // In both jobs of the ISD (slots 0 and 1), every input that refers to the
                        // deleted site is removed. The input is cleared, later inputs shift down,
                        // the counter falls, and inr-- makes the loop test the same slot again,
                        // which now holds the next input. Example: inputs for sites 3, 5, 5, 7
                        // with site 5 deleted leave 3, 7 and NoInputs 1.
                        for (int inr = 0; inr <= ISDs[i].Job[ic_jobNr].NoInputs; inr++)
                        {
                            if (ISDs[i].Job[ic_jobNr].Input[inr].RefSiteID == id_4_site)
                            {
                                j = inr;
                                // delete references
                                ISDs[i].Job[ic_jobNr].Input[inr].RefSiteID = 0;
                                ISDs[i].Job[ic_jobNr].Input[inr].RefID = 0;
                                for (int k = j; k < (ISDs[i].Job[ic_jobNr].NoInputs); k++)
                                {
                                    ISDs[i].Job[ic_jobNr].Input[k] = HCloner.DeepCopy(ISDs[i].Job[ic_jobNr].Input[k + 1]);
                                }
                                ISDs[i].Job[ic_jobNr].NoInputs--;
                                inr--;
                            }
                        }
                    }

                    // Only the first ISD with the given ID is processed; the method then returns
                    // true.
                    break;
                }

                // pointer to the next ISD
                ++i;
            }

            return true;
        }

        /// <summary>
        /// Deletes the ISD with the id from the Config data database
        /// </summary>
        /// <param name="isd">The id of the ISD to delete.</param>
        /// <returns></returns>
        public bool DeleteISD(int isd)
        {
            // Removes by ISD ID with the usual shift. The sites and jobs inside the removed ISD go
            // with it, and nothing outside the ISD array is adjusted.
            int j = -1;
            for (int i = 0; i <= NoISDs; i++)
            {
                if (ISDs[i].ID == isd)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            for (int i = j; i < (NoISDs); i++)
            {
                ISDs[i] = HCloner.DeepCopy(ISDs[i + 1]);
            }
            NoISDs--;
            rc = true;
            return rc;
        }

        /// <summary>
        /// Deletes the Nose Curve with the nc from the Config data database
        /// </summary>
        /// <param name="nc">The id of the Nose Curve to delete.</param>
        /// <returns></returns>
        public bool DeleteNoseCurve(int nc)
        {
            // Same search, shift and decrement as DeleteISD, keyed on the nose curve ID.
            int j = -1;
            for (int i = 0; i <= NoNoseCurves; i++)
            {
                if (NCs[i].ID == nc)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            for (int i = j; i < (NoNoseCurves); i++)
            {
                NCs[i] = HCloner.DeepCopy(NCs[i + 1]);
            }
            NoNoseCurves--;
            rc = true;
            return rc;
        }

        /// <summary>
        /// Creates a new Nose Curve inside the Config data structure.
        /// </summary>
        /// <returns></returns>
        public bool NewNoseCurve()
        {
            // The ID is generated before the capacity check. That check refuses the add once
            // NoNoseCurves reaches 999, meaning 1000 live curves.
            var temp = new NoseCurve();
            temp.ID = GenerateID4NoseCurve();
            temp.Name = string.Empty;
            if (NoNoseCurves >= (cMaxNoseCurves - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have another NoseCurve ", "NewNoseCurve");
                return false;
            }

            NoNoseCurves++;
            NCs[NoNoseCurves] = HCloner.DeepCopy(temp);

            return true;
        }

        /// <summary>
        /// Duplicates the Nose Curve with the nc from the Config data database
        /// </summary>
        /// <param name="nc">The id of the Nose Curve to duplicate.</param>
        /// <returns></returns>
        public bool DuplicateNoseCurve(int nc)
        {
            int j = -1;
            for (int i = 0; i <= NoNoseCurves; i++)
            {
                if (NCs[i].ID == nc)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            // The copy gets a fresh ID but keeps the source's Name, so NCNameIsDuplicate flags the
            // pair until one of them is renamed. It is written to the slot after the last live one
            // before the counter rises, the reverse of NewNoseCurve's order, with the same result.
            var temp = HCloner.DeepCopy(NCs[j]);
            temp.ID = GenerateID4NoseCurve();
            if (NoNoseCurves >= (cMaxNoseCurves - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have another NoseCurve ", "NewNoseCurve");
                return false;
            }

            NCs[NoNoseCurves + 1] = HCloner.DeepCopy(temp);
            NoNoseCurves++;
            rc = true;
            return rc;
        }

        /// <summary>Creates a new ISD inside the Config data structure.</summary>
        /// <returns></returns>
        public bool NewISD()
        {
            // The new ISD gets a generated ID and an empty name. The stored entry then gets NoJobs
            // 1 and Timeout 2000, the same values ConfigTestGenerator gives its sample ISD.
            var temp = new ISD();
            temp.ID = GenerateID4ISD();
            temp.Name = string.Empty;
            if (NoISDs >= (cMaxISD - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have another ISD ", "NewISD");
                return false;
            }

            NoISDs++;
            ISDs[NoISDs] = HCloner.DeepCopy(temp);
            ISDs[NoISDs].NoJobs = 1;
            ISDs[NoISDs].Timeout = 2000;

            return true;
        }

        /// <summary>Deep copy test.</summary>
        /// <returns></returns>
        public bool DeepCopyTest()
        {
            // Makes a copy through HCloner.TurboCopy, changes fields on the copy, and shows a
            // message for each field that still equals the original, which means both share that
            // nested object. The method always returns true; the messages are its only result.
            IConfigData test_ic = HCloner.TurboCopy(this);

            // Slot 0 of each array is read without checking the counters, which relies on every
            // slot having been filled by the parameterless constructor.
            test_ic.ISDs[0].Job[0].IsActive = !ISDs[0].Job[0].IsActive;
            test_ic.ISDs[0].Job[0].Type = (ISDs[0].Job[0].Type == ISD.EType.Dynamic) ? ISD.EType.Static : ISD.EType.Dynamic;
            if (test_ic.ISDs[0].Job[0].IsActive == ISDs[0].Job[0].IsActive)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Job[0].IsActive", " Your Deepcopy does not handle references the way it should.");
            }
            if (test_ic.ISDs[0].Job[0].Type == ISDs[0].Job[0].Type)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Job[0].Type ", " Your Deepcopy does not handle references the way it should.");
            }

            test_ic.ISDs[0].Job[0].Limits[0].IsActive = !ISDs[0].Job[0].Limits[0].IsActive;
            if (test_ic.ISDs[0].Job[0].Limits[0].IsActive == ISDs[0].Job[0].Limits[0].IsActive)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Job[0].Limits[0].IsActive ", " Your Deepcopy does not handle references the way it should.");
            }

            test_ic.ISDs[0].Job[0].Limits[0].Used = !ISDs[0].Job[0].Limits[0].Used;
            if (test_ic.ISDs[0].Job[0].Limits[0].Used == ISDs[0].Job[0].Limits[0].Used)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Job[0].Limits[0].Used ", " Your Deepcopy does not handle references the way it should.");
            }

            test_ic.ISDs[0].Job[0].Limits[0].Value = ISDs[0].Job[0].Limits[0].Value * 2;
            if (test_ic.ISDs[0].Job[0].Limits[0].Value == ISDs[0].Job[0].Limits[0].Value)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Job[0].Limits[0].Value ", " Your Deepcopy does not handle references the way it should.");
            }

            test_ic.ISDs[0].Site[0].IsActive = !ISDs[0].Site[0].IsActive;
            if (test_ic.ISDs[0].Site[0].IsActive == ISDs[0].Site[0].IsActive)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Site[0].IsActive ", " Your Deepcopy does not handle references the way it should.");
            }

            test_ic.ISDs[0].Site[0].SiteID = ISDs[0].Site[0].SiteID + 1;
            if (test_ic.ISDs[0].Site[0].SiteID == ISDs[0].Site[0].SiteID)
            {
                Library.ErrorInfoHandler.Show("test_ic.ISDs[0].Site[0].SiteID  ", " Your Deepcopy does not handle references the way it should.");
            }

            // From here on both objects are written. The original's first nose curve gets its Type
            // reset to the default and Line values 5 to 8, so calling this method changes the live
            // configuration. The copy gets 1 to 4, and any equal pair shows a shared Line object.
            test_ic.NCs[0].Type = default(NoseCurve.NCType);
            NCs[0].Type = default(NoseCurve.NCType);
            test_ic.NCs[0].Line.BMicroSiemens = 1;
            test_ic.NCs[0].Line.GMicroSiemens = 2;
            test_ic.NCs[0].Line.ROhm = 3;
            test_ic.NCs[0].Line.XOhm = 4;
            NCs[0].Line.BMicroSiemens = 5;
            NCs[0].Line.GMicroSiemens = 6;
            NCs[0].Line.ROhm = 7;
            NCs[0].Line.XOhm = 8;

            if (test_ic.NCs[0].Line.BMicroSiemens == NCs[0].Line.BMicroSiemens)
            {
                Library.ErrorInfoHandler.Show("test_ic.NCs[0].Line  ", " Your Deepcopy does not handle references the way it should.");
            }
            if (test_ic.NCs[0].Line.GMicroSiemens == NCs[0].Line.GMicroSiemens)
            {
                Library.ErrorInfoHandler.Show("test_ic.NCs[0].Line  ", " Your Deepcopy does not handle references the way it should.");
            }
            if (test_ic.NCs[0].Line.ROhm == NCs[0].Line.ROhm)
            {
                Library.ErrorInfoHandler.Show("test_ic.NCs[0].Line  ", " Your Deepcopy does not handle references the way it should.");
            }
            if (test_ic.NCs[0].Line.XOhm == NCs[0].Line.XOhm)
            {
                Library.ErrorInfoHandler.Show("test_ic.NCs[0].Line  ", " Your Deepcopy does not handle references the way it should.");
            }

            return true;
        }

        /// <summary>
        /// Duplicates the ISD with the id from the Config data database
        /// </summary>
        /// <param name="isd">The id of the ISD to duplicate.</param>
        /// <returns></returns>
        public bool DuplicateISD(int isd)
        {
            int j = -1;
            for (int i = 0; i <= NoISDs; i++)
            {
                if (ISDs[i].ID == isd)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            // The copy includes the ISD's sites and jobs and keeps its name, so ISDNameIsDuplicate
            // reports the pair; only the ID is new.
            var temp = HCloner.DeepCopy(ISDs[j]);
            temp.ID = GenerateID4ISD();
            // The ID has already been generated at this point, and the duplicate is refused once
            // NoISDs is 99.
            if (NoISDs >= (cMaxISD - 1))
            {
                Library.ErrorInfoHandler.Show(" You are not allowed to have another ISD ", "NewISD");
                return false;
            }

            ISDs[NoISDs + 1] = HCloner.DeepCopy(temp);
            NoISDs++;
            rc = true;
            return rc;
        }

        /// <summary>Duplicates the specified PSR.</summary>
        /// <param name="psr">The PSR.</param>
        /// <returns></returns>
        public bool DuplicatePSR(int psr)
        {
            int j = -1;
            for (int i = 0; i <= NoPSRs; i++)
            {
                if (PSRs[i].PsrID == psr)
                {
                    j = i;
                    break;
                }
            }

            var rc = false;
            if (0 > j)
            {
                return rc;
            }
            // Capacity comes from the array length through LINQ Count() rather than from cMaxPSR.
            // With 100 slots the duplicate is refused once NoPSRs is 99, and no message is shown.
            if (PSRs.Count() <= (NoPSRs + 1))
            {
                return rc;
            }
            PSRs[NoPSRs + 1] = HCloner.DeepCopy(PSRs[j]);
            // The ID is generated after the copy is written but before the counter rises. The new
            // slot is therefore not scanned, but the source's slot is, so the source's PsrID
            // cannot be handed out again.
            PSRs[NoPSRs + 1].PsrID = GenerateID4PSR();
            NoPSRs++;
            rc = true;
            return rc;
        }

        /// <summary>
        /// Checks if the supplied Names is already used in NoseCurves[].Name
        /// </summary>
        /// <param name="name">The value to be checked against the collection.</param>
        /// <returns></returns>
        public bool NCNameIsDuplicate(string name, string id)
        {
            // Returns true when another nose curve already uses the name. The entry whose ID
            // string equals id is skipped, so an entry keeping its own name is not flagged. i
            // counts the examined slots and ends the walk after slot NoNoseCurves.
            var i = 0;
            foreach (NoseCurve nc in NCs)
            {
                if (nc.Name == name && nc.ID.ToString() != id)
                {
                    return true;
                }
                ++i;
                if (i > NoNoseCurves)
                {
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if the supplied Names is already used in ISDs[].Name
        /// </summary>
        /// <param name="name">The value to be checked against the collection.</param>
        /// <returns></returns>
        public bool ISDNameIsDuplicate(string name, string id)
        {
            // Same name check as NCNameIsDuplicate, over the ISD array with NoISDs as the bound.
            var i = 0;
            foreach (ISD isd in ISDs)
            {
                if (isd.Name == name && isd.ID.ToString() != id)
                {
                    return true;
                }
                ++i;
                if (i > NoISDs)
                {
                    break;
                }
            }
            return false;
        }

        /// <summary>tells the user if the server name has been already used</summary>
        /// <param name="name">The name.</param>
        /// <param name="internalpdcServerId">The internalpdc server identifier.</param>
        /// <returns></returns>
        public bool PDCServerNameIsDuplicate(string name, string internalpdcServerId)
        {
            // Compares PDCServerName with exact, case-sensitive string equality and skips the
            // server whose internal ID string matches internalpdcServerId.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if ((PDCServers[i].PDCServerName == name) && (internalpdcServerId != PDCServers[i].internalPDCServerID.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// tells the user if the internal identifier for a server name has been allready used
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="internalpdcServerId">The internalpdc server identifier.</param>
        /// <returns></returns>
        public bool PDCInternalNameIsDuplicate(string name, string internalpdcServerId)
        {
            // Same pattern on the internal name field, which NewPDCServer and DuplicatePDCServer
            // set to empty. Two servers that both still have an empty name count as duplicates
            // when "" is checked.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if ((PDCServers[i].name == name) && (internalpdcServerId != PDCServers[i].internalPDCServerID.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>tells the user if the PDC server id has been already used. </summary>
        /// <param name="id">The id.</param>
        /// <param name="internalpdcServerId">The internalpdc server identifier.</param>
        /// <returns></returns>
        public bool PDCServerIDIsDuplicate(string id, string internalpdcServerId)
        {
            // PDCServerID is compared by its string form with the id text, so formatting
            // differences such as leading zeros make otherwise equal values differ.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if ((PDCServers[i].PDCServerID.ToString() == id) && (internalpdcServerId != PDCServers[i].internalPDCServerID.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>tells the user if the remote port and remote address are identical with the local port and local address. </summary>
        /// <param name="internalid">The internalid.</param>
        /// <returns></returns>
        public bool Remote_identical_2_LocalAddress(string internalid)
        {
            // Only the server with the given internal ID is examined. If its local and remote
            // address strings are equal, a UDP server returns true without comparing ports, and
            // any other CommType returns true only when local and remote ports are also equal. An
            // unknown ID returns false.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID.ToString() == internalid)
                {
                    if (PDCServers[i].localAddr.ToString() == PDCServers[i].remoteAddr.ToString())
                    {
                        // CommType is stored as text, so it is matched against the name of the udp
                        // enum member.
                        if (PDCServers[i].CommType == PMUDev.eCommTypes.udp.ToString())
                        {
                            return true;
                        }
                        else if (PDCServers[i].localPort == PDCServers[i].remotePort)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>tells the user, if the PMU station name has been already used. </summary>
        /// <param name="stationname">The stationname.</param>
        /// <param name="internalpdcServerId">The internalpdc server identifier.</param>
        /// <param name="pmuinarray">The pmuinarray.</param>
        /// <returns></returns>
        public bool PMUStationNameIsDuplicate(string stationname, string internalpdcServerId, string pmuinarray)
        {
            // Inside the one PDC server with the given internal ID, reports whether another PMU
            // server slot already has this station name. pmuinarray is the edited slot's index as
            // text, and that slot is skipped. Names are compared only within one PDC server, so
            // the same name under two servers passes.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID.ToString() == internalpdcServerId)
                {
                    for (int k = 0; k <= (PDCServers[i].NoPMUServers); k++)
                    {
                        if ((string)PDCServers[i].PMUServers[k].stationName == stationname && k.ToString() != pmuinarray)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        ///<summary>tells the user, if the PMU server id has been already used. </summary>
        /// <param name="internalpdcServerId">The internalpdc server identifier.</param>
        /// <param name="pmuServerId">The PMU server identifier.</param>
        /// <param name="pmuinarray">The pmuinarray.</param>
        /// <returns></returns>
        public bool PMUServerIDIsDuplicate(string internalpdcServerId, string pmuServerId, string pmuinarray)
        {
            // Same scope and skipped slot as PMUStationNameIsDuplicate, comparing the string form
            // of PMUServerID.
            for (int i = 0; i <= NoPDCServers; i++)
            {
                if (PDCServers[i].internalPDCServerID.ToString() == internalpdcServerId)
                {
                    for (int j = 0; j <= PDCServers[i].NoPMUServers; j++)
                    {
                        if (PDCServers[i].PMUServers[j].PMUServerID.ToString() == pmuServerId && j.ToString() != pmuinarray)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        #endregion datastructure

        #region internals

        /// <summary>
        /// For every reference of every PMU, each live measurement whose ID equals the RefID gets
        /// the device index, the PMU index and the reference's Index. Loop cost is devices × PMUs ×
        /// references × measurements. A measurement referenced twice keeps the position visited
        /// last, and one referenced nowhere keeps its old values.
        /// </summary>
        public void UpdateMeasurementCrossReferences()
        {
            for (short i = 0; i <= _NoPMUDevs; i++)
            {
                for (short j = 0; j <= _PMUDevs[i].NoPMUs; j++)
                {
                    for (short k = 0; k <= _PMUDevs[i].PMUs[j].NoRef; k++)
                    {
                        for (short m = 0; m <= _NoMeasurements; m++)
                        {
                            if (_Measurements[m].ID == _PMUDevs[i].PMUs[j].Ref[k].RefID)
                            {
                                _Measurements[m].RefPMUDev = i;
                                _Measurements[m].RefPMU = j;
                                _Measurements[m].RefIndex = _PMUDevs[i].PMUs[j].Ref[k].Index;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>checks if ID is already in use</summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public bool IsIdUsed(uint id)
        {
            // Checks only the power system state ID, live measurements, live calculations and live
            // nose curves, returning true at the first match. IDs used by application results, PDC
            // servers, ISDs or PSRs are not examined.
            var rc = true;
            if (id == PSS.ID)
            {
                return rc;
            }
            for (int i = 0; i <= NoMeasurements; i++)
            {
                if (id == Measurements[i].ID)
                {
                    return rc;
                }
            }
            for (int i = 0; i <= NoCalculations; i++)
            {
                if (id == Calculations[i].ID)
                {
                    return rc;
                }
            }
            for (int i = 0; i <= NoNoseCurves; i++)
            {
                if (id == NCs[i].ID)
                {
                    return rc;
                }
            }
            rc = false;

            return rc;
        }

        /// <summary>Generates the sample configuration.</summary>
        /// <param name="NoNewID">Generates this many PMUDevs and all depending objects.</param>
        public void ConfigTestGenerator(uint NoNewID)
        {
            // Builds a sample configuration for NoNewID PMU devices. Any exception is caught at
            // the end and shown with its stack trace, and whatever was written up to that point
            // stays in place.
            try
            {
                #region variable and settings for the whole generation

                uint NoCalcsPerPmu = 10;
                uint i = 0;
                uint j = 0;
                // Calculation IDs start above NoNewID × 1000; for example, NoNewID 2 gives IDs
                // 2001 to 2020 for the 20 calculations of the two devices.
                uint MaxIDSoFar4Calcs = NoNewID * cMaxCalculations;
                uint UposID = 0;
                uint UnegID = 0;
                uint UzeroID = 0;
                ushort IPPort = 0;

                int kCalc = -1; // next new index to be used for the next new calculation
                string IPAddress = "";

                // reset all counters and start from new on every time for new data set
                NoCalculations = -1;
                // The calculation, ISD, measurement, nose curve and device counters start over.
                // PDC servers and functions are left as they were, and the PSR and application
                // result counters are reset further down.
                NoISDs = -1;
                NoMeasurements = -1;
                NoNoseCurves = -1;
                NoPMUDevs = -1;

                #endregion variable and settings for the whole generation

                #region  PMU Server and PMU and Measurements and Calculations

                // create NoNewID PMU devices, each with one PMU, its measurements and calculations
                for (j = 1; j <= NoNewID; j++)
                {
                    // Device j gets IPPort 4700 + j, so device 1 uses 4701.
                    IPAddress = "127.0.0.1";
                    IPPort = (ushort)(4700 + j);

                    NoPMUDevs++;
                    // The device ID is j × cMaxPDCServers (10, 20, ...), and its name has three
                    // digits, as in Perf001. The same multiplier is used again below when
                    // calculation references and measurement IDs are built, which keeps them
                    // consistent.
                    PMUDevs[NoPMUDevs] = new PMUDev(j * cMaxPDCServers);
                    PMUDevs[NoPMUDevs].IPAddr = System.Net.IPAddress.Parse(IPAddress);
                    PMUDevs[NoPMUDevs].IPPort = IPPort;
                    PMUDevs[NoPMUDevs].PMUDevID = (short)((j * cMaxPDCServers));
                    PMUDevs[NoPMUDevs].name = "Perf" + j.ToString("00#");

                    // Adds one PMU with 40 measurements to this device. It passes NoPMUs as it
                    // stands before the helper sets it to 0, and j × 10 + 1 as the PMU's ID, which
                    // is 11 for device 1.
                    ConfigTestGenerator_NewPMU(PMUDevs[NoPMUDevs].NoPMUs, (j * cMaxPDCServers + 1), (uint)PMUDevs[NoPMUDevs].PMUDevID, PMUDevs[NoPMUDevs].name);

                    #region calculations per PMU device

                    // NoCalculations is reset for each device, but kCalc keeps rising. The
                    // calculations of all devices therefore end up consecutive, and NoCalculations
                    // is set back to kCalc after each device.
                    NoCalculations = -1;

                    // Ten calculations per device, one for each case below. Cases 0 to 2 and 6 to
                    // 9 keep the CalculatedPhasor type set here; cases 3 to 5 switch to
                    // CalculatedAnalog.
                    for (i = 0; i < NoCalcsPerPmu; i++)
                    {
                        kCalc++; // NoCalculations
                        // Because kCalc counts across devices, with NoNewID 2 the first
                        // calculation of device 2 gets 2000 + 10 + 1 = 2011.
                        uint newID = (uint)(MaxIDSoFar4Calcs + kCalc + 1);
                        Calculations[kCalc] = new Calculation();
                        Calculations[kCalc].Type = Calculation.CTypes.CalculatedPhasor;
                        Calculations[kCalc].Archive = false;
                        Calculations[kCalc].ID = newID;
                        Calculations[kCalc].Factor = 1.0d;
                        // Each name starts with the device name and a slash, as in Perf001/, and
                        // each case appends its own suffix.
                        Calculations[kCalc].Name = "Perf" + j.ToString("00#") + "/";
                        Calculations[kCalc].UnitMultiplier = 0;

                        switch (i)
                        {
                            case 0:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "Upos";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 15;

                                    // NoRefIDs holds the last used RefID index, so 2 stands for
                                    // the three references written below. For device ID 10 these
                                    // are 101, 102 and 103, the IDs of the first three voltage
                                    // measurements that ConfigTestGenerator_NewPMU creates.
                                    Calculations[kCalc].NoRefIDs = 2;
                                    for (short k = 0; k < 3; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + k + 1); // U1 -U3
                                    }

                                    break;
                                }
                            case 1:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "Uneg";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 16;

                                    Calculations[kCalc].NoRefIDs = 2;
                                    for (short k = 0; k < 3; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + k + 1); // U1 -U3
                                    }

                                    break;
                                }
                            case 2:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "Uzero";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 17;
                                    Calculations[kCalc].NoRefIDs = 2;
                                    for (short k = 0; k < 3; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + k + 1); // U1 -U3
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    Calculations[kCalc].Type = Calculation.CTypes.CalculatedAnalog;
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "P";
                                    Calculations[kCalc].Factor = 0.57735;
                                    Calculations[kCalc].RefUnitTypeId = 3;
                                    Calculations[kCalc].RefFunctionID = 12;

                                    // Six references alternate voltage and current IDs through
                                    // GetRefIDfromCalc, giving 101, 121, 102, 122, 103, 123 for
                                    // device ID 10.
                                    Calculations[kCalc].NoRefIDs = 5;
                                    for (short k = 0; k < 6; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + GetRefIDfromCalc(k));
                                    }

                                    break;
                                }
                            case 4:
                                {
                                    Calculations[kCalc].Type = Calculation.CTypes.CalculatedAnalog;
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "Q";
                                    Calculations[kCalc].Factor = 0.57735;
                                    Calculations[kCalc].RefUnitTypeId = 4;
                                    Calculations[kCalc].RefFunctionID = 13;

                                    Calculations[kCalc].NoRefIDs = 5;
                                    for (short k = 0; k < 6; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + GetRefIDfromCalc(k));
                                    }
                                    break;
                                }
                            case 5:
                                {
                                    Calculations[kCalc].Type = Calculation.CTypes.CalculatedAnalog;
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "S";
                                    Calculations[kCalc].Factor = 0.57735;
                                    Calculations[kCalc].RefUnitTypeId = 5;
                                    Calculations[kCalc].RefFunctionID = 14;
                                    Calculations[kCalc].NoRefIDs = 5;
                                    for (short k = 0; k < 6; k++)
                                    {
                                        Calculations[kCalc].RefID[k] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + GetRefIDfromCalc(k));
                                    }
                                    break;
                                }
                            case 6:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "U12";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 1;
                                    // U12, U23 and U31 each reference two voltage measurements in
                                    // a cycle: 101-102, 102-103 and 103-101 for device ID 10.
                                    // Their calculation IDs are kept in UposID, UnegID and UzeroID
                                    // for case 9.
                                    Calculations[kCalc].NoRefIDs = 1;
                                    Calculations[kCalc].RefID[0] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 1);
                                    Calculations[kCalc].RefID[1] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 2);
                                    UposID = newID;
                                    break;
                                }
                            case 7:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "U23";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 1;
                                    Calculations[kCalc].NoRefIDs = 1;
                                    Calculations[kCalc].RefID[0] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 2);
                                    Calculations[kCalc].RefID[1] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 3);

                                    UnegID = newID;
                                    break;
                                }
                            case 8:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "U31";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 1;
                                    Calculations[kCalc].NoRefIDs = 1;
                                    Calculations[kCalc].RefID[0] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 3);
                                    Calculations[kCalc].RefID[1] = (uint)(PMUDevs[NoPMUDevs].PMUDevID * cMaxPDCServers + 1);
                                    UzeroID = newID;
                                    break;
                                }
                            case 9:
                                {
                                    Calculations[kCalc].Name = Calculations[kCalc].Name + "UposLL";
                                    Calculations[kCalc].RefUnitTypeId = 2;
                                    Calculations[kCalc].RefFunctionID = 15;
                                    Calculations[kCalc].NoRefIDs = 2;
                                    // This case reads the three IDs stored by cases 6 to 8 in the
                                    // same pass, so it must stay after them in the loop order.
                                    Calculations[kCalc].RefID[0] = UposID;
                                    Calculations[kCalc].RefID[1] = UnegID;
                                    Calculations[kCalc].RefID[2] = UzeroID;
                                    break;
                                }
                        }
                    }

                    NoCalculations = kCalc;

                    #endregion calculations per PMU device
                }
                #endregion PMU Server and PMU and Measurements and Calculations

                #region Power System Status ID=0

                // The power system state uses ID 0 and gets one operand with factor 1 for every
                // measurement that has both a limit and a nominal value. In generated data these
                // are the first voltage, the first current and the four frequency measurements of
                // each device, so a single device gives NoOperands 5.
                PSS.ID = 0;
                PSS.Limit = 1d;
                PSS.Name = "PSS";
                PSS.RefUnitTypeID = 9;
                PSS.Factor1 = 1.0d;
                PSS.Factor2 = 1.0d;
                PSS.Factor3 = 1.0d;
                PSS.NoOperands = -1;
                for (i = 0; i <= NoMeasurements; i++)
                {
                    if (Measurements[i].hasLimit && Measurements[i].hasNominal)
                    {
                        PSS.NoOperands++;

                        PSS.Factor[PSS.NoOperands] = 1.0d;
                        PSS.RefID[PSS.NoOperands] = Measurements[i].ID;
                    }
                }

                #endregion Power System Status ID=0

                #region NoseCurves

                // One nose curve in slot 0. Its reference IDs 101, 201, 121 and 221 are the first
                // voltage and first current measurement IDs of generated devices 1 and 2, so they
                // match existing measurements only when NoNewID is at least 2.
                NoNoseCurves = 0;
                NCs[0] = new NoseCurve();
                NCs[0].ID = 11111111;
                NCs[0].Name = "huebsches Naeschen";
                NCs[0].Pmax = 1000000000.0d;
                NCs[0].Umax = 500000d;
                NCs[0].VIRefID = 101;
                NCs[0].VORefID = 201;
                NCs[0].CIRefID = 121;
                NCs[0].CORefID = 221;

                #endregion NoseCurves

                #region ISD

                // One ISD in slot 0 with ID 1 and timeout 2000. ISDsID and ISDsName are the
                // group-level header values.
                ISDsID = 0;
                ISDsName = "ISDMain";
                NoISDs = 0;

                ISDs[NoISDs] = new ISD();
                ISDs[NoISDs].IsActive = true;
                ISDs[NoISDs].Name = "ISD";
                ISDs[NoISDs].ID = (short)(NoISDs + 1);
                ISDs[NoISDs].Timeout = 2000d;

                // generate 100 sites
                ISDs[NoISDs].NoSites = 100 - 1;
                // Sites 0 to 99 become active with SiteIDs 1 to 100.
                for (ushort k = 0; k <= (ISDs[NoISDs].NoSites); k++)
                {
                    ISDs[NoISDs].Site[k].IsActive = true;
                    ISDs[NoISDs].Site[k].SiteID = (uint)(k + 1);
                }

                // generate the ISD jobs
                for (short lISDJob = 0; lISDJob <= 1; lISDJob++)
                {
                    // Job 0 is static with two active limits, 0.05 and 0.5; job 1 is dynamic with
                    // one limit, 0.001. Offset selects which measurement of each device the job
                    // reads.
                    short Offset = 0;
                    switch (lISDJob)
                    {
                        case 0:
                            {
                                ISDs[NoISDs].Job[lISDJob].Type = ISD.EType.Static;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].Used = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].IsActive = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].Value = 5 * 0.01d;
                                ISDs[NoISDs].Job[lISDJob].Limits[1].Used = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[1].IsActive = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[1].Value = 5 * 0.1d;
                                Offset = 51;
                                break;
                            }
                        case 1:
                            {
                                ISDs[NoISDs].Job[lISDJob].Type = ISD.EType.Dynamic;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].Used = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].IsActive = true;
                                ISDs[NoISDs].Job[lISDJob].Limits[0].Value = 0.001d;
                                Offset = 52;
                                break;
                            }
                    }
                    ISDs[NoISDs].Job[lISDJob].IsActive = true;

                    // Each job gets 100 inputs, where input k - 1 refers to site k and to
                    // measurement k × 100 + Offset. For site 3 that is 351 in job 0 and 352 in job
                    // 1: the first frequency and first df/dt measurements of generated device 3
                    // (device ID 30).
                    ISDs[NoISDs].Job[lISDJob].NoInputs = 99;
                    for (ushort k = 1; k <= (ISDs[NoISDs].Job[lISDJob].NoInputs + 1); k++)
                    {
                        ISDs[NoISDs].Job[lISDJob].Input[k - 1].RefSiteID = k;
                        ISDs[NoISDs].Job[lISDJob].Input[k - 1].RefID = (uint)(k * 100 + Offset);
                    }

                    /* 2 sampling windows */
                    ISDs[NoISDs].Job[lISDJob].FilterTimeConstant = 2;
                }
                // NoJobs 1 follows the last-index convention for the two jobs built above.
                ISDs[NoISDs].NoJobs = 1;

                #endregion ISD

                #region PSR

                // Each job below sets these two values, and they become the magnitude limits of
                // that job's application results.
                var Cur_max = 0.0d;
                var Cur_min = 0.0d;

                //  reset index to ApplicationResults
                NoApplicationResults = -1;

                PSRsName = "PSR Main";
                PSRsID = 0;
                PSRsMinTime = 0;
                PSRsMaxTime = 10;

                // One PSR in slot 0 with PsrID 1 and ten jobs (NoJob 9). Job k gets PsrID 1000 +
                // k.
                NoPSRs = 0;
                PSRs[NoPSRs] = new PSR();
                PSRs[NoPSRs].Name = "PSR 1";
                PSRs[NoPSRs].PsrID = (uint)(NoPSRs + 1);
                PSRs[NoPSRs].IsEnabledISD = true;
                PSRs[NoPSRs].IsActive = true;
                PSRs[NoPSRs].Timeout = 2000;   // in ms
                PSRs[NoPSRs].NoJob = 9; // 10 sub jobs per PSR
                for (var kPSRJob = 0; kPSRJob <= (PSRs[NoPSRs].NoJob); kPSRJob++)
                {
                    PSRs[NoPSRs].Job[kPSRJob].Name = "PSR 1 Job " + kPSRJob.ToString();
                    PSRs[NoPSRs].Job[kPSRJob].PsrID = (uint)(1000 + kPSRJob);
                    PSRs[NoPSRs].Job[kPSRJob].IsUsingISD = true;
                    PSRs[NoPSRs].Job[kPSRJob].IsActive = true;
                    PSRs[NoPSRs].Job[kPSRJob].BufferSamples = 128; // 2 cycles each with 64 samples
                    PSRs[NoPSRs].Job[kPSRJob].RepRate = 1;     // every cycle
                    PSRs[NoPSRs].Job[kPSRJob].NoModes = 2;
                    // NoModes, NoInput and NoInp are last indexes: three modes, two input groups,
                    // and three phases per group.
                    PSRs[NoPSRs].Job[kPSRJob].NoInput = 1;

                    // Even jobs read three voltages and three currents of device k + 1; for
                    // example, job 2 reads 301-303 and 321-323. Odd jobs read two voltage groups
                    // at (k + 51) × 100 and (k + 71) × 100; for example, job 1 reads 5201-5203 and
                    // 7201-7203.
                    if ((kPSRJob % 2) == 0)
                    {
                        PSRs[NoPSRs].Job[kPSRJob].JobMode = PSR.EJobMode.ActivePower;

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].SignalType = PSR.ESignalType.Voltage;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].NoInp = 2;

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[0].Phase = PSR.EPhase.L1;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[0].RefID = (uint)((kPSRJob + 1) * 100 + 1);

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[1].Phase = PSR.EPhase.L2;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[1].RefID = (uint)((kPSRJob + 1) * 100 + 2);

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[2].Phase = PSR.EPhase.L3;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[2].RefID = (uint)((kPSRJob + 1) * 100 + 3);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].SignalType = PSR.ESignalType.Current;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].NoInp = 2;

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[0].Phase = PSR.EPhase.L1;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[0].RefID = (uint)((kPSRJob + 1) * 100 + 21);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[1].Phase = PSR.EPhase.L2;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[1].RefID = (uint)((kPSRJob + 1) * 100 + 22);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[2].Phase = PSR.EPhase.L3;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[2].RefID = (uint)((kPSRJob + 1) * 100 + 23);

                        Cur_max = 80000000.0d;
                        Cur_min = 50000000.0d;
                    } //kPSRJob = 0, 2, 4 etc
                    else
                    {
                        PSRs[NoPSRs].Job[kPSRJob].JobMode = PSR.EJobMode.PhaseAngle;

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].SignalType = PSR.ESignalType.Voltage;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].NoInp = 2;

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[0].Phase = PSR.EPhase.L1;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[0].RefID = (uint)((kPSRJob + 1 + 50) * 100 + 1);

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[1].Phase = PSR.EPhase.L2;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[1].RefID = (uint)((kPSRJob + 1 + 50) * 100 + 2);

                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[2].Phase = PSR.EPhase.L3;
                        PSRs[NoPSRs].Job[kPSRJob].Input[0].Inp[2].RefID = (uint)((kPSRJob + 1 + 50) * 100 + 3);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].SignalType = PSR.ESignalType.Voltage;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].NoInp = 2;

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[0].Phase = PSR.EPhase.L1;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[0].RefID = (uint)((kPSRJob + 1 + 70) * 100 + 1);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[1].Phase = PSR.EPhase.L2;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[1].RefID = (uint)((kPSRJob + 1 + 70) * 100 + 2);

                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[2].Phase = PSR.EPhase.L3;
                        PSRs[NoPSRs].Job[kPSRJob].Input[1].Inp[2].RefID = (uint)((kPSRJob + 1 + 70) * 100 + 3);

                        Cur_max = 10.0d;
                        Cur_min = 5.0d;
                    }

                    // generate application results
                    for (short k = 2, aOutput = 0; aOutput <= k; aOutput++)
                    {
                        // k is fixed at 2, so each job gets three modes with three outputs each.
                        // That makes nine application results per job and 90 for the PSR, and each
                        // output's RefID equals the ID of its matching result.
                        PSRs[NoPSRs].Job[kPSRJob].PSModes[aOutput].NoOutput = k;
                        for (short aPhType = 0; aPhType <= k; aPhType++)
                        {
                            // Example: job 3, mode 2, output 1 gives 90000 + 3000 + 200 + 1 =
                            // 93201.
                            var newID = (uint)(90000 + kPSRJob * 1000 + aOutput * 100 + aPhType);
                            // for the dataset
                            PSRs[NoPSRs].Job[kPSRJob].PSModes[aOutput].Output[aPhType].RefID = newID;
                            // for the real cfg
                            NoApplicationResults++;
                            // Results are appended in job, mode, output order, so
                            // NoApplicationResults ends at 89.
                            ApplicationResults[NoApplicationResults] = new ApplicationResult();
                            ApplicationResults[NoApplicationResults].Archive = true;
                            ApplicationResults[NoApplicationResults].AType = ApplicationResult.ATypes.ApplicationAnalog;
                            ApplicationResults[NoApplicationResults].hasNominal = false;
                            ApplicationResults[NoApplicationResults].ID = newID;
                            ApplicationResults[NoApplicationResults].Name = "PSR Job " + kPSRJob.ToString() + " Mode " + aOutput.ToString() + " ";
                            ApplicationResults[NoApplicationResults].UnitMultiplier = 0;
                            ApplicationResults[NoApplicationResults].Limit[0].isActive = false;  // unused
                            ApplicationResults[NoApplicationResults].Limit[0].Value = 0.0d;
                            ApplicationResults[NoApplicationResults].Limit[5].isActive = false;  // unused
                            ApplicationResults[NoApplicationResults].Limit[5].Value = 0.0d;
                            // Output 0 is frequency with no limits. Output 1 is magnitude, with
                            // Cur_min and Cur_max in Limit[3] and Limit[4], both inactive. Output
                            // 2 is damping, with 0.03 and 0.05 in Limit[1] and Limit[2], also
                            // inactive.
                            switch (aPhType)
                            {
                                case 0:
                                    {
                                        PSRs[NoPSRs].Job[kPSRJob].PSModes[aOutput].Output[aPhType].PhysType = PSR.EPhysType.Frequency;
                                        ApplicationResults[NoApplicationResults].Name = ApplicationResults[NoApplicationResults].Name + "Freq";
                                        ApplicationResults[NoApplicationResults].hasLimit = false;
                                        ApplicationResults[NoApplicationResults].RefUnitTypeId = 7;
                                        break;
                                    }
                                case 1:
                                    {
                                        PSRs[NoPSRs].Job[kPSRJob].PSModes[aOutput].Output[aPhType].PhysType = PSR.EPhysType.Magnitude;
                                        ApplicationResults[NoApplicationResults].Name = ApplicationResults[NoApplicationResults].Name + "Magn";
                                        ApplicationResults[NoApplicationResults].hasLimit = true;
                                        ApplicationResults[NoApplicationResults].Limit[4].isActive = false; // unused @ 5%
                                        ApplicationResults[NoApplicationResults].Limit[4].Value = Cur_max;
                                        ApplicationResults[NoApplicationResults].Limit[3].isActive = false; // unused @ -5%
                                        ApplicationResults[NoApplicationResults].Limit[3].Value = Cur_min;
                                        // The magnitude unit type follows the job mode set above:
                                        // 3 for active-power jobs and 6 for phase-angle jobs.
                                        switch (PSRs[NoPSRs].Job[kPSRJob].JobMode)
                                        {
                                            case PSR.EJobMode.ActivePower:
                                                {
                                                    ApplicationResults[NoApplicationResults].RefUnitTypeId = 3;
                                                    break;
                                                }
                                            case PSR.EJobMode.PhaseAngle:
                                                {
                                                    ApplicationResults[NoApplicationResults].RefUnitTypeId = 6;
                                                    break;
                                                }

                                            default:
                                                break;
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        PSRs[NoPSRs].Job[kPSRJob].PSModes[aOutput].Output[aPhType].PhysType = PSR.EPhysType.Damping;
                                        ApplicationResults[NoApplicationResults].Name = ApplicationResults[NoApplicationResults].Name + "Damp";
                                        ApplicationResults[NoApplicationResults].hasLimit = true;
                                        ApplicationResults[NoApplicationResults].Limit[2].isActive = false; // unused @ 5%
                                        ApplicationResults[NoApplicationResults].Limit[2].Value = 0.05d;
                                        ApplicationResults[NoApplicationResults].Limit[1].isActive = false; // unused @ -5%
                                        ApplicationResults[NoApplicationResults].Limit[1].Value = 0.03d;
                                        ApplicationResults[NoApplicationResults].RefUnitTypeId = 9;
                                        break;
                                    }
                            }
                        }
                    }
                }

                #endregion PSR
            }
            catch (Exception ex)
            {
                // Message and stack trace are shown together, and the configuration keeps every
                // change made before the failure.
                Library.ErrorInfoHandler.Show(ex.Message + ex.StackTrace, "ConfigTestGenerator");
            }
        }

        /// <summary>
        /// Maps reference positions 0 to 5 to offsets 1, 21, 2, 22, 3, 23, interleaving the first
        /// three voltage and first three current measurement offsets of a generated device. Any
        /// other position gives 0.
        /// </summary>
        private static uint GetRefIDfromCalc(short refindex)
        {
            uint result = 0;

            switch (refindex)
            {
                case 0:
                    result = 1;
                    break;

                case 1:
                    result = 21;
                    break;

                case 2:
                    result = 2;
                    break;

                case 3:
                    result = 22;
                    break;

                case 4:
                    result = 3;
                    break;

                case 5:
                    result = 23;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Creates a new PMU Device.
        /// </summary>
        /// <param name="NoPMU">The no PMU.</param>
        /// <param name="newID">The new ID.</param>
        /// <param name="PMUDevID">The PMU Dev ID.</param>
        /// <param name="PMUName">Name of the PMU.</param>
        private void ConfigTestGenerator_NewPMU(short NoPMU, uint newID, uint PMUDevID, string PMUName)
        {
            // Fills one PMU with 16 voltage, 16 current and 8 frequency references and creates a
            // measurement for each. The PMU ends up in slot 0 of the current device, with NoPMUs
            // 0.
            uint tempIndex = 0;
            PMU tempPMU = new PMU();

            // A blank PMU first goes into the slot given by the current NoPMUs. tempPMU is then
            // replaced by a new PMU, and only that one is stored in slot 0 at the end.
            PMUDevs[NoPMUDevs].PMUs[PMUDevs[NoPMUDevs].NoPMUs] = tempPMU;
            string MeasurementName = "";
            bool Angleflag = false;

            PMUDevs[NoPMUDevs].NoPMUs = 0; // Only 1 PMU per PMUDevs()
            tempPMU = new PMU(NoPMU, newID);
            tempPMU.PMUID = (short)newID;
            // NoRef starts at -1 and is raised before every write, so the 40 references land in
            // slots 0 to 39.
            tempPMU.NoRef = -1;

            // U Voltage ( 16 ) Ref 1.. 16
            for (ushort iVoltageID = 1; iVoltageID <= 16; iVoltageID++)
            {
                // For device ID 10 the voltage IDs run from 101 to 116, currents from 121 to 136
                // and frequencies from 151 to 158. Each name adds the ID and a suffix, as in
                // Perf001/101-U.
                tempIndex = PMUDevID * 10u + iVoltageID;
                tempPMU.NoRef++;
                tempPMU.Ref[tempPMU.NoRef].RefID = tempIndex;
                tempPMU.Ref[tempPMU.NoRef].Index = (short)(tempPMU.NoRef + 1);

                MeasurementName = PMUName + "/" + tempIndex.ToString("00#") + "-U";
                // Only the first voltage, and below the first current, gets this flag, which
                // ConfigTestGenerator_NewMeasurement uses to turn limits on. Index and the
                // measurement's position are both the 1-based reference position.
                if (iVoltageID == 1)
                {
                    Angleflag = true;
                }
                else
                {
                    Angleflag = false;
                }
                ConfigTestGenerator_NewMeasurement(PMUDevID, tempIndex, MeasurementName, (short)(tempPMU.NoRef + 1), true, 400000, Angleflag, 1); // V
            }

            // I Current ( 16 ) Ref 21 .. 36
            for (ushort iCurrentID = 1; iCurrentID <= 16; iCurrentID++)
            {
                tempIndex = PMUDevID * 10u + iCurrentID + 20;
                tempPMU.NoRef++;
                tempPMU.Ref[tempPMU.NoRef].RefID = tempIndex;
                tempPMU.Ref[tempPMU.NoRef].Index = (short)(tempPMU.NoRef + 1);

                MeasurementName = PMUName + "/" + tempIndex.ToString("00#") + "-I";
                if (iCurrentID == 1)
                {
                    Angleflag = true;
                }
                else
                {
                    Angleflag = false;
                }
                ConfigTestGenerator_NewMeasurement(PMUDevID, tempIndex, MeasurementName, (short)(tempPMU.NoRef + 1), true, 1100, Angleflag, 0); // A
            }

            // Frequency = 8
            for (ushort iFreqID = 1; iFreqID <= 8; iFreqID++)
            {
                tempIndex = PMUDevID * 10u + iFreqID + 50;
                tempPMU.NoRef++;
                tempPMU.Ref[tempPMU.NoRef].RefID = tempIndex;
                // Frequency references store iFreqID (1 to 8) as Index, while the measurements
                // receive the running positions 33 to 40.
                tempPMU.Ref[tempPMU.NoRef].Index = (short)(iFreqID);

                // Odd positions become frequency measurements with nominal 50 and limits. Even
                // positions become df/dt measurements with no nominal value and no limits.
                switch ((iFreqID % 2))
                {
                    case 1:
                        {
                            MeasurementName = PMUName + "/" + tempIndex.ToString("00#") + "-f";
                            Angleflag = true;
                            ConfigTestGenerator_NewMeasurement(PMUDevID, tempIndex, MeasurementName, (short)(tempPMU.NoRef + 1), true, 50, Angleflag, 6); // Hz
                            break;
                        }
                    case 0:
                        {
                            MeasurementName = PMUName + "/" + tempIndex.ToString("00#") + "-df/dt";
                            Angleflag = false;
                            ConfigTestGenerator_NewMeasurement(PMUDevID, tempIndex, MeasurementName, (short)(tempPMU.NoRef + 1), false, 0, Angleflag, 7); // Hz/s
                            break;
                        }
                }
            }

            PMUDevs[NoPMUDevs].PMUs[0] = tempPMU;
        }

        /// <summary>
        /// Generates a valid PDC Server Id.
        /// </summary>
        /// <returns></returns>
        public uint GenerateID4PDCServer()
        {
            // If the smallest ID in use is above 1, the value just below it is returned; for
            // example, IDs 5 and 7 give 4. Otherwise candidates from min + 1 upward are tried, at
            // most NoPDCServers + 1 of them: IDs 1, 2, 4 give 3, and if all are taken the result
            // is max + 1. With no servers both are 0, the loop is skipped, and the result is 1.
            uint min = GetMinId4PDCServer();
            uint max = GetMaxId4PDCServer();
            if (min > 1)
            {
                return min - 1;
            }
            else
            {
                var candidate = min + 1;
                for (var i = 0; i <= NoPDCServers; i++)
                {
                    if (!PDCServers_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate = candidate + 1;
                }
                return (max + 1);
            }
        }

        /// <summary>
        /// Verifies if the collection PDCServers[] contains an object with ID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool PDCServers_contains_id(uint id)
        {
            // Only live entries count. IDs are converted to uint before the comparison, and
            // Convert.ToUInt32 throws for a negative value.
            for (var i = 0; i <= NoPDCServers; i++)
            {
                if (id == Convert.ToUInt32(PDCServers[i].internalPDCServerID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the minimum id from collection PDCServers[]
        /// </summary>
        /// <returns></returns>
        public uint GetMinId4PDCServer()
        {
            // The first branch runs while the running minimum is below 1, so a 0 ID is replaced by
            // the next entry's ID unless it is the last live entry. Example: IDs 0, 3, 2 give 2,
            // while IDs 3, 0 give 0. With no servers the result is 0.
            uint minId = 0;

            for (var i = 0; i <= NoPDCServers; i++)
            {
                if (minId < 1)
                {
                    minId = Convert.ToUInt32(PDCServers[i].internalPDCServerID);
                }
                else
                {
                    minId = Math.Min(minId, Convert.ToUInt32(PDCServers[i].internalPDCServerID));
                }
            }
            return minId;
        }

        /// <summary>
        /// Gets the maximum id from collection PDCServers[]
        /// </summary>
        /// <returns></returns>
        public uint GetMaxId4PDCServer()
        {
            // Same scan as GetMinId4PDCServer, taking the maximum; the result is 0 when there are
            // no servers.
            uint maxId = 0;

            for (var i = 0; i <= NoPDCServers; i++)
            {
                if (maxId < 1)
                {
                    maxId = Convert.ToUInt32(PDCServers[i].internalPDCServerID);
                }
                else
                {
                    maxId = Math.Max(maxId, Convert.ToUInt32(PDCServers[i].internalPDCServerID));
                }
            }
            return maxId;
        }

        /// <summary>
        /// Generates a valid Nose Curve ID
        /// </summary>
        /// <returns></returns>
        public uint GenerateID4NoseCurve()
        {
            // Same rule as GenerateID4PDCServer, applied to live nose curve IDs.
            uint min = GetMinId4NoseCurve();
            uint max = GetMaxId4NoseCurve();
            if (min > 1)
            {
                return min - 1;
            }
            else
            {
                var candidate = min + 1;
                for (var i = 0; i <= NoNoseCurves; i++)
                {
                    if (!NoseCurves_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate = candidate + 1;
                }
                return (max + 1);
            }
        }

        /// <summary>The initial or starting name of the NoseCurve, created by the user</summary>
        /// <returns></returns>
        public string GenerateName4NoseCurve(string name)
        {
            // Shows a message through ErrorInfoHandler on every call, then still builds a name:
            // name + 2, name + 3 and so on. It returns the first candidate that no live nose curve
            // uses, or the last candidate after NoNoseCurves + 1 attempts.
            Library.ErrorInfoHandler.Show("It's your error. Don't use this function. Do not assume anything. (Nicht schlau spielen)", "GenerateName4NoseCurve");
            var index = 2;
            var candidate = name + index.ToString();
            for (var i = 0; i <= NoNoseCurves; i++)
            {
                if (!NoseCurves_contains_name(candidate))
                {
                    return candidate;
                }
                candidate = name + (index += 1).ToString();
            }
            return candidate;
        }

        /// <summary>
        /// Generates a valid ISD Id.
        /// </summary>
        /// <returns></returns>
        public short GenerateID4ISD()
        {
            // Same rule as GenerateID4PDCServer with short IDs; min and max are adjusted in place
            // before being returned.
            var min = GetMinId4ISD();
            var max = GetMaxId4ISD();
            if (min > 1)
            {
                min -= 1;
                return min;
            }
            else
            {
                min += 1;
                var candidate = min;
                for (var i = 0; i <= NoISDs; i++)
                {
                    if (!ISDs_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate += 1;
                }
                max += 1;
                return max;
            }
        }

        /// <summary>The initial or starting name of the ISD, created by the user</summary>
        /// <returns></returns>
        public string GenerateName4ISD(string name)
        {
            // Works like GenerateName4NoseCurve, including the message on each call, but checks
            // ISD names.
            Library.ErrorInfoHandler.Show("It's your error. Don't use this function. Do not assume anything. (Nicht schlau spielen)", "GenerateName4ISD");
            var index = 2;
            var candidate = name + index.ToString();
            for (var i = 0; i <= NoISDs; i++)
            {
                if (!ISDs_contains_name(candidate))
                {
                    return candidate;
                }
                candidate = name + (index += 1).ToString();
            }
            return candidate;
        }

        /// <summary>
        /// Generates a valid PSR Id.
        /// </summary>
        /// <returns></returns>
        public uint GenerateID4PSR()
        {
            // Same rule as GenerateID4PDCServer, applied to live PsrIDs.
            uint min = GetMinId4PSR();
            uint max = GetMaxId4PSR();
            if (min > 1)
            {
                return min - 1;
            }
            else
            {
                var candidate = min + 1;
                for (var i = 0; i <= NoPSRs; i++)
                {
                    if (!PSRs_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate = candidate + 1;
                }
                return (max + 1);
            }
        }

        /// <summary>
        /// Generates a valid SITE Id.
        /// </summary>
        /// <returns></returns>
        public short GenerateID4Site()
        {
            // min and max cover every live site of every live ISD, so site IDs are chosen to be
            // unique across all ISDs. Above 1, the value below the minimum is returned. Otherwise
            // candidates start at min + 1 while i runs from min to max: sites 1, 2, 3 try 2 and 3,
            // then return 4. With no sites the result is 1.
            short min = GetMinId4Site();
            short max = GetMaxId4Site();
            if (min > 1)
            {
                return (short)Math.Max(1, (min - 1));
            }
            else
            {
                var candidate = (short)(min + 1);
                for (var i = min; i <= max; i++)
                {
                    if (!SITEs_contain_id(candidate))
                    {
                        return candidate;
                    }
                    candidate = (short)(candidate + 1);
                }
                return (short)(candidate + 1);
            }
        }

        /// <summary>
        /// Generates an ID for a new site.
        /// </summary>
        /// <param name="id_4_isd">The id_4_isd.</param>
        /// <returns></returns>
        public short GenerateID4Site(string id_4_isd)
        {
            // Generates a site ID and also adds the site. The ISD whose ID string equals id_4_isd
            // gets a new active site in its next slot, and both jobs (0 and 1) get a new input
            // whose RefSiteID is the new ID; that input keeps whatever RefID its slot held. An ID
            // of 0 only triggers a message, and the site is still added.
            var id_4_site = GenerateID4Site();
            if (id_4_site == 0)
            {
                Library.ErrorInfoHandler.Show(" Site ID must not be 0 ", " GenerateID4Site ");
            }

            var j = 0;
            foreach (ISD isd in ISDs)
            {
                if (isd.ID.ToString() == id_4_isd)
                {
                    ISDs[j].NoSites++;

                    ISDs[j].Site[ISDs[j].NoSites].SiteID = (uint)id_4_site;
                    ISDs[j].Site[ISDs[j].NoSites].IsActive = true;

                    // update all jobs
                    for (var ic_jobNr = 0; ic_jobNr < 2; ic_jobNr++)
                    {
                        ISDs[j].Job[ic_jobNr].NoInputs++;
                        ISDs[j].Job[ic_jobNr].Input[ISDs[j].Job[ic_jobNr].NoInputs].RefSiteID = (uint)id_4_site;
                    }

                    break;
                }
                ++j;
            }
            // resend to start in case no site has been created
            if (j < ISDs.Length && ISDs[j].NoSites < 0)
            {
                // After a match, j is that ISD's index; after no match, j equals the array length
                // and the condition stops. The method calls itself again only if the matched ISD
                // still reports a negative NoSites after the increment.
                GenerateID4Site(id_4_isd);
            }
            return id_4_site;
        }

        /// <summary>The initial or starting name of the PSR, created by the user</summary>
        /// <returns></returns>
        public string GenerateName4PSR(string name)
        {
            // Same candidate scheme as GenerateName4NoseCurve over PSR names, without a message.
            // Example: with PSR2 taken and PSR3 free, the name PSR gives PSR3.
            var index = 2;
            var candidate = name + index.ToString();
            for (var i = 0; i <= NoPSRs; i++)
            {
                if (!PSRs_contains_name(candidate))
                {
                    return candidate;
                }
                candidate = name + (index += 1).ToString();
            }
            return candidate;
        }

        /// <summary>
        /// Gets the minimum id from collection NCs[]
        /// </summary>
        /// <returns></returns>
        public uint GetMinId4NoseCurve()
        {
            // Same treatment of leading 0 values as GetMinId4PDCServer, over live nose curve IDs.
            uint minId = 0;

            for (var i = 0; i <= NoNoseCurves; i++)
            {
                if (minId < 1)
                {
                    minId = Convert.ToUInt32(NCs[i].ID);
                }
                else
                {
                    minId = Math.Min(minId, Convert.ToUInt32(NCs[i].ID));
                }
            }
            return minId;
        }

        /// <summary>
        /// Gets the minimum id from collection ISDs[]
        /// </summary>
        /// <returns></returns>
        public short GetMinId4ISD()
        {
            // Same minimum scan over live ISD IDs, converted to short.
            short minId = 0;

            for (var i = 0; i <= NoISDs; i++)
            {
                if (minId < 1)
                {
                    minId = Convert.ToInt16(ISDs[i].ID);
                }
                else
                {
                    minId = Math.Min(minId, Convert.ToInt16(ISDs[i].ID));
                }
            }
            return minId;
        }

        /// <summary>
        /// Gets the minimum id from collection PSRs[]
        /// </summary>
        /// <returns></returns>
        public uint GetMinId4PSR()
        {
            // Same minimum scan over live PsrIDs; the result is 0 when there are no PSRs.
            uint minId = 0;

            for (var i = 0; i <= NoPSRs; i++)
            {
                if (minId < 1)
                {
                    minId = Convert.ToUInt32(PSRs[i].PsrID);
                }
                else
                {
                    minId = Math.Min(minId, Convert.ToUInt32(PSRs[i].PsrID));
                }
            }
            return minId;
        }

        /// <summary>
        /// Gets the maximum id from collection NCs[]
        /// </summary>
        /// <returns></returns>
        public uint GetMaxId4NoseCurve()
        {
            // Maximum counterpart of GetMinId4NoseCurve; the result is 0 when there are no curves.
            uint maxId = 0;

            for (var i = 0; i <= NoNoseCurves; i++)
            {
                if (maxId < 1)
                {
                    maxId = Convert.ToUInt32(NCs[i].ID);
                }
                else
                {
                    maxId = Math.Max(maxId, Convert.ToUInt32(NCs[i].ID));
                }
            }
            return maxId;
        }

        /// <summary>
        /// Gets the maximum id from collection ISDs[]
        /// </summary>
        /// <returns></returns>
        public short GetMaxId4ISD()
        {
            // Maximum counterpart of GetMinId4ISD, returning a short.
            short maxId = 0;

            for (var i = 0; i <= NoISDs; i++)
            {
                if (maxId < 1)
                {
                    maxId = Convert.ToInt16(ISDs[i].ID);
                }
                else
                {
                    maxId = Math.Max(maxId, Convert.ToInt16(ISDs[i].ID));
                }
            }
            return maxId;
        }

        /// <summary>
        /// Gets the maximum id from collection SITEs[]
        /// </summary>
        /// <returns></returns>
        public short GetMaxId4Site()
        {
            // Scans every live site of every live ISD. The ternary takes the current ID while the
            // running value is below 1, just as the two-branch form does elsewhere.
            short maxId = 0;

            for (var i = 0; i <= NoISDs; i++)
            {
                for (var j = 0; j <= ISDs[i].NoSites; j++)
                {
                    maxId = maxId < 1 ? Convert.ToInt16(ISDs[i].Site[j].SiteID) : Math.Max(maxId, Convert.ToInt16(ISDs[i].Site[j].SiteID));
                }
            }
            return maxId;
        }

        /// <summary>
        /// Gets the minimum id from collection SITEs[]
        /// </summary>
        /// <returns></returns>
        public short GetMinId4Site()
        {
            // Minimum counterpart of GetMaxId4Site across all ISDs; the result is 0 when no ISD
            // has a live site.
            short minId = 0;

            for (var i = 0; i <= NoISDs; i++)
            {
                for (var j = 0; j <= ISDs[i].NoSites; j++)
                {
                    minId = minId < 1 ? Convert.ToInt16(ISDs[i].Site[j].SiteID) : Math.Min(minId, Convert.ToInt16(ISDs[i].Site[j].SiteID));
                }
            }
            return minId;
        }

        /// <summary>
        /// Gets the maximum id from collection PSRs[]
        /// </summary>
        /// <returns></returns>
        public uint GetMaxId4PSR()
        {
            // Maximum scan over live PsrIDs, used by GenerateID4PSR for its final max + 1
            // fallback.
            uint maxId = 0;

            for (var i = 0; i <= NoPSRs; i++)
            {
                if (maxId < 1)
                {
                    maxId = Convert.ToUInt32(PSRs[i].PsrID);
                }
                else
                {
                    maxId = Math.Max(maxId, Convert.ToUInt32(PSRs[i].PsrID));
                }
            }
            return maxId;
        }

        /// <summary>
        /// Verifies if the collection PSRs[] contains an object with PsrID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool PSRs_contains_id(uint id)
        {
            // Linear scan over live PSRs only; entries beyond NoPSRs are ignored even if they
            // still hold an ID.
            for (var i = 0; i <= NoPSRs; i++)
            {
                if (id == Convert.ToUInt32(PSRs[i].PsrID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Verifies if the collection PSRs[] contains an object with Name == name
        /// </summary>
        /// <param name="name">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool PSRs_contains_name(string name)
        {
            // Exact, case-sensitive comparison with the name of each live PSR.
            for (var i = 0; i <= NoPSRs; i++)
            {
                if (name == PSRs[i].Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Verifies if the collection Site[] contains an object with Site[].ID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool SITEs_contain_id(short id)
        {
            // Searches every live ISD, so an ID used in one ISD counts as taken for all of them.
            for (var i = 0; i <= NoISDs; i++)
            {
                for (var j = 0; j <= ISDs[i].NoSites; j++)
                {
                    if (id == Convert.ToInt16(ISDs[i].Site[j].SiteID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Verifies if the collection ISDs[] contains an object with ISDs.ID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool ISDs_contains_id(short id)
        {
            // Linear scan over live ISDs, comparing IDs as short.
            for (var i = 0; i <= NoISDs; i++)
            {
                if (id == Convert.ToInt16(ISDs[i].ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Verifies if the collection ISDs[] contains an object with isd.Name == name
        /// </summary>
        /// <param name="name">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool ISDs_contains_name(string name)
        {
            // Exact, case-sensitive comparison with each live ISD name.
            for (var i = 0; i <= NoISDs; i++)
            {
                if (name == ISDs[i].Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [contains the forbidden NoseCurve id] [the specified id].
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// 	<c>true</c> if [contains the forbidden NoseCurve id] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        public bool NoseCurves_contains_id(uint id)
        {
            // Linear scan over live nose curves, comparing IDs as uint.
            for (var i = 0; i <= NoNoseCurves; i++)
            {
                if (id == Convert.ToUInt32(NCs[i].ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [contains the forbidden NoseCurve ot name] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if [contains the forbidden NoseCurve ot name] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        public bool NoseCurves_contains_name(string name)
        {
            // Exact, case-sensitive comparison with each live nose curve name.
            for (var i = 0; i <= NoNoseCurves; i++)
            {
                if (name == NCs[i].Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Generates a valid PMUDev Id.
        /// </summary>
        /// <returns></returns>
        public short GenerateID4PMUDev()
        {
            // Same scheme as GenerateID4ISD over live device IDs. It returns one below the minimum
            // when that exceeds 1, so generated devices 10 and 20 give 9; otherwise the first free
            // value from min + 1 within NoPMUDevs + 1 tries, else max + 1.
            var min = GetMinId4PMUDev();
            var max = GetMinId4PMUDev();
            if (min > 1)
            {
                min -= 1;
                return min;
            }
            else
            {
                min += 1;
                var candidate = min;
                for (var i = 0; i <= NoPMUDevs; i++)
                {
                    if (!PMUDevs_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate += 1;
                }
                max += 1;
                return max;
            }
        }

        /// <summary>
        /// Gets the max id4 PMUDev.
        /// </summary>
        /// <returns></returns>
        public short GetMaxId4PMUDev()
        {
            // Same scan as the other maximum helpers over live device IDs; the result is 0 when
            // there are no devices.
            short maxId = 0;

            for (var i = 0; i <= NoPMUDevs; i++)
            {
                if (maxId < 1)
                {
                    maxId = PMUDevs[i].PMUDevID;
                }
                else
                {
                    maxId = Math.Max(maxId, PMUDevs[i].PMUDevID);
                }
            }
            return maxId;
        }

        /// <summary>
        /// Gets the min id4 PMUDev.
        /// </summary>
        /// <returns></returns>
        public short GetMinId4PMUDev()
        {
            // Minimum scan over live device IDs, with the same treatment of leading 0 values as
            // the other minimum helpers.
            short minId = 0;

            for (var i = 0; i <= NoPMUDevs; i++)
            {
                if (minId < 1)
                {
                    minId = PMUDevs[i].PMUDevID;
                }
                else
                {
                    minId = Math.Min(minId, PMUDevs[i].PMUDevID);
                }
            }
            return minId;
        }

        /// <summary>
        /// Verifies if the collection PMUDevs[] contains an object with ID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool PMUDevs_contains_id(short id)
        {
            // Linear scan over live devices comparing PMUDevID.
            for (var i = 0; i <= NoPMUDevs; i++)
            {
                if (id == PMUDevs[i].PMUDevID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Generates a valid PMU Id.
        /// </summary>
        /// <returns></returns>
        public short GenerateID4PMU()
        {
            // Same scheme as GenerateID4Site, with min and max taken over every PMU of every live
            // device. For example, generated PMU IDs 11 and 21 give 10.
            var min = GetMinId4PMU();
            var max = GetMaxId4PMU();
            if (min > 1)
            {
                return (short)Math.Max(1, (min - 1));
            }
            else
            {
                var candidate = (short)(min + 1);
                for (var i = min; i <= max; i++)
                {
                    if (!PMUs_contains_id(candidate))
                    {
                        return candidate;
                    }
                    candidate = (short)(candidate + 1);
                }
                return (short)(candidate + 1);
            }
        }

        /// <summary>
        /// Gets the max id4 PMU.
        /// </summary>
        /// <returns></returns>
        public short GetMaxId4PMU()
        {
            // Maximum over every PMU of every live device, using the same ternary form as
            // GetMaxId4Site.
            short maxId = 0;

            for (var i = 0; i <= NoPMUDevs; i++)
            {
                for (var j = 0; j <= PMUDevs[i].NoPMUs; j++)
                {
                    maxId = maxId < 1 ? PMUDevs[i].PMUs[j].PMUID : Math.Max(maxId, PMUDevs[i].PMUs[j].PMUID);
                }
            }
            return maxId;
        }

        /// <summary>
        /// Gets the min id4 PMU.
        /// </summary>
        /// <returns></returns>
        public short GetMinId4PMU()
        {
            // Minimum over every PMU of every live device; the result is 0 when no device has a
            // PMU.
            short minId = 0;

            for (var i = 0; i <= NoPMUDevs; i++)
            {
                for (var j = 0; j <= PMUDevs[i].NoPMUs; j++)
                {
                    minId = minId < 1 ? PMUDevs[i].PMUs[j].PMUID : Math.Min(minId, PMUDevs[i].PMUs[j].PMUID);
                }
            }
            return minId;
        }

        /// <summary>
        /// Verifies if the collection PMUs[] contains an object with PMUID == id
        /// </summary>
        /// <param name="id">Value to be checked for existence.</param>
        /// <returns></returns>
        public bool PMUs_contains_id(short id)
        {
            // Searches all PMUs of all live devices, so a PMU ID is checked for uniqueness across
            // devices.
            for (var i = 0; i <= NoPMUDevs; i++)
            {
                for (var j = 0; j <= PMUDevs[i].NoPMUs; j++)
                {
                    if (id == PMUDevs[i].PMUs[j].PMUID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends one measurement, raising NoMeasurements first so it lands in the next free slot.
        /// When limit is true, Limit[3] and Limit[4] are set to nominal × (1 + margin) and nominal
        /// × (1 + 2 × margin). For unit types 1 and 6, Limit[1] and Limit[2] are also set, to (1 -
        /// 2 × margin) and (1 - margin); Limit[0] and Limit[5] stay inactive.
        /// </summary>
        private void ConfigTestGenerator_NewMeasurement(uint PMUDevID, uint id, string name, short idx, bool hasnominal, int nominalvalue, bool limit, short uttype)
        {
            double MeasLimitMargin = 0.05;
            bool UpperAndLower = false;

            NoMeasurements++;
            Measurement Tempmeas = new Measurement((ushort)PMUDevID, (ushort)PMUDevID, id);
            Tempmeas.Name = name;
            Tempmeas.RefIndex = idx;
            Tempmeas.ID = id;
            Tempmeas.Archive = true;
            Tempmeas.hasNominal = hasnominal;
            // Nominal is marked active for every generated measurement. Only hasNominal differs:
            // it is false for the df/dt measurements, whose nominal is 0.
            Tempmeas.Nominal.isActive = true;
            Tempmeas.Nominal.Value = nominalvalue;
            Tempmeas.hasLimit = limit;
            if (limit)
            {
                // Examples: voltage with nominal 400000 and margin 0.05 gives 360000, 380000,
                // 420000 and 440000. Current with nominal 1100 and margin 0.1 gives only the upper
                // pair, 1210 and 1320. Frequency with nominal 50 and margin 0.002 gives 49.8,
                // 49.9, 50.1 and 50.2.
                switch (uttype)
                {
                    case 0:
                        UpperAndLower = false;
                        MeasLimitMargin = 0.1d;  // A
                        break;

                    case 1:
                        UpperAndLower = true;
                        MeasLimitMargin = 0.05d;  // V
                        break;

                    case 6:
                        UpperAndLower = true;
                        MeasLimitMargin = 0.002d;  // Hz
                        break;

                    // Any other unit type keeps margin 0.05 with upper limits only. The generator
                    // never reaches this case with limit true, because df/dt (type 7) is created
                    // without limits.
                    default:
                        UpperAndLower = false;
                        MeasLimitMargin = 0.05d;
                        break;
                }

                Tempmeas.Limit[0].isActive = false;
                Tempmeas.Limit[0].Value = 0.0d;
                if (UpperAndLower)
                {
                    Tempmeas.Limit[1].isActive = true;
                    Tempmeas.Limit[1].Value = nominalvalue * (1 - 2 * MeasLimitMargin);
                    Tempmeas.Limit[2].isActive = true;
                    Tempmeas.Limit[2].Value = nominalvalue * (1 - 1 * MeasLimitMargin);
                }
                else
                {
                    Tempmeas.Limit[1].isActive = false;
                    Tempmeas.Limit[1].Value = 0.0d;
                    Tempmeas.Limit[2].isActive = false;
                    Tempmeas.Limit[2].Value = 0.0d;
                }
                Tempmeas.Limit[3].isActive = true;
                Tempmeas.Limit[3].Value = nominalvalue * (1d + 1 * MeasLimitMargin);
                Tempmeas.Limit[4].isActive = true;
                Tempmeas.Limit[4].Value = nominalvalue * (1d + 2 * MeasLimitMargin);
                Tempmeas.Limit[5].isActive = false;
                Tempmeas.Limit[5].Value = 0.0d;
            }

            // Unit types 0 and 1 become Analog; 6 and 7, frequency and df/dt, become Digital.
            switch (uttype)
            {
                case 0:
                case 1:
                    Tempmeas.Type = Measurement.MTypes.Analog;
                    break;

                default:
                    Tempmeas.Type = Measurement.MTypes.Digital;
                    break;
            }
            // Both references are set to the device ID, not to array positions;
            // UpdateMeasurementCrossReferences replaces them with device and PMU indexes when it
            // runs. The Measurement constructor also receives the device ID twice, cast to ushort.
            Tempmeas.RefPMUDev = (short)PMUDevID;
            Tempmeas.RefPMU = (short)PMUDevID;
            Tempmeas.UnitMultiplier = 0;
            // The unit type ID is read from UnitTypes.UnitTypeId at position uttype + 1, so
            // voltage (1) reads element 2 and frequency (6) reads element 7.
            Tempmeas.RefUnitTypeId = UnitTypes.UnitTypeId[uttype + 1];
            Measurements[NoMeasurements] = Tempmeas;
        }
    }

    #endregion internals
}
