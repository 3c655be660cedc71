using System;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// Value-only record: apart from Type and Line, every field is a uint, a double or a string.
	/// </summary>
	public class NoseCurve : ICloneable
	{
		#region NCType
		/// <summary>
		/// Type decides which reference pair is used, per the field docs: CIRefID/CORefID for
		/// NC1PMU, VIRefID/VORefID for NC2PMU.
		/// </summary>
		public enum NCType
		{
			NC1PMU,	// 1PMU linebased nose curve
			NC2PMU,	// 2PMU busbased nose curve
		};
		#endregion

		#region public member data
		/// <summary>
		/// PMU configuration (NC1PMU / NC2PMU)
		/// </summary>
		public NCType Type;
		/// <summary>
		/// IDfield to identify a nose curve, so it can have a name which is identical to another nose curve name
		/// </summary>
		public uint ID;
		/// <summary>
		/// Nose curve name
		/// </summary>
		public string Name;
		/// <summary>
		/// ConfigData reference, measurement ID of the Current of the PMU station situated on the transmitting bus (only for NC1PMU)
		/// </summary>
		public uint CIRefID;
		/// <summary>
		/// ConfigData reference, measurement ID of the Current of the PMU station not situated on the transmitting bus (only for NC1PMU)
		/// </summary>
		public uint CORefID;
		/// <summary>
		/// ConfigData reference, measurement ID of the Voltage of the PMU station situated on the transmitting bus (only for NC2PMU)
		/// </summary>
		public uint VIRefID;
		/// <summary>
		/// ConfigData reference, measurement ID of the Voltage of the PMU station not situated on the transmitting bus (only for NC2PMU)
		/// </summary>
		public uint VORefID;
		/// <summary>
		/// Active power limit in MW
		/// </summary>
		public double Pmax;
		/// <summary>
		/// Voltage limit in kV
		/// </summary>
		public double Umax;

		/// <summary>
		/// Line parameters in ohms and microsiemens. Because sLine is a struct, assigning Line
		/// copies all four values.
		/// </summary>
		public struct sLine
		{
			public double ROhm;
			public double XOhm;
			public double GMicroSiemens;
			public double BMicroSiemens;
		}
		public sLine Line;
		#endregion

		#region public methodes

		/// <summary>
		/// Produces a clone of this NoseCurve. Will not produce a deep
		/// clone.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			//2010.03.19-[TT 7009]- Use HCloner.DeepCopy instead! We must get rid of that Clone methodes.
			ErrorInfoHandler.Show("The clone method is deprecated. You should use DeepCopy instead. ", "Common.Interfaces.NoseCurve");

			// Clone shows its deprecation message through ErrorInfoHandler on every call, then
			// still returns a copy.
			NoseCurve         u = new NoseCurve();

			u.Type =                                   Type;
			u.CIRefID =                                CIRefID;
			u.CORefID =                                CORefID;
			u.ID =                                     ID;
			u.Name =                             Name;
			u.Pmax =                             Pmax;
			u.Umax =                             Umax;
			u.VIRefID =                                VIRefID;
			u.VORefID =                                VORefID;
			// This is a struct copy, so the clone's Line is independent. All other fields are
			// value types or strings, so this shallow copy shares no mutable state.
			u.Line =                                   Line;

			return u;
		}
		#endregion

	}
}
