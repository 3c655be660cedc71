/*
 * Draws the item's path as a broken line. GeoVectorFactory.drawBrokenLine splits the coordinates
 * into pieces using m_SegmentLength and m_SegmentDistance, and each piece becomes its own
 * LineString inside a MultiGeometry in the Placemark. create sends the full output, update sends a
 * targetId delta, and delete sends a placemark that carries only a targetId. Each of them updates
 * the shared status flags.
 */
using System.Collections.Generic;
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    
    public class GeoItem_BrokenLine : GeoItem
    {
        #region Private Member
        /// <summary>
        /// Both values are fixed at 12 in the constructor and passed to drawBrokenLine as length,
        /// then distance.
        /// </summary>
        private double m_SegmentDistance;
        private double m_SegmentLength;

        #endregion


        //
        public GeoItem_BrokenLine(IxGeoItemProperties prop, IxGeoItemType ItemType) 
            : base(prop, ItemType) 
        {
            // This runs after the base constructor, so prop.GPS has already been parsed into
            // coordinates.
            prop.MaxCoordinates = 50000;
            m_SegmentDistance = 12;
            m_SegmentLength = 12;
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Line; }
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

            // create the style tag
            XmlElement nodeStyle = createStyle(kmlDoc);
            // createPlacemark already appends a Style when its text is non-empty, so this adds a
            // second Style built from the same styles.
            if (nodeStyle.InnerText.Length > 0)
            {
                objNode.AppendChild(nodeStyle);
            }


            // create the line tag
            XmlElement nodeLine = createLine(kmlDoc);
            nodeLine.SetAttribute("id", "LineOfElement" + _properties.Id);
            // The MultiGeometry is appended even when drawBrokenLine returns no pieces, in which
            // case it is empty.
            objNode.AppendChild(nodeLine);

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
                objNode.AppendChild(nodeLine);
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


        protected XmlElement createLine(XmlDocument kmlDoc)
        {
            XmlElement lineNode = kmlDoc.CreateElement("MultiGeometry");
            // Coordinates is this item's _GpsData list. Each returned string becomes the text of
            // one coordinates element.
            List<string> vectorStrings = GeoVectorFactory.drawBrokenLine(Coordinates, m_SegmentLength, m_SegmentDistance);

            foreach (string vector in vectorStrings)
            {
                XmlElement lineString = kmlDoc.CreateElement("LineString");

                XmlElement extrudeNode = kmlDoc.CreateElement("extrude");
                extrudeNode.InnerText = "0";
                lineString.AppendChild(extrudeNode);

                XmlElement tessellateNode = kmlDoc.CreateElement("tessellate");
                tessellateNode.InnerText = "1";
                lineString.AppendChild(tessellateNode);

                XmlElement altitudeNode = kmlDoc.CreateElement("altitudeMode");
                altitudeNode.InnerText = "clampToGround";
                lineString.AppendChild(altitudeNode);

                XmlElement coordinatesNode = createCoordinates(kmlDoc);
                // createCoordinates first writes the whole path, and this line replaces that text
                // with just this piece.
                coordinatesNode.InnerText = vector;
                lineString.AppendChild(coordinatesNode);

                lineNode.AppendChild(lineString);

            }
            return lineNode;
        }
    }
}
