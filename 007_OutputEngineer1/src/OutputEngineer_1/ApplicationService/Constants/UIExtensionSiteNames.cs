using CIT = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationService.Constants
{
    /// <summary>
    /// <see cref="UIExtensionSiteNames"/>
    /// </summary>
    public class UIExtensionSiteNames:CIT.UIExtensionSiteNames
    {

    }
}
