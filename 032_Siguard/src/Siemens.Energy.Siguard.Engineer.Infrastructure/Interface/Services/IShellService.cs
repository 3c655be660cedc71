using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services
{
    /// <summary>
    /// Shows views in the shell's workspaces.
    /// </summary>
    public interface IShellService
    {
        void ShowInWindowWorkspace(Control smartPart);
    }
}
