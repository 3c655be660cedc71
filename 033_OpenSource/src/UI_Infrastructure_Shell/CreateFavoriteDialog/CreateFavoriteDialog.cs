/*
 * A dialog that takes a name and saves the current layout as a favourite through the injected
 * shell service, then raises onSaveFavorite and disposes itself. Its smart part info asks for a
 * window with the control's size, no icon, no maximize or minimize box, and centred on its parent.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Asks for a name and saves the current layout as a favourite under it.
    /// </summary>
    [SmartPart]
    public partial class CreateFavoriteDialog : UserControl, ISmartPartInfoProvider
    {
        private IShellService _shellService;

        public CreateFavoriteDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The container sets this when it builds the part, and btnOk_Click relies on it, so the
        /// dialog has to be created through the container.
        /// </summary>
        [ServiceDependency]
        public IShellService ShellService
        {
            set { _shellService = value; }
        }

        public event EventHandler<EventArgs> onSaveFavorite;

        public void SetText(string text)
        {
            tbName.Text = text;
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            Library.UI.WindowSmartPartInfo info = new Library.UI.WindowSmartPartInfo();
            info.Title = "Save Favorite";
            info.Description = "Save the current layout as a favorite";
            info.Width = Width;
            info.Height = Height;
            info.MaximizeBox = false;
            info.MinimizeBox = false;
            info.ShowIcon(false);
            // Passed by name; the window workspace sets the form's StartPosition property from
            // this value.
            info.Keys["StartPosition"] = FormStartPosition.CenterParent;
            return info;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only name, such as "  ", trims to length 0, so nothing is
            // saved and the dialog stays open.
            string name = tbName.Text.Trim();
            if (name.Length == 0)
                return;
            _shellService.FavoriteManager.SaveFavorite(name);
            // The event is raised only after SaveFavorite returns, so listeners can already see
            // the stored favourite.
            if (onSaveFavorite != null)
                onSaveFavorite(this, EventArgs.Empty);
            // Both OK and Cancel end the dialog by disposing the control.
            Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Dispose();
        }
    }
}
