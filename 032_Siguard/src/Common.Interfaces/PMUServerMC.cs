/*
 * Holds one measurement channel of a PMU server: its name, the measurement reference ID, its type,
 * and three substitute values (magnitude, angle, plain). Each substitute value is paired with an
 * IsUsed flag that the constructor sets to false.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class PMUServerMC: ICloneable
	{
		#region Constructor

		public PMUServerMC ()
		{
			Type = "V";
			ChannelName = "";

			ValueSubstAngleIsUsed = false;
			ValueSubstMagnIsUsed = false;
			ValueSubstIsUsed = false;
		}
		#endregion

		public string ChannelName { get; set; }
		public uint refID { get; set; }
		public string Type { get; set; }
		/// <summary>
		/// Not set by the constructor, so it keeps the enum default 0, which is ChannelType.V, in
		/// step with the string Type "V".
		/// </summary>
		public ChannelType channelType { get; set; }
		public double ValueSubstMagn { get; set; }
		public bool ValueSubstMagnIsUsed { get; set; }
		public double ValueSubstAngle { get; set; }
		public bool ValueSubstAngleIsUsed { get; set; }
		public double ValueSubst { get; set; }
		public bool ValueSubstIsUsed { get; set; }

		#region Public methods

		/// <summary>
		/// Produces a deep clone of this PMUServerMC.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			return HCloner.DeepCopy(this);
		}
		#endregion
	}
}
