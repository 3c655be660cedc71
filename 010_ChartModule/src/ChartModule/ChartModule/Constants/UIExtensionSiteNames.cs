/*
 * Empty subclass that exposes the shared extension site name constants unchanged.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants
{
    public class UIExtensionSiteNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
