/*
 * Sends the item as a single KML Point inside a Placemark, built with the base class's
 * createPlacemark and updatePlacemark. create sends the full placemark, update resends the
 * placemark delta plus the point, and delete sends a placemark that carries only a targetId. hide
 * and show come from the base class unchanged.
 */
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItem_Placemark : GeoItem
    {
        //
        public GeoItem_Placemark(IxGeoItemProperties        prop
                               , IxGeoItemType              ItemType
                                ) : base(prop, ItemType)
        {
            // Limits the properties to one coordinate. This runs after the base constructor has
            // already parsed prop.GPS.
            prop.MaxCoordinates = 1;
        }



        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Placemark; }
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
            
            // create the point tag
            XmlElement nodePoint = createPoint(kmlDoc);
            // Unlike the line and polygon items, the Point gets no id, so update resends it
            // without a targetId.
            objNode.AppendChild(nodePoint);
            
            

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
                XmlElement nodePoint = createPoint(kmlDoc);
                objNode.AppendChild(nodePoint);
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



        protected XmlElement createPoint(XmlDocument kmlDoc)
        {
            XmlElement pointNode = kmlDoc.CreateElement("Point");

            // The coordinates text holds every point in _GpsData.
            XmlElement coordinatesNode = createCoordinates(kmlDoc);
            pointNode.AppendChild(coordinatesNode);


            return pointNode;
        }
    }
}
