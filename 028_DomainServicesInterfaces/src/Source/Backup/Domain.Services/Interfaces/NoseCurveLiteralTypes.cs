namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
	/// <summary>
	///  The valid nosecurve types matched / defined in SiGuard.
	/// </summary>
	public enum eNoseCurveType
	{
		/// <summary>
		/// Zero is the enum default, so an unset value reads as NC_1PMU.
		/// </summary>
		NC_1PMU = 0,
		NC_2PMU = 1,
	}
}
