// Stand-in for WeifenLuo's DockPanel Suite (WeifenLuo.WinFormsUI.Docking): a DockPanel that holds
// DockContent windows as tabs in a document area or in a bottom area, or floats them in windows of
// their own. Only what the project's dock workspace and views use.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public enum DockState { Unknown, Float, Document, DockBottom }

    /// <summary>The docking state of one DockContent.</summary>
    public class DockContentHandler
    {
        private readonly DockContent _content;
        private DockState _dockState = DockState.Unknown;

        internal DockContentHandler(DockContent content)
        {
            _content = content;
        }

        public DockPanel DockPanel { get; internal set; }

        public string TabText { get; set; }

        public bool IsFloat
        {
            get { return _dockState == DockState.Float; }
        }

        public DockState DockState
        {
            get { return _dockState; }
            set
            {
                // Any of the four states is taken as given here, with no DockAreas to check it
                // against, whereas the suite refuses a state that the content's DockAreas do not
                // allow.
                if (_dockState == value)
                    return;
                _dockState = value;
                if (DockPanel != null)
                    DockPanel.Place(_content);
                if (DockStateChanged != null)
                    DockStateChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler DockStateChanged;
    }

    /// <summary>A window that a DockPanel hosts.</summary>
    public class DockContent : Form
    {
        private readonly DockContentHandler _handler;

        public DockContent()
        {
            _handler = new DockContentHandler(this);
        }

        public DockContentHandler DockHandler { get { return _handler; } }

        public string TabText
        {
            get { return _handler.TabText; }
            set { _handler.TabText = value; }
        }

        public DockState DockState
        {
            get { return _handler.DockState; }
            set { _handler.DockState = value; }
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            _handler.DockPanel = dockPanel;
            if (_handler.DockState == dockState)
                dockPanel.Place(this);
            else
                _handler.DockState = dockState;
        }

        public void Activate(bool focus)
        {
            if (_handler.DockPanel != null)
                _handler.DockPanel.Select(this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (_handler.DockPanel != null)
                _handler.DockPanel.Unplace(this);
        }
    }

    /// <summary>Lays out its DockContents: documents as tabs filling it, bottom contents as tabs below,
    /// floating ones in their own windows.</summary>
    public class DockPanel : Panel
    {
        private readonly TabControl _documents = new TabControl();
        private readonly TabControl _bottom = new TabControl();
        private readonly Splitter _splitter = new Splitter();
        private readonly Dictionary<DockContent, TabPage> _pages = new Dictionary<DockContent, TabPage>();

        public DockPanel()
        {
            _documents.Dock = DockStyle.Fill;
            _bottom.Dock = DockStyle.Bottom;
            _bottom.Height = 220;
            _bottom.Visible = false;
            _splitter.Dock = DockStyle.Bottom;
            _splitter.Visible = false;
            Controls.Add(_documents);
            Controls.Add(_splitter);
            Controls.Add(_bottom);
            foreach (TabControl tabs in new TabControl[] { _documents, _bottom })
            {
                TabControl owner = tabs;
                ContextMenuStrip menu = new ContextMenuStrip();
                menu.Items.Add("Float", null, delegate { DockContent c = ContentOf(owner.SelectedTab); if (c != null) c.DockState = DockState.Float; });
                menu.Items.Add("Close", null, delegate { DockContent c = ContentOf(owner.SelectedTab); if (c != null) c.Close(); });
                tabs.ContextMenuStrip = menu;
            }
        }

        private DockContent ContentOf(TabPage page)
        {
            foreach (KeyValuePair<DockContent, TabPage> p in _pages)
                if (p.Value == page)
                    return p.Key;
            return null;
        }

        internal void Select(DockContent content)
        {
            TabPage page;
            if (_pages.TryGetValue(content, out page))
                ((TabControl)page.Parent).SelectedTab = page;
            else if (content.Visible)
                content.BringToFront();
        }

        internal void Unplace(DockContent content)
        {
            TabPage page;
            if (_pages.TryGetValue(content, out page))
            {
                _pages.Remove(content);
                TabControl tabs = (TabControl)page.Parent;
                page.Controls.Remove(content);
                if (tabs != null)
                    tabs.TabPages.Remove(page);
                page.Dispose();
            }
            _bottom.Visible = _splitter.Visible = _bottom.TabPages.Count > 0;
        }

        internal void Place(DockContent content)
        {
            Unplace(content);
            if (content.IsDisposed)
                return;
            if (content.DockState == DockState.Float)
            {
                // A floating content becomes its own top-level form, owned by the panel's form.
                // The suite instead places floating contents in a FloatWindow, which can hold
                // several of them.
                content.Hide();
                content.TopLevel = true;
                content.FormBorderStyle = FormBorderStyle.Sizable;
                content.Show(FindForm());
                return;
            }
            TabControl tabs = content.DockState == DockState.DockBottom ? _bottom : _documents;
            content.Hide();
            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            TabPage page = new TabPage(content.TabText ?? content.Text);
            page.Controls.Add(content);
            _pages[content] = page;
            tabs.TabPages.Add(page);
            tabs.SelectedTab = page;
            content.Show();
            _bottom.Visible = _splitter.Visible = _bottom.TabPages.Count > 0;
        }
    }
}
