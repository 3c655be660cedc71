/*
 * Main window that turns its menu items into invokers of named commands and answers those commands
 * using the project service. When the WorkItem is injected, each drop-down item of the top-level
 * menus whose Tag is a string is bound to the command of that name, so a click runs the matching
 * [CommandHandler] method here. The project service is fetched from the WorkItem on every use, so
 * no handler or status refresh can run before injection. OnMenuOpening copies the service's save,
 * undo and redo abilities into command status, and two event subscriptions set the caption and the
 * validation area's height on the user-interface thread.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Shell
{
    /// <summary>
    /// The main window of the SIGUARD Engineer: main menu, tool bar and status strip, the modules' tabs
    /// in the main tab workspace, the validation workspace below them and a window workspace for
    /// dialogs. Its File and Edit menu items invoke the project commands named in their Tag.
    /// </summary>
    public partial class ShellForm : Form
    {
        /// <summary>
        /// Heights in pixels given to the validation workspace when the ToggleValidation topic
        /// carries true (150) or false (28).
        /// </summary>
        private const int ValidationExpandedHeight = 150;
        private const int ValidationCollapsedHeight = 28;

        /// <summary>
        /// Made here with this form as owner, so the windows it opens are owned by the main window.
        /// </summary>
        private readonly WindowWorkspace _windowWorkspace;
        /// <summary>
        /// Null until the builder injects the WorkItem; every handler and SetStatus reach commands
        /// and services through it.
        /// </summary>
        private WorkItem _workItem;

        public ShellForm()
        {
            InitializeComponent();
            _windowWorkspace = new WindowWorkspace(this);
        }

        public ToolStrip MainToolBar
        {
            get { return _mainToolBar; }
        }

        public StatusStrip MainStatusStrip
        {
            get { return _mainStatusStrip; }
        }

        public TabWorkspace MainTabWorkspace
        {
            get { return _mainTabWorkspace; }
        }

        public DeckWorkspace ValidationWorkspace
        {
            get { return _validationWorkspace; }
        }

        public WindowWorkspace WindowWorkspace
        {
            get { return _windowWorkspace; }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;
                // Only direct drop-down items of top-level menus are bound, and only when their
                // Tag is a string, so separators, untagged items and deeper submenu items stay
                // unbound. The foreach casts each top-level item to ToolStripMenuItem, so another
                // kind of item there throws InvalidCastException.
                foreach (ToolStripMenuItem menu in _mainMenuStrip.Items)
                    foreach (ToolStripItem item in menu.DropDownItems)
                        if (item.Tag is string)
                            _workItem.Commands[(string)item.Tag].AddInvoker(item, "Click");
            }
        }

        private IProjectService ProjectService
        {
            get { return _workItem.Services.Get<IProjectService>(); }
        }

        [CommandHandler(CommandNames.Project_New)]
        public void OnProjectNew(object sender, EventArgs e)
        {
            // AskProjectName returns null on cancel and a trimmed string otherwise, so a name of
            // only spaces becomes empty and nothing is created.
            string name = AskProjectName();
            if (!String.IsNullOrEmpty(name))
                ProjectService.CreateProject(name);
        }

        [CommandHandler(CommandNames.Project_Save)]
        public void OnProjectSave(object sender, EventArgs e)
        {
            ProjectService.SaveProject();
        }

        [CommandHandler(CommandNames.Project_Close)]
        public void OnProjectClose(object sender, EventArgs e)
        {
            ProjectService.CloseProject();
        }

        [CommandHandler(CommandNames.Project_Activate)]
        public void OnProjectActivate(object sender, EventArgs e)
        {
            ProjectService.ActivateProject();
        }

        [CommandHandler(CommandNames.Project_Print)]
        public void OnProjectPrint(object sender, EventArgs e)
        {
            // Called before the dialog opens, so it runs even when printing is then cancelled.
            ProjectService.PreparePrinting();
            using (PrintDocument document = new PrintDocument())
            using (PrintDialog dialog = new PrintDialog())
            {
                // The service's printPage method handles every PrintPage event of this document.
                document.PrintPage += ProjectService.printPage;
                dialog.Document = document;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Only InvalidPrinterException is caught and shown; any other exception
                        // from printing leaves the handler.
                        document.Print();
                    }
                    catch (InvalidPrinterException ex)
                    {
                        ErrorInfoHandler.Show(ex.Message, "Print");
                    }
                }
            }
        }

        [CommandHandler(CommandNames.Redo)]
        public void OnRedo(object sender, EventArgs e)
        {
            ProjectService.RedoProject();
        }

        /// <summary>Offers only what the project service can do now.</summary>
        private void OnMenuOpening(object sender, EventArgs e)
        {
            // Only these three commands are refreshed; any other command keeps whatever status it
            // had.
            SetStatus(CommandNames.Project_Save, ProjectService.CanSave());
            SetStatus(CommandNames.Undo, ProjectService.CanUndo());
            SetStatus(CommandNames.Redo, ProjectService.CanRedo());
        }

        private void SetStatus(string command, bool enabled)
        {
            _workItem.Commands[command].Status = enabled ? CommandStatus.Enabled : CommandStatus.Disabled;
        }

        [EventSubscription(EventTopicNames.Titlebar, ThreadOption.UserInterface)]
        public void OnTitlebar(object sender, EventArgs<string> e)
        {
            Text = e.Data;
        }

        [EventSubscription(EventTopicNames.ToggleValidation, ThreadOption.UserInterface)]
        public void OnToggleValidation(object sender, EventArgs<bool> e)
        {
            _validationWorkspace.Height = e.Data ? ValidationExpandedHeight : ValidationCollapsedHeight;
        }

        /// <summary>
        /// Shows a small modal dialog with a text box and an OK button that is also the accept
        /// button, so Enter confirms. Closing it any other way yields Cancel and so null; on OK the
        /// text comes back trimmed, so " Plant A " becomes "Plant A".
        /// </summary>
        private string AskProjectName()
        {
            using (Form dialog = new Form())
            {
                TextBox name = new TextBox();
                Button ok = new Button();
                name.Dock = DockStyle.Top;
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                dialog.Text = "New project";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new System.Drawing.Size(300, 50);
                dialog.Controls.Add(name);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                // name.Text is read before the using block disposes the dialog and its controls.
                return dialog.ShowDialog(this) == DialogResult.OK ? name.Text.Trim() : null;
            }
        }
    }
}
