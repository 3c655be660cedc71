/*
 * Hosts the map: a panel for Google Earth's window, covered by a transparent overlay. The overlay
 * catches the mouse whenever the mode is not Navigate, a point is being picked, or a drag from the
 * trees is under way. Tool bar buttons and the panel's context menu send actions to the
 * presenter's context. The mode methods set the presenter's mode, check the matching button and
 * recompute the overlay. Mouse events on the overlay become context requests in panel pixels, and
 * items dropped on it go to the presenter as Create at the drop point.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
    using Siemens.Energy.Siguard.Engineer.GraphicsService.Properties;

    /// <summary>
    /// The map: Google Earth's window embedded in a panel, and a transparent panel above it that takes
    /// the mouse in the edit modes (select, drag, zoom area) and when a point is picked for an element.
    /// The tool bar starts Google Earth and switches the modes; items and types dropped on the map are
    /// placed where they are dropped.
    /// </summary>
    [SmartPart]
    public class GeoEditView : UserControl, IGeoEditView, ISmartPartInfoProvider
    {
        private GeoEditViewPresenter _presenter;
        /// <summary>
        /// Together with _hit and _dragging, decides whether the overlay is shown; any mode but
        /// Navigate shows it.
        /// </summary>
        private eActions _mode = eActions.Navigate;
        private bool _hit;
        private bool _dragging;

        private ToolStrip _toolStrip;
        private ToolStripButton _googleEarthButton;
        private ToolStripButton _navigateButton;
        private ToolStripButton _selectButton;
        private ToolStripButton _dragButton;
        private ToolStripButton _zoomAreaButton;
        private ToolStripButton _zoomInButton;
        private ToolStripButton _zoomOutButton;
        private Panel _geParentPanel;
        private TransparentPanel _transPanel;
        private ContextMenuStrip _menu;
        private ToolStripMenuItem _menuItem1;
        private ToolStripMenuItem _menuItem2;
        private ToolStripMenuItem _menuItem3;

        public GeoEditView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The object builder injects a new presenter through this setter, which also hands the
        /// presenter this view.
        /// </summary>
        [CreateNew]
        public GeoEditViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo info = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
            info.Title = "Map";
            return info;
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        #region IGeoEditView members

        public Panel GeParentPanel
        {
            get { return _geParentPanel; }
        }

        public TransparentPanel TransPanel
        {
            get { return _transPanel; }
        }

        public ToolStripMenuItem MenuItem1
        {
            get { return _menuItem1; }
        }

        public ToolStripMenuItem MenuItem2
        {
            get { return _menuItem2; }
        }

        public ToolStripMenuItem MenuItem3
        {
            get { return _menuItem3; }
        }

        public void EnableGoogleEarthButton(bool Enable)
        {
            _googleEarthButton.Enabled = Enable;
        }

        /// <summary>
        /// Covers only the six map-action buttons; the Google Earth button is switched on its own
        /// by EnableGoogleEarthButton.
        /// </summary>
        public void EnableAllGoogleButtons(bool Enable)
        {
            foreach (ToolStripItem item in new ToolStripItem[] { _navigateButton, _selectButton, _dragButton, _zoomAreaButton, _zoomInButton, _zoomOutButton })
            {
                item.Enabled = Enable;
            }
        }

        /// <summary>
        /// Each mode switch sets the presenter's mode first, then setMode checks the matching
        /// button and recomputes the overlay.
        /// </summary>
        public void OnGeoBtnNavigate()
        {
            _presenter.naviMode();
            setMode(eActions.Navigate);
        }

        public void OnGeoButtonSelect()
        {
            _presenter.selectMode();
            setMode(eActions.Select);
        }

        public void OnGeoButtonDragDrop()
        {
            _presenter.dragMode();
            setMode(eActions.Drag);
        }

        public void OnGeoZoomArea()
        {
            _presenter.zoomMode();
            setMode(eActions.ZoomArea);
        }

        public void OnGeoZoomIn()
        {
            _presenter.zoomIn(0.2);
        }

        public void OnGeoZoomOut()
        {
            _presenter.zoomOut(0.2);
        }

        public void SetCoordinatesOfRectangle(int x, int y)
        {
            _transPanel.SetCoordinatesOfRectangle(x, y);
        }

        public void RubberRectangle(int X1, int Y1, int X2, int Y2)
        {
            _transPanel.RubberRectangle(X1, Y1, X2, Y2);
        }

        /// <summary>A screen point in the map's coordinates.</summary>
        public Point PointTransformation(int x, int y)
        {
            // Drag-and-drop coordinates arrive in screen pixels. PointToClient makes them relative
            // to the map panel: screen (700, 300) with the panel's corner at (500, 200) gives
            // (200, 100).
            return _geParentPanel.PointToClient(new Point(x, y));
        }

        /// <summary>While a point is picked on the map the mouse is a cross over the transparent panel.</summary>
        public void HitMode(bool cross)
        {
            // _hit stays set until HitMode(false), which keeps the overlay up even in Navigate
            // mode.
            _hit = cross;
            _transPanel.Cursor = cross ? Cursors.Cross : Cursors.Default;
            showTransparentPanel();
        }

        public double GetZoomFactor()
        {
            return _transPanel.GetZoomFactor();
        }

        public void GetCenter(out double c1, out double c2)
        {
            _transPanel.GetCenter(out c1, out c2);
        }

        #endregion

        /// <summary>Elements dragged from the trees are dropped on the map.</summary>
        [EventSubscription("GeoDragDropStarted", ThreadOption.UserInterface)]
        public void OnDragStarted(object sender, EventArgs e)
        {
            // Showing the overlay during a drag makes the drop land on the transparent panel,
            // which allows drops, rather than on Google Earth's window.
            _dragging = true;
            showTransparentPanel();
        }

        [EventSubscription("GeoDragDropEnded", ThreadOption.UserInterface)]
        public void OnDragEnded(object sender, EventArgs e)
        {
            _dragging = false;
            showTransparentPanel();
        }

        private void setMode(eActions mode)
        {
            _mode = mode;
            // For the four modes passed here exactly one button ends up checked; zoom in and zoom
            // out have no checked state.
            _navigateButton.Checked = mode == eActions.Navigate;
            _selectButton.Checked = mode == eActions.Select;
            _dragButton.Checked = mode == eActions.Drag;
            _zoomAreaButton.Checked = mode == eActions.ZoomArea;
            showTransparentPanel();
        }

        /// <summary>Google Earth takes the mouse only in navigate mode.</summary>
        private void showTransparentPanel()
        {
            // Navigate with no pick and no drag gives false, so the mouse reaches the map; Select,
            // or a pending pick in any mode, gives true. BringToFront keeps the overlay above the
            // embedded window.
            _presenter.showTransparentPanel(_hit || _dragging || _mode != eActions.Navigate);
            _transPanel.BringToFront();
        }

        private void request(eActions action)
        {
            // Requests are dropped while the presenter has no context.
            if (_presenter.context != null)
            {
                _presenter.context.Request(action);
            }
        }

        /// <summary>The mouse on the transparent panel goes to the state of the map (picking points, rubber band).</summary>
        private void onPanelMouse(eActions action, MouseEventArgs e)
        {
            if (_presenter.context != null)
            {
                // These are the overlay's client pixels, which match the map panel's because the
                // overlay fills it.
                _presenter.context.Request(action, e.X, e.Y);
            }
        }

        private void onDragOver(object sender, DragEventArgs e)
        {
            // Only data the presenter accepts as a Create gets the copy cursor; anything else is
            // refused.
            e.Effect = _presenter.CanDragItem(e.Data, eGeoDragAction.Create) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void onDragDrop(object sender, DragEventArgs e)
        {
            _presenter.OnItemDrag(e.Data, eGeoDragAction.Create, PointTransformation(e.X, e.Y));
        }

        protected override void Dispose(bool disposing)
        {
            // The view disposes its presenter along with itself.
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        private ToolStripButton button(string text, Image image, EventHandler click)
        {
            // Each button shows only its text, is named after that text and is appended, so the
            // order of calls gives the tool bar order; _toolStrip must already exist.
            ToolStripButton item = new ToolStripButton(text, image, click);
            item.Name = text;
            item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStrip.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The tool strip is created before any button because button appends to it. Map buttons
        /// start disabled, with Navigate checked. The overlay starts hidden and maps a right-button
        /// down to RightMouseDown and any other button to LeftMouseDown; it forwards only
        /// left-button releases. The map panel is added before the tool strip, so the tool strip
        /// docks first and the fill panel takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this._toolStrip = new ToolStrip();
            this._geParentPanel = new Panel();
            this._transPanel = new TransparentPanel();
            this._menu = new ContextMenuStrip();
            this.SuspendLayout();

            this._toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this._googleEarthButton = button("Start Google Earth", Resources.RestartGoogleEarth, delegate { _presenter.PutGoogleEarthInApp(); });
            this._toolStrip.Items.Add(new ToolStripSeparator());
            this._navigateButton = button("Navigate", Resources.Navigate, delegate { request(eActions.Navigate); });
            this._selectButton = button("Select", Resources.Select, delegate { request(eActions.Select); });
            this._dragButton = button("Drag", Resources.Drag, delegate { request(eActions.Drag); });
            this._zoomAreaButton = button("Zoom area", Resources.ZoomSelect, delegate { request(eActions.ZoomArea); });
            this._zoomInButton = button("Zoom in", Resources.ZoomIn, delegate { request(eActions.ZoomIn); });
            this._zoomOutButton = button("Zoom out", Resources.ZoomOut, delegate { request(eActions.ZoomOut); });
            this._navigateButton.Checked = true;
            EnableAllGoogleButtons(false);

            this._menuItem1 = new ToolStripMenuItem("Navigate", Resources.Navigate, delegate { request(eActions.Navigate); });
            this._menuItem2 = new ToolStripMenuItem("Select", Resources.Select, delegate { request(eActions.Select); });
            this._menuItem3 = new ToolStripMenuItem("Zoom area", Resources.ZoomSelect, delegate { request(eActions.ZoomArea); });
            this._menu.Items.AddRange(new ToolStripItem[] { this._menuItem1, this._menuItem2, this._menuItem3 });

            this._geParentPanel.Name = "GeParentPanel";
            this._geParentPanel.Dock = DockStyle.Fill;
            this._geParentPanel.BackColor = SystemColors.AppWorkspace;
            this._geParentPanel.ContextMenuStrip = this._menu;
            this._geParentPanel.Controls.Add(this._transPanel);

            this._transPanel.Name = "TransPanel";
            this._transPanel.Dock = DockStyle.Fill;
            this._transPanel.Visible = false;
            this._transPanel.AllowDrop = true;
            this._transPanel.MouseDown += delegate(object sender, MouseEventArgs e) { onPanelMouse(e.Button == MouseButtons.Right ? eActions.RightMouseDown : eActions.LeftMouseDown, e); };
            this._transPanel.MouseUp += delegate(object sender, MouseEventArgs e) { if (e.Button == MouseButtons.Left) onPanelMouse(eActions.LeftMouseUp, e); };
            this._transPanel.MouseMove += delegate(object sender, MouseEventArgs e) { onPanelMouse(eActions.MouseMove, e); };
            this._transPanel.DragEnter += onDragOver;
            this._transPanel.DragOver += onDragOver;
            this._transPanel.DragDrop += onDragDrop;

            this.Controls.Add(this._geParentPanel);
            this.Controls.Add(this._toolStrip);
            this.Name = "GeoEditView";
            this.Size = new Size(510, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
