/*
 * Builds geo model objects: items chosen by the type's geometry string, plain views, and two
 * preset root view property sets. They differ only in their names, description and network link,
 * and take the Href from the caller.
 */
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemFactory
    {
        /// <summary>
        /// The match on GeometryType is exact and case-sensitive: for example, "placemark" or an
        /// unknown value falls to default and returns null, and so does a null type.
        /// </summary>
        public IxGeoItemEdit CreateItem(IxGeoItemProperties properties, IxGeoItemType type)
        {
            IxGeoItemEdit item = null;

            if (type != null)
            {
                switch (type.Properties.GeometryType)
                {
                    case "Placemark": item = new GeoItem_Placemark(properties, type); break;
                    case "Line": item = new GeoItem_Line(properties, type); break;
                    case "Rect": item = new GeoItem_Rect(properties, type); break;
                    case "Circle": item = new GeoItem_Circle(properties, type); break;
                    default: break;
                }
            }

            return item;
        }

        public IxGeoViewEdit CreateView(IxGeoViewProperties properties)
        {
            IxGeoViewEdit view = new GeoView(properties);
            return view;
        }

        /// <summary>
        /// Name and Id are fixed to "root", so each call describes the same root. Pushing is on,
        /// and the view is shown on start and selectable.
        /// </summary>
        public IxGeoViewProperties CreateRootView(string Href)
        {
            GeoViewProperties view_prop = new GeoViewProperties();
            view_prop.Name = "root";
            view_prop.Id = "root";
            view_prop.Description = "Siguard PDP Engineer Layer";
            view_prop.NetworkLink = "Siguard";
            view_prop.TypeId = "Folder1";
            view_prop.TypeName = "Folder1";
            view_prop.Href = Href;
            view_prop.Pushing = true;
            view_prop.IsHiddenOnStart = false;
            view_prop.IsSelectable = true;
            view_prop.IsDecoration = false;

            return view_prop;
        }

        /// <summary>
        /// Same flags as CreateRootView, but with the "GoogleRoot" identity and "RootLayer.kml" as
        /// the network link.
        /// </summary>
        public IxGeoViewProperties CreateGoogleRootView(string Href)
        {
            GeoViewProperties view_prop = new GeoViewProperties();
            view_prop.Name = "GoogleRoot";
            view_prop.Id = "GoogleRoot";
            view_prop.Description = "RootLayer";
            view_prop.NetworkLink = "RootLayer.kml";
            view_prop.TypeId = "Folder1";
            view_prop.TypeName = "Folder1";
            view_prop.Href = Href;
            view_prop.Pushing = true;
            view_prop.IsHiddenOnStart = false;
            view_prop.IsSelectable = true;
            view_prop.IsDecoration = false;

            return view_prop;
        }
    }

}
