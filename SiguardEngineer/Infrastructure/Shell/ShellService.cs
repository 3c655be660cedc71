/*
 * Gives modules a way to open a view in a separate window: the control is handed to the shell
 * form's window workspace, whose windows the main form owns.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Shell
{
    /// <summary>
    /// Shows views in the shell's window workspace.
    /// </summary>
    public class ShellService : IShellService
    {
        private readonly ShellForm _shell;

        public ShellService(ShellForm shell)
        {
            _shell = shell;
        }

        public void ShowInWindowWorkspace(Control smartPart)
        {
            _shell.WindowWorkspace.Show(smartPart);
        }
    }
}
