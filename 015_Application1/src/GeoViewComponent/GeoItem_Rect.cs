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
    public class GeoItem_Rect : GeoItem
    {


        // Default Square
        System.Double m_Width;
        System.Double m_Height;
        System.Double m_Heading;
        

        public GeoItem_Rect(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            prop.MaxCoordinates = 4;
            m_Width = 10;
            m_Height = 10;
            m_Heading = 0;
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

            XmlElement kmlPolygon = createRect(kmlDoc);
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
                XmlElement kmlPolygon = createRect(kmlDoc);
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


        protected XmlElement createRect(XmlDocument xmlDoc)
        {
            XmlElement kmlPolygon = xmlDoc.CreateElement("Polygon");

            if (Coordinates.Count() > 0)
            {
                GPSData gpsCenter = Coordinates.First();
                String rectStr = GeoVectorFactory.drawRect(gpsCenter, m_Width, m_Height, m_Heading);

                XmlElement kmlPolygonTessellate = xmlDoc.CreateElement("tessellate");
                kmlPolygonTessellate.InnerText = "1";
                kmlPolygon.AppendChild(kmlPolygonTessellate);
                XmlElement kmlPolygonAltitudeMode = xmlDoc.CreateElement("altitudeMode");
                kmlPolygonAltitudeMode.InnerText = "clampToGround";
                kmlPolygon.AppendChild(kmlPolygonAltitudeMode);
                XmlElement kmlOuterBoundary = xmlDoc.CreateElement("outerBoundaryIs");
                kmlPolygon.AppendChild(kmlOuterBoundary);
                XmlElement kmlLinearRing = xmlDoc.CreateElement("LinearRing");
                kmlOuterBoundary.AppendChild(kmlLinearRing);
                XmlElement kmlPolygonCoordinates = xmlDoc.CreateElement("coordinates");
                kmlPolygonCoordinates.InnerText = rectStr;
                kmlLinearRing.AppendChild(kmlPolygonCoordinates);
            }

            return kmlPolygon;
        }


    }
}
