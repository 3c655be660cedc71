/*
 * Embeds the map widget supplied by the injected geo service into the view, and reads mouse
 * gestures on a transparent overlay panel according to the current editor mode. OnViewReady wires
 * the overlay's mouse events and then either starts the service or places its widget in the view's
 * parent panel. When the service later raises GeoReady, the widget is placed in that panel or the
 * view's button is enabled again. The mode methods set the mouse context, drop any gesture in
 * progress and show or hide the overlay. Mouse-down arms a gesture, mouse-move draws the rubber
 * band, and mouse-up turns the gesture into a centring, camera or selection call on the service.
 */
using System;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoEditViewPresenter : Presenter<IGeoEditView>
    {
        #region private presenter members
        /// <summary>
        /// Set only through the injected GeService property. OnViewReady already dereferences it
        /// through PutGoogleEarthInApp, so injection has to happen before the view is ready.
        /// </summary>
        private IGEService _geservice;
        #endregion
        #region private presenter members
        private IConfigurationService configService = null;
        #endregion
        #region mouse handling members
        /// <summary>
        /// The overlay panel whose mouse events drive the editor. It stays null until
        /// setTransparentPanel gets a non-null panel, which is why showTransparentPanel and
        /// drawSelectionRect check for null.
        /// </summary>
        TransparentPanel m_TransparentPanel = null;
        /// <summary>
        /// Editor mode chosen by the mode methods below; each mouse handler switches on it to
        /// decide what an event means.
        /// </summary>
        enum MouseContext
        {
            NaviMode = 0,
            DragMode,
            SelectMode,
            ZoomMode,
        }
        /// <summary>
        /// Kept up to date by MouseEnter and MouseLeave. The handlers ignore every event unless the
        /// pointer is inPanel, and the start value outPanel means nothing reacts until the first
        /// MouseEnter.
        /// </summary>
        enum MousePosition
        {
            inPanel = 0,
            outPanel,
        }

        /// <summary>
        /// Gesture in progress: none between gestures, armed by mouse-down (or by hover in zoom
        /// mode), and cleared by mouse-up, by every mode change and by showTransparentPanel.
        /// </summary>
        enum MouseState
        {
            none = 0,
            selecting,
            zooming,
            dragging
        }
        MousePosition m_mousePos = MousePosition.outPanel;
        MouseContext m_mouseContext = MouseContext.NaviMode;
        MouseState m_mouseState = MouseState.none;
        /// <summary>
        /// m_x1/m_y1 hold the gesture start in overlay client coordinates. m_x2/m_y2 hold the
        /// current or end point, capped only at the panel's width and height: on a 400-pixel-wide
        /// panel, a release at x=450 gives m_x2=400.
        /// </summary>
        int m_x1 = 0;
        int m_y1 = 0;
        int m_x2 = 0;
        int m_y2 = 0;
        #endregion

        #region dependency injected services

        /// <summary>
        /// The composite UI container injects these write-only properties when it builds the
        /// presenter.
        /// </summary>
        [ServiceDependency]
        public IGEService GeService
        {
            set { _geservice = value; }
        }
        [ServiceDependency]
        public IConfigurationService ConfigurationService
        {
            set { configService = value; }
        }
        #endregion
        #region Construction Destruction
        public GeoEditViewPresenter()
        {
        }
        /// <summary>
        /// The overlay is wired first so its events are handled once the view is live. The widget
        /// is embedded last because that step reads View.GeParentPanel and the view's button.
        /// </summary>
        public override void OnViewReady()
        {
            setTransparentPanel(View.TransPanel);
            base.OnViewReady();
            PutGoogleEarthInApp();
        }
        public override void OnCloseView()
        {
            base.CloseView();
        }
        #endregion
        #region Editor Functions
        // called by the geo editor view when the mode is changing
        public void dragMode()
        {
            m_mouseContext = MouseContext.DragMode;
            // The gesture state is reset so that a rubber band or drag begun in the previous mode
            // cannot finish in the new one; each mode method follows the same pattern.
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            // The overlay is shown so that the handlers below receive the mouse input in this
            // mode.
            showTransparentPanel(true);
        }
        public void naviMode()
        {
            m_mouseContext = MouseContext.NaviMode;
            m_mouseState = MouseState.none;
            setMouseCursor(m_mouseContext, m_mouseState);
            // With the overlay hidden, every handler below returns without acting, so navigation
            // is left to the widget itself.
            showTransparentPanel(false);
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
        //zoom directly
        public void zoomIn(double amount)
        {
            // The amount is handed to the widget unchanged; its scale is whatever the widget
            // defines.
            _geservice.GeWidget.ZoomIn(amount);
        }
        public void zoomOut(double amount)
        {
            _geservice.GeWidget.ZoomOut(amount);
        }
        //layer handling
        public void ShowLayer(string ViewName)
        {
            // The layer name is passed straight to the service's content object.
            _geservice.GeContent.ShowGoogleEarthLayer(ViewName);
        }
        public void HideLayer(string ViewName)
        {
            _geservice.GeContent.HideGoogleEarthLayer(ViewName);
        }
        public void PutGoogleEarthInApp()
        {
            // If the service is not ready yet, it is only started here; the widget is placed later
            // in OnGeoReady when GeoReady reports true. In both branches the view's button is
            // disabled, and only a GeoReady of false enables it again.
            if (_geservice.Ready() == false)
                _geservice.Start();
            else
                _geservice.GeWidget.SetWidgetInPanel(View.GeParentPanel);
            View.EnableGoogleEarthButton(false);
        }
        /// <summary>
        /// ThreadOption.UserInterface makes the event broker call this on the UI thread, which is
        /// required because the handler touches view controls.
        /// </summary>
        [EventSubscription("GeoReady", ThreadOption.UserInterface)]
        public void OnGeoReady(object sender, DataEventArgs<bool> e)
        {
            bool ready = e.Data;
            if (ready == true)
            {
                _geservice.GeWidget.SetWidgetInPanel(View.GeParentPanel);
            }
            else
                View.EnableGoogleEarthButton(true);
        }
        #endregion

        #region Transparent panel handling
        private void setMouseCursor(MouseContext context, MouseState state)
        {
        }
        /// <summary>
        /// Called from OnViewReady with the view's overlay; a null panel leaves the presenter
        /// without an overlay. Each call adds every handler again, so the panel should be set only
        /// once.
        /// </summary>
        public void setTransparentPanel(TransparentPanel TransparentPanel)
        {
            if (TransparentPanel != null)
            {
                m_TransparentPanel = TransparentPanel;
                m_TransparentPanel.MouseClick += new MouseEventHandler(this.tp_MouseClick);
                m_TransparentPanel.MouseDoubleClick += new MouseEventHandler(this.tp_MouseDoubleClick);
                m_TransparentPanel.MouseDown += new MouseEventHandler(this.tp_MouseDown);
                m_TransparentPanel.MouseUp += new MouseEventHandler(this.tp_MouseUp);
                m_TransparentPanel.MouseWheel += new MouseEventHandler(this.tp_MouseWheel);

                m_TransparentPanel.MouseLeave += new EventHandler(this.tp_MouseLeave);
                m_TransparentPanel.MouseEnter += new EventHandler(this.tp_MouseEnter);
                m_TransparentPanel.MouseMove += new MouseEventHandler(this.tp_MouseMove);
                m_TransparentPanel.MouseHover += new EventHandler(this.tp_MouseHover);
            }
        }
        /// <summary>
        /// Only the cursor is reset here. m_mouseState is kept, so on re-entry MouseEnter restores
        /// the cursor for a gesture that is still armed.
        /// </summary>
        private void tp_MouseLeave(object sender, System.EventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                m_mousePos = MousePosition.outPanel;
                setMouseCursor(m_mouseContext, MouseState.none);
            }
        }
        private void tp_MouseEnter(object sender, System.EventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                m_mousePos = MousePosition.inPanel;
                setMouseCursor(m_mouseContext, m_mouseState);
            }
        }
        private void tp_MouseMove(object sender, MouseEventArgs e)
        {
            // Every handler first requires a visible overlay and, apart from enter and leave, a
            // pointer inside it. This is how naviMode turns all of them off.
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            {
                                m_x1 = e.X;
                                m_y1 = e.Y;
                                if (m_mouseState == MouseState.dragging)
                                {
                                    m_mouseState = MouseState.none;
                                }
                            }
                            break;
                        case MouseContext.NaviMode:
                            {
                            }
                            break;
                        case MouseContext.SelectMode:
                            {
                                // While a rubber band is armed, each move redraws it from the
                                // mouse-down point to the capped current point.
                                if (m_mouseState == MouseState.selecting)
                                {
                                    m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                                    m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                                    drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                                }
                            }
                            break;
                        case MouseContext.ZoomMode:
                            {
                                if (m_mouseState == MouseState.zooming)
                                {
                                    m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                                    m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                                    drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                                }
                            }
                            break;
                    }
                }
            }
        }
        private void tp_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                }
            }
        }
        /// <summary>
        /// In select mode a double-click abandons a selection that is in progress. In zoom mode it
        /// centres the map on the clicked point and then zooms in by the fixed amount 0.2.
        /// </summary>
        private void tp_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            break;
                        case MouseContext.NaviMode:
                            break;
                        case MouseContext.SelectMode:
                            {
                                if (m_mouseState == MouseState.selecting)
                                {
                                    m_mouseState = MouseState.none;
                                }
                            }
                            break;
                        case MouseContext.ZoomMode:
                            {
                                _geservice.GeWidget.CenterMap(e.X,e.Y);
                                _geservice.GeWidget.ZoomIn(0.2);
                            }
                            break;
                    }                
                }
            }
        }
        private void tp_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    // Each mode records the press point as the gesture start and arms the matching
                    // state; navigation mode only clears the state.
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            {
                                m_x1 = e.X;
                                m_y1 = e.Y;
                                m_mouseState = MouseState.dragging;
                            }
                            return;
                        case MouseContext.NaviMode:
                            {
                                m_mouseState = MouseState.none;
                            }
                            return;
                        case MouseContext.SelectMode:
                            {
                                m_x1 = e.X;
                                m_y1 = e.Y;
                                m_mouseState = MouseState.selecting;
                            }
                            return;
                        case MouseContext.ZoomMode:
                            {
                                m_x1 = e.X;
                                m_y1 = e.Y;
                                m_mouseState = MouseState.zooming;
                            }
                            return;
                    }
                    m_x1 = e.X;
                    m_y1 = e.Y;
                }
            }
        }
        /// <summary>
        /// A release completes a gesture only if the matching state was armed by mouse-down or
        /// hover; otherwise nothing happens.
        /// </summary>
        private void tp_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            {
                                if (m_mouseState == MouseState.dragging)
                                {
                                    m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                                    m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                                    // In drag mode the map is centred on the capped release point.
                                    _geservice.GeWidget.CenterMap(m_x2, m_y2);
                                    m_mouseState = MouseState.none;
                                }
                            }
                            break;
                        case MouseContext.NaviMode:
                            {
                            }
                            break;
                        case MouseContext.SelectMode:
                            {
                                if (m_mouseState == MouseState.selecting)
                                {
                                    m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                                    m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                                    // normalize the coordinates, if needed
                                    int xMax, xMin, yMax, yMin;
                                    // The corners are sorted so the service always gets the
                                    // minimum corner first. For example, dragging from (300,200)
                                    // to (100,50) gives xMin=100, yMin=50, xMax=300 and yMax=200.
                                    xMax = Math.Max(m_x2, m_x1);
                                    xMin = Math.Min(m_x2, m_x1);
                                    yMax = Math.Max(m_y2, m_y1);
                                    yMin = Math.Min(m_y2, m_y1);
                                
                                    // The selection is passed in overlay pixel coordinates.
                                    // Afterwards the gesture ends and the rubber band is hidden.
                                    _geservice.GeSelection.Select(xMin, yMin, xMax, yMax);
                                    m_mouseState = MouseState.none;
                                    m_TransparentPanel.ShowSelection(false);
                                }
                            }
                            break;
                        case MouseContext.ZoomMode:
                            {
                                if (m_mouseState == MouseState.zooming)
                                {
                                    m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                                    m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);
                                    // normalize the coordinates, if needed
                                    int xMax, xMin, yMax, yMin;
                                    xMax = Math.Max(m_x2, m_x1);
                                    xMin = Math.Min(m_x2, m_x1);
                                    yMax = Math.Max(m_y2, m_y1);
                                    yMin = Math.Min(m_y2, m_y1);

                                    // The normalized rectangle in overlay pixels is passed to the
                                    // widget's SetCamera.
                                    _geservice.GeWidget.SetCamera(xMin,yMin, xMax, yMax);
                                    m_mouseState = MouseState.none;
                                    m_TransparentPanel.ShowSelection(false);
                                }
                            }
                            break;
                    }
                }
            }
        }
        private void tp_MouseWheel(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            break;
                        case MouseContext.NaviMode:
                            break;
                        case MouseContext.SelectMode:
                            break;
                        case MouseContext.ZoomMode:
                            {
                                // The wheel acts only in zoom mode and only when no rubber band is
                                // armed. e.Delta is passed unscaled, and its sign picks ZoomIn or
                                // ZoomOut.
                                if(m_mouseState == MouseState.none)
                                {
                                    if(e.Delta>0)
                                        _geservice.GeWidget.ZoomIn(e.Delta);
                                    else
                                        _geservice.GeWidget.ZoomOut(e.Delta);
                                }
                            }
                            break;
                    }

                }
            }
        }
        private void tp_MouseHover(object sender, System.EventArgs e)
        {
            if (m_TransparentPanel.Visible == true)
            {
                if (m_mousePos == MousePosition.inPanel)
                {
                    switch (m_mouseContext)
                    {
                        case MouseContext.DragMode:
                            break;
                        case MouseContext.NaviMode:
                            break;
                        case MouseContext.SelectMode:
                            break;
                        case MouseContext.ZoomMode:
                            { 
                                // Control.MouseButtons reads the buttons held at this moment, so
                                // hovering with a button down arms zooming even without a
                                // mouse-down on the overlay.
                                if (Control.MouseButtons != MouseButtons.None)
                                    m_mouseState = MouseState.zooming;
                            }
                            break;
                    }

                }
            }
        }
        /// <summary>
        /// Showing or hiding the overlay always drops any armed gesture. With no overlay set, the
        /// call does nothing.
        /// </summary>
        public void showTransparentPanel(bool show)
        {
            if (m_TransparentPanel != null)
            {
                if (show == true)
                    m_TransparentPanel.Show();
                else
                    m_TransparentPanel.Hide();
                m_mouseState = MouseState.none;
            }
        }
        /// <summary>
        /// The points are passed in drag order, not normalized, and the rubber band is drawn only
        /// while the overlay is visible.
        /// </summary>
        private void drawSelectionRect(int x1, int y1, int x2, int y2)
        {
            if (m_TransparentPanel != null)
            {
                if (m_TransparentPanel.Visible == true)
                {
                    Point sp = new Point(x1, y1);
                    Point ep = new Point(x2, y2);
                    m_TransparentPanel.SetSelection(sp, ep);
                    m_TransparentPanel.ShowSelection(true);
                }
            }
        }
        #endregion
    }
}
