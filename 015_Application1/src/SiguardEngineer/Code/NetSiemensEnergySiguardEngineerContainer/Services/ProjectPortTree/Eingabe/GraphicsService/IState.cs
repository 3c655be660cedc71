/*
 * Handles mouse and toolbar events for a geo-edit map view using the state pattern. GEContext
 * holds the current IState, the shared rubber-band corner coordinates and the target point data,
 * and its Request overloads pass each eActions value to the matching method of the current state.
 * States change mode by assigning a new instance to context.State, so any per-state fields start
 * fresh on every switch. The toolbar overload of Request calls the view's own handler after the
 * state has reacted, so the view sees the new mode. The status strings the states return are
 * discarded by both Request overloads.
 */
using System;

using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// Base for every mode. The toolbar handlers switch hit mode off and return empty status text,
    /// and the mouse handlers do nothing, so a subclass overrides only the events it reacts to.
    /// </summary>
    public abstract class IState
    {
        //---------------GeoEdit Toolbar Member-------------

        public virtual string Drag(GEContext context)
        {
            context.view.HitMode(false);
            return "";
        }
        public virtual string Rubberband(GEContext context)
        {
            context.view.HitMode(false);
            return "";
        }
        public virtual string GENativeMode(GEContext context)
        {
            context.view.HitMode(false);
            return "";
        }
        public virtual string SelectMode(GEContext context)
        {
            context.view.HitMode(false);
            return "";
        }


        //---------------GeoEditView Member-------------
        public virtual string MouseMove(GEContext context, int x, int y)
        {
            return "";
        }
        public virtual string LeftMouseBtnUp(GEContext context, int x, int y)
        {
            return "";
        }
        public virtual string LeftMouseBtnDown(GEContext context, int x, int y)
        {
            return "";
        }
        public virtual string RightMouseBtnDown(GEContext context, int x, int y)
        {
            return "";
        }
        public virtual string EnterHitMode(GEContext context)
        {
            return "";
        }
    }

    /// <summary>
    /// Mode for placing one point. A left click converts the screen position to a map position and
    /// stores it in the current item's properties, and a right click leaves for native mode.
    /// </summary>
    class PointDefinitionState : IState
    {
        public override string RightMouseBtnDown(GEContext context, int x, int y)
        {
            // The new state is assigned before hit mode is turned off, so the next event already
            // goes to GEState.
            context.State = new GEState();
            context.view.HitMode(false);
            return base.RightMouseBtnDown(context, x, y);
        }
        public override string LeftMouseBtnDown(GEContext context, int x, int y)
        {
            // Screen pixels (x, y) are turned into a map coordinate by the map widget before
            // anything is stored.
            IxGpsData xgps = context._presenter._geservice.GeWidget.GetPointOnMap(x, y);
            String datapod = context.id_geoitem;
            int index = context.index;
            // The point is added at context.index, and the same properties object is then handed
            // back to UpdateProperties with true.
            context._presenter.GeService.GeItemModel.GetCurrentProperties()
                    .AddCoordinate(index, xgps, index);
            context._presenter.GeService.GeItemModel.UpdateProperties(context._presenter.GeService.GeItemModel.GetCurrentProperties(), true);
            return "done";
        }
        public override string EnterHitMode(GEContext context)
        {
            // This mode and its subclass are the only ones that switch hit mode on for
            // MousePtrCross; every other state keeps the base no-op.
            context.view.HitMode(true);
            return base.EnterHitMode(context);
        }
        public override string Drag(GEContext context)
        {
            context.view.HitMode(false);
            return " You may drop the object.";
        }
        public override string GENativeMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new GEState();
            return "You are in native mode now.";
        }
        public override string SelectMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new XRubberbandState();
            return "The object is selected. ";
        }
    }

    /// <summary>
    /// Behaves like PointDefinitionState, but AddCoordinate gets -99 as its first argument in place
    /// of context.index. The right-click and hit-mode behaviour is inherited.
    /// </summary>
    class PointDefinitionAndCreationState : PointDefinitionState
    {
        public override string LeftMouseBtnDown(GEContext context, int x, int y)
        {
            IxGpsData xgps = context._presenter._geservice.GeWidget.GetPointOnMap(x, y);
            String datapoint = context.id_geoitem;
            int index = context.index;
            context._presenter.GeService.GeItemModel.GetCurrentProperties()
                    .AddCoordinate(-99, xgps, index);
            context._presenter.GeService.GeItemModel.UpdateProperties(context._presenter.GeService.GeItemModel.GetCurrentProperties(), true);
            return "done";
        }
        public override string Drag(GEContext context)
        {
            context.view.HitMode(false);
            return " You may drop the object.";
        }
        public override string GENativeMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new GEState();
            return "You are in native mode now.";
        }
        public override string SelectMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new XRubberbandState();
            return "The object is selected. ";
        }
    }

    /// <summary>
    /// Mode entered for dragging. It ignores mouse events, and only the toolbar can move it on to
    /// native or select mode.
    /// </summary>
    class DragState : IState
    {
        public override string Drag(GEContext context)
        {
            context.view.HitMode(false);
            return " You may drop the object.";
        }
        public override string GENativeMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new GEState();
            return "You are in native mode now.";
        }
        public override string SelectMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new XRubberbandState();
            return "The object is selected. ";
        }
    }
    /// <summary>
    /// Select mode that draws a rubber-band rectangle while the left button is held. mouseDown and
    /// mouseMoving belong to this instance, so they reset whenever SelectMode creates a new one.
    /// </summary>
    class XRubberbandState : IState
    {
        bool mouseDown, mouseMoving;
        public override string Drag(GEContext context)
        {
            context.State = new DragState();
            return "Start dragging";
        }
        public override string GENativeMode(GEContext context)
        {
            context.State = new GEState();
            return "You are in native mode now.";
        }
        public override string SelectMode(GEContext context)
        {
            return "You have selected the Object. ";
        }
        public override string MouseMove(GEContext context, int x, int y)
        {
            if (mouseDown)
            {
                // Example: the first corner is (10,10), the last drawn corner is (50,40), and the
                // mouse moves to (60,45). The old rectangle to (50,40) is drawn again to erase it,
                // then one to (60,45) is drawn, and below SecondCorner becomes (60,45).
                if (mouseMoving)
                {
                    context.view.RubberRectangle(context.FirstCorner_x, context.FirstCorner_y, context.SecondCorner_x,
                                            context.SecondCorner_y);
                    // Hides the rectangle . Note: XOR function
                }
                context.view.RubberRectangle(context.FirstCorner_x, context.FirstCorner_y, x, y);
                // Set after the first draw, so the erase step only runs once a rectangle is
                // actually on screen.
                mouseMoving = true;
            }

            // -1 means no first corner. Once the button is released, moves stop updating the
            // second corner.
            if (context.FirstCorner_x != -1)
            {

                context.SecondCorner_x = x;
                context.SecondCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }

            return base.MouseMove(context, x, y);
        }
        public override string LeftMouseBtnDown(GEContext context, int x, int y)
        {
            //set infinit rubberband mode
            context.view.TransPanel.SetXRubberband(true);    

            mouseDown = true;
            // The press point is the anchor for the rectangle, and mouseMoving is cleared so the
            // first move after a press draws without erasing anything.
            context.FirstCorner_x = x;
            context.FirstCorner_y = y;
            mouseMoving = false;

            if (context.FirstCorner_x == -1)
            {
                context.FirstCorner_x = x;
                context.FirstCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }
            else
            {
                context.SecondCorner_x = x;
                context.SecondCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }


            return base.LeftMouseBtnDown(context, x, y);
        }
        public override string LeftMouseBtnUp(GEContext context, int x, int y)
        {
            // RubberSelect over!!
            mouseDown = false;
            mouseMoving = false;
            // All four corners go back to the -1 sentinel, and mouseDown is cleared, so later
            // moves neither draw nor track.
            context.FirstCorner_x = -1;
            context.SecondCorner_x = -1;
            context.FirstCorner_y = -1;
            context.SecondCorner_y = -1;

            return base.LeftMouseBtnUp(context, x, y);
        }
    }
    /// <summary>
    /// Tracks rectangle corners like XRubberbandState but draws nothing itself. It only reports
    /// coordinates through SetCoordinatesOfRectangle.
    /// </summary>
    class RubberbandState : IState
    {
        public override string Drag(GEContext context)
        {
            context.State = new DragState();
            return "Start dragging";
        }
        public override string GENativeMode(GEContext context)
        {
            context.State = new GEState();
            return "You are in native mode now.";
        }
        public override string SelectMode(GEContext context)
        {
            return "You have selected the Object. ";
        }
        public override string MouseMove(GEContext context, int x, int y)
        {
            if (context.FirstCorner_x != -1)
            {
                context.SecondCorner_x = x;
                context.SecondCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }
            return base.MouseMove(context, x, y);
        }
        public override string LeftMouseBtnDown(GEContext context, int x, int y)
        {
            // The first press after a reset sets the first corner. A further press before release
            // sets the second corner instead.
            if (context.FirstCorner_x == -1)
            {
                context.FirstCorner_x = x;
                context.FirstCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }
            else
            {
                context.SecondCorner_x = x;
                context.SecondCorner_y = y;
                context.view.SetCoordinatesOfRectangle(x, y);
            }
            return base.LeftMouseBtnDown(context, x, y);
        }
        public override string LeftMouseBtnUp(GEContext context, int x, int y)
        {
            context.FirstCorner_x = -1;
            context.SecondCorner_x = -1;
            context.FirstCorner_y = -1;
            context.SecondCorner_y = -1;
            return base.LeftMouseBtnUp(context, x, y);
        }
    }
    /// <summary>
    /// Native map mode, and the target of every "native mode" switch. Drag leads to DragState and
    /// SelectMode leads to XRubberbandState.
    /// </summary>
    class GEState : IState
    {
        public override string Drag(GEContext context)
        {

            context.State = new DragState();
            context.view.HitMode(false);
            return "Entering DragMode";
        }
        public override string GENativeMode(GEContext context)
        {
            context.view.HitMode(false);
            return "You are already in GENativeMode";
        }

        public override string SelectMode(GEContext context)
        {
            context.view.HitMode(false);
            context.State = new XRubberbandState();

            return "You are in SelectState now.";
        }
    }

    /// <summary>
    /// Shared context passed to every state call. The view, presenter and corner fields are public,
    /// and the states read and write them directly.
    /// </summary>
    public class GEContext
    {
        public IGeoEditView view;
        public GeoEditViewPresenter _presenter;
        /// <summary>
        /// -1 in a corner field means that corner is unset. The states test only the x values
        /// against it.
        /// </summary>
        public int FirstCorner_x = -1;
        public int SecondCorner_x = -1;
        public int FirstCorner_y = -1;
        public int SecondCorner_y = -1;
        /// <summary>
        /// Used by the point definition states as the item id and coordinate index. index starts at
        /// -1.
        /// </summary>
        public string id_geoitem = "";
        public int index = -1;

        public GEContext(IGeoEditView iview, GeoEditViewPresenter p)
        {
            view = iview;
            _presenter = p;
        }

        /// <summary>
        /// Must be assigned before either Request overload is called, because the constructor
        /// leaves it null.
        /// </summary>
        public IState State { get; set; }

        /// <summary>
        /// Mouse events: each one is sent to the current state with its pixel position. Any other
        /// action shows an error dialog.
        /// </summary>
        public void Request(eActions e, int x, int y)
        {
            switch (e)
            {
                case eActions.MouseMove: State.MouseMove(this, x, y); break;
                case eActions.LeftMouseUp: State.LeftMouseBtnUp(this, x, y); break;
                case eActions.LeftMouseDown: State.LeftMouseBtnDown(this, x, y); break;
                case eActions.RightMouseDown: State.RightMouseBtnDown(this, x, y); break;
                default: ErrorInfoHandler.Show(" no Mouse Event. ", " Error "); break;
            }
        }
        public void Request(eActions e)
        {
            switch (e)
            {
                case eActions.MousePtrCross: State.EnterHitMode(this); break;
                case eActions.Rubberband: State.Rubberband(this); break;
                // The state reacts first, and the view's button handler runs afterwards.
                case eActions.Drag:
                    {
                        State.Drag(this);
                        view.OnGeoButtonDragDrop();
                        break;
                    }
                // Zoom-area reuses SelectMode, so the area is picked with the XOR rubber band.
                case eActions.ZoomArea:
                    State.SelectMode(this);
                    view.OnGeoZoomArea();
                    break;
                case eActions.Select:
                    {
                        // Clearing the corners first means that a rectangle half-drawn in the old
                        // mode does not carry over into the new select state.
                        FirstCorner_x = -1;
                        SecondCorner_x = -1;
                        FirstCorner_y = -1;
                        SecondCorner_y = -1;
                        State.SelectMode(this);
                        view.OnGeoButtonSelect(); break;
                    }
                // Navigate and both zoom buttons return to native mode before the view acts.
                case eActions.Navigate:
                    State.GENativeMode(this);
                    view.OnGeoBtnNavigate();
                    break;
                case eActions.ZoomIn:
                    State.GENativeMode(this);
                    view.OnGeoZoomIn();
                    break;
                case eActions.ZoomOut:
                    State.GENativeMode(this);
                    view.OnGeoZoomOut();
                    break;
                default: ErrorInfoHandler.Show(" unknown Event. ", " Error "); break;
            }
        }
    }
}
