/*
 * Extension site names of the main menu, tool bar and status strip.
 */
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants
{
    public class UIExtensionSiteNames
    {
        public const string MainMenu = "MainMenu";
        public const string MainToolbar = "MainToolbar";
        public const string MainStatus = "MainStatus";
    }
}
