/*
 * Inherits the shared workspace-name constants and adds one name for the validation service's
 * layout workspace.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ValidationService.Constants
{
    public class WorkspaceNames : Engineer.Infrastructure.Interface.Constants.WorkspaceNames
    {
        public const string ValidationServiceLayout = "ValidationServiceLayout";
    }
}
