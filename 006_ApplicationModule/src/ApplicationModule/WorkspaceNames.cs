/*
 * Extends the shared workspace names with the keys this module uses for its tree view, its details
 * views and its detail workspace.
 */
namespace Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants
{
	/// <summary>
	/// Constants that define the names for the workspaces used in this solution.
	/// </summary>
	public class WorkspaceNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.WorkspaceNames
	{
        /// <summary>
        /// ModuleController passes these strings to SmartParts.AddNew as keys, so each view is
        /// later found in the work item under the same key.
        /// </summary>
        public const string SmartPart_ApplicationDetails = "AppDetails";
        public const string SmartPart_ApplicationDetails4NoseCurves = "AppDetails4NoseCurves";
        public const string SmartPart_ApplicationDetails4ISDs = "AppDetails4ISDs";
        public const string SmartPart_ApplicationDetails4PSRs = "AppDetails4PSRs";
        public const string SmartPart_ApplicationDetailsTest = "AppDetailsTest";
        public const string SmartPart_ApplicationTreeView = "AppTreeView";
        public const string ApplicationDetailWorkspace = "ApplicationDetailWorkspace";
	}
}
