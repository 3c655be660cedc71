using System;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// Configuration of an islanding detection (ISD).
	/// </summary>
	public class ISD: ICloneable
	{
		#region constructor

		public ISD ()
		{
			// -1 marks empty. NoSites and NoJobs act as the last used index; DeleteSite shifts
			// entries up to NoSites.
			NoSites = -1;
			NoJobs = -1;

			#region set defaults
			Site = new SSite[cMaxSites];
			for( short i = 0; i < cMaxSites; i++)
			{
				Site[i] = new SSite();
			}

			Job = new SJob[cMaxJobs];
			for( short i = 0; i < cMaxJobs; i++)
			{
				Job[i] = new SJob();
				// Each job gets 1000 input slots, with NoInputs of -1 meaning none is used.
				Job[i].NoInputs = -1;
				Job[i].Input = new SInput[cMaxInputs];
				Job[i].Limits = new SLimit[cMaxLimits];

				// Limits start unused but active, so enabling one only needs Used set.
				for( short j = 0; j < cMaxLimits; j++)
				{
					Job[i].Limits[j].Used = false;
					Job[i].Limits[j].IsActive = true;
				}
				// cMaxJobs is 2, so there are exactly these two jobs: job 0 is static with filter
				// time constant 1.0, job 1 is dynamic with 0.2.
				if ( i == 0 )
				{
					Job[ i].Type = EType.Static;
					Job[i].FilterTimeConstant = 1.0;
				}
				else if ( i == 1 )
				{
					Job[ i].Type = EType.Dynamic;
					Job[i].FilterTimeConstant = 0.2;
				}

			}
			Job[ 0].Type = EType.Static;
			Job[ 1].Type = EType.Dynamic;

			#endregion
		}
		#endregion
		#region const, available for several objects
		public const short cMaxJobs = 2;
		public const short cMaxInputs = 1000;
		public const short cMaxLimits = 2;
		public const short cMaxSites = 1000;
		#endregion
		#region enum
		public enum EType
		{
			Static,
			Dynamic
		}
		#endregion
		#region public member data

		public struct SSite
		{
			public uint SiteID;
			public bool IsActive;
		}

		public string Name;

		public short ID;

		public bool IsActive;

		public double Timeout;

		public short NoSites;

		public SSite[] Site;

		public struct SInput
		{
			public uint RefSiteID;
			public uint RefID;
		}

		public struct SLimit
		{
			public bool Used;
			public bool IsActive;
			public double Value;
		}

		public struct SJob
		{
			public EType Type;
			public bool IsActive;
			public short NoInputs;
			public SInput[] Input;
			public double FilterTimeConstant;
			public SLimit[] Limits;
		}
		
		public short NoJobs;

		public SJob[] Job;
		#endregion

		#region public methodes
		
		/// <summary>
		/// Produces a clone of this ISD. Will not produce a deep
		/// clone; the Job array is shared.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			//2010.03.19-[TT 7009]- Use HCloner.DeepCopy instead! We must get rid of that Clone methodes.
			ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ", "Common.Interfaces.ISD");

			ISD    u = new ISD();

			u.Name                                 = Name;
			u.IsActive                             = IsActive;
			u.Timeout                              = Timeout;
			u.NoJobs                               = NoJobs;
			u.ID                                   = ID;
			u.NoSites                              = NoSites;
			// Array.Clone on a struct array gives the clone its own sites. Job is shared, and with
			// it each job's Input and Limits arrays.
			u.Site                                 = (SSite[])Site.Clone();
			u.Job                                  = Job;

			return u;
		}

		/// <summary>
		/// Deletes the selected site in ISD
		/// </summary>
		/// <param name="site">the site wich should be deleted form this ISD</param>
		/// <returns><c>true</c> if the site could be deleted, <c>false</c> if there was a failure</returns>
		public bool DeleteSite( short site)
		{
			bool bResult= false;
			// Example: with NoSites 3 and site 1, entries 2 and 3 move to 1 and 2, and NoSites
			// becomes 2.
			if (site < 0 || site > this.NoSites) return bResult;
			for ( short k = site; k < this.NoSites; k++)
			{
				Site[k] = HCloner.DeepCopy(Site[k+1]);
			}
			this.NoSites --;
			bResult = true;
			return bResult;
		}

		/// <summary>
		/// Deletes the selected job in ISD
		/// </summary>
		/// <param name="job">the job wich should be deleted form this ISD</param>
		/// <returns><c>true</c> if the job could be deleted, <c>false</c> if there was a failure</returns>
		public bool DeleteJob( short job)
		{
			bool bResult= false;
			if (job < 0 || job > this.NoJobs) return bResult;
			for ( short k = job; k < this.NoJobs; k++)
			{
				// DeepCopy gives each shifted job its own Input and Limits arrays instead of
				// sharing them with the next slot.
				Job[k] = HCloner.DeepCopy(Job[k+1]);
			}
			this.NoJobs --;
			bResult = true;
			return bResult;
		}
		#endregion

	}

}
