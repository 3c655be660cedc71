namespace Siemens.Energy.Siguard.Engineer.CalculationService.Constants
{
    /// <summary>
    /// Defines all of the names for the wrokspaces that are provided
    /// by this module.  These are used in the client code that needs
    /// to interact with this module to show views.
    /// </summary>
    /// <remarks>Only constants are in this class.</remarks>
    public class WorkspaceNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.WorkspaceNames
    {
        /// <summary>
        /// The constructor for this class.
        /// </summary>
        public WorkspaceNames()
        {
        }
    }
}
