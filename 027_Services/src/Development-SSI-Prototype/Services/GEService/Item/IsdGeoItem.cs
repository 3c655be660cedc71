/*
 * A folder-type geo item whose child zones are rebuilt from incoming event data and written out as
 * KML Folder elements. OnReceiveEvent turns an event container into zone records, builds a split
 * polygon for each split-quality zone from the coordinates of the substations behind its channels,
 * wraps each polygon as a polygon item and then calls cmd_Update. The create and update methods
 * emit a Folder holding each zone's own create output. Create sets the id "Folder" plus the
 * property Id, while update, delete, show and hide address that folder through targetId.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces; 
using Siemens.Energy.Siguard.UI.SSIManagedLibrary ; 
using System.Xml;
using System.Collections;
using System.Drawing.Drawing2D;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class IsdGeoItem:GeoItem, IxGeoItemEdit, IxGeoItem, ICloneable, IxKmlGeoObject, IxGeoObjectCommands,  IxEventDataCallback
    {
        #region Copy
        /// <summary>
        /// The clone shares this item's GeoConfig and item type, and gets a new GeoItemProperties
        /// built from this item's properties. Its zone list starts empty until it receives its own
        /// event.
        /// </summary>
        public object Clone()
        {

            GeoItemProperties properties = new GeoItemProperties(this._properties);

            IsdGeoItem geoItemIsd = new IsdGeoItem(_geoConfig, properties, _GeoItemType);
            return geoItemIsd;
        }
        #endregion
        private GeoConfig _geoConfig = null;
        private  EventIsdMessageProcessor _geoItemIsdEventProcessor = new EventIsdMessageProcessor();

        private Dictionary<long, List<GPSData>> _polygones = new Dictionary<long, List<GPSData>>();
        /// <summary>
        /// Rebuilt from scratch on every non-null event and read by createFolder and updateFolder.
        /// </summary>
        private List<IxGeoItemEdit> _zones = new List<IxGeoItemEdit>();

        #region constructors +properties
        public IsdGeoItem(GeoConfig geoConfig)
            : base(null, null)
        {
            _geoConfig = geoConfig;
        }
        public IsdGeoItem(GeoConfig geoConfig, IxGeoItemProperties properties, IxGeoItemType gType)
            : base(properties, gType)
        {
            _geoConfig = geoConfig;
        }
        /// <summary>
        /// The type is Folder whatever item type was passed to the constructor, because this item
        /// only groups zone polygons.
        /// </summary>
        public override eGeoItemType Type
        {
            get { return eGeoItemType.Folder; }
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.None; }
        }
        #endregion
        #region  IxGeoItemEdit
        public override XmlElement build(XmlDocument kmlDoc)
        {
            XmlElement geo = this.create(kmlDoc);
            return geo;
        }
        #endregion
        #region IxKmlGeoObject
        public override XmlElement create(XmlDocument kmlDoc)
        {
            // _valid is false while the element is built and true afterwards. _created becomes
            // true after create or update and false after delete.
            _valid = false;
            XmlElement geo = this.createFolder(kmlDoc);
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;
            return geo;
        }

        public override XmlElement update(XmlDocument kmlDoc)
        {
            _valid = false;
            XmlElement geo = this.updateFolder(kmlDoc);
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;
            return geo;
        }
        public override XmlElement delete(XmlDocument kmlDoc)
        {
            _valid = false;
            XmlElement geo = this.deleteFolder(kmlDoc);
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = false;
            return geo;
        }
        public override XmlElement hide(XmlDocument kmlDoc)
        {
            _hidden = true;         
            return updateVisibilityFolder(kmlDoc); 
        }
        public override XmlElement show(XmlDocument kmlDoc)
        {
            _hidden= false;   
            return updateVisibilityFolder(kmlDoc);
        }

        #endregion

        #region Updates 
        /// <summary>
        /// The folder is addressed by targetId, so it refers to the folder emitted by create with
        /// the same name; for Id 7 both use "Folder7". Visibility is "0" when hidden and "1"
        /// otherwise.
        /// </summary>
        private XmlElement updateVisibilityFolder(XmlDocument kmlDoc)
        {
            XmlElement geoFolder;
            geoFolder = kmlDoc.CreateElement("Folder");

            geoFolder.SetAttribute("targetId", "Folder" + _properties.Id);

            XmlElement visibility;
            visibility = kmlDoc.CreateElement("visibility");
            visibility.InnerText = _hidden == true ? "0" : "1";
            geoFolder.AppendChild(visibility);

            return geoFolder;
        }

        protected  XmlElement createFolder(XmlDocument kmlDoc)
        {
            XmlElement geoFolder;
            geoFolder = kmlDoc.CreateElement("Folder");

            geoFolder.SetAttribute("id", "Folder" + _properties.Id);

            XmlElement visibility;
            visibility = kmlDoc.CreateElement("visibility");
            visibility.InnerText = _hidden != true ? "0" : "1";
         
            // Each zone's create is called again on every build, so the folder always reflects the
            // zones from the latest event.
            foreach (IxGeoItemEdit geo in _zones)
            {
                XmlElement element = geo.create(kmlDoc);
                geoFolder.AppendChild(element);
            }
            return geoFolder;
        }
        /// <summary>
        /// A delete carries only the targetId and no content.
        /// </summary>
        private XmlElement deleteFolder(XmlDocument kmlDoc)
        {
            XmlElement geoFolder;
            geoFolder = kmlDoc.CreateElement("Folder");
            geoFolder.SetAttribute("targetId", "Folder" + _properties.Id);
            return geoFolder;
        }
        protected XmlElement updateFolder(XmlDocument kmlDoc)
        {
            XmlElement geoFolder;
            geoFolder = kmlDoc.CreateElement("Folder");
            geoFolder.SetAttribute("targetId", "Folder" + _properties.Id);

            XmlElement visibility;
            visibility = kmlDoc.CreateElement("visibility");
            visibility.InnerText = "1";

            foreach (IxGeoItemEdit geo in _zones)
            {
                XmlElement element = geo.create(kmlDoc);
                geoFolder.AppendChild(element);
            }
            return geoFolder;
        }

        #endregion

        #region ISD Member

        public override IxEventDataCallback EventCallback
        {
            get { return (IxEventDataCallback)this; }
        }

        /// <summary>
        /// A null container is ignored and the old zones stay. Otherwise the zones are cleared
        /// first, so nothing from the previous event survives. Zones whose quality is not eSplit
        /// are dropped, and cmd_Update runs even when no zone is added.
        /// </summary>
        public void OnReceiveEvent(IxEventDataContainer  container)
        {
            if (container != null)
            {
                _zones.Clear();

                List<IsdZoneData> zones = _geoItemIsdEventProcessor.ProcessEvents(container);

                foreach (IsdZoneData zone in zones)
                {
                    if (zone.Quality == eIsdQuality.eSplit)
                    {
                        IEnumerable<IxGeoItem> substations = _geoConfig.GetSubstationsFromChannels(zone.Channels);
                        List<GPSData> Poly = new List<GPSData>();


                        foreach (IxGeoItem ss in substations)
                        {
                            // The substations' coordinate lists are joined in enumeration order
                            // into one point list for the polygon factory.
                            Poly.AddRange(ss.Coordinates);

                        }

                        List<GPSData> polySplit = GeoVectorFactory.createSplitPolygone(Poly);
                        IxGeoItemEdit geo = createZone(zone, polySplit);
                        _zones.Add(geo);
                    }

                }             
                cmd_Update(); 
            }
        }
        private IxGeoItemEdit createZone(IsdZoneData zonedata, List<GPSData> Polygone)
        {
            GeoItemTypeProperties geoTypeProperties; 
            geoTypeProperties = new GeoItemTypeProperties("IsdZone", "IsdZone", "Polygon");
            IxGeoItemType geoType= new GeoItemType(geoTypeProperties, null);
 
            GeoItemProperties geoProperties;
            geoProperties = new GeoItemProperties();
            // The name and displayed name are both built from the zone id; for example, ZoneId 3
            // gives "ISDZone3".
            geoProperties.Name = "ISDZone" + zonedata.ZoneId.ToString();
            geoProperties.DisplayedName = "ISDZone" + zonedata.ZoneId.ToString();
            geoProperties.IsDecoration = true;
            geoProperties.IsHiddenOnStart = false;
            geoProperties.MaxCoordinates = 50000;
            geoProperties.TypeId = "IsdZone";
            geoProperties.TypeName = "IsdZone";
            geoProperties.SetCoordinates(GPSData.convertToInterface(Polygone));

            // Each zone becomes a decoration polygon item that is visible on start.
            GeoItem_Polygone geo = new GeoItem_Polygone(geoProperties, geoType);
                  
            return geo;
        }
        #endregion
    }

}
