/*
 * Names the map interaction modes and the mouse events.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public enum eActions { Navigate, Select, Drag, ZoomArea,ZoomIn,ZoomOut,Rubberband, 
          RightMouseDown, LeftMouseDown, LeftMouseUp, MouseMove, MousePtrCross};
}
