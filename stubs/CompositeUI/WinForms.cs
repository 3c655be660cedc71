// Stand-in for CAB's Windows Forms workspaces: DeckWorkspace (smart parts stacked, the active one on
// top), WindowWorkspace (each smart part in its own window), TabWorkspace (a tab page each) and
// SmartPartPlaceholder (shows the smart part registered under its SmartPartName).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Lacks CAB's Modal and Location settings, so every window here is shown modeless at the
    /// form's default position, where CAB can open a modal one with ShowDialog.
    /// </summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        private bool _maximizeBox = true;
        private bool _minimizeBox = true;

        public bool MaximizeBox { get { return _maximizeBox; } set { _maximizeBox = value; } }

        public bool MinimizeBox { get { return _minimizeBox; } set { _minimizeBox = value; } }

        public int Height { get; set; }

        public int Width { get; set; }
    }

    public class DeckWorkspace : Control, IComposableWorkspace<Control, SmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, SmartPartInfo> _composer;

        public DeckWorkspace()
        {
            _composer = new WorkspaceComposer<Control, SmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        public ReadOnlyCollection<object> SmartParts { get { return _composer.SmartParts; } }

        public Control ActiveSmartPart { get { return (Control)_composer.ActiveSmartPart; } }

        object IWorkspace.ActiveSmartPart { get { return _composer.ActiveSmartPart; } }

        public void Activate(object smartPart) { _composer.Activate(smartPart); }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { _composer.ApplySmartPartInfo(smartPart, smartPartInfo); }

        public void Close(object smartPart) { _composer.Close(smartPart); }

        public void Hide(object smartPart) { _composer.Hide(smartPart); }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { _composer.Show(smartPart, smartPartInfo); }

        public void Show(object smartPart) { _composer.Show(smartPart); }

        public virtual void OnShow(Control smartPart, SmartPartInfo smartPartInfo)
        {
            smartPart.Dock = DockStyle.Fill;
            Controls.Add(smartPart);
        }

        public virtual void OnActivate(Control smartPart)
        {
            smartPart.Visible = true;
            smartPart.BringToFront();
        }

        public virtual void OnApplySmartPartInfo(Control smartPart, SmartPartInfo smartPartInfo)
        {
        }

        public virtual void OnHide(Control smartPart)
        {
            smartPart.SendToBack();
        }

        public virtual void OnClose(Control smartPart)
        {
            Controls.Remove(smartPart);
        }

        public void RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            if (SmartPartActivated != null) SmartPartActivated(this, e);
        }

        public void RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            if (SmartPartClosing != null) SmartPartClosing(this, e);
        }
    }

    public class WindowWorkspace : IComposableWorkspace<Control, WindowSmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, WindowSmartPartInfo> _composer;
        private readonly Dictionary<Control, Form> _windows = new Dictionary<Control, Form>();
        private readonly IWin32Window _owner;

        public WindowWorkspace(IWin32Window owner)
        {
            _owner = owner;
            _composer = new WorkspaceComposer<Control, WindowSmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        public ReadOnlyCollection<object> SmartParts { get { return _composer.SmartParts; } }

        public object ActiveSmartPart { get { return _composer.ActiveSmartPart; } }

        public void Activate(object smartPart) { _composer.Activate(smartPart); }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { _composer.ApplySmartPartInfo(smartPart, smartPartInfo); }

        public void Close(object smartPart) { _composer.Close(smartPart); }

        public void Hide(object smartPart) { _composer.Hide(smartPart); }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { _composer.Show(smartPart, smartPartInfo); }

        public void Show(object smartPart) { _composer.Show(smartPart); }

        public virtual void OnShow(Control smartPart, WindowSmartPartInfo smartPartInfo)
        {
            Form form = new Form();
            form.ShowInTaskbar = false;
            smartPart.Dock = DockStyle.Fill;
            form.Controls.Add(smartPart);
            _windows[smartPart] = form;
            ApplyWindowProperties(form, smartPartInfo);
            form.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (_windows.ContainsKey(smartPart) && e.CloseReason == CloseReason.UserClosing)
                    e.Cancel = !_composer.Close(smartPart);
            };
            form.FormClosed += delegate { Forget(smartPart); };
            form.Show(_owner);
        }

        /// <summary>Sets the window's caption, size and boxes from the smart part info.</summary>
        protected virtual void ApplyWindowProperties(Form form, WindowSmartPartInfo info)
        {
            form.Text = info.Title ?? string.Empty;
            form.MaximizeBox = info.MaximizeBox;
            form.MinimizeBox = info.MinimizeBox;
            if (info.Width > 0 && info.Height > 0)
                form.ClientSize = new Size(info.Width, info.Height);
        }

        /// <summary>The window was closed by its user: the smart part leaves the workspace.</summary>
        private void Forget(Control smartPart)
        {
            Form form;
            if (!_windows.TryGetValue(smartPart, out form))
                return;
            _windows.Remove(smartPart);
            form.Controls.Remove(smartPart);
            _composer.ForceClose(smartPart);
            form.Dispose();
        }

        public virtual void OnActivate(Control smartPart)
        {
            Form form;
            if (_windows.TryGetValue(smartPart, out form) && form.Visible)
                form.BringToFront();
        }

        public virtual void OnApplySmartPartInfo(Control smartPart, WindowSmartPartInfo smartPartInfo)
        {
            Form form;
            if (_windows.TryGetValue(smartPart, out form))
                ApplyWindowProperties(form, smartPartInfo);
        }

        public virtual void OnHide(Control smartPart)
        {
            Form form;
            if (_windows.TryGetValue(smartPart, out form))
                form.Hide();
        }

        public virtual void OnClose(Control smartPart)
        {
            Form form;
            if (_windows.TryGetValue(smartPart, out form))
            {
                _windows.Remove(smartPart);
                form.Controls.Remove(smartPart);
                form.Close();
                form.Dispose();
            }
        }

        public void RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            if (SmartPartActivated != null) SmartPartActivated(this, e);
        }

        public void RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            if (SmartPartClosing != null) SmartPartClosing(this, e);
        }
    }

    /// <summary>
    /// Takes plain SmartPartInfo where CAB's TabWorkspace takes TabSmartPartInfo with a tab
    /// position, so here each new page is appended at the end.
    /// </summary>
    public class TabWorkspace : TabControl, IComposableWorkspace<Control, SmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, SmartPartInfo> _composer;
        private readonly Dictionary<Control, TabPage> _pages = new Dictionary<Control, TabPage>();

        public TabWorkspace()
        {
            _composer = new WorkspaceComposer<Control, SmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        public ReadOnlyCollection<object> SmartParts { get { return _composer.SmartParts; } }

        public object ActiveSmartPart { get { return _composer.ActiveSmartPart; } }

        public void Activate(object smartPart) { _composer.Activate(smartPart); }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { _composer.ApplySmartPartInfo(smartPart, smartPartInfo); }

        public void Close(object smartPart) { _composer.Close(smartPart); }

        public void Hide(object smartPart) { _composer.Hide(smartPart); }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { _composer.Show(smartPart, smartPartInfo); }

        public void Show(object smartPart) { _composer.Show(smartPart); }

        public virtual void OnShow(Control smartPart, SmartPartInfo smartPartInfo)
        {
            TabPage page = new TabPage(smartPartInfo.Title ?? smartPart.Text);
            smartPart.Dock = DockStyle.Fill;
            page.Controls.Add(smartPart);
            _pages[smartPart] = page;
            TabPages.Add(page);
        }

        public virtual void OnActivate(Control smartPart)
        {
            TabPage page;
            if (_pages.TryGetValue(smartPart, out page))
            {
                if (!TabPages.Contains(page))
                    TabPages.Add(page);
                SelectedTab = page;
            }
        }

        public virtual void OnApplySmartPartInfo(Control smartPart, SmartPartInfo smartPartInfo)
        {
            TabPage page;
            if (_pages.TryGetValue(smartPart, out page) && smartPartInfo.Title != null)
                page.Text = smartPartInfo.Title;
        }

        public virtual void OnHide(Control smartPart)
        {
            TabPage page;
            if (_pages.TryGetValue(smartPart, out page))
                TabPages.Remove(page);
        }

        public virtual void OnClose(Control smartPart)
        {
            TabPage page;
            if (_pages.TryGetValue(smartPart, out page))
            {
                page.Controls.Remove(smartPart);
                TabPages.Remove(page);
                _pages.Remove(smartPart);
                page.Dispose();
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedTab == null)
                return;
            foreach (KeyValuePair<Control, TabPage> p in _pages)
            {
                if (p.Value == SelectedTab && !ReferenceEquals(_composer.ActiveSmartPart, p.Key))
                {
                    _composer.SetActive(p.Key);
                    RaiseSmartPartActivated(new WorkspaceEventArgs(p.Key));
                }
            }
        }

        public void RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            if (SmartPartActivated != null) SmartPartActivated(this, e);
        }

        public void RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            if (SmartPartClosing != null) SmartPartClosing(this, e);
        }
    }

    /// <summary>Shows, filling itself, the smart part that its WorkItem holds under SmartPartName.</summary>
    public class SmartPartPlaceholder : Control
    {
        private object _smartPart;

        public SmartPartPlaceholder()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public string SmartPartName { get; set; }

        public object SmartPart
        {
            get { return _smartPart; }
            set
            {
                Control control = value as Control;
                if (control == null)
                    throw new ArgumentException("A placeholder shows only controls.");
                Controls.Clear();
                _smartPart = value;
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }
    }
}
