namespace Siemens.Energy.Siguard.Engineer.GraphicsService.Constants
{

	/// <summary>
	/// Summary description for <see cref="UIExtensionSiteNames"/>.
	/// </summary>
	public class UIExtensionSiteNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.UIExtensionSiteNames
	{
	}
}
