using System;
using System.Linq;
using System.Xml;
#if SIGUARD_UI
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    public class GeoItem_Circle : GeoItem
    {

        System.Double m_Radius;
        System.Double m_Details;

        public GeoItem_Circle(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            prop.MaxCoordinates = 50000;
            m_Radius = System.Double.Parse(ItemType.GeometryProperties["Radius"].ToString());
            m_Details = System.Double.Parse(ItemType.GeometryProperties["Details"].ToString());
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Polygone; }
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

            XmlElement kmlPolygon = createCircle(kmlDoc);
            kmlPlacemark.AppendChild(kmlPolygon);

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlPlacemark;
        }


        public override XmlElement update(XmlDocument kmlDoc)
        {

            _valid = false;

            XmlElement kmlPlacemark = updatePlacemark(kmlDoc);


            if (hasGeometryChanged())
            {
                XmlElement kmlPolygon = createCircle(kmlDoc);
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


        protected XmlElement createCircle(XmlDocument xmlDoc)
        {
            XmlElement kmlPolygon = xmlDoc.CreateElement("Polygon");

            if (Coordinates.Count() > 0)
            {
                GPSData gpsCenter = Coordinates.First();
                String circleStr = GeoVectorFactory.drawCircle(gpsCenter, m_Radius, m_Details);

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


    }
}
