/*
 * Renders the item's coordinates as a KML Polygon inside a Placemark. create always appends a
 * freshly built polygon. update falls back to create when _created is false; otherwise it adds a
 * rebuilt polygon to the element from updatePlacemark only when hasGeometryChanged is true. delete
 * clears _created so the next update rebuilds everything. hide and show set _hidden before calling
 * the shared visibility helper.
 */
using System;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItem_Polygone : GeoItem
    {

        


        public GeoItem_Polygone(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            // Writes the limit into the caller's properties object.
            prop.MaxCoordinates = 50000;
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Polygone; }
        }


        public override XmlElement build(XmlDocument kmlDoc)
        {
            XmlElement result =  create(kmlDoc);

            
            return result;
        }

        public override XmlElement create(XmlDocument kmlDoc)
        {
           
            _valid = false;         

            // start forming KML file   
            XmlElement kmlPlacemark = createPlacemark(kmlDoc);

            // Appended whether or not the item has any coordinates.
            XmlElement kmlPolygon = createPolygon(kmlDoc);
            kmlPlacemark.AppendChild(kmlPolygon);

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlPlacemark;
        }


        public override XmlElement update(XmlDocument kmlDoc)
        {

            _valid = false;
            // An update that arrives before create, or after delete, returns a full placemark.
            if (!_created)
            {
                return create(kmlDoc);
            }

            XmlElement kmlPlacemark = updatePlacemark(kmlDoc);


            // Without a geometry change, the element from updatePlacemark is returned without a
            // polygon.
            if (hasGeometryChanged())
            {
                XmlElement kmlPolygon = createPolygon(kmlDoc);
                kmlPlacemark.AppendChild(kmlPolygon);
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
            // Cleared so that the update after a delete takes the create path.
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
        /// The outer ring takes its coordinates from createCoordinates. The extrude, tessellate and
        /// altitudeMode elements carry no text.
        /// </summary>
        protected XmlElement createPolygon(XmlDocument xmlDoc)
        {
            XmlElement kmlPolygon = xmlDoc.CreateElement("Polygon");
            XmlElement kmlPolygonExtrude = xmlDoc.CreateElement("extrude");
            kmlPolygon.AppendChild(kmlPolygonExtrude);
            XmlElement kmlPolygonTessellate = xmlDoc.CreateElement("tessellate");
            kmlPolygon.AppendChild(kmlPolygonTessellate);
            XmlElement kmlPolygonAltitudeMode = xmlDoc.CreateElement("altitudeMode");
            kmlPolygon.AppendChild(kmlPolygonAltitudeMode);
            XmlElement kmlOuterBoundary = xmlDoc.CreateElement("outerBoundaryIs");
            kmlPolygon.AppendChild(kmlOuterBoundary);
            XmlElement kmlLinearRing = xmlDoc.CreateElement("LinearRing");
            kmlOuterBoundary.AppendChild(kmlLinearRing);
            XmlElement kmlPolygonCoordinates = createCoordinates(xmlDoc);
            kmlLinearRing.AppendChild(kmlPolygonCoordinates);
            // Every polygon gets an inner boundary ring whose coordinates element is always empty.
            XmlElement kmlInnerBoundary = xmlDoc.CreateElement("innerBoundaryIs");
            kmlPolygon.AppendChild(kmlInnerBoundary);
            XmlElement kmlLinearRing2 = xmlDoc.CreateElement("LinearRing");
            kmlInnerBoundary.AppendChild(kmlLinearRing2);
            XmlElement kmlPolygonCoordinates2 = xmlDoc.CreateElement("coordinates");
            kmlLinearRing2.AppendChild(kmlPolygonCoordinates2);

            
            
            return kmlPolygon;
        }
    }
}
