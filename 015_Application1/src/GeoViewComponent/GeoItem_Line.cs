/*
 * Renders the item's coordinates as a single KML LineString inside a Placemark, with an optional
 * Region. create builds the placemark, adds the region when there is one, then adds the line.
 * update calls create when _created is false; otherwise it adds a rebuilt line to the element from
 * updatePlacemark only when the geometry changed. delete clears _created, so the next update
 * rebuilds the item, and hide and show set _hidden before calling the visibility helper.
 */
using System;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;




namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItem_Line : GeoItem
    {



        public GeoItem_Line(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            // Sets the limit on the caller's properties object.
            prop.MaxCoordinates = 50000;
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Line; }
        }


        public override XmlElement build(XmlDocument kmlDoc)
        {
            XmlElement result = create(kmlDoc);

            return result;
        }

        public override XmlElement create(XmlDocument kmlDoc)
        {

            _valid = false;

            // start forming KML file   
            XmlElement kmlPlacemark = createPlacemark(kmlDoc);


            // The region goes in before the line, and only when createRegion returns an element.
            XmlElement kmlRegion = createRegion(kmlDoc);
            if (kmlRegion != null)
            {
                kmlPlacemark.AppendChild(kmlRegion);
            }

            XmlElement kmlPolygon = createLine(kmlDoc);
            // InnerText includes descendant text, and createLine always fills extrude, tessellate
            // and altitudeMode. So this check passes even when the coordinates are empty.
            if (kmlPolygon.InnerText.Length > 0)
            {
                kmlPlacemark.AppendChild(kmlPolygon);
            }
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlPlacemark;
        }


        public override XmlElement update(XmlDocument kmlDoc)
        {

            _valid = false;
            // This gives a full placemark on the first update, and again after a delete.
            if (!_created)
            {
                return create(kmlDoc);
            }

            XmlElement kmlPlacemark = updatePlacemark(kmlDoc);


            // If the geometry is unchanged, the returned element holds only what updatePlacemark
            // produced.
            if (hasGeometryChanged())
            {
                XmlElement kmlPolygon = createLine(kmlDoc);
                if (kmlPolygon.InnerText.Length > 0)
                {
                    kmlPlacemark.AppendChild(kmlPolygon);
                }
            }
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlPlacemark;
        }

        public override XmlElement delete(XmlDocument kmlDoc)
        {
            _valid = false;

            XmlElement kmlPlacemark = deletePlacemark(kmlDoc);

            _LastUpdate = DateTime.Now;
            _valid = true;
            // The create path of the next update relies on this flag.
            _created = false;

            return kmlPlacemark;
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


        /// <summary>
        /// Builds one LineString with extrude 0, tessellate 1 and clampToGround, holding every
        /// coordinate from createCoordinates.
        /// </summary>
        protected XmlElement createLine(XmlDocument kmlDoc)
        {

            XmlElement kmlLine = kmlDoc.CreateElement("LineString");
            XmlElement kmlLineExtrude = kmlDoc.CreateElement("extrude");
            kmlLineExtrude.InnerText = "0";
            kmlLine.AppendChild(kmlLineExtrude);
            XmlElement kmlLineTessellate = kmlDoc.CreateElement("tessellate");
            kmlLineTessellate.InnerText = "1";
            kmlLine.AppendChild(kmlLineTessellate);
            XmlElement kmlLineAltitudeMode = kmlDoc.CreateElement("altitudeMode");
            kmlLineAltitudeMode.InnerText = "clampToGround";
            kmlLine.AppendChild(kmlLineAltitudeMode);
            XmlElement kmlCoordinates = createCoordinates(kmlDoc);
            kmlLine.AppendChild(kmlCoordinates);
            return kmlLine;
        }
    }
}
