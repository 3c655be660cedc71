/*
 * Extends the shared workspace names with keys for this module's workspace and its list and
 * details smart parts.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants
{
    public class WorkspaceNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.WorkspaceNames
    {
        public const string DataDistributionWorkspace               = "DataDistributionWorkspace";
        /// <summary>
        /// ModuleController registers the tree view smart part under this key.
        /// </summary>
        public const string SmartPart_DataDistributionList          = "SmartPart_DataDistributionList";
        public const string SmartPart_DataDistributionDetails       = "SmartPart_DataDistributionDetails";
    }
}
