/*
 * Empty subclass that exposes the shared workspace name constants unchanged.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants
{
    public class WorkspaceNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
