using System;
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

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && ShellFormClosingEvent != null)
                ShellFormClosingEvent(this, EventArgs.Empty);
        }
    }
}
