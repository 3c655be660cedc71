/*
 * Kinds of node in the geo item hierarchy, from root to property.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public enum eGeoItemType { root, Layer, Link, Folder, Item, Property}
}
