/*
 * Draws a circle sector as a KML Polygon inside a Placemark. The centre is the item's first
 * coordinate, and the radius, start, stop and detail values are read from
 * ItemType.GeometryProperties when the object is constructed. create always appends the polygon.
 * update works on the element from updatePlacemark and rebuilds the polygon only when
 * hasGeometryChanged is true. Unlike the line and polygon items, update does not check _created
 * first. delete, hide and show use the base placemark helpers.
 */
using System;
using System.Linq;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItem_CircleSegment : GeoItem
    {

        System.Double m_Radius;
        System.Double m_Details;
        /// <summary>
        /// Read from the "Start" geometry property; drawCircleSector receives it as its fourth
        /// argument.
        /// </summary>
        System.Double m_Start;
        /// <summary>
        /// Read from the "Stop" key, not from a key named "End".
        /// </summary>
        System.Double m_End;

        private GeoItem_CircleSegment(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            // Changes the caller's properties object, not a copy of it.
            prop.MaxCoordinates = 50000;
            // Double.Parse uses the current culture and throws FormatException for text it cannot
            // read, so a value such as "1.5" is read differently where the comma is the decimal
            // separator.
            m_Radius = System.Double.Parse(ItemType.GeometryProperties["Radius"].ToString());
            m_Start = System.Double.Parse(ItemType.GeometryProperties["Start"].ToString());
            m_End = System.Double.Parse(ItemType.GeometryProperties["Stop"].ToString());
            m_Details = System.Double.Parse(ItemType.GeometryProperties["Details"].ToString());
        }

        protected XmlElement createCircleSegment(XmlDocument xmlDoc)
        {
            XmlElement kmlPolygon = xmlDoc.CreateElement("Polygon");

            // With no coordinates, the result is a bare Polygon element with no children, and
            // create still appends it.
            if (Coordinates.Count() > 0)
            {
                GPSData gpsCenter = Coordinates.First();
                // The last argument is always the constant 0.
                String circleStr = GeoVectorFactory.drawCircleSector(gpsCenter, m_Radius, m_Details, m_Start, m_End, 0);


                // The extrude, tessellate and altitudeMode elements are added with no text.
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
                XmlElement kmlPolygonCoordinates = xmlDoc.CreateElement("coordinates");
                kmlPolygonCoordinates.InnerText = circleStr;
                kmlLinearRing.AppendChild(kmlPolygonCoordinates);
            }

            return kmlPolygon;
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Polygone; }
        }


        public override XmlElement create(XmlDocument kmlDoc)
        {

            _valid = false;

            // start forming KML file   
            XmlElement kmlPlacemark = createPlacemark(kmlDoc);

            XmlElement kmlPolygon = createCircleSegment(kmlDoc);
            kmlPlacemark.AppendChild(kmlPolygon);

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlPlacemark;
        }


        /// <summary>
        /// Since _created is not checked, an update before create returns only the partial
        /// placemark.
        /// </summary>
        public override XmlElement update(XmlDocument kmlDoc)
        {

            _valid = false;

            XmlElement kmlPlacemark = updatePlacemark(kmlDoc);


            // The polygon is appended only when the geometry changed; otherwise the placemark is
            // returned without one.
            if (hasGeometryChanged())
            {
                XmlElement kmlPolygon = createCircleSegment(kmlDoc);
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
            // Cleared on delete; this class reads _created nowhere else.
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
       

    }
}
