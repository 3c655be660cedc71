using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// The main window of the SIGUARD UI: main menu, tool bar and status strip, a deck workspace at
    /// the top, the dock workspace below it and a window workspace for dialogs.
    /// </summary>
    public partial class ShellForm : Form
    {
        private ShellLayoutViewPresenter _presenter;
        private Library.UI.WindowWorkspace _windowWorkspace;

        public SkinObject skinObject = new SkinObject();

        public ShellForm()
        {
            InitializeComponent();
            _windowWorkspace = new Library.UI.WindowWorkspace(this);
            skinObject.SetSkinObject(_axWbocx, Handle.ToInt32());

            ToolStripMenuItem snapShotMenu = new ToolStripMenuItem("&Snapshot");
            snapShotMenu.DropDownItems.Add("Save to CSV...", null, delegate { ShowDialogView<SaveToCsvDialog>("Save to CSV"); });
            snapShotMenu.DropDownItems.Add("Export Snapshot...", null, delegate { ShowDialogView<ExportSnapShotDialog>("Export Snapshot"); });
            snapShotMenu.DropDownItems.Add("Import Snapshot...", null, delegate { ShowDialogView<ImportSnapShotDialog>("Import Snapshot"); });
            snapShotMenu.DropDownItems.Add("Delete Snapshot...", null, delegate { ShowDialogView<DeleteSnapShotDialog>("Delete Snapshot"); });
            _mainMenuStrip.Items.Add(snapShotMenu);
        }

        /// <summary>
        /// Shows one of the shell's dialog views in the window workspace.
        /// </summary>
        private void ShowDialogView<TView>(string title) where TView : Control
        {
            TView view = _presenter.WorkItem.SmartParts.AddNew<TView>();
            Library.UI.WindowSmartPartInfo info = new Library.UI.WindowSmartPartInfo();
            info.Title = title;
            info.Width = view.Width;
            info.Height = view.Height;
            info.MaximizeBox = false;
            info.MinimizeBox = false;
            info.ShowIcon(false);
            info.Keys["StartPosition"] = FormStartPosition.CenterParent;
            _windowWorkspace.Show(view, info);
        }

        public StatusStrip MainStatusStrip
        {
            get { return _mainStatusStrip; }
        }

        public ToolStrip MainToolBar
        {
            get { return _mainToolBar; }
        }

        public SiguardDockPanelWorkspace DockWorkspace
        {
            get { return _dockWorkspace; }
        }

        public DeckWorkspace TopWorkspace
        {
            get { return _topWorkspace; }
        }

        public Library.UI.WindowWorkspace Windowworkspace
        {
            get { return _windowWorkspace; }
        }

        public void SetPresenter(ShellLayoutViewPresenter presenter)
        {
            _presenter = presenter;
        }

        [EventPublication("ShellFormClosingEvent", PublicationScope.Global)]
        public event EventHandler ShellFormClosingEvent;

        /// <summary>
        /// The PDP has no valid licence: tell the user.
        /// </summary>
        [EventSubscription("SiguardLicenseInvalide", ThreadOption.UserInterface)]
        public void OnSiguardLicenseInvalide(object sender, EventArgs e)
        {
            _windowWorkspace.Show(_presenter.WorkItem.SmartParts.AddNew<LicenseCheckDialog>());
        }

        /// <summary>
        /// The PDP has accepted its licence: start the restart watchdog, which waits until this UI
        /// has ended and starts it again with the same arguments, and end this UI.
        /// </summary>
        [EventSubscription("RestartUI", ThreadOption.UserInterface)]
        public void OnRestartUI(object sender, EventArgs e)
        {
            string[] args = Environment.GetCommandLineArgs();
            Process.Start(Application.ExecutablePath, String.Join(" ", args, 1, args.Length - 1) + " -restartui:" + Process.GetCurrentProcess().Id + "=pid");
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && ShellFormClosingEvent != null)
                ShellFormClosingEvent(this, EventArgs.Empty);
        }
    }
}
