/*
 * Sends the item as a KML Polygon inside a Placemark. The item's coordinates form the outer ring,
 * and an inner ring is added whose coordinates element is empty. create gives the polygon an id,
 * update resends the placemark delta plus a polygon addressed by targetId, and delete sends a
 * placemark that carries only a targetId. The status flags are set as for the other item kinds.
 */
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItem_Polygone : GeoItem
    {
        //
        public GeoItem_Polygone(IxGeoItemProperties prop, IxGeoItemType ItemType) : base(prop, ItemType) 
        {
            // This runs after the base constructor, so prop.GPS has already been parsed into
            // coordinates.
            prop.MaxCoordinates = 50000;
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Polygone; }
        }

        public override XmlElement build(XmlDocument kmlDoc)
        {
            XmlElement objNode = create(kmlDoc);

            return objNode;
        }


        public override XmlElement create(XmlDocument kmlDoc)
        {
            _valid = false;

            XmlElement objNode = createPlacemark(kmlDoc);
 
            // create the polygon tag
            XmlElement nodePolygon = createPolygon(kmlDoc);
            // The id lets a later update address this Polygon through targetId, using the same
            // prefix and Id.
            nodePolygon.SetAttribute("id", "PolygonOfElement" + _properties.Id);
            objNode.AppendChild(nodePolygon);
 


            // status handling
            _LastUpdate = System.DateTime.Now;
            _valid = true;
            _created = true;

            return objNode;
        }


        public override XmlElement update(XmlDocument kmlDoc)
        {
            // The created check comes before _valid is cleared, so on this path create alone
            // manages the flags.
            if (!_created)
                return create(kmlDoc);

            _valid = false;

            // update the placemark
            XmlElement objNode = updatePlacemark(kmlDoc);


            if (hasGeometryChanged())
            {
                // create the polygon tag
                XmlElement nodePolygon = createPolygon(kmlDoc);
                nodePolygon.SetAttribute("targetId", "PolygonOfElement" + _properties.Id);
                objNode.AppendChild(nodePolygon);
            }

            _LastUpdate = System.DateTime.Now;
            _valid = true;
            _created = true;
            return objNode;
        }


        public override XmlElement delete(XmlDocument kmlDoc)
        {
            _valid = false;

            XmlElement objNode;
            objNode = deletePlacemark(kmlDoc);


            // status handling
            _LastUpdate = System.DateTime.Now;
            _valid = true;
            // Clearing _created makes the next cmd_Show or cmd_Update send a full Create.
            _created = false;

            return objNode;
        }

        public override XmlElement hide(XmlDocument kmlDoc)
        {
            _hidden = true;
            return updateVisibilityPlacemark(kmlDoc);
        }


        public override XmlElement show(XmlDocument kmlDoc)
        {
            _hidden = false;
            return updateVisibilityPlacemark(kmlDoc);
        }

        protected XmlElement createPolygon(XmlDocument xmlDoc)
        {
            XmlElement polygonNode = xmlDoc.CreateElement("Polygon");

            // extrude, tessellate and altitudeMode are written as empty elements, unlike in the
            // line items, which fill them in.
            XmlElement extrudeNode = xmlDoc.CreateElement("extrude");
            polygonNode.AppendChild(extrudeNode);

            XmlElement tessellateNode = xmlDoc.CreateElement("tessellate");
            polygonNode.AppendChild(tessellateNode);

            XmlElement altitudeNode = xmlDoc.CreateElement("altitudeMode");
            polygonNode.AppendChild(altitudeNode);

            XmlElement boundaryNode = xmlDoc.CreateElement("outerBoundaryIs");
            polygonNode.AppendChild(boundaryNode);

            XmlElement ringNode = xmlDoc.CreateElement("LinearRing");
            boundaryNode.AppendChild(ringNode);

            // The outer LinearRing takes every point of _GpsData as written by createCoordinates,
            // and no closing point is added here.
            XmlElement coordinatesNode = createCoordinates(xmlDoc);
            ringNode.AppendChild(coordinatesNode);

            XmlElement StencielBoundaryNode = xmlDoc.CreateElement("innerBoundaryIs");
            polygonNode.AppendChild(StencielBoundaryNode);

            XmlElement StencilRingNode = xmlDoc.CreateElement("LinearRing");
            StencielBoundaryNode.AppendChild(StencilRingNode);

            // The inner ring gets an empty coordinates element, not one built from _GpsData.
            XmlElement StencilCoordinatesNode = xmlDoc.CreateElement("coordinates");
            StencilRingNode.AppendChild(StencilCoordinatesNode);
            return polygonNode;
        }
    }
}
