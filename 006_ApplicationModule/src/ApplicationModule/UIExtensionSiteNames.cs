namespace Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants
{
	/// <summary>
	/// Constants that define the names for the UI extensions used in this solution.
	/// </summary>
	public class UIExtensionSiteNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.UIExtensionSiteNames
	{

	}
}
