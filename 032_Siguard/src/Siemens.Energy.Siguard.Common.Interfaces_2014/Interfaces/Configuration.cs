/*
 * Holds the engineering configuration records: PMU devices, each with a fixed array of PMU slots;
 * PMUs with their reference lists; system settings; measurements; calculations; application
 * results; a power-system-state operand table; and a static unit-type table. The `No...` counts
 * (NoPMUs, NoRef, NoOperands) hold the index of the last used slot, so -1 means none and 0 means
 * one. Each Validate method adds one power-of-two flag per failed check and returns the sum as a
 * bitmask. Copying differs by type: PMU and Calculation copy by hand, Measurement goes through
 * HCloner.DeepCopy, and two Clone methods report a deprecation message before copying.
 */
using System;
using System.Net;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// One PMU device: its connection settings, report rate and timeout, plus up to cMaxPMUs PMU
	/// records in PMUs.
	/// </summary>
	public class PMUDev: ICloneable
	{
		public const int cMaxPMUDevs = 100;
		private const int cMaxPMUs = 100;
		private const string cIPAddrPortSeparator =":";

		public enum eCommTypes {tcp,udp};
		public enum eRepRates {rr10=0,rr12,rr15,rr20,rr25,rr30,rr50,rr60};

		/// <summary>
		/// Always cMaxPMUs entries, every slot filled by the constructors; NoPMUs marks the last
		/// slot in use, so the slots after it are placeholders.
		/// </summary>
		public PMU[] PMUs;
		public string CommType;
		public IPAddress IPAddr;
		public ushort IPPort;
		public short PMUDevID;
		public short RepRate;
		public short Timeout;
		public ushort UDPPort;
		public string name;
		public short NoPMUs;

		/// <summary>
		/// Each member is a distinct power of two, so a sum of flags can be split back apart; e.g.
		/// 144 = name (128) + RepRate (16).
		/// </summary>
		public enum PMUDevErrors
		{
			CommType        = 1,
			IPAddr          = 2,
			IPPort          = 4,
			PMUDevID        = 8,
			RepRate         = 16,
			Timeout         = 32,
			UDPPort         = 64,
			name            = 128,
			NoPMUs          = 256,
			PMUDevPMUID     = 512,
			GlobPMUDevID = 1024,
			GlobIPAddrPortCombination = 2048,
		};

		//constructor initializing with one empty PMU element
		public PMUDev(uint newID)
		{
			// Fills all 100 slots with empty PMUs, then replaces slot 0 below, so NoPMUs = 0 means
			// exactly one PMU exists.
			PMUs = new  PMU[cMaxPMUs];
			for(short i=0;i<cMaxPMUs;i++)
			{
				PMUs[i] = new PMU();
			};

			CommType = "tcp";
			IPAddr = IPAddress.None;
			IPPort = 4712;
			PMUDevID =0;
			RepRate = 10;
			Timeout = 2;
			UDPPort = 4713;
			name = "";
			NoPMUs = 0;
			// For newID 7 this gives the PMU named "ID7/DAU0", whose Ref[0] holds RefID 7 with
			// Index 1.
			PMUs[NoPMUs] = new PMU(NoPMUs,newID);
		}

		public PMUDev()
		{
			// Leaves every value zeroed or empty. ValidatePMUDev on such an object returns 446:
			// IPAddr 2 + IPPort 4 + PMUDevID 8 + RepRate 16 + Timeout 32 + name 128 + NoPMUs 256.
			// UDPPort passes because CommType is "tcp".
			PMUs = new  PMU[cMaxPMUs];
			for(short i=0;i<cMaxPMUs;i++)
			{
				PMUs[i] = new PMU();
			};

			CommType = "tcp";
			IPAddr = IPAddress.None;
			IPPort = 0;
			PMUDevID = 0;
			RepRate = 0;
			Timeout = 0;
			UDPPort = 0;
			name = "";
			NoPMUs = -1;// -1 indicates that there are 0 instances

		}

		public object Clone()
		{
			return(null);
		}

		public PMUDev init(short idx)
		{
			PMUDev[] PMUDevAry = new PMUDev[cMaxPMUDevs];
			return(PMUDevAry[idx]);
		}

		public string getIPAddress(string IPAddrPort)
		{
			return(IPAddrPort.Substring(0,IPAddrPort.IndexOf(cIPAddrPortSeparator)));
		}

		public ushort getPort(string IPAddrPort)
		{
            return System.Convert.ToUInt16(IPAddrPort.Substring(IPAddrPort.IndexOf(cIPAddrPortSeparator) + 1));
		}

        public string setIPAddrPort(string IPAddr, UInt32 Port)
		{
            return (IPAddr + cIPAddrPortSeparator + Port.ToString());
		}

		public short ValidatePMUDev()
		{
			// Every check runs even after a failure, so the result carries all failed fields at
			// once. The flags 512, 1024 and 2048 are never set here.
			short Error = 0;

			if (!ValidateCommType())
				Error+=(short)PMUDevErrors.CommType;
			if (!ValidateIPAddr())
				Error+=(short)PMUDevErrors.IPAddr;
			if (!ValidateIPPort())
				Error+=(short)PMUDevErrors.IPPort;
			if (!ValidatePMUDevID())
				Error+=(short)PMUDevErrors.PMUDevID;
            // validation of unique PMUDevID is done at ErrorCheck level
			if (!ValidateRepRate())
				Error+=(short)PMUDevErrors.RepRate;
            if (!ValidateUDPPort())
                Error += (short)PMUDevErrors.UDPPort;
			if (!ValidateName())
				Error+=(short)PMUDevErrors.name;
			if (!ValidateTimeout())
				Error+=(short)PMUDevErrors.Timeout;
			if (!ValidateNoPMUs())
				Error+=(short)PMUDevErrors.NoPMUs;

      return(Error);
		}

        public bool IsActive = true;

        private bool ValidateCommType()
		{
            // Compares against the enum names, so only the exact lower-case strings "tcp" and
            // "udp" pass.
            if (CommType == eCommTypes.tcp.ToString() || CommType == eCommTypes.udp.ToString())
				return(true);

			return(false);
		}

		private bool ValidateIPAddr()
		{
			if (IPAddr.ToString() == IPAddress.None.ToString())
				return(false);

			return(true);
		}

		private bool ValidateIPPort()
		{
			if((IPPort == 0)||(IPPort > 65535))
				return(false);

			return(true);
		}

	/// <summary>
	/// The accepted report rates; ValidateRepRate tests RepRate against this list.
	/// </summary>
	public short[] rr = {10,12,15,20,25,30,50,60};

        private bool ValidatePMUDevID()
		{
			if(PMUDevID == 0)
				return(false);

			return(true);
		}

		private bool ValidateRepRate()
		{
			// Despite its name, err turns true when RepRate matches an entry, so the method
			// returns true for a valid rate: 25 passes, 24 fails.
			bool err = false;
			foreach(short r in rr){
				if(RepRate == r)err = true;
			}

			return(err);
		}

		private bool ValidateUDPPort()
		{
			// A UDP port is only required when CommType is "udp"; a tcp device may leave it 0.
			if((CommType == eCommTypes.udp.ToString())&&(UDPPort==0))
				return(false);

			return(true);
		}

		private bool ValidateTimeout()
		{
			// Accepts 1 to 99 only, so the parameterless default of 0 fails.
			if((Timeout <= 0)||(Timeout >= 100))
				return(false);

			return(true);
		}

		private bool ValidateName()
		{
			if(name == "")
				return(false);

			return(true);
		}

		private bool ValidateNoPMUs()
		{
			// Fails only for -1 or lower, the "no PMUs" marker; 0 is valid and means one PMU.
			if(NoPMUs <= -1)
				return(false);

			return(true);
		}
	}

	/// <summary>
	/// One PMU inside a PMUDev, with up to cMaxsRef references (RefID plus Index pairs) counted by
	/// NoRef as a last-used index.
	/// </summary>
	public class PMU: ICloneable
	{
		private const int cMaxsRef = 100;

		//definition of sRef
		public struct sRef
		{
			public short Index;
			public uint RefID;
		};

		public short PMUID;
		public string name;
		public short NoRef;
		/// <summary>
		/// Allocated with every instance. Because sRef is a struct, all 100 entries exist with
		/// zeroed fields, and no per-element construction is needed.
		/// </summary>
		public PMU.sRef[] Ref= new sRef[cMaxsRef];

		public enum PMUErrors
		{
			PMUID                    = 1,
			name                        = 2,
			NoRef                     = 4,
			Ref                          = 8,
		};

		//empty constructor
		public PMU()
		{
		}

		//constructor with RefID instantiation
		public PMU(short pmuID, uint newRefID)
		{
			PMUID = pmuID;
            // pmuID 3 and newRefID 12 give the name "ID12/DAU3"; Ref[0] is filled and NoRef = 0
            // marks that one entry.
            name = "ID" + newRefID + "/DAU" + pmuID;
			NoRef = 0;
			Ref[NoRef].RefID = newRefID;
			Ref[NoRef].Index = 1;
		}
		public PMU(short pmuID)
		{
			PMUID = pmuID;
			name = "";
			// -1 marks a PMU with no references; ValidatePMU then flags NoRef (4).
			NoRef = -1;
		}

		public object Clone()
		{
			PMU tmp = new PMU();
			tmp.name = this.name;
			tmp.NoRef = this.NoRef;
			tmp.PMUID = this.PMUID;
			// sRef holds only value fields, so Array.Clone gives the copy its own Ref array,
			// independent of the source.
			tmp.Ref = (PMU.sRef[]) this.Ref.Clone();
			return(tmp);
		}

		public short ValidatePMU()
		{
			// Returns the sum of PMUErrors flags; e.g. PMUID 0 with an empty name gives 1 + 2 = 3.
			short Error = 0;

			if (!ValidatePMUID())
				Error += (short)PMUErrors.PMUID;
			if (!ValidateName())
				Error += (short)PMUErrors.name;
			if (!ValidateNoRef())
				Error += (short)PMUErrors.NoRef;
			if (!ValidateRef())
				Error += (short)PMUErrors.Ref;

			return(Error);
		}

        public bool IsActive = true;

        private bool ValidatePMUID()
		{
			// PMUID must be positive; 0 and negative values fail.
			if(PMUID <= 0)
				return(false);

			return(true);
		}

		private bool ValidateName()
		{
			if(name == "")
				return(false);

			return(true);
		}

		private bool ValidateNoRef()
		{
			if(NoRef < 0)
				return(false);

			return(true);
		}

		private bool ValidateRef()
		{
			bool valid = true;
			// Checks entries 0 through NoRef inclusive. With NoRef = -1 the loop never runs, so
			// the result is true and only ValidateNoRef reports the empty list.
			for(short i=0;i<=NoRef;i++)
			{
				// RefID is unsigned, so this fails only for 0; Index must be at least 1.
				if(Ref[i].RefID <= 0)
					valid = false;
				if(Ref[i].Index <= 0)
					valid = false;
			}
			return(valid);
		}
	}

	/// <summary>
	/// System-wide settings, grouped into value-type structs: UI application, archive, protocol and
	/// PDP connection.
	/// </summary>
	public class SystemConfig : ICloneable
	{
		public struct sUIApplication
		{
			public string GEConfigFile;
		};

		public struct sArchive
		{
			public string PathToRingBuffer;
			public string PathToPermanentBuffer;
			public bool IsActive;
			public short PartDurationInMin;
			public short PartsInRingBuffer;
			public short BufferExtendsPerPart; // should be 6
			public string PathToCSV;
			public uint BufferExtendsEvents;
			public short NoOfMapRows;
			/// <summary>
			/// An array inside a struct, so assigning the struct copies only the reference and both
			/// copies share the same rows.
			/// </summary>
			public sArchiveCacheParameterTableRow[] CacheParameterTable;
		};

		public struct sArchiveCacheParameterTableRow
		{
			public short RepRate;
			public short Duration;
		}

		public const short cArchiveCacheParameterTableRows = 10;

		public struct sProtocol
		{
            public short NoOfThreads;
			public bool TimeSyncActive;
            public short RecoveryDelay;
            public short ChatterBlockingDuration;
            public short RcvErrToleranceCount;
        };

		public struct sPDP
		{
			public string IPAddress;
            public UInt16 Port;
			public short RetensionPeriod;
			public short RetensionPeriodArchiveMax;
			public short Timeout;
            public short NoDataCycleTimeInMs;
		};

        public SystemConfig.sUIApplication UIApplication;

		//****************************************** SfErConfigTypes.Archive
        public SystemConfig.sArchive Archive;
       
		//****************************************** SfErConfigTypes.Protocol
        public SystemConfig.sProtocol Protocol;

		//****************************************** SfErConfigTypes.SSProxyInformation
                public SystemConfig.sPDP PDP;
        
		public string dummy = "";

		//constructor with some default values
 		public SystemConfig()
		{
			PDP.IPAddress = "127.0.0.1";
			PDP.Port = 49152;
			PDP.RetensionPeriod = 60;
			PDP.RetensionPeriodArchiveMax = 60;
			PDP.Timeout = 15;
			// 10 * 100 = 1000 ms.
			PDP.NoDataCycleTimeInMs = 10 * 100;

            // Protocol information
            Protocol.NoOfThreads = 2;
            Protocol.TimeSyncActive = false;
            Protocol.RecoveryDelay = 5;
            Protocol.ChatterBlockingDuration = 2;
            Protocol.RcvErrToleranceCount = 3;

            // Archive information
            Archive.IsActive = true;
            Archive.PathToPermanentBuffer = "";
            Archive.PathToRingBuffer = "";
            // 24 * 60 = 1440 minutes, one day per part; with 30 parts the ring buffer spans 30
            // days.
            Archive.PartDurationInMin = 24 * 60;
            Archive.PartsInRingBuffer = 30;
            Archive.BufferExtendsPerPart = 6;

            // Cache parameter table   
            Archive.NoOfMapRows = -1;
            // Ten rows, all zeroed by the loop. Rows 0 to 2 then get report rate to duration pairs
            // 10→5, 25→4 and 50→3, and rows 3 to 9 stay zero.
            Archive.CacheParameterTable = new sArchiveCacheParameterTableRow[cArchiveCacheParameterTableRows];
            for (short i = 0; (i < cArchiveCacheParameterTableRows); i++)
            {
                Archive.CacheParameterTable[i].RepRate = 0;
                Archive.CacheParameterTable[i].Duration = 0;
            }
            Archive.NoOfMapRows = 2;
            Archive.CacheParameterTable[0].RepRate = 10;
            Archive.CacheParameterTable[0].Duration = 5;
            Archive.CacheParameterTable[1].RepRate = 25;
            Archive.CacheParameterTable[1].Duration = 4;
            Archive.CacheParameterTable[2].RepRate = 50;
            Archive.CacheParameterTable[2].Duration = 3;
        } // end of constructor


		public object Clone()
		{
			// The struct assignments below copy each struct by value, but
			// Archive.CacheParameterTable is still the same array in both objects.
			SystemConfig tmp = new SystemConfig();
			tmp.Archive = this.Archive;
			tmp.dummy = this.dummy;
			tmp.PDP = this.PDP;
			tmp.Protocol = this.Protocol;
			tmp.UIApplication = this.UIApplication;
			return(tmp);
		}
	}

    /// <summary>
    /// One configured measurement, pointing at a device (RefPMUDev), a PMU in it (RefPMU) and a
    /// channel (RefIndex), with up to cMaxLimits limits and a nominal value.
    /// </summary>
    public class Measurement : ICloneable
    {
        public Measurement()
        {
            // Creates all cMaxLimits LiNo entries and Nominal, so the Update methods can read them
            // without null checks.
            Limit = new LiNo[cMaxLimits];
            for (short i = 0; i < cMaxLimits; i++)
            {
                Limit[i] = new LiNo();
            }
            Nominal = new LiNo();
        }//end: constructor

        public bool UpdateHasLimit()
        {
            // Sets hasLimit and returns it. hasLimit is true as soon as any limit is active or has
            // a positive value, e.g. only Limit[3].Value = 1.5. An inactive limit with value 0 or
            // below does not count.
            for (int i = 0; i < cMaxLimits; i++)
            {
                if (this.Limit[i].isActive || this.Limit[i].Value > 0)
                    return hasLimit = true;
            }
            return hasLimit = false;
        }

        public bool UpdateHasNominal()
        {
            // Same rule as UpdateHasLimit, applied to the single nominal value.
            if (this.Nominal.isActive || this.Nominal.Value > 0)
                return hasNominal = true;
            return hasNominal = false;
        }

        public const int cMaxLimits = 6;

        public enum MTypes { Phasor, Analog, Digital }

        public enum MeasurementErrors
        {
            MeasurementID = 1,
            name = 2,
            Type = 4,
            Limit = 8,
            RefIndex = 16,
            Unit = 32,
        };

        public Measurement.MTypes Type;
        public bool Archive;
        public uint ID;
        public string Name;
        public short RefUnitTypeId;
        public short UnitMultiplier;
        public bool hasLimit;
        public LiNo[] Limit;
        public bool hasNominal;
        public LiNo Nominal;

        public short RefPMUDev;
        public short RefPMU;
        public short RefIndex;

        //constructor with RefPMUDev,RefPMU and ID Instantiation
        public Measurement(ushort idxPMUDev, ushort idxPMU, uint newID)
        {
            Limit = new LiNo[cMaxLimits];
            for (short i = 0; i < cMaxLimits; i++)
            {
                Limit[i] = new LiNo();
            }
            Name = "";
            RefIndex = 1;
            ID = newID;
            Archive = false;
            hasNominal = false;
            Nominal.isActive = false;
            Nominal.Value = 0.0;
            hasLimit = false;
            Type = MTypes.Phasor;
            // ushort indexes above 32767 wrap to negative values in these short fields.
            RefPMUDev = (short)idxPMUDev;
            RefPMU = (short)idxPMU;
            UnitMultiplier = 0;
            // Takes the first entry of the static UnitTypes table. While that table is unfilled
            // this is 0, which ValidateUnit rejects for Phasor and Analog types.
            RefUnitTypeId = UnitTypes.UnitTypeId[0];
        }//end: constructor

        /// <summary>
        /// Measurement holds no array of a counted type, so HCloner copies both Limit and Nominal
        /// in full.
        /// </summary>
        public object Clone()
        {
            //do a deep copy
            return HCloner.DeepCopy<Measurement>(this);
        }

        public void DeleteMeasurement()
        {
        }

        public short ValidateMeasurement()
        {
            // Only the name (2) and unit (32) checks run; the other MeasurementErrors flags are
            // never set here.
            short Error = 0;

            if (!ValidateName())
                Error += (short)MeasurementErrors.name;
            if (!ValidateUnit())
                Error += (short)MeasurementErrors.Unit;

            return (Error);
        }

        private bool ValidateName()
        {
            if (this.Name == "")
                return (false);

            return (true);
        }

        private bool ValidateUnit()
        {
            // Digital measurements need no unit; every other type needs a non-zero RefUnitTypeId.
            if (this.Type != MTypes.Digital)
            {
                if (this.RefUnitTypeId == 0)
                    return (false);
            }

            return (true);
        }
    }

	/// <summary>
	/// A calculated value built from up to cMaxRefIDs referenced IDs, with Factor and RefFunctionID
	/// describing the calculation.
	/// </summary>
	public class Calculation : ICloneable
	{
        public Calculation()
        {
            RefID = new uint[cMaxRefIDs];
            Limit = new LiNo[cMaxLimits];
            for (short i = 0; i < cMaxLimits; i++)
            {
                Limit[i] = new LiNo();
            }
        }//end: constructor

		public const short cMaxRefIDs = 10;
		public const int cMaxLimits = 6;

        public enum CTypes { Undefined, CalculatedPhasor, CalculatedAnalog, CalculatedDigital, Uneph1, Uslpu };

		public Calculation.CTypes Type;
		public bool Archive;
		public uint ID;
        public string Name;
        public short RefUnitTypeId;
        public short UnitMultiplier;
        
        public double Factor;
        public short RefFunctionID;
		public short NoRefIDs;
		public uint[] RefID;
		public bool hasLimit;
        public LiNo[] Limit;
        public bool hasNominal;
        public LiNo Nominal;

        // clone method
        public object Clone()
		{
            // Starts from a new instance, whose fresh RefID and Limit arrays are then replaced by
            // the assignments below.
            Calculation result = new Calculation();
            result.Type = this.Type;
            result.Archive = this.Archive;
            result.ID = this.ID;
            result.Name = this.Name;
            result.RefUnitTypeId = this.RefUnitTypeId;
            result.UnitMultiplier = this.UnitMultiplier;
            result.Factor = this.Factor;
            result.RefFunctionID = this.RefFunctionID;
            result.NoRefIDs = this.NoRefIDs;
            // Copies the ID array, so the copy can change its references without touching the
            // source.
            result.RefID = (uint[])this.RefID.Clone();
            result.hasLimit = this.hasLimit;
            result.Limit = this.Limit; // by assignment, not by copy, since the elements of the array are not used anywhere
            result.hasNominal = this.hasNominal;
            result.Nominal = this.Nominal;
			return result;
		}
	}

	/// <summary>
	/// An application-produced value with the same limit and nominal layout as Measurement and
	/// Calculation.
	/// </summary>
	public class ApplicationResult : ICloneable
	{
		public const short cMaxRefIDs = 10;
		public const int cMaxLimits = 6;

		public ApplicationResult()
		{
			Limit = new LiNo[cMaxLimits];
			for(short i=0;i<cMaxLimits;i++)
			{
				Limit[i] = new LiNo();
			}
		}

		public enum ATypes {ApplicationPhasor,ApplicationAnalog,ApplicationDigital};

		public ApplicationResult.ATypes AType;
		public bool Archive;
		public uint ID;
		public string Name;
        public short RefUnitTypeId;
        public short UnitMultiplier;
		public bool hasLimit;
        public LiNo[] Limit;
        public bool hasNominal;
        public LiNo Nominal;

        // clone method

        public object Clone()
        {
            // Reports a deprecation message on every call, then still returns a field-by-field
            // copy.
            Common.Library.ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ",
               "Common.Interfaces.AppllicationResult");
            ApplicationResult result = new ApplicationResult();
            result.AType = this.AType;
            result.Archive = this.Archive;
            result.ID = this.ID;
            result.Name = this.Name;
            result.RefUnitTypeId = this.RefUnitTypeId;
            result.UnitMultiplier = this.UnitMultiplier;
            result.hasLimit = this.hasLimit;
            result.Limit = this.Limit; // by assignment, not by copy, since the elements of the array are not used anywhere
            result.hasNominal = this.hasNominal;
            result.Nominal = this.Nominal;
            return result;
        }

	}

	/// <summary>
	/// Operand table for the power system state: RefID[i] and Factor[i] form a pair, and NoOperands
	/// is the last used index.
	/// </summary>
	public class PowerSystemState : ICloneable
	{
		public const int cMaxOperands = 4000;

		public uint ID;
		public double[] Factor;
		public uint[] RefID;

		//constructor
		public PowerSystemState()
		{                                                 // initialize all arrays

			// Both arrays are always cMaxOperands long; only indexes 0 to NoOperands hold
			// operands.
			Factor = new double[cMaxOperands];
			RefID = new uint[cMaxOperands];
		}

		public object Clone()
		{
			// Reports a deprecation message on every call, then copies both arrays and every
			// scalar field.
			Common.Library.ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ",
			   "Common.Interfaces.PowerSystemState");
			PowerSystemState tmp = new PowerSystemState();
			tmp.Archive = this.Archive;
			tmp.Factor = (double[])this.Factor.Clone();
			tmp.RefID = (uint[])this.RefID.Clone();
			tmp.FunctionFactor = this.FunctionFactor;
			tmp.Factor1 = this.Factor1;
			tmp.Factor2 = this.Factor2;
			tmp.Factor3 = this.Factor3;
			tmp.ID = this.ID;
			tmp.Limit = this.Limit;
			tmp.Name = this.Name;
			tmp.NoOperands = this.NoOperands;
			tmp.RefUnitTypeID = this.RefUnitTypeID;
			return(tmp);
		}

		public bool GetFactor(uint ID, out double Fact)
		{
			//enumerate over all operands and test if there exist a matching measID
			bool Found = false;
			Fact = 0;
			// Scans 0 to NoOperands for the first matching RefID. With RefID {5, 8} and NoOperands
			// 1, GetFactor(8) sets Fact = Factor[1] and returns true. With NoOperands -1 nothing
			// is scanned, and the result is false with Fact 0.
			for(int i=0;i<=NoOperands;i++)
				if(RefID[i] == ID)
				{
					Fact = Factor[i];
					Found = true;
					break;
				}
			return(Found);
		}

		public bool SetFactor(uint id, double fact)
		{
			//enumerate over all operands and test if there exist a matching measID
			bool Found = false;

			// Changes only the first operand with this id and never adds one; an unknown id leaves
			// the arrays unchanged and returns false.
			for(int i=0;i<=NoOperands;i++)
				if(RefID[i] == id)
				{
					Factor[i] = fact;
					Found=true;
					break;
				}
			return(Found);
		}

		//member variables
        //PSS TAG:   Archive flag
        public bool Archive = true;
		public double Limit = 0.6;

        //PSS TAG:   name = Fixed name of the PSS calculation
        public string Name = "PSS";

		//Factors used when calculating PSS using all three phases from BRA
		//FunctionFactor is a compound of the functions original coeffitients and the 1/3 to
		//balance 3 phases to one phase single value.
		public double FunctionFactor = 1.0;
		public double Factor1 = 1.0;
		public double Factor2 = 1.0;
		public double Factor3 = 1.0;
        //PSS TAG:   NoOperands = -1 No OR functions - 0 = One OR function...
        public short NoOperands = -1;

		public uint RefUnitTypeID = 9;
	}

	/// <summary>
	/// Unit lookup table held in static arrays, so every instance and every caller sees the same
	/// data.
	/// </summary>
	public class UnitTypes:ICloneable
	{
		public static short cMaxUnitTypes = 10;

		/// <summary>
		/// Name, Unit and UnitTypeId are parallel arrays of cMaxUnitTypes entries, filled outside
		/// this class.
		/// </summary>
		public static string[] Name = new string[cMaxUnitTypes];
		public static string[] Unit = new string[cMaxUnitTypes];
		public static short[] UnitTypeId = new short[cMaxUnitTypes];

		public object Clone()
		{
            Common.Library.ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ", "Common.Interfaces.UnitTypes");
			UnitTypes tmp = new UnitTypes();
			return(tmp);
           
		}

		public string GetUnit(short UnitTypeID)
		{
			// Negative ids give an empty string; other ids index Unit directly, so an id of
			// cMaxUnitTypes or more throws.
			if(UnitTypeID < 0)
				return("");
			else
			return(Unit[UnitTypeID]);
		}

		public short GetUnitTypeId(string unit)
		{
			// Passes each stored id to GetUnit, so the ids act as indexes into Unit. Returns the
			// first id whose unit string equals the argument, or 0 when none matches.
			foreach (short i in UnitTypeId)
			{
				if (this.GetUnit(i).Equals(unit)) return i;
			}
			return 0;
		}

	}
}
