/*
 * Sends the item as a KML Placemark holding a LineString of all its coordinates, clamped to the
 * ground and tessellated, built with the base class's builders. create sends the full placemark
 * and gives the line an id. update sends the placemark delta plus a line addressed by targetId,
 * and delete sends a placemark that carries only a targetId. Each of them sets _created, _valid
 * and _LastUpdate.
 */
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItem_Line : GeoItem
    {
        //
        public GeoItem_Line(IxGeoItemProperties prop,
                            IxGeoItemType       ItemType) : base(prop, ItemType)
        {
            // This runs after the base constructor, so the coordinates from prop.GPS are already
            // parsed when the limit is set on the properties.
            prop.MaxCoordinates = 50000;
        }


        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Line; }
        }




        public override XmlElement build(XmlDocument kmlDoc)
        {
            // build only calls create, so it also marks the item as created.
            XmlElement objNode = create(kmlDoc);

            return objNode;
        }


        public override XmlElement create(XmlDocument kmlDoc)
        {
            _valid = false;

            XmlElement objNode = createPlacemark(kmlDoc);
            
            // create the region tag
            XmlElement nodeRegion = createRegion(kmlDoc);
            // createRegion never returns null, so a Region is always appended here. This is in
            // addition to any non-empty Region that createPlacemark already added.
            if (nodeRegion != null)
            {
                objNode.AppendChild(nodeRegion);
            }

            // create the line tag
            XmlElement nodeLine = createLine(kmlDoc);
            // The id lets a later update address this LineString through targetId, using the same
            // prefix and Id.
            nodeLine.SetAttribute("id", "LineOfElement" + _properties.Id);
            // The extrude, tessellate and altitudeMode elements already give the text
            // 01clampToGround, so this check passes even when there are no coordinates.
            if (nodeLine.InnerText.Length > 0)
            {
                objNode.AppendChild(nodeLine);
            }

            // status handling
            _LastUpdate = System.DateTime.Now;
            _valid = true;
            _created = true;

            return objNode;
        }


        public override XmlElement update(XmlDocument kmlDoc)
        {
            _valid = false;
            // if the item was created before, than send only the changed tags
            if (_created == false)
            {
                return create(kmlDoc);
            }

            XmlElement objNode = updatePlacemark(kmlDoc);

            if (hasGeometryChanged())
            {
                XmlElement nodeLine = createLine(kmlDoc);
                nodeLine.SetAttribute("targetId", "LineOfElement" + _properties.Id);
                if (nodeLine.InnerText.Length > 0)
                {
                    objNode.AppendChild(nodeLine);
                }
            }

            // status handling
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
            // Clearing _created makes the next cmd_Show or cmd_Update send a full Create again.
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


        protected XmlElement createLine(XmlDocument kmlDoc)
        {
            // In KML, tessellate 1 with clampToGround makes the line follow the terrain between
            // its points.
            XmlElement lineNode = kmlDoc.CreateElement("LineString");

            XmlElement extrudeNode = kmlDoc.CreateElement("extrude");
            extrudeNode.InnerText = "0";
            lineNode.AppendChild(extrudeNode);

            XmlElement tessellateNode = kmlDoc.CreateElement("tessellate");
            tessellateNode.InnerText = "1";
            lineNode.AppendChild(tessellateNode);

            XmlElement altitudeNode = kmlDoc.CreateElement("altitudeMode");
            altitudeNode.InnerText = "clampToGround";
            lineNode.AppendChild(altitudeNode);

            XmlElement coordinatesNode = createCoordinates(kmlDoc);
            lineNode.AppendChild(coordinatesNode);

            return lineNode;
        }
    }
}
