/*
 * Inherits the shared infrastructure UI extension site names and adds none of its own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.Constants
{
    public class UIExtensionSiteNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {

    }
}
