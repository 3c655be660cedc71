namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// The limits of a measurement, calculation or application result (LiNo[6]), lowest first.
	/// </summary>
	public static class Limit
	{
		public enum LimitIndex { LO3, LO2, LO1, HI1, HI2, HI3 }
	}
}
