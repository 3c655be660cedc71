/*
 * Workspace and smart part names. The Workspace_ constants drop that prefix in their values, while
 * the SmartPart_ values equal their constant names.
 */
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants
{
    public class WorkspaceNames
    {
        public const string Workspace_MainTabWorkspace = "MainTabWorkspace";
        public const string Workspace_ValidationWorkspace = "ValidationWorkspace";
        /// <summary>
        /// There are three smart parts for available measurements, for applications, graphs and
        /// data.
        /// </summary>
        public const string SmartPart_AvailiableMeasurementsForApp = "SmartPart_AvailiableMeasurementsForApp";
        public const string SmartPart_AvailiableMeasurementsForGraph = "SmartPart_AvailiableMeasurementsForGraph";
        public const string SmartPart_AvailiableMeasurementsForData = "SmartPart_AvailiableMeasurementsForData";
    }
}
