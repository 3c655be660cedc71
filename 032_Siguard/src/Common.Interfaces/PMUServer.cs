/*
 * Describes one PMU server under a PDC server: nominal frequency, ID, station name and a table of
 * cMaxPMUServersMeasurementChannels (100) channel slots, each filled by the constructor with a
 * PMUServerMC. NoMeasurementChannels starts at -1, and Clone passes the object to
 * HCloner.DeepCopy.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class PMUServer: ICloneable
	{
		#region Constructor

		public PMUServer ()
		{
			_PMUServerMCs = new PMUServerMC[cMaxPMUServersMeasurementChannels];
			for (int i = 0; i < cMaxPMUServersMeasurementChannels; i++)
				_PMUServerMCs[i] = new PMUServerMC();
		}
		#endregion

		#region public member data

		public uint fnom;
		public uint PMUServerID;
		public string stationName;

		PMUServerMC[] _PMUServerMCs;
		public PMUServerMC[] PMUServerMCs
		{
			get { return _PMUServerMCs; }
		}

		public int NoMeasurementChannels = -1;
		#endregion

		#region const, available for several objects
		public const int cMaxPMUServersMeasurementChannels = 100;
		#endregion

		#region public methodes

		/// <summary>
		/// Produces a deep clone of this PMUServer.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			return HCloner.DeepCopy(this);
		}
		#endregion
	}
}
