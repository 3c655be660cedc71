using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// Configuration store made of fixed-size arrays, each paired with a settable No... counter.
	/// Clone is redeclared with new, which hides ICloneable.Clone here; one public Clone method in
	/// the implementer satisfies both.
	/// </summary>
	public interface IConfigData : ICloneable
	{
        /// <summary>
        /// Produces a clone of this ConfigData. 
        /// </summary>
        /// <returns></returns>
        new object Clone();

		#region public methodes

		/// <summary>
		/// Saves all changed data in Project Navigator
		/// </summary>
		void SaveChanges();

		/// <summary>
		/// Save that is scoped by an eProjectUpdateType. The overload without a parameter saves all
		/// changed data.
		/// </summary>
		void SaveChanges(eProjectUpdateType module);
		
		/// <summary>
		/// The three indices are written through ref parameters, so the caller has to initialize
		/// them before the call, as C# requires for ref.
		/// </summary>
		bool GetAllIndices(uint RefID, ref short iPMUDev, ref short iPMU, ref short iRef);
        
		short GetPMURefIndex(uint refID, short iPMUDev, short iPMU);
		
		/// <summary>
		/// Testgenerator for measurement configuration
		/// </summary>
		/// <param name="NoNewID">Numbers of Measurements to generate, if NoNewID = 0 then it will generate the maximum of Measurements</param>
		void ConfigTestGenerator(uint NoNewID); // Testgenerator for measurement configuration
		
		/// <summary>
		/// Generates the links between Functions and Measurements
		/// according to its crossreferences
		/// </summary>
		void UpdateMeasurementCrossReferences();
		
		/// <summary>
		/// IDs are uint here. Other members mix int indices and short IDs, so convert with care at
		/// call sites.
		/// </summary>
		bool IsIdUsed(uint id);
		
		/// <summary>
		/// removes the selected PowerSystemRestoration
		/// from the list of PSRs
		/// </summary>
		/// <param name="psr">the psr wich should be deleted</param>
		/// <returns><c>true</c> if the PSR could be deleted, <c>false</c> if there was a failure</returns>
		bool DeletePSR(int psr);

        /// <summary>
        /// Duplicates the selected PSR from the list of PSRs
        /// </summary>
        /// <param name="psr">the psr wich should be duplicate</param>
        /// <returns>is success or not</returns>
        bool DuplicatePSR(int psr);

        /// <summary>
        /// removes the selected ISD
        /// from the list of ISD
        /// </summary>
        /// <param name="isd">the isd wich should be deleted</param>
        /// <returns><c>true</c> if the ISD could be deleted, <c>false</c> if there was a failure</returns>
        bool DeleteISD(int isd);

        /// <summary>
        /// removes the selected Site
        /// from the list of ISD
        /// </summary>
        /// <param name="isd_id">the id of isd whose site is wichi should be deleted</param>
        /// <param name="site_id">the id of site which should be deleted</param>
        /// <returns><c>true</c> if the ISD's Site could be deleted, <c>false</c> if there was a failure</returns>
		bool DeleteSite(string isd_id, string site_id);
        
        /// <summary>
        /// Duplicates the selected ISD
        /// from the list of ISD
        /// </summary>
        /// <param name="isd">the isd wich should be duplicate</param>
        /// <returns>is success or not</returns>
        bool DuplicateISD(int isd);

        /// <summary>
        /// build a new ISD based on defined configuration.
        /// </summary>
        /// <returns></returns>
        bool NewISD();

        /// <summary>
        /// Returns bool like the Duplicate and Delete members.
        /// </summary>
        bool DeepCopyTest();

        /// <summary>
        /// removes the selected NoseCurve
        /// from the list of NoseCurves
        /// </summary>
        /// <param name="nose_curve">the nose_curve wich should be deleted</param>
        /// <returns><c>true</c> if the NoseCurve could be deleted, <c>false</c> if there was a failure</returns>
		bool DeleteNoseCurve(int nose_curve);

		/// <summary>
		/// Duplicates the selected NoseCurve from the list of NoseCurves
		/// </summary>
		/// <param name="nose_curve">the nose curve wich should be duplicate</param>
		/// <returns>is success or not</returns>
        bool DuplicateNoseCurve(int nose_curve);

		/// <summary>
		/// check is new isd name is duplicate with other name ISD in configdata
		/// </summary>
		/// <param name="name"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		bool ISDNameIsDuplicate(string name, string id);

		/// <summary>
		/// check is new nose curve name is duplicate with other name
		/// in configdata
		/// </summary>
		/// <param name="name"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		bool NCNameIsDuplicate(string name, string id);

		/// <summary>
		/// check is new pdc server name is duplicated with other name
		/// in configdata
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		bool PDCServerNameIsDuplicate(string name, string internalpdcServerId);

		/// <summary>
		/// check is new pdc name is duplicated with other internal name
		/// in configdata
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		bool PDCInternalNameIsDuplicate(string name, string internalpdcServerId);

		/// <summary>
		/// check if new pdc id is duplicated with other pdc ids in configdata
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		bool PDCServerIDIsDuplicate(string id, string internalpdcServerId);

		/// <summary>
		/// check if local == remote address
		/// </summary>
		/// <returns></returns>
		bool Remote_identical_2_LocalAddress(string internalid);

		/// <summary>
		/// check is new station name is duplicate under the specified pdc node
		/// </summary>
		/// <param name="stationname"></param>
		/// <param name="internalpdcServerId">internal PDC Server ID, given from name datatable</param>
		/// <param name="pmuinarray">if it contains a number, it is used to locate the underneath pmu, if not value, means for new pmu </param>
		/// <returns></returns>
		bool PMUStationNameIsDuplicate(string stationname, string internalpdcServerId, string pmuinarray);

		/// <summary>
		/// check if new pmu server id is duplicated under the specified pdc node
		/// </summary>
		/// <param name="pmuServerId"></param>
		/// <param name="internalpdcServerId"></param>
		/// <param name="pmuinarray"></param>
		/// <returns></returns>
		bool PMUServerIDIsDuplicate(string internalpdcServerId, string pmuServerId, string pmuinarray);

		/// <summary>
		/// New a Nose Curve based on the defined configuration
		/// </summary>
		/// <returns></returns>
		bool NewNoseCurve();

		/// <summary>
		/// Delete the PDC Server with the given index
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		bool DeletePDCServer(int id); // index of pdc

		/// <summary>
		/// Delete the PMU Server with pmuServerId and internalPDCServerId
		/// </summary>
		/// <param name="pmuServerId"></param>
		/// <param name="internalPDCServerId"></param>
		/// <returns></returns>
		bool DeletePMUServer(int pmuServerId, int internalPDCServerId);

		/// <summary>
		/// Delete the MC of PMU Server with internalPDCServerID, pmu_position and mc_position
		/// </summary>
		/// <param name="internalPDCServerID"></param>
		/// <param name="pmu_position"></param>
		/// <param name="mc_position"></param>
		/// <returns></returns>
		bool DeleteMC(int internalPDCServerID, int pmu_position, int mc_position);

		/// <summary>
		/// move up current mc one position
		/// </summary>
		/// <param name="internalPDCServerID"></param>
		/// <param name="pmu_position"></param>
		/// <param name="mc_position"></param>
		/// <returns></returns>
		bool upMC(int internalPDCServerID, int pmu_position, int mc_position);

		/// <summary>
		/// move down current mc one position
		/// </summary>
		/// <param name="internalPDCServerID"></param>
		/// <param name="pmu_position"></param>
		/// <param name="mc_position"></param>
		/// <returns></returns>
		bool downMC(int internalPDCServerID, int pmu_position, int mc_position);

		/// <summary>
		/// build a new PDC Server based on configure setting
		/// </summary>
		/// <returns></returns>
		bool NewPDCServer();

		/// <summary>
		/// Build a new PMU server under the specified pdc
		/// </summary>
		/// <param name="pdc"></param>
		/// <returns></returns>
		bool NewPMUServer(int pdc);

		/// <summary>
		/// Build a new MC under the specified pdc and pmu
		/// </summary>
		/// <param name="pdc"></param>
		/// <param name="pmu"></param>
		/// <returns></returns>
		int NewMC(int pdc, int pmu);

		/// <summary>
		/// duplicate the selected PDC Server
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
        bool DuplicatePDCServer(int id);
		
		/// <summary>
		/// duplicate the selected pmu server under the selected pdc server
		/// </summary>
		/// <param name="pdc"></param>
		/// <param name="pmu"></param>
		/// <returns></returns>
		bool DuplicatePMUServer(int pdc, int pmu);
        
		/// <summary>
		/// Generate a new site id in selected isd
		/// </summary>
		/// <returns>new id</returns>
		short GenerateID4Site();

        /// <summary>
        /// Generate a new site id in selected isd
        /// </summary>
        /// <returns>
        /// new id
        /// </returns>
        short GenerateID4Site(string isd);

		/// <summary>
		/// Calculations are addressed by uint ID, while PSRs, ISDs, nose curves and PDC servers are
		/// addressed by int index.
		/// </summary>
		bool DeleteCalculation(uint uiCalcID);
		bool AddNewCalculation(Calculation MyCalculation);
		/// <summary>
		/// Returns short, so generated IDs are limited to short's range, at most 32767.
		/// </summary>
		short GenerateID4PMUDev();
		
		short GenerateID4PMU();

		#endregion

		#region public data members

		/// <summary>
		/// Only getters, yet the returned objects and arrays stay writable. Callers edit
		/// configuration in place through them.
		/// </summary>
		SystemConfig Common { get;}

		PowerSystemState PSS { get;}

		UnitTypes  UT { get;}

		/// <summary>
		/// Getter only, but the elements of the array can still be replaced. Adding or deleting a
		/// measurement also needs NoMeasurements updated.
		/// </summary>
		Measurement[]  Measurements { get;}

		/// <summary>
		/// Set separately from Measurements. Keeping the count in step with the used part of the
		/// array is up to the caller.
		/// </summary>
		int NoMeasurements { get; set;}

		/// <summary>
		/// Same pattern as Measurements: NoNoseCurves has to follow every change to this array.
		/// </summary>
		NoseCurve[] NCs { get;}

		int NoNoseCurves { get; set;}

		int IDConfigData { get; set;}
		
		int NoUnitTypes { get; set;}

		/// <summary>
		/// Each PDCServer holds 100 PMUServers with 100 channels each, so one server brings 10,000
		/// PMUServerMC objects.
		/// </summary>
		PDCServer[]  PDCServers { get;}

		int NoPDCServers { get; set;}

		Calculation[]  Calculations { get;}

		/// <summary>
		/// Counter for Calculations. DeleteCalculation and AddNewCalculation are expected to keep
		/// it in step.
		/// </summary>
		int NoCalculations { get; set;}

		ApplicationResult[]  ApplicationResults { get;}

		int NoApplicationResults { get; set;}

		/// <summary>
		/// Array and counter pair, like the other configuration lists.
		/// </summary>
		PMUDev[]  PMUDevs { get;}

		int NoPMUDevs { get; set;}

		ISD[]  ISDs { get;}

        /// <summary>
        /// NoISDs has to stay consistent with the ISDs array. DeleteISD and DuplicateISD work on
        /// indices into it.
        /// </summary>
        int NoISDs { get; set; }

        string ISDsName { get; set; }

		/// <summary>
		/// ISDsID is int while PSRsID is uint, so the two cannot be compared without a conversion.
		/// </summary>
		int ISDsID { get; set;}

		PSR[]  PSRs { get;}

		/// <summary>
		/// Counter for PSRs. DeletePSR and DuplicatePSR take an int index into this array.
		/// </summary>
		int NoPSRs { get; set;}

        string PSRsName { get; set;}

        string ProjectName { get; set; }

		uint PSRsID { get; set;}

		/// <summary>
		/// Both limits are uint, so no negative time can be stored. Whether Min stays at or below
		/// Max is not enforced here.
		/// </summary>
		uint PSRsMinTime { get; set;}

		uint PSRsMaxTime { get; set;}

		/// <summary>
		/// Holds a fixed table of Events.cMaxIncidence (1000) incidence entries.
		/// </summary>
		Events Evnts { get;}

		Func[]  Functions { get;}

		/// <summary>
		/// Counter for Functions. Each Func carries at most Func.cMaxIntype (6) inputs.
		/// </summary>
		int NoFunctions { get; set;}

		#endregion

    }

}
