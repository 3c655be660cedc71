using Microsoft.Practices.CompositeUI.SmartParts;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services
{
    /// <summary>
    /// Follows which view is active in the workspaces it monitors.
    /// </summary>
    public interface IActiveViewMonitorService
    {
        void AddWorkspaceToMonitor(IWorkspace workspace);
    }
}
