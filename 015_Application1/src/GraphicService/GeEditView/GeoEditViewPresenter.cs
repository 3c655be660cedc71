/*
 * Presenter for a map editing view. It passes view commands such as zoom, layer visibility and
 * embedding on to the injected map service, and it reads mouse input on a transparent panel laid
 * over the map. How that input is read depends on a mouse context (navigate, drag, select, zoom)
 * and a mouse state that tracks the gesture in progress. Event-broker subscriptions create the
 * shared context object when project data is ready, switch it into point-definition states, and
 * switch to drag mode for the length of a drag-and-drop; dropped data is turned into a map point
 * and handed to the item model. OnViewReady has to run before any mouse handling works, and
 * OnProjectReady before the point-definition handlers, because those use the context it creates.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.CompositeUI.Services;
    using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
    using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

    public class GeoEditViewPresenter: Presenter<IGeoEditView>
    {


        /// <summary>
        /// Injected by the dependency attribute; the setter writes the public _geservice field that
        /// every map call in this class goes through, and no method checks it for null.
        /// </summary>
        [ServiceDependency]
        public IGEService GeService
        {
            get { return this._geservice; }
            set { this._geservice = value; }
        }

        #region View Events

        /// <summary>
        /// Attaches the overlay panel handlers first, then calls naviMode, which sets the
        /// navigation context and clears any gesture state before the base class finishes
        /// readiness.
        /// </summary>
        public override void OnViewReady()
        {
            setTransparentPanel(base.View.TransPanel);
            
            naviMode();
            
            base.OnViewReady();
        }
        public override void OnCloseView()
        {
                base.CloseView();                 
        } 

        #endregion

        #region Command Events
        /// <summary>
        /// Once a geo file has been loaded, all map-related buttons on the view become usable.
        /// </summary>
        [EventSubscription("OnGeoFileLoaded", ThreadOption.UserInterface)]
        public void OnGeoFileLoaded(object sender, EventArgs e)
        {
            base.View.EnableAllGoogleButtons(true);
        }

        /// <summary>
        /// The payload must contain a space: the text before the first space becomes id_geoitem and
        /// the rest is parsed as an integer into context.index. For example, "A7 3" gives id "A7"
        /// and index 3, then switches to PointDefinitionState and requests the cross pointer. If
        /// parsing fails, the id has already been overwritten and TryParse leaves index at 0, but
        /// the state does not change.
        /// </summary>
        [EventSubscription("DefiningThePoint", ThreadOption.UserInterface)]
        public void OnPointDefinition(object sender, Infrastructure.Interface.EventArgs<string> e)
        {
            string str = e.Data.ToString();
            context.id_geoitem = str.Substring(0, str.IndexOf(" "));
            if (int.TryParse(str.Substring(str.IndexOf(" ") + 1, str.Length - str.IndexOf(" ") - 1), out context.index))
            {
                context.State = new PointDefinitionState();
                context.Request(eActions.MousePtrCross);
            }
            
        }

        /// <summary>
        /// Parses the payload the same way as OnPointDefinition, but enters the state that both
        /// defines and creates the point.
        /// </summary>
        [EventSubscription("DefiningAndCreatingThePoint", ThreadOption.UserInterface)]
        public void OnPointDefinitionAndCreation(object sender, Infrastructure.Interface.EventArgs<string> e)
        {
            string str = e.Data.ToString();
            context.id_geoitem = str.Substring(0, str.IndexOf(" "));
            if (int.TryParse(str.Substring(str.IndexOf(" ") + 1, str.Length - str.IndexOf(" ") - 1), out context.index))
            {
                context.State = new PointDefinitionAndCreationState();
                context.Request(eActions.MousePtrCross);
            }
        }
     


        #endregion

        #region Subscribed Events
       
        /// <summary>
        /// Each project-ready event replaces the context with a fresh one in the base GEState.
        /// Embedding is tried only while bFirst is set. If any process with the looked-up name is
        /// running, the method returns without clearing bFirst, so the next project-ready event
        /// checks again.
        /// </summary>
        [EventSubscription("ProjectEventDataReady", ThreadOption.UserInterface)]
        public void OnProjectReady(object sender, EventArgs e)
        {
            context = new GEContext(base.View,this);
            context.State = new GEState();
            if (bFirst)
            {
                Process[] processes = null; 
                int intCnt = 0;
                processes = Process.GetProcessesByName("googleearth");
                // Counts the matching processes; the count is the same as processes.Length.
                foreach(Process p in processes){
                    intCnt++;
                    }
                if (intCnt > 0) return;
                bFirst = false;                  
                PutGoogleEarthInApp();
            }
            
        }
            
        /// <summary>
        /// Start and end of a drag-and-drop map to DragEnter and DragLeave, which switch the mouse
        /// context and restore it.
        /// </summary>
        [EventSubscription("GeoDragDropStarted", ThreadOption.UserInterface)]
        public void OnStartDragDrop(object sender, EventArgs e)
        {
            DragEnter();
        }
        [EventSubscription("GeoDragDropEnded", ThreadOption.UserInterface)]
        public void OnEndDragDrop(object sender, EventArgs e)
        {
            DragLeave();
        }

    




        #endregion 


        #region Published Events

        /// <summary>
        /// Published with the value true after an existing item, view or GPS point has been moved
        /// by a drop in OnItemDrag; a newly created node does not raise it.
        /// </summary>
        [EventPublication("GeoEditOnPropertyUpdated", PublicationScope.WorkItem)]
        public event EventHandler<Infrastructure.Interface.EventArgs<bool>> sendEventOnPropertyUpdated;


        [EventPublication("GeoDragDropEnded", PublicationScope.Global)]
        public event EventHandler<EventArgs> eventEndGeoDragDrop;
        #endregion
        

        
        /// <summary>
        /// Each mode setter also resets the gesture state to none, so a half-finished select, zoom
        /// or drag from the previous mode is dropped and not carried into the new one.
        /// </summary>
        public void dragMode()
        {
            m_mouseContext = MouseContext.DragMode;
            m_mouseState = MouseState.none;
        }
        public void naviMode()
        {
            m_mouseContext = MouseContext.NaviMode;
            m_mouseState = MouseState.none;
        }
        public void zoomMode()
        {
            m_mouseContext = MouseContext.ZoomMode;
            m_mouseState = MouseState.none;
        }
        public void selectMode()
        {
            m_mouseContext = MouseContext.SelectMode;
            m_mouseState = MouseState.none;
        }
        /// <summary>
        /// The amount goes to the widget unchanged; zoomOut does the same with ZoomOut.
        /// </summary>
        public void zoomIn(double amount)
        {
               _geservice.GeWidget.ZoomIn(amount);
        }
        public void zoomOut(double amount)
        {
            _geservice.GeWidget.ZoomOut(amount);
        }
        /// <summary>
        /// The view name is handed straight to the content service, which shows the layer of that
        /// name; HideLayer does the reverse.
        /// </summary>
        public void ShowLayer(string ViewName)
        {

            _geservice.GeContent.ShowGoogleEarthLayer(ViewName);
          
        }

        public void HideLayer(string ViewName)
        {
            _geservice.GeContent.HideGoogleEarthLayer(ViewName);

        }

        /// <summary>
        /// If the service is not ready it is only started, and embedding is left to OnGeoReady; if
        /// it is ready, the widget goes into the parent panel at once. In both cases the start
        /// button is disabled so the user cannot trigger it again.
        /// </summary>
        public void PutGoogleEarthInApp()
        {
            if (!_geservice.Ready())
            {
                _geservice.Start();
            }
            else
                _geservice.GeWidget.SetWidgetInPanel(base.View.GeParentPanel);
            base.View.EnableGoogleEarthButton(false);
        }

        /// <summary>
        /// True embeds the widget into the view's parent panel. False re-enables the start button
        /// that PutGoogleEarthInApp disabled, so the user can try again.
        /// </summary>
        [EventSubscription("OnGeoReady", ThreadOption.UserInterface)]
        public void OnGeoReady(object sender, DataEventArgs<bool> e)
        {
            bool m_bReady = e.Data;
            if (m_bReady)
            {
                _geservice.GeWidget.SetWidgetInPanel(base.View.GeParentPanel);
            }
            else
            {
                base.View.EnableGoogleEarthButton(true);
            }
        }



        /// <summary>
        /// A null panel is ignored and m_TransparentPanel keeps its value. Each call with a panel
        /// attaches another full set of handlers, so calling twice with the same panel makes every
        /// handler run twice per event.
        /// </summary>
        public void setTransparentPanel(TransparentPanel TransparentPanel)
        {
                if (TransparentPanel != null)
                {
                    m_TransparentPanel = TransparentPanel;
                    m_TransparentPanel.MouseClick += new MouseEventHandler(tp_MouseClick);
                    m_TransparentPanel.MouseDoubleClick += new MouseEventHandler(tp_MouseDoubleClick);
                    m_TransparentPanel.MouseDown += new MouseEventHandler(tp_MouseDown);
                    m_TransparentPanel.MouseUp += new MouseEventHandler(tp_MouseUp);
                    m_TransparentPanel.MouseWheel += new MouseEventHandler(tp_MouseWheel);
                    m_TransparentPanel.MouseLeave += new EventHandler(tp_MouseLeave);
                    m_TransparentPanel.MouseEnter += new EventHandler(tp_MouseEnter);
                    m_TransparentPanel.MouseMove += new MouseEventHandler(tp_MouseMove);
                    m_TransparentPanel.MouseHover += new EventHandler(tp_MouseHover);
                 
                }
        }
        #region TransparentPanel Event Handler

        /// <summary>
        /// Position is tracked only while the panel is visible. Because m_mousePos starts as
        /// outPanel, the other handlers ignore input until a MouseEnter arrives while the panel is
        /// visible.
        /// </summary>
        private void tp_MouseLeave(object sender, EventArgs e)
        {
            if (m_TransparentPanel.Visible)
                m_mousePos = MousePosition.outPanel;
        }
        private void tp_MouseEnter(object sender, EventArgs e)
        {
            if (m_TransparentPanel.Visible)
                m_mousePos = MousePosition.inPanel;
        }
        /// <summary>
        /// In drag mode every move records the position and ends a drag in progress, so MouseUp
        /// centers the map only if no move event came between press and release. In select and zoom
        /// mode the end point is capped at the panel's width and height (only from above) and the
        /// rectangle is redrawn from the anchor.
        /// </summary>
        private void tp_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_TransparentPanel.Visible && m_mousePos == MousePosition.inPanel)
            {
                switch (m_mouseContext)
                {
                    case MouseContext.NaviMode:
                        break;
                    case MouseContext.DragMode:
                        {
                            m_x1 = e.X;
                            m_y1 = e.Y;
                            if (m_mouseState == MouseState.dragging)
                                m_mouseState = MouseState.none;
                        }
                        break;
                    case MouseContext.SelectMode:
                        if (m_mouseState == MouseState.selecting)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);

                            this.drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                        }
                        break;
                    case MouseContext.ZoomMode:
                        if (m_mouseState == MouseState.zooming)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);

                            this.drawSelectionRect(m_x1, m_y1, m_x2, m_y2);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Single clicks are accepted but change nothing in any of the four contexts.
        /// </summary>
        private void tp_MouseClick(object sender, MouseEventArgs e)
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
                        break;
                 }
            }
        }
        /// <summary>
        /// In select mode a double click ends the selection without selecting anything. In zoom
        /// mode it centers the map on the clicked point and then zooms in by the fixed amount 0.2.
        /// </summary>
        private void tp_MouseDoubleClick(object sender, MouseEventArgs e)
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
                        _geservice.GeWidget.ZoomIn(0.2);

                        break;
             
                }
            }
        }
        /// <summary>
        /// Pressing a button sets the anchor (m_x1, m_y1) and starts the gesture that fits the
        /// context. Navigation mode only clears the state.
        /// </summary>
        private void tp_MouseDown(object sender, MouseEventArgs e)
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
        /// Release ends the gesture started in MouseDown, and only if the state still matches it.
        /// Drag centers the map on the capped release point; select and zoom order the corners
        /// first.
        /// </summary>
        private void tp_MouseUp(object sender, MouseEventArgs e)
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
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height); ;
                            _geservice.GeWidget.CenterMap(m_x2, m_y2);
                            m_mouseState = MouseState.none;
                        }
                        break;
                    case MouseContext.SelectMode:
                        if (m_mouseState == MouseState.selecting)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);

                            // The names are swapped: left and top hold the larger values, so the
                            // call receives (minX, minY, maxX, maxY). For example, anchor (50,80)
                            // and release (10,20) give Select(10,20,50,80). The selection overlay
                            // is then hidden.
                            int left = Math.Max(m_x2, m_x1);
                            int right = Math.Min(m_x2, m_x1);
                            int top = Math.Max(m_y2, m_y1);
                            int bottom = Math.Min(m_y2, m_y1);
                            _geservice.GeSelection.Select(right, bottom, left, top);

                            m_mouseState = MouseState.none;

                            m_TransparentPanel.ShowSelection(false);
                        }
                        break;
                    case MouseContext.ZoomMode:

                        if (m_mouseState == MouseState.zooming)
                        {
                            m_x2 = Math.Min(e.X, m_TransparentPanel.Width);
                            m_y2 = Math.Min(e.Y, m_TransparentPanel.Height);

                            // Same corner ordering as the selection branch, but the ordered
                            // rectangle goes to SetCamera, which moves the camera to that area.
                            int left = Math.Max(m_x2, m_x1);
                            int right = Math.Min(m_x2, m_x1);
                            int top = Math.Max(m_y2, m_y1);
                            int bottom = Math.Min(m_y2, m_y1);
                            _geservice.GeWidget.SetCamera(right, bottom, left, top);

                            m_mouseState = MouseState.none;

                            m_TransparentPanel.ShowSelection(false);
                        }
                        break;
  
                }
            }
        }
        /// <summary>
        /// The wheel zooms only in zoom mode with no gesture under way. The raw delta goes to the
        /// widget: positive values to ZoomIn, zero or negative values unchanged to ZoomOut. One
        /// usual notch of +120 therefore calls ZoomIn(120).
        /// </summary>
        private void tp_MouseWheel(object sender, MouseEventArgs e)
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
                                _geservice.GeWidget.ZoomIn(e.Delta);
                            else
                                _geservice.GeWidget.ZoomOut(e.Delta);
                        }
                        break;
              }
            }
        }
        /// <summary>
        /// In zoom mode, hovering while any mouse button is held starts zooming without setting a
        /// new anchor, so later moves draw from whatever m_x1 and m_y1 hold from earlier.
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
                        if (Control.MouseButtons != MouseButtons.None)
                            m_mouseState = MouseState.zooming;
                        break;
                }
            }
        }
        #endregion
        #region Control Mouse Events

        /// <summary>
        /// Shows or hides the overlay and drops any gesture in progress; it does nothing if no
        /// panel has been set yet.
        /// </summary>
        public void showTransparentPanel(bool show)
        {
            if (m_TransparentPanel != null)
            {
                if (show) m_TransparentPanel.Show();
                else m_TransparentPanel.Hide();
                m_mouseState = MouseState.none;
            }
        }

        #endregion

        /// <summary>
        /// The corners go to the panel as given, not ordered; nothing is drawn if the panel is
        /// missing or hidden.
        /// </summary>
        private void drawSelectionRect(int x1, int y1, int x2, int y2)
        {
            if (m_TransparentPanel != null && m_TransparentPanel.Visible)
            {
                Point p1 = new Point(x1, y1);
                Point p2 = new Point(x2, y2);
                m_TransparentPanel.SetSelection(p1,p2);
                m_TransparentPanel.ShowSelection(true);
              
            }
        }
    

        /// <summary>
        /// Saves the current context so DragLeave can restore it. The state is reset only when this
        /// actually switches into drag mode.
        /// </summary>
        public void DragEnter()
        {
            m_mouseContextBeforeDrage = m_mouseContext;
            if (m_mouseContext != MouseContext.DragMode)
                this.dragMode();
        }

        /// <summary>
        /// If the context is unchanged, for example when the drag started in drag mode, nothing
        /// happens and the gesture state is kept. Otherwise the saved context is restored through
        /// its setter, which also resets the state to none.
        /// </summary>
        public void DragLeave()
        {
            if (m_mouseContext != m_mouseContextBeforeDrage)
            {
                m_mouseContext = m_mouseContextBeforeDrage;
                if (m_mouseContext == MouseContext.DragMode)
                    this.dragMode();
                else if (m_mouseContext == MouseContext.NaviMode)
                    this.naviMode();
                else if (m_mouseContext == MouseContext.SelectMode)
                    this.selectMode();
                else if (m_mouseContext == MouseContext.ZoomMode)
                    this.zoomMode();
            }
        }
        /// <summary>
        /// Every drag is accepted, whatever the data or action.
        /// </summary>
        public bool CanDragItem(IDataObject data, Constants.eGeoDragAction action)
        {
            return true;
            
        }
        
        /// <summary>
        /// Converts the client drop point to a map point, then picks the first data format present
        /// in this order: item type, existing item, view, GPS data. An item type creates a node at
        /// that single point; the other three move the dropped object there and publish the
        /// property-updated event. The checks use the concrete types as format keys and cast the
        /// results to their interfaces.
        /// </summary>
        public void OnItemDrag(IDataObject data, Constants.eGeoDragAction action, System.Drawing.Point drapPointInClient)
        {
            IxGpsData gpsData =  _geservice.GeWidget.GetPointOnMap(drapPointInClient.X, drapPointInClient.Y) ;
            IxGeoItemProperties xItem;
            IxGeoItemTypeProperties xTypeItem;
            IxGeoViewProperties xView;
            IxGpsData xGps;
            if (data.GetDataPresent(typeof(GeoItemTypeProperties)))
            {
                xTypeItem = (IxGeoItemTypeProperties)data.GetData(typeof(GeoItemTypeProperties)) ;
                _geservice.GeItemModel.CreateNode(xTypeItem, new IxGpsData[] { gpsData });
            }
            else if (data.GetDataPresent(typeof(GeoItemProperties)))
            {
                xItem = (IxGeoItemProperties)data.GetData(typeof(GeoItemProperties));
                _geservice.GeItemModel.DragItemOnMap(xItem, gpsData);
                this.sendEventOnPropertyUpdated(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool>(true));

            }
            else if (data.GetDataPresent(typeof(GeoViewProperties)))
            {
                xView = (IxGeoViewProperties)data.GetData(typeof(GeoViewProperties));
                _geservice.GeItemModel.DragViewOnMap(xView, gpsData);
                this.sendEventOnPropertyUpdated(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool>(true));

            }
            else if (data.GetDataPresent(typeof(GPSData)))
            {
                xGps = (IxGpsData)data.GetData(typeof(GPSData));
                _geservice.GeItemModel.DragGpsOnMap(xGps, gpsData); 
                this.sendEventOnPropertyUpdated(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool>(true));
            }
            else if (data.GetDataPresent(typeof(XmlElement)))
            {
 
            }
        }

        #region UniversalModelInterface Member

        /// <summary>
        /// Null until OnProjectReady creates it; the point-definition handlers use it without a
        /// check.
        /// </summary>
        public GEContext context { get; set; }
  
        #endregion

        /// <summary>
        /// Overlay panel whose mouse events drive the gesture logic; set by setTransparentPanel.
        /// </summary>
        TransparentPanel m_TransparentPanel;

        /// <summary>
        /// Tells how mouse input on the overlay is read; set only through the mode setters,
        /// DragEnter and DragLeave.
        /// </summary>
        private enum MouseContext
        {
            NaviMode,
            DragMode,
            SelectMode,
            ZoomMode
        }
        private enum MousePosition
        {
            inPanel,
            outPanel,
        }
        /// <summary>
        /// Gesture in progress within the current context; none means no press is being tracked.
        /// </summary>
        private enum MouseState
        {
            none,
            selecting,
            zooming,
            dragging
        }
        private MousePosition m_mousePos = MousePosition.outPanel;
        private MouseContext m_mouseContext;
        /// <summary>
        /// Context saved by DragEnter for DragLeave to restore.
        /// </summary>
        private MouseContext m_mouseContextBeforeDrage;
        private MouseState m_mouseState;

        /// <summary>
        /// m_x1 and m_y1 hold the gesture anchor from MouseDown (or the last move in drag mode);
        /// m_x2 and m_y2 hold the latest capped end point.
        /// </summary>
        private int m_x1, m_y1, m_x2, m_y2;
        /// <summary>
        /// Stays true until embedding is attempted in OnProjectReady; it is not cleared while a
        /// matching process is running.
        /// </summary>
        bool bFirst = true;
        /// <summary>
        /// Backing field of GeService; it is public, so it can also be set directly, bypassing the
        /// property.
        /// </summary>
        public IGEService _geservice;

    }
}
