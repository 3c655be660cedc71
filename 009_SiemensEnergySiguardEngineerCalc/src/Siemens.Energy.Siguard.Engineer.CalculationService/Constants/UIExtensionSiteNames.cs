namespace Siemens.Energy.Siguard.Engineer.CalculationService.Constants
{
    /// <summary>
    /// Defines all of the names for the view commands that are provided
    /// by this module.  These are used in the client code that needs
    /// to interact with this module to show views.
    /// </summary>
    /// <remarks>Only constants are in this class.</remarks>
    public class UIExtensionSiteNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
        /// <summary>
        /// The constructor for this class.
        /// </summary>
        public UIExtensionSiteNames()
        {
        }
    }
}
