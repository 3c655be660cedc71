/*
 * Subtypes of geo items, and the action a geo drag performs.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public enum eGeoItemSubType { None, Placemark, Point, Line, Polygone, Overlay, MultiGeo, Dmodel }
}

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
    public enum eGeoDragAction { Copy, Create, Move, GeoProperties };
}
