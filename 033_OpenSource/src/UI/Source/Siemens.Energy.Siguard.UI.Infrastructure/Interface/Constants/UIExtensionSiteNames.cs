/*
 * Extension site name of the main menu.
 */
namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants
{
    public class UIExtensionSiteNames
    {
        public const string MainMenu = "MainMenu";
    }
}
