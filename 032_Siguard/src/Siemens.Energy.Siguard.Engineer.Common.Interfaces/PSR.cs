/*
 * Stores one PSR as nested fixed-size arrays. There are up to cMaxJobs (100) jobs, each with
 * cMaxInputs (2) inputs of cMaxInp (3) phase references and cMaxPSModes (5) modes of cMaxOutputs
 * (3) outputs. Each No* field holds the index of the last used entry, with -1 for none, which is
 * why the delete methods accept an index equal to that field. DeleteJob shifts later jobs down and
 * then empties the vacated last job through DeleteMode. Clone copies the scalars and passes on the
 * same Job array.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class PSR: ICloneable
	{
		#region constructor

		public PSR ()
		{
			NoJob = -1;

			Job = new SJob[cMaxJobs];
			for( short i = 0; i < cMaxJobs; i++)
			{
				// SJob is a struct, so the array already holds 100 elements and their fields can
				// be set in place without creating each one.
				Job[ i].NoInput = -1;
				Job[ i].Input = new SInput[cMaxInputs];
				for( short j = 0; j < cMaxInputs; j++)
				{
					Job[ i].Input[ j].NoInp = -1;
					Job[ i].Input[ j].Inp = new SInp[cMaxInp];
				}
				Job[ i].NoModes = -1;
				Job[ i].PSModes = new SPSMode[cMaxPSModes];
				for( short j = 0; j < cMaxPSModes; j++)
				{
					Job[ i].PSModes[ j].NoOutput = -1;
					Job[ i].PSModes[ j].Output = new SOutput[cMaxOutputs];
				}
			}
		}
		#endregion
		#region enum
		public enum ESignalType
		{
			Voltage,
			Current
		}
		public enum EJobMode
		{
			ActivePower,
			PhaseAngle
		}
		public enum EPhase
		{
			L1,
			L2,
			L3
		}
		public enum EPhysType
		{
			Magnitude,
			Damping,
			Frequency
		}
		#endregion
		#region public member data

		public string Name;
		
		public uint PsrID;

		public uint Timeout;

		public bool IsEnabledISD;

		public bool IsActive;

		public struct SInp
		{
			public EPhase Phase;
			public uint RefID;
		}

		public struct SInput
		{
			public ESignalType SignalType;
			public short NoInp;
			public SInp[] Inp;
		}

		public struct SOutput
		{
			public EPhysType PhysType;
			public uint RefID;
		}

		public struct SPSMode
		{
			public short NoOutput;
			public SOutput[] Output;
		}

		public struct SJob
		{
			public string Name;
			public uint PsrID;
			public bool IsUsingISD;
			public bool IsActive;
			public EJobMode JobMode;
			public uint BufferSamples;
			public short RepRate;
			public short NoInput;
			public SInput[] Input;
			public short NoModes;
			public SPSMode[] PSModes;
		}
		
		public short NoJob;

		public SJob[] Job;

		#endregion
		#region const, available for several objects
		public const uint cMaxJobs = 100;
		public const uint cMaxInputs = 2;
		public const uint cMaxInp = 3;
		public const uint cMaxPSModes = 5;
		public const uint cMaxOutputs = 3;
		#endregion

		#region public methodes

		public bool DeleteMode( short job, short mode)
		{
			bool        bResult = false;

			if ( job < 0 || this.NoJob < job) return bResult;

			if ( mode >= 0 && mode <= Job[job].NoModes)
			{
				for( short i = mode; i < Job[job].NoModes; i++)
				{
					Job[job].PSModes[i].NoOutput = Job[job].PSModes[i + 1].NoOutput;
					Job[job].PSModes[i].Output = Job[job].PSModes[i + 1].Output;
				}
				// Worked case: with NoModes 2, deleting mode 0 moves modes 1 and 2 into slots 0
				// and 1; slot 2 then gets NoOutput -1 and NoModes drops to 1.
				Job[job].PSModes[Job[job].NoModes].NoOutput = -1;
				Job[job].NoModes--;
				bResult = true;
			}
			
			return bResult;
		}

		public bool DeleteJob(short job)
		{
			bool bResult = false;
			bool         bDeleted = false;

			if ( job < 0 || this.NoJob < job) return bResult;
		
			for( short i = job; i < NoJob; i++)
			{
				Job[ i] = HCloner.DeepCopy(Job[ i + 1]);
			}
			// Array.Clone gives the last slot its own PSModes array, so the DeleteMode calls below
			// write into that copy rather than into the array the slot held until now.
			Job[this.NoJob].PSModes = (SPSMode[])Job[this.NoJob].PSModes.Clone();
			for ( short k = Job[this.NoJob].NoModes; k >= 0; k-- )
			{
				bDeleted = this.DeleteMode(this.NoJob, k);
				// Modes are removed from the highest index down to 0; if any call returns false,
				// the method returns false and NoJob stays unchanged. With NoJob 0 and job 0,
				// nothing shifts, the single job loses all its modes, and NoJob becomes -1.
				if ( bDeleted == false ) return bResult;
			}
			this.NoJob--;
			bResult = true;
			return bResult;
			
		}
		/// <summary>
		/// Produces a clone of this PSR. Will not produce a deep clone;
		/// the Job array is shared.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			//2010.03.19-[TT 7009]- Use HCloner.DeepCopy instead! We must get rid of that Clone methodes.
			Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ", "Common.Interfaces.PSR");

			PSR u = new PSR();
			u.Name = this.Name;
			u.PsrID = this.PsrID;
			u.Timeout = this.Timeout;
			u.IsEnabledISD = this.IsEnabledISD;
			u.IsActive = this.IsActive;
			u.NoJob = this.NoJob;
			u.Job = this.Job;

			return u;
		}
		#endregion

	}
}
