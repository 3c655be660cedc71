using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services
{
    /// <summary>
    /// Shows views in the shell's workspaces and gives the favourites.
    /// </summary>
    public interface IShellService
    {
        void ShowInDockWorkspace(Control smartPart);

        void ShowInWindowWorkspace(Control smartPart);

        void ShowInDeckWorkspace(Control smartPart);

        IxFavManager FavoriteManager { get; }
    }
}
