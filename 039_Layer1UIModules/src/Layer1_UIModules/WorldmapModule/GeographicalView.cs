/*
 * The world map document view builds its tool bar and panels in code and forwards each tool bar
 * click to the presenter. It also lets the presenter replace the map panel and reach the
 * transparent overlay and the mode menu items. The container creates the presenter, which starts
 * on load. Close asks the presenter to close the view, and disposing the control first calls the
 * presenter's Rescue and then disposes the presenter. Its smart part info docks the view as a
 * document that measures 800 by 500 when floating.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    /// <summary>
    /// The world map: the geo service's map in GeParentPanel, the transparent panel above it for the mouse
    /// modes, and a tool bar (Google Earth, navigate / drag / select, zoom area, zoom in and out).
    /// </summary>
    [SmartPart]
    public class GeographicalView : UserControl, IGeographicalView, ISmartPartInfoProvider
    {
        /// <summary>
        /// This fraction is passed to the presenter's zoom in or zoom out call on each click.
        /// </summary>
        private const double ZoomStep = 0.2;

        private GeographicalViewPresenter _presenter;
        private Panel _geParentPanel = new Panel();
        private TransparentPanel _transPanel = new TransparentPanel();
        private ToolStrip _toolStrip = new ToolStrip();
        private ToolStripButton _googleEarthButton = new ToolStripButton("Google Earth", Properties.Resources.google_earth);
        private ToolStripDropDownButton _modeButton = new ToolStripDropDownButton("Mode", Properties.Resources.Pointer);
        private ToolStripMenuItem _naviItem = new ToolStripMenuItem("Navigate", Properties.Resources.NaviMode);
        private ToolStripMenuItem _dragItem = new ToolStripMenuItem("Drag", Properties.Resources.DragMode_1);
        private ToolStripMenuItem _selectItem = new ToolStripMenuItem("Select", Properties.Resources.SelectMode);
        private ToolStripButton _zoomAreaButton = new ToolStripButton("Zoom area", Properties.Resources.zoomarea);
        private ToolStripButton _zoomInButton = new ToolStripButton("Zoom in", Properties.Resources.zoomin);
        private ToolStripButton _zoomOutButton = new ToolStripButton("Zoom out", Properties.Resources.zoomout);

        public GeographicalView()
        {
            InitializeComponent();
        }

        [CreateNew]
        public GeographicalViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            _geParentPanel.Dock = DockStyle.Fill;
            _transPanel.Dock = DockStyle.Fill;
            _transPanel.Visible = false;
            _modeButton.DropDownItems.AddRange(new ToolStripItem[] { _naviItem, _dragItem, _selectItem });
            _toolStrip.Items.AddRange(new ToolStripItem[] { _googleEarthButton, _modeButton, _zoomAreaButton, _zoomInButton, _zoomOutButton });
            foreach (ToolStripItem item in _toolStrip.Items)
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                item.ToolTipText = item.Text;
            }
            _googleEarthButton.Click += delegate { _presenter.PutGoogleEarthInApp(); };
            _naviItem.Click += delegate { _presenter.naviMode(); };
            _dragItem.Click += delegate { _presenter.dragMode(); };
            _selectItem.Click += delegate { _presenter.selectMode(); };
            _zoomAreaButton.Click += delegate { _presenter.zoomMode(); };
            _zoomInButton.Click += delegate { _presenter.zoomIn(ZoomStep); };
            _zoomOutButton.Click += delegate { _presenter.zoomOut(ZoomStep); };
            Controls.Add(_transPanel);
            Controls.Add(_geParentPanel);
            Controls.Add(_toolStrip);
            Name = "GeographicalView";
            Size = new System.Drawing.Size(800, 500);
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>Closes the map: Google Earth's window is rescued and the view leaves its workspace.</summary>
        public void Close()
        {
            _presenter.OnCloseView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                // Rescue runs while the presenter is still alive, before it is disposed.
                // _presenter is then cleared so that a second Dispose call skips this block.
                _presenter.Rescue();
                _presenter.Dispose();
                _presenter = null;
            }
            base.Dispose(disposing);
        }

        #region IGeographicalView Members

        public Panel GeParentPanel
        {
            get { return _geParentPanel; }
        }

        public void SetParentPanel(Panel panel)
        {
            Controls.Remove(_geParentPanel);
            _geParentPanel = panel;
            _geParentPanel.Dock = DockStyle.Fill;
            Controls.Add(_geParentPanel);
            // Sending the map panel and then the tool strip to the back restores the layout order:
            // the tool strip docks at the top, the new panel fills the rest, and the transparent
            // panel stays in front.
            _geParentPanel.SendToBack();
            _toolStrip.SendToBack();
        }

        public TransparentPanel TransPanel
        {
            get { return _transPanel; }
        }

        public ToolStripMenuItem MenuItem1
        {
            get { return _naviItem; }
        }

        public ToolStripMenuItem MenuItem2
        {
            get { return _dragItem; }
        }

        public ToolStripMenuItem MenuItem3
        {
            get { return _selectItem; }
        }

        public void EnableGoogleEarthButton(bool Enable)
        {
            _googleEarthButton.Enabled = Enable;
        }

        #endregion

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            SiguardDockPanelSmartPartInfo info = new SiguardDockPanelSmartPartInfo();
            info.Title = "World Map";
            info.Description = "Siguard World Map";
            info.SiguardDockType = eSiguardDocType.Document;
            // The floating size matches the control's design size of 800 by 500.
            info.FloatWidth = 800;
            info.FloatHeight = 500;
            return info;
        }
    }
}
