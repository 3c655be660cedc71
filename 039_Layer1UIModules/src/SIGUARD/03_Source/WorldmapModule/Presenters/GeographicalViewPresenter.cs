/*
 * Hosts a map widget inside the view and turns mouse activity on a transparent overlay panel into
 * map calls. The presenter gets the map, configuration and data-point services by injection and
 * passes each one on to a control manager. It places the widget in the view's parent panel once
 * the map service reports ready. A mode (navigate, drag, select, zoom), set through the public
 * mode methods, decides how the overlay reacts. A separate state field tracks a gesture in
 * progress between press and release. The overlay must be attached through setTransparentPanel,
 * which OnViewReady does, before any handler can act. In drag mode, moving over channels opens a
 * tooltip whose channel ids are registered with a channel data provider taken from the data-point
 * service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    /// <summary>
    /// Presenter for IGeographicalView; all map actions go through the injected map service's
    /// widget, content and selection parts.
    /// </summary>
    public class GeographicalViewPresenter : Presenter<IGeographicalView>
    {
        /// <summary>
        /// Active tool chosen by the public mode methods; it picks the branch each overlay mouse
        /// handler takes.
        /// </summary>
        private enum MouseContext
        {
            NaviMode, DragMode, SelectMode, ZoomMode
        }

        /// <summary>
        /// Set by the enter and leave handlers; most handlers act only while this is inPanel.
        /// </summary>
        private enum MousePosition
        {
            inPanel, outPanel
        }

        /// <summary>
        /// Gesture in progress: set on mouse down (or on hover for zoom), and set back to none when
        /// the gesture ends or the mode changes.
        /// </summary>
        private enum MouseState
        {
            none, selecting, zooming, dragging
        }

        #region Private Fields
        private MousePosition m_mousePos = MousePosition.outPanel;
        private MouseContext m_mouseContext;
        private MouseState m_mouseState;
        /// <summary>
        /// Overlay pixel coordinates. (m_x1, m_y1) is the press point, or the last move point in
        /// drag mode. (m_x2, m_y2) is the current or release point, clamped to the panel's width
        /// and height.
        /// </summary>
        private int m_x1, m_y1, m_x2, m_y2;
        private TransparentPanel m_TransparentPanel;

        private GeoToolTip m_ToolTip;

        /// <summary>
        /// Channel data provider looked up on the data-point service; showToolTip and hideToolTip
        /// subscribe and unsubscribe the tooltip with it.
        /// </summary>
        private IxChannelDataProvider _channelDataToolTip;

        /// <summary>
        /// Pointer position at the last tooltip refresh; -1 until the first one. It is used to skip
        /// refreshes for small moves.
        /// </summary>
        private int dragX = -1;
        private int dragY = -1;

        /// <summary>
        /// Created at construction so that each service setter can forward its service to it.
        /// </summary>
        private GeoControlManager m_ControlManager = new GeoControlManager();

        private global::Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IDPService dpService;

        private global::Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IGEService _geservice;

        private global::Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IConfigurationService configService;
        #endregion

        #region Contructor

        public GeographicalViewPresenter()
        {
        }
        #endregion

        #region Service Dependency

        [ServiceDependency]
        public Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IGEService GeService
        {
            // Stores the map service and hands it on to the control manager.
            set
            {
                _geservice = value;
                m_ControlManager.setGeService(value);
            }
        }
        
        [ServiceDependency]
        public Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IConfigurationService ConfigurationService
        {
            set
            {
                configService = value;
                m_ControlManager.setConfigService(value);
            }
        }

        [ServiceDependency]
        public Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IDPService DpService
        {
            // Besides storing the service, this builds the tooltip with whatever configService
            // holds at this moment. The tooltip therefore gets the configuration service only if
            // ConfigurationService was injected before this setter runs.
            set
            {
                dpService = value;

                // The provider is fetched by the name GeoChannelProvider, and every later tooltip
                // subscribe, add and remove call goes to it.
                _channelDataToolTip = dpService.GetChannelDataProvider( "GeoChannelProvider" );

                m_ControlManager.setDpService(value);
                m_ToolTip = new GeoToolTip(configService);
            }
        }

        #endregion

        #region Overidden methods
        /// <summary>
        /// The overlay is wired before the base call and before the widget is placed, so the mouse
        /// handlers have a panel to check from the start.
        /// </summary>
        public override void OnViewReady()
        {
            setTransparentPanel(View.TransPanel);
            base.OnViewReady();
            PutGoogleEarthInApp();
        }
        /// <summary>
        /// Lets the widget run its Rescue step, if a widget exists, before the view is closed.
        /// </summary>
        public override void OnCloseView()
        {
            if (_geservice.GeWidget != null)
            {
                _geservice.GeWidget.Rescue();
            }
            CloseView();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Each mode method resets any gesture to none, updates the cursor, and shows or hides the
        /// overlay. Only navigation mode hides it; while hidden, every overlay handler does nothing
        /// because each one checks Visible.
        /// </summary>
        public void dragMode()
        {
            m_mouseContext = MouseContext.DragMode;
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            showTransparentPanel(true);
        }
        public void naviMode()
        {
            m_mouseContext = MouseContext.NaviMode;
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            showTransparentPanel(false); //hide transParentPanel
        }
        public void zoomMode()
        {
            m_mouseContext = MouseContext.ZoomMode;
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            showTransparentPanel(true);
        }
        public void selectMode()
        {
            m_mouseContext = MouseContext.SelectMode;
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            showTransparentPanel(true);
        }
        /// <summary>
        /// The amount is passed unchanged to the widget; zoomOut does the same.
        /// </summary>
        public void zoomIn(double amount)
        {
            _geservice.GeWidget.ZoomIn( amount );
        }
        public void zoomOut(double amount)
        {
            _geservice.GeWidget.ZoomOut( amount );
        }

        /// <summary>
        /// The layer name goes straight to the content service, with no check here; HideLayer works
        /// the same way.
        /// </summary>
        public void ShowLayer(string ViewName)
        {
            _geservice.GeContent.ShowGoogleEarthLayer( ViewName );
        }

        public void HideLayer(string ViewName)
        {
            _geservice.GeContent.HideGoogleEarthLayer( ViewName );
        }

        /// <summary>
        /// If the service is not ready, it is only started, and the widget is placed later by
        /// OnGeoReady when GeoReady arrives with true. If it is ready, the widget is placed now and
        /// may return another panel, which the view then adopts. In both cases the view's button is
        /// disabled; OnGeoReady re-enables it on a false start.
        /// </summary>
        public void PutGoogleEarthInApp()
        {
            if ( _geservice.Ready() == false )
            {
                _geservice.Start();
            }
            else
            {
                System.Windows.Forms.Panel parentPanel= _geservice.GeWidget.SetWidgetInPanel(View.GeParentPanel);
                // Reference comparison, so any other panel instance returned by the widget becomes
                // the view's parent panel.
                if ((object)parentPanel != (object)View.GeParentPanel)
                {
                    View.SetParentPanel(parentPanel);
                }

            }
            View.EnableGoogleEarthButton(false);
        }

        public void Rescue()
        {
            if ( _geservice.GeWidget != null )
            {
                _geservice.GeWidget.Rescue();
            }
        }

        #endregion

        #region Events Subscription
        
        /// <summary>
        /// Runs on the UI thread. True places the widget in the current parent panel; false
        /// re-enables the button disabled in PutGoogleEarthInApp.
        /// </summary>
        [EventSubscription("GeoReady", ThreadOption.UserInterface)]
        public void OnGeoReady(object sender, global::Microsoft.Practices.CompositeUI.Utility.DataEventArgs<Boolean> e)
        {
            bool data = e.Data;

            if (data)
            {
                _geservice.GeWidget.SetWidgetInPanel(View.GeParentPanel);
            }
            else
            {
                View.EnableGoogleEarthButton(true);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only drag mode gets the cross cursor; every other mode gets the default cursor.
        /// </summary>
        private void setMouseCursor(MouseContext context, MouseState state)
        {
            if (context == MouseContext.DragMode)
            {
                View.Cursor = System.Windows.Forms.Cursors.Cross;
            }
            else
            {
                View.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Subscribes each overlay mouse event to the handlers below. A null panel is ignored and
        /// m_TransparentPanel stays unset, so showTransparentPanel and drawSelectionRect then do
        /// nothing.
        /// </summary>
        public void setTransparentPanel(TransparentPanel TransparentPanel)
        {
            if (TransparentPanel != null)
            {
                m_TransparentPanel = TransparentPanel;
                m_TransparentPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(tp_MouseClick);
                m_TransparentPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(tp_MouseDoubleClick);
                m_TransparentPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(tp_MouseDown);
                m_TransparentPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(tp_MouseUp);
                m_TransparentPanel.MouseWheel += new System.Windows.Forms.MouseEventHandler(tp_MouseWheel);


                m_TransparentPanel.MouseLeave += new System.EventHandler(tp_MouseLeave);
                m_TransparentPanel.MouseEnter += new System.EventHandler(tp_MouseEnter);
                m_TransparentPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(tp_MouseMove);
                m_TransparentPanel.MouseHover += new System.EventHandler(tp_MouseHover);
            }
        }

        /// <summary>
        /// Marks the pointer as outside, so move, press, release, wheel and hover input is ignored
        /// until it re-enters. The cursor is set as if no gesture were active.
        /// </summary>
        private void tp_MouseLeave(object sender, EventArgs e)
        {
            if (m_TransparentPanel.Visible)
            {
                m_mousePos = MousePosition.outPanel;
                setMouseCursor(m_mouseContext, MouseState.none);
                hideToolTip();
            }
        }

        /// <summary>
        /// Re-entering restores the cursor for the current gesture state and hides any tooltip left
        /// open.
        /// </summary>
        private void tp_MouseEnter(object sender, EventArgs e)
        {
            if (m_TransparentPanel.Visible)
            {
                m_mousePos = MousePosition.inPanel;
                setMouseCursor(m_mouseContext, m_mouseState);
                hideToolTip();
            }
        }

        /// <summary>
        /// In drag mode, moving tracks the pointer and shows a tooltip for the channels under it. A
        /// move after a press sets dragging back to none, so mouse up centres the map only if no
        /// move event arrived between press and release.
        /// </summary>
        private void tp_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.DragMode:
                        m_x1 = e.X;
                        m_y1 = e.Y;
                        showToolTip(m_x1, m_y1);
                        if (m_mouseState == MouseState.dragging)
                            m_mouseState = MouseState.none;
                        break;
                    case MouseContext.NaviMode:
                        hideToolTip();
                        break;
                    case MouseContext.SelectMode:
                        hideToolTip();
                        if (m_mouseState == MouseState.selecting)
                        {
                            // Clamping limits only the upper end. For example, on a 300-pixel-wide
                            // panel a move to x=350 draws to x=300, while a negative x passes
                            // through unchanged.
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                            drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                        }
                        break;
                    case MouseContext.ZoomMode:
                        hideToolTip();
                        if (m_mouseState == MouseState.zooming)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                            drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Any click on the visible overlay hides the tooltip, even when the pointer is marked
        /// outside.
        /// </summary>
        private void tp_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible)
            {
                hideToolTip();
            }
        }

        /// <summary>
        /// In zoom mode, a double click centres the map on the click point and then zooms in by
        /// 0.2. In select mode, it cancels a selection still in progress.
        /// </summary>
        private void tp_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.NaviMode:
                        break;
                    case MouseContext.DragMode:
                        break;
                    case MouseContext.SelectMode:
                        if (m_mouseState == MouseState.selecting)
                            m_mouseState = MouseState.none;
                        break;
                    case MouseContext.ZoomMode:
                        _geservice.GeWidget.CenterMap(e.X, e.Y);
                        _geservice.GeWidget.ZoomIn( 0.2 );
                        break;
                }
            }
        }

        /// <summary>
        /// A press records the start point and arms the gesture that matches the mode. Release,
        /// move and hover then check that state.
        /// </summary>
        private void tp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.DragMode:
                        m_x1 = e.X;
                        m_y1 = e.Y;
                        m_mouseState = MouseState.dragging;
                        break;
                    case MouseContext.NaviMode:
                        m_mouseState = MouseState.none;
                        break;
                    case MouseContext.SelectMode:
                        m_x1 = e.X;
                        m_y1 = e.Y;
                        m_mouseState = MouseState.selecting;
                        break;
                    case MouseContext.ZoomMode:
                        m_x1 = e.X;
                        m_y1 = e.Y;
                        m_mouseState = MouseState.zooming;
                        break;
                    default:
                        m_x1 = e.X;
                        m_y1 = e.Y;
                        break;
                }
            }
        }

        /// <summary>
        /// Release finishes the armed gesture for the current mode and sets the state back to none.
        /// </summary>
        private void tp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.NaviMode:
                        break;
                    case MouseContext.DragMode:
                        if (m_mouseState == MouseState.dragging)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                            // The map is centred on the release point, not the press point.
                            _geservice.GeWidget.CenterMap( m_x2, m_y2 );
                            m_mouseState = MouseState.none;
                        }
                        break;
                    case MouseContext.SelectMode:
                        // Corners are normalised before selecting. A press at (120, 80) and
                        // release at (40, 200) give minX 40, minY 80, maxX 120, maxY 200, so
                        // Select gets the top-left corner first whatever the drag direction.
                        Int32 maxX, maxY, minX, minY;
                        if (m_mouseState == MouseState.selecting)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                            maxX = Math.Max(m_x2, m_x1);
                            minX = Math.Min(m_x2, m_x1);
                            maxY = Math.Max(m_y2, m_y1);
                            minY = Math.Min(m_y2, m_y1);
                            _geservice.GeSelection.Select( minX, minY, maxX, maxY );
                            m_mouseState = MouseState.none;
                            m_TransparentPanel.ShowSelection(false);
                        }
                        break;
                    case MouseContext.ZoomMode:
                        if (m_mouseState == MouseState.zooming)
                        {
                            // The overlay supplies the zoom factor and centre for the rectangle it
                            // drew. A factor of exactly 1 sends no zoom and skips Reset, but the
                            // gesture still ends and the rectangle is hidden.
                            double factor = m_TransparentPanel.GetZoomFactor();
                            double cx, cy;
                            cx = 0; cy = 0;
                            m_TransparentPanel.GetCenter(out cx, out cy);
                            if (factor != 1)
                            {
                                _geservice.GeWidget.ZoomAtPoint( (int)cx, (int)cy, factor );
                                m_TransparentPanel.Reset();
                            }
                            m_mouseState = MouseState.none;
                            m_TransparentPanel.ShowSelection(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The wheel zooms only in zoom mode with no rectangle gesture in progress. The raw delta
        /// is passed as the amount, for example 120 for one forward notch to ZoomIn; backward turns
        /// go to ZoomOut.
        /// </summary>
        private void tp_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.NaviMode:
                        break;
                    case MouseContext.DragMode:
                        break;
                    case MouseContext.SelectMode:
                        break;
                    case MouseContext.ZoomMode:
                        if (m_mouseState == MouseState.none)
                        {
                            if (e.Delta > 0)
                            {
                                _geservice.GeWidget.ZoomIn( e.Delta );
                            }
                            else
                            {
                                _geservice.GeWidget.ZoomOut( e.Delta );
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// In zoom mode, hovering while any mouse button is held starts a zoom gesture, even if no
        /// press was seen on the overlay.
        /// </summary>
        private void tp_MouseHover(object sender, EventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.NaviMode:
                        break;
                    case MouseContext.DragMode:
                        break;
                    case MouseContext.SelectMode:
                        break;
                    case MouseContext.ZoomMode:
                        if (System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.None)
                            m_mouseState = MouseState.zooming;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Every show or hide also resets the gesture, so toggling the overlay drops a
        /// half-finished drag, selection or zoom. BringToFront raises the overlay above its sibling
        /// controls.
        /// </summary>
        public void showTransparentPanel(bool show)
        {
            if (m_TransparentPanel != null)
            {
                if (show)
                {
                    m_TransparentPanel.Show();
                    m_TransparentPanel.BringToFront();
                }
                else
                {
                    m_TransparentPanel.Hide();
                }
                m_mouseState = MouseState.none;
            }
        }

        /// <summary>
        /// Does nothing while the overlay is missing or hidden; otherwise the overlay draws and
        /// shows the rectangle between the two points.
        /// </summary>
        private void drawSelectionRect(int x1, int y1, int x2, int y2)
        {
            if (m_TransparentPanel != null && m_TransparentPanel.Visible)
            {
                Point p1 = new Point(x1, y1);
                Point p2 = new Point(x2, y2);
                m_TransparentPanel.SetSelection(p1, p2);
                m_TransparentPanel.ShowSelection(true);
            }
        }

        /// <summary>
        /// Replaces the tooltip instance; later show, hide and locator calls use the new one.
        /// </summary>
        public void setGeoToolTip(GeoToolTip geoToolTip)
        {
            m_ToolTip = geoToolTip;
        }

        /// <summary>
        /// Finds the channels under the point and, when their count changed, re-registers the
        /// tooltip with the provider. The order is: remove old ids, unsubscribe, move, set new ids,
        /// subscribe, add ids, start, show.
        /// </summary>
        private void showToolTip(int x, int y)
        {
            if (m_ToolTip == null) return;

            if (_geservice == null) return;

            if (m_ToolTip.Visible)   //already in use
            {
                // While the tooltip is visible, the refresh is skipped when either axis is within
                // 5 pixels of the last refresh. For example, last (100, 100) and now (103, 140)
                // returns because x moved only 3.
                if (Math.Abs(dragX - x) <= 5 || Math.Abs(dragY - y) <= 5)//do not open toolTip window for every pixel the mouse is dragging, get location after it´s fixed 
                {
                    return;
                }
            }

            dragX = x;
            dragY = y;

            try
            {
                List<long> qTeile = new List<long>();
                IEnumerable<long> results = _geservice.GeSelection.ChannelsOnPoint( x, y );
                // A null or empty result leaves qTeile empty, which hides the tooltip below.
                if ( results != null && results.Count() > 0 )
                {
                    qTeile.AddRange( results );
                }

                if (qTeile.Count <= 0)
                {
                    hideToolTip();
                    return;
                }

                if (m_ToolTip.Visible)   //already in use
                {
                    // Only counts are compared, so a different set of channels with the same count
                    // keeps the current tooltip content.
                    if (m_ToolTip.Measurements.Count() == qTeile.Count)  // this means there is a toolTip for this polygon yet, no refresh
                    {
                        return;
                    }
                }

                // first remove old toolTip data
                _channelDataToolTip.RemoveChannelIds( m_ToolTip, m_ToolTip.Measurements );

                _channelDataToolTip.UnsubscribeCallBack( m_ToolTip );

                // Placed 20 pixels right of and below the pointer in screen coordinates, taken
                // from Control.MousePosition rather than the overlay-relative x and y.
                Point p = new Point( System.Windows.Forms.Control.MousePosition.X + 20, System.Windows.Forms.Control.MousePosition.Y + 20 );
                m_ToolTip.MoveTo(p);

                m_ToolTip.setMeasurementIds( qTeile );

                // second add new toolTip data
                _channelDataToolTip.SubscribeCallBack( m_ToolTip );
                _channelDataToolTip.SetPixelWidth( 400 );

                _channelDataToolTip.AddChannelIds( m_ToolTip, m_ToolTip.Measurements );

                m_ToolTip.Start();

                m_ToolTip.Show();

                View.GeParentPanel.Focus();  // to give the focus back to the googleEarthPanel (and not to the tooltip)
            }
            catch (Exception e)
            {
                string emesg = e.Message;
            }
        }

        /// <summary>
        /// Only a visible tooltip is unsubscribed, hidden and stopped. Its channel ids stay added
        /// to the provider until the next refresh in showToolTip removes them.
        /// </summary>
        private void hideToolTip()
        {
            if (m_ToolTip == null) return;

            if ( !m_ToolTip.Visible ) return;

            _channelDataToolTip.UnsubscribeCallBack( m_ToolTip );

            m_ToolTip.Hide();
            m_ToolTip.Stop();
        }

        /// <summary>
        /// Forwards the new current locator to the tooltip, if there is one.
        /// </summary>
        [EventSubscription("LocatorChanged")]
        public void onLocatorChanged(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<LocatorInformation> e)
        {
            if ( m_ToolTip != null )
            {
                m_ToolTip.OnLocatorChange(e.Data.CurrentLocator);
            }
        }
        #endregion
    }
}
