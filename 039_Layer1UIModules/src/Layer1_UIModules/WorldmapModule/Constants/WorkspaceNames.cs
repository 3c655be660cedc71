/*
 * Inherits the shared infrastructure workspace names for this module and adds none.
 */
namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.Constants
{
    public class WorkspaceNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
