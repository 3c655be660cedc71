/*
 * Holds one map item's properties, GPS coordinates and cloned styles, and turns them into KML
 * fragments that create, change, hide or delete that item. The cmd_ methods choose a Create,
 * Change or Delete root element from the _created flag. They fill it through the virtual create,
 * update, show, hide or delete methods and pass the finished document, with the item Id, to the
 * update sink. That sink must first be set through setGeoItemUpdateSink. Subclasses override the
 * virtual methods and build their output from the protected builders here, such as
 * createPlacemark, updatePlacemark, createStyle and createCoordinates. The flags _created, _valid
 * and _hidden and the _LastUpdate time are shared state that these steps read or rewrite.
 */
using System.Collections.Generic;
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System;
using System.Linq;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using EARTHLib;
using System.Collections;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    // interfaces to GE functions       IxKmlGeoObject   IxGeoObjectCommands 
    public class GeoItem : IxGeoItemEdit, IxGeoObjectCommands
        , System.ICloneable 
        , IxKmlGeoObject 
    {
        /// <summary>
        /// SetProperties replaces this whole reference. The first constructor keeps the caller's
        /// instance, so changes made elsewhere to that object show up here; the second constructor
        /// works on a clone.
        /// </summary>
        protected IxGeoItemProperties       _properties;

        /// <summary>
        /// Parsed from _properties.GPS in both constructors and in SetProperties. It is the source
        /// for the Coordinates property and for every coordinates element written by
        /// createCoordinates.
        /// </summary>
        protected List<GPSData>             _GpsData = new List<GPSData>();
        protected IxGeoItemType             _GeoItemType;
        protected IxGeoItemUpdateSink       _updateSink = null;
        protected System.DateTime           _LastUpdate;
        protected IxLevelOfDetail           _lod = null;
        /// <summary>
        /// Chooses between full creation and a targetId delta. When it is false, cmd_Show and
        /// cmd_Update send Create, and cmd_Hide and cmd_Delete send nothing. When it is true,
        /// cmd_Show and cmd_Update send Change.
        /// </summary>
        protected bool                      _created = false;
        protected bool                      _valid = false;
        protected bool                      _hidden = false;

        protected XmlDocument               _XmlTempDoc = new XmlDocument();
        /// <summary>
        /// Holds this item's own copies of the type's styles, so changing them leaves the type and
        /// other items alone. The same list instance is handed to GeoItemEventProcessor.
        /// </summary>
        protected List<IxGeoItemStyle>      _style = new List<IxGeoItemStyle>();
        protected List<GeoStyleReference>   _styleReferences = new List<GeoStyleReference>();

        protected GeoItemEventProcessor _geoItemEventProcessor = null;

        public Object Clone()
        {
            // Only a copy of the properties and the same item type reach the factory. The flags,
            // _LastUpdate and the update sink of this instance are not passed on.
            GeoItemProperties someProperties = new GeoItemProperties(_properties);
            IxGeoItem newItem = new GeoItemFactory().CreateItem(someProperties, _GeoItemType);
            return newItem;
        }

        //
        public GeoItem(IxGeoItemProperties      Properties
                     , IxGeoItemType            GeoItemType
                      )
        {
            _properties = Properties;
            this._GeoItemType = GeoItemType;

            // When the item type has images, they replace the ones in the properties. Because
            // _properties is the caller's instance here, the caller's object is changed too.
            if (GeoItemType.Properties != null && GeoItemType.Properties.Images != null)
            {
                _properties.Images = GeoItemType.Properties.Images;
            }

            // A conversion result that is null or empty leaves _GpsData empty.
            IEnumerable<GPSData> tmp = GPSData.convertKmlVector(_properties.GPS);
            if (tmp != null && tmp.Count<GPSData>() > 0)
            {    
                _GpsData.AddRange(tmp);
            }

            // Each style is cloned, so later changes to this item's styles do not reach
            // GeoItemType.Styles.
            foreach (IxGeoItemStyle sItem in GeoItemType.Styles)
            {
                _style.Add(sItem.Clone());
            }

            // Only items with at least one channel id get an event processor; for all other items
            // EventCallback returns null.
            if (_properties.ChannelIds.Count > 0)
            {
                this._geoItemEventProcessor = new GeoItemEventProcessor(_style, this);
            }

        }


        public GeoItem(IxGeoItem geoitem)
        {
            // The properties are copied through ICloneable.Clone, and the cast throws
            // InvalidCastException if the object does not implement ICloneable. Unlike the other
            // constructor, this one does not copy images in from the item type.
            _properties = (IxGeoItemProperties)((System.ICloneable)geoitem.Properties).Clone();
            // The item type is shared with the source item, not copied.
            _GeoItemType = geoitem.GeoItemType;

            IEnumerable<GPSData> tmp = GPSData.convertKmlVector(_properties.GPS);
            if (tmp != null && tmp.Count<GPSData>() > 0)
            {
                _GpsData.AddRange(tmp);
            }

            foreach (IxGeoItemStyle sItem in _GeoItemType.Styles)
            {
                _style.Add(sItem.Clone());
            }

            if (_properties.ChannelIds.Count > 0)
            {
                this._geoItemEventProcessor = new GeoItemEventProcessor(_style, this);
            }
        }

        // interface IxGeoItemEdit
        public virtual IxEventDataCallback EventCallback
        {
            get
            {
                return _geoItemEventProcessor;
            }
        }


        public void SetProperties(IxGeoItemProperties properties)
        {
            this._properties = properties;

            // Clearing first means a GPS text that converts to null or to nothing leaves the item
            // with no coordinates, rather than the old ones. The styles and the event processor
            // from construction stay as they were.
            _GpsData.Clear();
            IEnumerable<GPSData> tmp = GPSData.convertKmlVector(_properties.GPS);
            if (tmp != null && tmp.Count<GPSData>() > 0)
            {
                _GpsData.AddRange(tmp);
            }
        }

        // common interface IxGeoItemEdit
        public virtual eGeoItemType Type
        {
            get { return eGeoItemType.Item; }
        }

        public virtual eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.None; }
        }



        // common interface IxGeoItemEdit
        public IxLevelOfDetail LevelOfDetal
        {
            get { return _lod; }
        }

        // common interface IxGeoItemEdit
        public IxGeoItemProperties Properties
        {
            get { return _properties; }
        }

        // common interface IxGeoItemEdit
        // location of GeoElement
        public IEnumerable<GPSData> Coordinates
        {
            get { return _GpsData; }
        }

        // common interface IxGeoItemEdit
        public System.DateTime LastUpdate
        {
            get { return _LastUpdate; }
        }


        /// <summary>
        /// Call this before any cmd_ method that sends output, because those methods call
        /// _updateSink without a null check.
        /// </summary>
        public void setGeoItemUpdateSink(IxGeoItemUpdateSink sink)
        {
            _updateSink = sink;
        }


        // common interface IxGeoItemEdit
        public IxGeoItemType GeoItemType
        {
            get { return _GeoItemType; }
        }


        // common interface IxGeoItemEdit
        public bool IsCreated()
        {
            return _created;
        }

        // common interface IxGeoItemEdit
        public bool IsValid()
        {
            return _valid;
        }

        // common interface IxGeoItemEdit
        // common function
        public bool IsHidden()
        {
            return _hidden;
        }

        public bool IsSelectable()
        {
            return _properties.IsSelectable;
        }

     
        // common interface IxGeoItemEdit
        public ICameraInfoGE CameraPosition
        {
            get
            {
                // A new camera object is made on each read, and it is not filled from
                // _properties.CameraInfo.
                CameraInfoGE camInfo = new CameraInfoGEClass();
                
                return camInfo;
            }
        }

        // custom interface IxKmlGeoObject
        public virtual XmlElement build(XmlDocument kmlDoc)
        {
            // The base versions of build, create, update and delete only emit an element named
            // NotImplemented and set the status flags. The subclasses override them to produce
            // real KML.
            _valid = false;
            XmlElement objNode = kmlDoc.CreateElement("NotImplemented");

            // status handling
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return objNode;
        }


        // custom interface IxKmlGeoObject
        // custom interface IxGeoObjectCommands
        public virtual XmlElement create(XmlDocument kmlDoc)
        {
            _valid = false;
            XmlElement objNode = kmlDoc.CreateElement("NotImplemented");

            // status handling
            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return objNode;
        }



        // custom interface IxKmlGeoObject
        // custom interface IxGeoObjectCommands
        public virtual XmlElement update(XmlDocument kmlDoc)
        {
            _valid = false;
            XmlElement objNode = kmlDoc.CreateElement("NotImplemented");

            // status handling
            _LastUpdate = DateTime.Now;
            // Unlike create, update leaves _created as it was.
            _valid = true;

            return objNode;
        }


        // custom interface IxKmlGeoObject
        // custom interface IxGeoObjectCommands
        public virtual XmlElement delete(XmlDocument kmlDoc)
        {
            XmlElement objNode = kmlDoc.CreateElement("NotImplemented");
            // The flags change only for a created item; otherwise the element is returned and the
            // state is left as it was.
            if (_created)
            {
                _valid = false;

                _LastUpdate = DateTime.Now;
                _valid = true;
                _created = false;
            }

            return objNode;
        }


        // custom interface IxKmlGeoObject
        // custom interface IxGeoObjectCommands
        public virtual XmlElement hide(XmlDocument kmlDoc)
        {
            // Setting _hidden first makes createVisibility write 0 into the fragment.
            _hidden = true;
            return updateVisibilityPlacemark(kmlDoc);
        }


        // custom interface IxKmlGeoObject
        // custom interface IxGeoObjectCommands
        public virtual XmlElement show(XmlDocument kmlDoc)
        {
            // Clearing _hidden first makes createVisibility write 1 into the fragment.
            _hidden = false;
            return updateVisibilityPlacemark(kmlDoc);
        }


        public void cmd_Show()
        {
            _hidden = false;
            XmlDocument xmlDoc = new XmlDocument();
            // A created item gets a Change document holding the show fragment. An item not yet
            // created gets a Create document holding the full create output, and create also sets
            // _created.
            if (IsCreated())
            {
                XmlElement change = xmlDoc.CreateElement("Change");
                xmlDoc.AppendChild(change);

                XmlElement commNode = show(xmlDoc);
                if (commNode != null)
                {
                    change.AppendChild(commNode);
                }
            }
            else
            {
                XmlElement createNode = xmlDoc.CreateElement("Create");
                xmlDoc.AppendChild(createNode);

                XmlElement commNode = create(xmlDoc);
                if (commNode != null)
                {
                    createNode.AppendChild(commNode);
                }
            }

            // This throws NullReferenceException when no sink was set through
            // setGeoItemUpdateSink.
            this._updateSink.onGeoItemUpdate(this._properties.Id, xmlDoc);
        }


        public void cmd_Hide()
        {
            // _hidden is set even for an item that is not created, but no document is sent in that
            // case.
            _hidden = true;
            if (IsCreated())
            {
                XmlDocument xmlDoc = new XmlDocument();

                XmlElement change = xmlDoc.CreateElement("Change");
                xmlDoc.AppendChild(change);

                XmlElement commNode = hide(xmlDoc);
                if (commNode != null)
                {
                    change.AppendChild(commNode);
                }
                this._hidden = true;
                

                this._updateSink.onGeoItemUpdate(this._properties.Id, xmlDoc);
            }
        }


        public void cmd_Delete()
        {
            // Nothing is sent for an item that was never created. delete clears _created, so a
            // second cmd_Delete sends nothing either.
            if (IsCreated())
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement deleteNode = xmlDoc.CreateElement("Delete");
                xmlDoc.AppendChild(deleteNode);

                XmlElement commNode = delete(xmlDoc);
                if (commNode != null)
                {
                    deleteNode.AppendChild(commNode);
                }

                this._updateSink.onGeoItemUpdate(this._properties.Id, xmlDoc);
            }
        }



        public void cmd_Mark()
        {
        }
        public void cmd_Reset()
        {
        }
        public void cmd_Update()
        {
            // Same shape as cmd_Show, except that the created branch uses update, which the
            // subclasses build from updatePlacemark plus geometry. It also clears _hidden first.
            _hidden = false;
            XmlDocument xmlDoc = new XmlDocument();
            if (IsCreated())
            {
                XmlElement change = xmlDoc.CreateElement("Change");
                xmlDoc.AppendChild(change);

                XmlElement commNode = update(xmlDoc);
                if (commNode != null)
                {
                    change.AppendChild(commNode);
                }
            }
            else
            {
                XmlElement createNode = xmlDoc.CreateElement("Create");
                xmlDoc.AppendChild(createNode);

                XmlElement commNode = create(xmlDoc);
                if (commNode != null)
                {
                    createNode.AppendChild(commNode);
                }
            }

            this._updateSink.onGeoItemUpdate(this._properties.Id, xmlDoc);
        }

        protected bool hasGeometryChanged()
        {
            // These checks return true unconditionally, so the update paths always rebuild the
            // description, snippet, style and geometry.
            return true;
        }

        protected bool hasDescriptionChanged()
        {
            return true;
        }


        protected bool hasStyleChanged()
        {
            return true;
        }



        protected XmlElement updateVisibilityPlacemark(XmlDocument kmlDoc)
        {
            // An item not yet created gets the full placemark instead of a visibility-only delta,
            // since there is no earlier placemark for targetId to refer to.
            if (IsCreated() == false) return createPlacemark(kmlDoc);

            XmlElement objNode = kmlDoc.CreateElement("Placemark");

            // targetId matches the id that createPlacemark gives the placemark, so both must use
            // the same prefix followed by _properties.Id.
            objNode.SetAttribute("targetId", "SiguardElement" + _properties.Id);

            // create the visibility tag
            XmlElement nodeVisibility = createVisibility(kmlDoc);
            // createVisibility always fills in 0 or 1, so this check always passes.
            if (nodeVisibility.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeVisibility);
            }
            return objNode;
        }


        protected XmlElement createPlacemark(XmlDocument kmlDoc)
        {
            XmlElement objNode = kmlDoc.CreateElement("Placemark");
            objNode.SetAttribute("id", "SiguardElement" + _properties.Id);

            // create the name tag
            XmlElement nodeName = createName(kmlDoc);
            // An empty display name is replaced by a single space, so the name element is never
            // empty.
            if (nodeName.InnerXml.Length == 0) nodeName.InnerText = " ";
            objNode.AppendChild(nodeName);

            // create the visibility tag
            XmlElement nodeVisibility = createVisibility(kmlDoc);
            if (nodeVisibility.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeVisibility);
            }

            // create the description tag
            XmlElement nodeSnippet = createSnippet(kmlDoc);
            // createSnippet always sets a single space, so this check always passes. The snippet
            // is then rewritten to, for example, Last Update: 14:05:32, in the local long time
            // format.
            if (nodeSnippet.InnerXml.Length > 0)
            {
                nodeSnippet.InnerText = "Last Update: " + DateTime.Now.ToLongTimeString();
                objNode.AppendChild(nodeSnippet);
            }

            // createDescription returns empty text, so the description is left out here.
            XmlElement nodeDescription = createDescription(kmlDoc);
            if (nodeDescription.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeDescription);
            }

            // create camera
            XmlElement nodeCamera = createLookAt(kmlDoc);
            if (nodeCamera != null)
            {
                objNode.AppendChild(nodeCamera);
            }

            // create the region tag
            XmlElement nodeRegion = createRegion(kmlDoc);
            // An empty Region, which createRegion returns when the document holds none, is
            // skipped.
            if (nodeRegion.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeRegion);
            }

            XmlElement nodeStyle = createStyle(kmlDoc);
            // The merged style is added only when its elements carry some text.
            if (nodeStyle.InnerText.Length > 0)
            {
                objNode.AppendChild(nodeStyle);
            }


            return objNode;
        }



        protected XmlElement updatePlacemark(XmlDocument kmlDoc)
        {
            // Builds the delta for a created item, addressed through targetId. Unlike
            // createPlacemark, the snippet keeps its single-space text instead of the Last Update
            // line.
            XmlElement objNode = kmlDoc.CreateElement("Placemark");

            objNode.SetAttribute("targetId", "SiguardElement" + _properties.Id);
            

            // create the name tag
            XmlElement nodeName = createName(kmlDoc);
            if (nodeName.InnerXml.Length == 0) nodeName.InnerText = " ";
            objNode.AppendChild(nodeName);


            // create the visibility tag
            XmlElement nodeVisibility = createVisibility(kmlDoc);
            if (nodeVisibility.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeVisibility);
            }

            System.Xml.XmlElement nodeDescription, nodeSnippet;
            if (hasDescriptionChanged())
            {
                nodeDescription = createDescription(kmlDoc);
                if (nodeDescription.InnerText.Length > 0)
                {
                    objNode.AppendChild(nodeDescription);
                }

                nodeSnippet = createSnippet(kmlDoc);
                if (nodeSnippet.InnerText.Length > 0)
                {
                    objNode.AppendChild(nodeSnippet);
                }
            }

            XmlElement nodeStyle;
            if (hasStyleChanged())
            {
                nodeStyle = createStyle(kmlDoc);
                // Removing the attributes drops the id that createStyle copied, so the Style sent
                // inside a Change declares no id.
                nodeStyle.RemoveAllAttributes();
                if (nodeStyle.InnerText.Length > 0)
                {
                    objNode.AppendChild(nodeStyle);
                }
            }

            // create camera
            XmlElement nodeCamera = createLookAt(kmlDoc);
            if (nodeCamera != null)
            {
                objNode.AppendChild(nodeCamera);
            }
            
            if (Properties.LevelOfDetails != null)
            {
                // create the region tag
                XmlElement nodeRegion = createRegion(kmlDoc);
                // createRegion never returns null. So when LevelOfDetails is set, a Region is
                // always added here, and it is empty if the document holds none.
                if (nodeRegion != null)
                {
                    objNode.AppendChild(nodeRegion);
                }
            }

            return objNode;
        }


        protected XmlElement deletePlacemark(XmlDocument kmlDoc)
        {
            XmlElement objNode = kmlDoc.CreateElement("Placemark");

            // A Placemark that carries only a targetId is all a Delete needs to name the object.
            objNode.SetAttribute("targetId", "SiguardElement" + _properties.Id);

            return objNode;
        }


        protected XmlElement createGroundOverlay(XmlDocument kmlDoc)
        {
            XmlElement objNode = kmlDoc.CreateElement("GroundOverlay");
            objNode.SetAttribute("id", "SiguardElement" + _properties.Id);

            // create the name tag
            XmlElement nodeName = createName(kmlDoc);
            // Here the name and visibility are appended unconditionally, unlike in
            // createPlacemark, so an empty name stays empty.
            objNode.AppendChild(nodeName);

            // create the visibility tag
            XmlElement nodeVisibility = createVisibility(kmlDoc);
            objNode.AppendChild(nodeVisibility);

            // create the description tag
            XmlElement nodeDescription = createDescription(kmlDoc);
            if (nodeDescription.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeDescription);
            }

            // create camera
            XmlElement nodeCamera = createLookAt(kmlDoc);
            if (nodeCamera != null)
            {
                objNode.AppendChild(nodeCamera);
            }

            // create the region tag
            XmlElement nodeRegion = createRegion(kmlDoc);
            if (nodeRegion.InnerXml.Length > 0)
            {
                objNode.AppendChild(nodeRegion);
            }
            return objNode;
        }


        protected XmlElement createName(XmlDocument xmlDoc)
        {
            XmlElement nameNode = xmlDoc.CreateElement("name");
            nameNode.InnerText = _properties.DisplayedName;

            return nameNode;
        }

        // description will be shown in the balloon
        protected XmlElement createDescription(XmlDocument xmlDoc)
        {
            XmlElement descriptionNode = xmlDoc.CreateElement("description");

            descriptionNode.InnerText = "";

            return descriptionNode;
        }


        protected XmlElement createSnippet(XmlDocument xmlDoc)
        {
            XmlElement snippetNode = xmlDoc.CreateElement("snippet");
            snippetNode.SetAttribute("maxLines", "2");
            snippetNode.InnerText = " ";

            return snippetNode;
        }


        protected XmlElement createCoordinates(XmlDocument xmlDoc)
        {
            XmlElement coordinatesNode = xmlDoc.CreateElement("coordinates");
            // Writes every point of _GpsData as one coordinates text through GPSData.toKmlVector.
            coordinatesNode.InnerText = GPSData.toKmlVector(_GpsData);

            return coordinatesNode;
        }


        // import a copy of the first region element of the document
        protected XmlElement createRegion(XmlDocument xmlDoc)
        {
            // Searches the target document rather than this item, so the result depends on what
            // the caller already put into it. The first Region element found is returned as a deep
            // copy made by ImportNode; without one, an empty Region is made.
            XmlNodeList tmp = xmlDoc.GetElementsByTagName("Region");
            if (tmp != null && tmp.Count > 0)
            {
                foreach (XmlNode n in tmp)
                {
                    if (n != null && n.NodeType == XmlNodeType.Element)
                    {
                        return (XmlElement)xmlDoc.ImportNode(n, true);
                    }
                }
            }
            return xmlDoc.CreateElement("Region");
        }
       


        protected XmlElement createStyle(XmlDocument xmlDoc)
        {
            XmlElement newStyle = xmlDoc.CreateElement("Style");

            // Merges the nodes of every style into one Style element, and a tag already present
            // anywhere below newStyle is kept. For example, if style A gives IconStyle and
            // LineStyle and style B gives LineStyle and PolyStyle, the result holds A's IconStyle
            // and LineStyle plus B's PolyStyle.
            foreach (IxGeoItemStyle style in _style)
            {
                XmlElement objNode = style.createStyleNode(xmlDoc);
                if (objNode != null)
                {
                    // ToList takes a snapshot, because AppendChild moves each node out of objNode
                    // and would otherwise change the collection being iterated.
                    foreach (XmlNode styleNode in objNode.ChildNodes.Cast<XmlNode>().ToList())
                    {
                        if (styleNode.NodeType == XmlNodeType.Element && newStyle.GetElementsByTagName(styleNode.Name).Count == 0)
                        {
                            newStyle.AppendChild(styleNode);
                        }
                    }

                    // Each match overwrites the attribute, so the id kept is the one from the last
                    // style that has an id.
                    for (int i = 0; i < objNode.Attributes.Count; i++)
                    {
                        if (objNode.Attributes[i].Name == "id")
                        {
                            newStyle.SetAttribute("id", objNode.Attributes[i].Value);
                            break;
                        }
                    }
                }
            }

            return newStyle;
        }

        protected XmlElement updateStyle(XmlDocument xmlDoc)
        {
            XmlElement newStyle = xmlDoc.CreateElement("Style");

            foreach (IxGeoItemStyle style in _style)
            {
                // Uses the same merge as createStyle, but over the updateStyleNode output, and it
                // carries targetId instead of id.
                XmlElement objNode = style.updateStyleNode(xmlDoc);
                if (objNode != null)
                {
                    foreach (XmlNode styleNode in objNode.ChildNodes.Cast<XmlNode>().ToList())
                    {
                        if (styleNode.NodeType == XmlNodeType.Element && newStyle.GetElementsByTagName(styleNode.Name).Count == 0)
                        {
                            newStyle.AppendChild(styleNode);
                        }
                    }
                    for (int i = 0; i < objNode.Attributes.Count; i++)
                    {
                        if (objNode.Attributes[i].Name == "targetId")
                        {
                            newStyle.SetAttribute("targetId", objNode.Attributes[i].Value);
                            break;
                        }
                    }
                }
            }
            return newStyle;
        }


        protected XmlElement createLookAt(XmlDocument xmlDoc)
        {
            // Without camera info no LookAt is produced, which is why callers test the result for
            // null.
            if (_properties.CameraInfo != null)
            {
                return _properties.CameraInfo.CreateLookAt(xmlDoc);
            }
            return null;
        }

        protected XmlElement createVisibility(XmlDocument xmlDoc)
        {
            XmlElement visibilityNode = xmlDoc.CreateElement("visibility");
            if (this._hidden == true)
            {
                visibilityNode.InnerText = "0";
            }
            else
            {
                visibilityNode.InnerText = "1";
            }
            return visibilityNode;
        }


        protected XmlElement createTimePrimitive(XmlDocument xmlDoc)
        {
            XmlElement timePrimitiveNode = xmlDoc.CreateElement("TimePrimitive");

            return timePrimitiveNode;
        }
    }
}
