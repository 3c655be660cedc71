/*
 * Re-exposes the shared infrastructure UI-extension-site-name constants under this add-in's
 * constants namespace by inheriting them.
 */
namespace Siemens.Energy.Siguard.Engineer.ValidationService.Constants
{
    public class UIExtensionSiteNames : Engineer.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
