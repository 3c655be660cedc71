/*
 * Builds geo items, views and root view properties. CreateItem picks the item class from the
 * type's geometry name and returns null for unsupported geometries.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemFactory
    {
        /// <summary>
        /// Returns null when type is null, and also for "CircleSegment", "GroundOverlay",
        /// "PhotoOverlay", "ScreenOverlay", "ImagePyramid", "MultiGeometry", "Label" or any
        /// unlisted name; callers must handle null.
        /// </summary>
        public IxGeoItemEdit CreateItem(IxGeoItemProperties properties, IxGeoItemType type)
        {
            IxGeoItemEdit _Item = null;
            if (type == null)
            {
                return null;
            }

            // Example: a type whose GeometryType is "Circle" yields a GeoItem_Circle built from
            // the same properties and type.
            switch (type.Properties.GeometryType)
            {
                case "Placemark":
                    _Item = new GeoItem_Placemark(properties, type);
                    break;
                case "Line":
                    _Item = new GeoItem_Line(properties, type);
                    break;
                case "Rect":
                    _Item = new GeoItem_Rect(properties, type);
                    break;
                case "Circle":
                    _Item = new GeoItem_Circle(properties, type);
                    break;
                case "CircleSegment":
                    break;
                case "GroundOverlay":
                    break;
                case "PhotoOverlay":
                    break;
                case "ScreenOverlay":
                    break;
                case "ImagePyramid":
                    break;
                case "MultiGeometry":
                    break;
                case "Label":
                    break;
                default:
                    break;
            }

            return _Item;
        }

        public IxGeoViewEdit CreateView(IxGeoViewProperties properties, List<IxGeoViewEdit> childViews, List<IxGeoItemEdit> childItems)
        {
            // GeoView takes items before views, the reverse of this method's parameter order.
            return new GeoView(properties, childItems, childViews);
        }

        public IxGeoViewEdit CreateView(IxGeoViewProperties properties)
        {
            // Null child lists are passed through to GeoView unchanged.
            return new GeoView(properties, null, null);
        }

        /// <summary>
        /// The root always has id and name "root", is pushed, visible on start and selectable; only
        /// Href varies between calls.
        /// </summary>
        public IxGeoViewProperties CreateRootView(string Href)
        {
            GeoViewProperties _properties = new GeoViewProperties();
            _properties.Name = "root";
            _properties.Id = "root";
            _properties.Description = "Siguard PDP UI Layer";
            _properties.Snippet = "Siguard PDP UI Layer";
            _properties.NetworkLink = "Siguard";
            _properties.Href = Href;
            _properties.Pushing = true;
            _properties.IsHiddenOnStart = false;
            _properties.IsSelectable = true;
            _properties.IsDecoration = false;
            return _properties;
        }
    }
}
