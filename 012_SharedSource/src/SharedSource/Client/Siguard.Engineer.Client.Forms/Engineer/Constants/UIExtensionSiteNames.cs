/*
 * Exposes the shared UI extension site names under this module's namespace, adding none.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants
{
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
