/*
 * Models one map item and turns its state into KML fragments that go to an update sink as
 * XmlDocuments. The constructor or SetProperties parses the GPS text into _GpsData, and the
 * constructor also keeps per-item copies of the type's styles. The cmd_ methods check the _created
 * flag to choose a Create or Change wrapper, fill it through the virtual create, update, show,
 * hide or delete methods, and pass the document to _updateSink.onGeoItemUpdate. A created element
 * gets the attribute id="SiguardElement"+Id, and later fragments point back at it with targetId
 * set to the same string. GeoItem_Placemark overrides those methods to emit a Placemark that holds
 * a Point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using EARTHLib;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItem : IxGeoItemEdit, ICloneable, IxKmlGeoObject, IxGeoObjectCommands
    {
        /// <summary>
        /// The properties are copied with GeoItemProperties' copy constructor, and the item is
        /// rebuilt through GeoItemFactory from the same type. The clone's class therefore follows
        /// the type's GeometryType: "Placemark" gives a GeoItem_Placemark, which may not be this
        /// object's class. The result is null when the type is null or the geometry type is
        /// unknown. The clone starts with _created false, so its first cmd_Show or cmd_Update sends
        /// a Create.
        /// </summary>
        public object Clone()
        {
            GeoItemProperties properties_clone = new GeoItemProperties(this._properties);

            IxGeoItem clone = new GeoItemFactory().CreateItem(properties_clone, this._GeoItemType);
            
            return (object)clone;
        }

        #region Data
        /// <summary>
        /// The requisite list of coordinates to describe the item.
        /// </summary>
        protected List<GPSData> _GpsData = new List<GPSData>();

        /// <summary>
        /// Temp dom document for creating tree element.
        /// </summary>
        protected XmlDocument _XmlTempDoc = new XmlDocument();

        /// <summary>
        /// Per-item style list filled in the constructor; createStyle and updateStyle merge its
        /// nodes into a single Style element.
        /// </summary>
        protected List<IxGeoItemStyle> _style = new List<IxGeoItemStyle>();
        protected List<GeoStyleReference> _styleReferences = new List<GeoStyleReference>();
        #endregion Data
        #region Construction
        /// <summary>
        /// Writes the type's Images into the passed-in properties object, so the caller's instance
        /// is changed too.
        /// </summary>
        public GeoItem(IxGeoItemProperties Properties, IxGeoItemType GeoItemType)
        {
            this._properties = Properties;
            this._properties.Images = GeoItemType.Properties.Images;
            this._GeoItemType = GeoItemType;
            IEnumerable<GPSData> gps = GPSData.convertKmlVector(this._properties.GPS);
            // _GpsData stays an empty list when the GPS text yields null or no points.
            if (gps != null && gps.Count() > 0)
            {
                this._GpsData.AddRange(gps);
            }
            foreach (IxGeoItemStyle style in this._GeoItemType.Styles)
            {
                // Each type style is added through its own Clone() rather than by sharing the
                // type's instance.
                this._style.Add(style.Clone());
            }
        }

        /// <summary>
        /// Copies only the properties (via Clone) and the type; _GpsData and _style stay empty
        /// here.
        /// </summary>
        private GeoItem(IxGeoItem geoitem)
        {
            this._properties = (IxGeoItemProperties)geoitem.Properties.Clone();
            this._GeoItemType = geoitem.GeoItemType;
        }
        #endregion Construction

        /// <summary>
        /// Swaps the properties and rebuilds _GpsData from their GPS text. Images and styles are
        /// not reapplied as the constructor does, and nothing is sent; the new state reaches the
        /// sink only when a command such as cmd_Update builds a document.
        /// </summary>
        public void SetProperties(IxGeoItemProperties properties)
        {
            this._properties = properties;
            this._GpsData.Clear();
            IEnumerable<GPSData> gps = GPSData.convertKmlVector(this._properties.GPS);
            if ( gps != null && gps.Count() > 0 )
            {
                this._GpsData.AddRange(gps);
            }
        }

        #region IxGeoItem Members
        public virtual eGeoItemType Type
        {
            get
            {
                return eGeoItemType.Item;
            }
        }

        public virtual eGeoItemSubType SubType
        {
            get
            {
                return eGeoItemSubType.None;
            }
        }

        public IxLevelOfDetail LevelOfDetal
        {
            get 
            {
                return _lod;
            }
        }
        protected IxLevelOfDetail _lod;

        public IxGeoItemProperties Properties
        {
            get
            {
                return this._properties;
            }
        }
        protected IxGeoItemProperties _properties;

        /// <summary>
        /// Returns the internal list itself, so a caller holding it sees SetProperties clear and
        /// refill that same instance.
        /// </summary>
        public IEnumerable<GPSData> Coordinates
        {
            get
            {
                return this._GpsData;
            }
        }

        /// <summary>
        /// Set to DateTime.Now whenever build, create or update runs, and by delete when the item
        /// had been created.
        /// </summary>
        public DateTime LastUpdate
        {
            get
            {
                return this._LastUpdate;
            }
        }
        /// <summary>
        /// Time Of last update.
        /// </summary>
        protected DateTime _LastUpdate;

        public void setGeoItemUpdateSink(IxGeoItemUpdateSink sink)
        {
            this._updateSink = sink;
        }
        /// <summary>
        /// Call back interface
        /// </summary>
        protected IxGeoItemUpdateSink _updateSink;

        public IxGeoItemType GeoItemType
        {
            get
            {
                return this._GeoItemType;
            }
        }
        /// <summary>
        /// The type is supposed to be read only
        /// therfore no writer or setter exists.
        /// </summary>
        protected IxGeoItemType _GeoItemType;

        /// <summary>
        /// True after create or build and false again after a delete; the cmd_ methods use it to
        /// choose between a Create and a Change document.
        /// </summary>
        public bool IsCreated()
        {
            return this._created;
        }
        protected bool _created = false;

        public bool IsValid()
        {
            return this._valid;
        }
        /// <summary>
        /// Flag indicating wether all pushed updated resulted in
        /// a valid model in the remote application.
        /// </summary>
        protected bool _valid = false;

        public bool IsHidden()
        {
            return this._hidden;
        }
        protected bool _hidden = false;

        public bool IsSelectable()
        {
            return this._properties.IsSelectable;
        }
        
        /// <summary>
        /// Each read builds a fresh COM camera object; it does not use _properties.CameraInfo,
        /// which createLookAt reads.
        /// </summary>
        public ICameraInfoGE CameraPosition
        {
            get 
            {
                ICameraInfoGE camera = new EARTHLib.CameraInfoGEClass();
                return camera;
            }
        }

        public IxGeoViewEdit Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }
        /// <summary>
        /// Pointer to the owner of this geo item.
        /// </summary>
        protected IxGeoViewEdit _parent;

        public virtual XmlElement build(XmlDocument kmlDoc)
        {
            this._valid = false;

            XmlElement Item = kmlDoc.CreateElement("NotImplemented");
            this._LastUpdate = DateTime.Now;
            this._valid = true;
            this._created = true;

            return Item;
        }

        public virtual XmlElement create(XmlDocument kmlDoc)
        {
            this._valid = false;

            XmlElement Item = kmlDoc.CreateElement("NotImplemented");
            this._LastUpdate = DateTime.Now;
            this._valid = true;
            this._created = true;

            return Item;
            
        }

        public virtual XmlElement update(XmlDocument kmlDoc)
        {
            this._valid = false;

            XmlElement Item = kmlDoc.CreateElement("NotImplemented");
            this._LastUpdate = DateTime.Now;
            this._valid = true;

            return Item;
            
        }

        /// <summary>
        /// Flags and LastUpdate change only when the item was created, so deleting an item that was
        /// never created leaves its state as it was.
        /// </summary>
        public virtual XmlElement delete(XmlDocument kmlDoc)
        {
            /// Placeholder Element
            XmlElement Item = kmlDoc.CreateElement("NotImplemented");

            if (this._created == true)
            {
                this._valid = false;

                this._LastUpdate = DateTime.Now;
                this._valid = true;
                this._created = false;
            }

            return Item;
        }

        /// <summary>
        /// The flag is set first so that updateVisibilityPlacemark writes "0". On an item not yet
        /// created, the result is a full Placemark with an id instead of a targetId fragment.
        /// </summary>
        public virtual XmlElement hide(XmlDocument kmlDoc)
        {
            this._hidden = true;
            return updateVisibilityPlacemark(kmlDoc);
        }

        public virtual XmlElement show(XmlDocument kmlDoc)
        {
            this._hidden = false;
            return updateVisibilityPlacemark(kmlDoc);
        }
        #endregion // IxGeoItem

        #region implemenation of IxGeoObjectCommands
        /// <summary>
        /// Clears the hidden flag before building, so a newly created element comes out with
        /// visibility "1". The root element is named Change or Create, matching the KML Update
        /// operations, and the whole document is sent under the item's Id.
        /// </summary>
        public void cmd_Show()
        {
            this._hidden = false;
            bool change = this.IsCreated();
                
            XmlDocument ShowDoc = new XmlDocument();
            if (change)
            {
                XmlElement contextChange = ShowDoc.CreateElement("Change");
                ShowDoc.AppendChild(contextChange);
                XmlElement change_visible = this.show(ShowDoc);
                if (change_visible != null)
                {
                    contextChange.AppendChild(change_visible);
                }
            }
            else
            {
                XmlElement contextCreate = ShowDoc.CreateElement("Create");
                ShowDoc.AppendChild(contextCreate);
                XmlElement created = this.create(ShowDoc);
                if (created != null)
                {
                    contextCreate.AppendChild(created);
                }
            }
            this._updateSink.onGeoItemUpdate(this._properties.Id, ShowDoc);
        }

        /// <summary>
        /// Sends nothing for an item that is not created. Only the flag is recorded, so a later
        /// create writes visibility "0".
        /// </summary>
        public void cmd_Hide()
        {
            this._hidden = true;
            bool change = this.IsCreated();

            if (change)
            {
                XmlDocument hideDoc = new XmlDocument();
                XmlElement contextChange = hideDoc.CreateElement("Change");
                hideDoc.AppendChild(contextChange);
                XmlElement hideNode = this.hide(hideDoc);
                if (hideNode != null)
                {
                    contextChange.AppendChild(hideNode);
                }

                this._hidden = true;
                this._updateSink.onGeoItemUpdate(this._properties.Id, hideDoc);
            }
        }

        /// <summary>
        /// For a Placemark, delete() clears _created, so the next cmd_Show or cmd_Update sends a
        /// Create again.
        /// </summary>
        public void cmd_Delete()
        {
            if (this._created)
            {
                XmlDocument deleteDoc = new XmlDocument();
                XmlElement contextDelete = deleteDoc.CreateElement("Delete");
                deleteDoc.AppendChild(contextDelete);
                XmlElement deleted = this.delete(deleteDoc);
                if (deleted != null)
                {
                    contextDelete.AppendChild(deleted);
                }
                this._updateSink.onGeoItemUpdate(this._properties.Id, deleteDoc);
            }
        }

        public void cmd_Mark()
        {
        }

        public void cmd_Reset()
        {
        }

        /// <summary>
        /// Has the same shape as cmd_Show but calls update(). It also clears the hidden flag, so an
        /// update makes a hidden item visible again.
        /// </summary>
        public void cmd_Update()
        {
            this._hidden = false;
            bool change = this.IsCreated();

            XmlDocument visibleDoc = new XmlDocument();
            if (change)
            {
                XmlElement contextChange = visibleDoc.CreateElement("Change");
                visibleDoc.AppendChild(contextChange);
                XmlElement change_visible = this.update(visibleDoc);
                if (change_visible != null)
                {
                    contextChange.AppendChild(change_visible);
                }
            }
            else
            {
                XmlElement contextCreate = visibleDoc.CreateElement("Create");
                visibleDoc.AppendChild(contextCreate);
                XmlElement created = this.create(visibleDoc);
                if (created != null)
                {
                    contextCreate.AppendChild(created);
                }
            }
            this._updateSink.onGeoItemUpdate(this._properties.Id, visibleDoc);
        }
        #endregion // IxGeoObjectCommands

        #region Help functions
        /// <summary>
        /// Has to be called on production of a Kml file that needs to know of geometry changes.
        /// note: This function causes side effects.
        /// </summary>
        /// <returns>true if the geometry has been updated.</returns>
        protected  bool hasGeometryChanged()
        {
            // Returns true unconditionally, so GeoItem_Placemark.update always appends a fresh
            // Point.
            return true;
        }

        /// <summary>
        /// Has to be called if a KML file needs to know of description changes.
        /// note: This function causes side effects.
        /// </summary>
        /// <returns>true if the description has been updated.</returns>
        protected bool hasDescriptionChanged()
        {
            // Returns true unconditionally, so updatePlacemark always runs the description and
            // snippet step.
            return true;
        }

        /// <summary>
        /// Has to be called if a KML file needs to know of style changes.
        /// note: This function causes side effects.
        /// </summary>
        /// <returns>true if the style has been updated.</returns>
        protected bool hasStyleChanged()
        {
            // Returns true unconditionally, so updatePlacemark always rebuilds the Style.
            return true;
        }

        /// <summary>
        /// Creates a fragment to update the visibility attribute of a placemark.
        /// </summary>
        /// <param name="kmlDoc">Context to allow element creation.</param>
        /// <returns>A KML DOM element</returns>
        protected XmlElement updateVisibilityPlacemark(XmlDocument kmlDoc)
        {
            if (IsCreated() == false)
            {
                // An element that does not exist yet cannot be targeted, so the full Placemark
                // with an id is returned instead.
                return createPlacemark(kmlDoc);
            }
            XmlElement xmlPlacemark = kmlDoc.CreateElement("Placemark");
            // Uses the same string that createPlacemark puts in id; for example, Id "42" gives
            // targetId "SiguardElement42".
            xmlPlacemark.SetAttribute("targetId", "SiguardElement" + this._properties.Id);

            XmlElement xmlVisibility = createVisibility(kmlDoc);
            // createVisibility always writes "0" or "1", so this check always passes and
            // visibility is always included.
            if (xmlVisibility.InnerXml.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlVisibility);
            }

            return xmlPlacemark;
        }

        /// <summary>
        /// Creates a KML Placemark element.
        /// </summary>
        /// <param name="xmlDoc">The DOM document to operate on.</param>
        /// <returns></returns>
        protected XmlElement createPlacemark(XmlDocument kmlDoc)
        {
            // Children are appended in this order: name, visibility, snippet, description, LookAt,
            // Region and Style. GeoItem_Placemark.create appends the Point after them.
            XmlElement xmlPlacemark = kmlDoc.CreateElement("Placemark");
            xmlPlacemark.SetAttribute("id", "SiguardElement" + this._properties.Id);

            XmlElement xmlName = createName(kmlDoc);
            if (xmlName.InnerXml.Length == 0)
            {
                // An empty DisplayedName is replaced by a single space, so the name element is not
                // left empty.
                xmlName.InnerText = " ";
            }
            xmlPlacemark.AppendChild(xmlName);

            XmlElement xmlVisibility = createVisibility(kmlDoc);
            if (xmlVisibility.InnerXml.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlVisibility);
            }

            XmlElement xmlSnippet = createSnippet(kmlDoc);
            // createSnippet always holds " ", so this check always passes, and the text is then
            // replaced with the current time.
            if (xmlSnippet.InnerXml.Length > 0)
            {
                xmlSnippet.InnerText = "Last Update: " + System.DateTime.Now.ToLongTimeString();
                xmlPlacemark.AppendChild(xmlSnippet);
            }

            XmlElement xmlDescription = createDescription(kmlDoc);
            /// if there is text to add.
            if (xmlDescription.InnerXml.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlDescription);
            }

            XmlElement xmlLookAt = createLookAt(kmlDoc);
            if (xmlLookAt != null)
            {
                xmlPlacemark.AppendChild(xmlLookAt);
            }

            XmlElement xmlRegion = createRegion(kmlDoc);
            // createRegion returns an empty Region when the document has none, and this length
            // check drops that empty element.
            if (xmlRegion.InnerXml.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlRegion);
            }

            XmlElement xmlStyle = createStyle(kmlDoc);
            // Tested by InnerText, so a Style whose merged children contain no text at all is left
            // out.
            if (xmlStyle.InnerText.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlStyle);
            }

            return xmlPlacemark;
        }

        /// <summary>
        /// Create a placemark element to be announced as an update.
        /// </summary>
        /// <param name="kmlDoc"></param>
        /// <returns></returns>
        protected XmlElement updatePlacemark(XmlDocument kmlDoc)
        {
            // Unlike createPlacemark, the snippet here keeps its " " text and is not stamped with
            // the time. Its InnerText length of 1 passes the check, so it is always appended.
            XmlElement xmlPlacemark = kmlDoc.CreateElement("Placemark");
            xmlPlacemark.SetAttribute("targetId", "SiguardElement" + this._properties.Id);

            XmlElement xmlName = createName(kmlDoc);
            if (xmlName.InnerXml.Length == 0)
            {
                xmlName.InnerText = " ";
            }
            xmlPlacemark.AppendChild(xmlName);

            XmlElement xmlVisibility = createVisibility(kmlDoc);
            if (xmlVisibility.InnerXml.Length > 0)
            {
                xmlPlacemark.AppendChild(xmlVisibility);
            }

            if (hasDescriptionChanged())
            {
                XmlElement xmlDescription = createDescription(kmlDoc);
                /// if there is text to add.
                if (xmlDescription.InnerText.Length > 0)
                {
                    xmlPlacemark.AppendChild(xmlDescription);
                }
                XmlElement xmlSnippet = createSnippet(kmlDoc);
                if (xmlSnippet.InnerText.Length > 0)
                {
                    xmlPlacemark.AppendChild(xmlSnippet);
                }
            }

            if (hasStyleChanged())
            {
                XmlElement xmlStyle = createStyle(kmlDoc);
                // Removes the id that createStyle copied from a style node, so the Style sent
                // inside a Change carries no id attribute.
                xmlStyle.RemoveAllAttributes();
                if (xmlStyle.InnerText.Length > 0)
                {
                    xmlPlacemark.AppendChild(xmlStyle);
                }
            }

            XmlElement xmlLookAt = createLookAt(kmlDoc);
            if (xmlLookAt != null)
            {
                xmlPlacemark.AppendChild(xmlLookAt);
            }
            // createRegion never returns null, so whenever LevelOfDetails is set, a Region is
            // appended, even an empty one.
            if (this.Properties.LevelOfDetails != null)
            {
                XmlElement xmlRegion = createRegion(kmlDoc);
                if (xmlRegion != null)
                {
                    xmlPlacemark.AppendChild(xmlRegion);
                }
            }
            return xmlPlacemark;
        }


        /// <summary>
        /// Create a placemark element to be announced as an update.
        /// </summary>
        /// <param name="kmlDoc"></param>
        /// <returns></returns>
        protected XmlElement deletePlacemark(XmlDocument kmlDoc)
        {
            // A delete only needs the targetId reference, so no child elements are added.
            XmlElement xmlPlacemark = kmlDoc.CreateElement("Placemark");
            xmlPlacemark.SetAttribute("targetId", "SiguardElement" + this._properties.Id);

            return xmlPlacemark;
        }

        /// <summary>
        /// Creates a KML GroundOverlay element.
        /// </summary>
        /// <param name="xmlDoc">The DOM document to operate on.</param>
        /// <returns></returns>
        protected XmlElement createGroundOverlay(XmlDocument kmlDoc)
        {
            // Unlike createPlacemark, name and visibility are appended without checks, and an
            // empty name gets no space filler.
            XmlElement xmlGroundOverlay = kmlDoc.CreateElement("GroundOverlay");
            xmlGroundOverlay.SetAttribute("id", "SiguardElement" + this._properties.Id);

            XmlElement xmlName = createName(kmlDoc);
            xmlGroundOverlay.AppendChild(xmlName);

            XmlElement xmlVisibility = createVisibility(kmlDoc);
            xmlGroundOverlay.AppendChild(xmlVisibility);

            XmlElement xmlDescription = createDescription(kmlDoc);
            /// if there is text to add.
            if (xmlDescription.InnerXml.Length > 0)
            {
                xmlGroundOverlay.AppendChild(xmlDescription);
            }

            XmlElement xmlLookAt = createLookAt(kmlDoc);
            if (xmlLookAt != null)
            {
                xmlGroundOverlay.AppendChild(xmlLookAt);
            }

            XmlElement xmlRegion = createRegion(kmlDoc);
            if (xmlRegion.InnerXml.Length > 0)
            {
                xmlGroundOverlay.AppendChild(xmlRegion);
            }

            return xmlGroundOverlay;
        }


        /// <summary>
        /// Crerates a new Name tag for a certain Kml item.
        /// </summary>
        /// <param name="xmlDoc">The Dom Document to modify.</param>
        /// <returns>An xmlElement that has been appended to xmlDoc.</returns>
        protected XmlElement createName(XmlDocument xmlDoc)
        {
            XmlElement xmlName = xmlDoc.CreateElement("name");
            xmlName.InnerText = this._properties.DisplayedName;

            return xmlName;
        }

        /// <summary>
        /// Creates a new description tag for a certain Kml item.
        /// </summary>
        /// <param name="xmlDoc">The dom document to modify.</param>
        /// <returns>An XmlElement that has been appended to xmlDoc.</returns>
        protected XmlElement createDescription(XmlDocument xmlDoc)
        {
            // Always empty text, so the non-empty checks in the placemark builders leave it out.
            XmlElement xmlDescription = xmlDoc.CreateElement("description");
            xmlDescription.InnerText = "";

            return xmlDescription;
        }

        protected XmlElement createSnippet(XmlDocument xmlDoc)
        {
            // Text of one space keeps the InnerXml and InnerText length checks above 0, so callers
            // include the snippet.
            XmlElement xmlSnippet = xmlDoc.CreateElement("snippet");
            xmlSnippet.SetAttribute("maxLines", "2");
            xmlSnippet.InnerText = " ";
            return xmlSnippet;
        }

        protected XmlElement createCoordinates(XmlDocument xmlDoc)
        {
            XmlElement xmlCoordinates = xmlDoc.CreateElement("coordinates");
            xmlCoordinates.InnerText = GPSData.toKmlVector(this._GpsData);
            return xmlCoordinates;
        }

        protected XmlElement createRegion(XmlDocument xmlDoc)
        {
            // Searches the whole target document, not this item, for an existing Region. For
            // example, if a Region was already written into the same document by an earlier
            // fragment, the first one found is used.
            XmlNodeList regionNodes = xmlDoc.GetElementsByTagName("Region");

            if (regionNodes != null && regionNodes.Count > 0)
            {
                foreach (XmlNode regionNode in regionNodes)
                {
                    if ( regionNode != null && regionNode.NodeType == XmlNodeType.Element )
                    {
                        // ImportNode within the same document returns a deep copy, so the Region
                        // already in the tree stays where it is.
                        XmlNode importNode = xmlDoc.ImportNode(regionNode, true);
                        XmlElement xmlRegion = (XmlElement)importNode;
                        return xmlRegion;
                    }
                }
            }

            // Callers detect this fallback by its empty InnerXml, except updatePlacemark, which
            // appends it as is.
            XmlElement emptyRegion = xmlDoc.CreateElement("Region");
            return emptyRegion;
        }

        protected XmlElement createStyle(XmlDocument xmlDoc)
        {
            XmlElement xmlStyle = xmlDoc.CreateElement("Style");

            // Child elements are merged by tag name, and the first one wins. For example, if two
            // styles each yield an IconStyle, only the first is kept. Because GetElementsByTagName
            // also searches descendants, a nested element of the same name also blocks a child.
            foreach (IxGeoItemStyle style in this._style)
            {
                XmlElement node = style.createStyleNode(xmlDoc);
                if (node != null)
                {
                    // ToList takes a snapshot because AppendChild moves each child out of
                    // node.ChildNodes, which is a live list; iterating it directly would skip
                    // nodes.
                    foreach ( XmlNode xmlchild in node.ChildNodes.Cast<XmlNode>().ToList() )
                    {
                        if (xmlchild.NodeType == XmlNodeType.Element)
                        {
                            if (xmlStyle.GetElementsByTagName(xmlchild.Name).Count == 0)
                            {
                                xmlStyle.AppendChild(xmlchild);
                            }
                        }
                    }
                    // Only the first id on a node is read, but each style node overwrites the
                    // Style's id, so the last style with an id decides it.
                    for (int idx = 0; idx < node.Attributes.Count; idx++)
                    {
                        if (node.Attributes[idx].Name == "id")
                        {
                            xmlStyle.SetAttribute("id", node.Attributes[idx].Value);
                            break;
                        }
                    }
                }
            }

            return xmlStyle;
        }

        /// <summary>
        /// Merges children the same way as createStyle, but from updateStyleNode, and takes the
        /// targetId attribute instead of id.
        /// </summary>
        protected XmlElement updateStyle(XmlDocument xmlDoc)
        {
            XmlElement xmlStyle = xmlDoc.CreateElement("Style");

            foreach (IxGeoItemStyle style in this._style)
            {
                XmlElement node = style.updateStyleNode(xmlDoc);

                if (node != null)
                {
                    foreach (System.Xml.XmlNode xmlchild in node.ChildNodes.Cast<System.Xml.XmlNode>().ToList())
                    {
                        if (xmlchild.NodeType == XmlNodeType.Element)
                        {
                            if (xmlStyle.GetElementsByTagName(xmlchild.Name).Count == 0)
                            {
                                xmlStyle.AppendChild(xmlchild);
                            }
                        }
                    }
                    for (int idx = 0; idx < node.Attributes.Count; idx++)
                    {
                        if (node.Attributes[idx].Name == "targetId")
                        {
                            xmlStyle.SetAttribute("targetId", node.Attributes[idx].Value);
                            break;
                        }
                    }
                }
            }

            return xmlStyle;
        }
        /// <summary>
        /// Creates a KML LookAt element.
        /// </summary>
        /// <param name="xmlDoc">The DOM document to operate on.</param>
        /// <returns>A LookAt fragment of the present item.</returns>
        protected XmlElement createLookAt(XmlDocument xmlDoc)
        {
            // Returns null when the properties have no CameraInfo; every caller checks for null
            // before appending.
            if (this._properties.CameraInfo != null)
            {
                return this._properties.CameraInfo.CreateLookAt(xmlDoc);
            }
            return null;
        }

        /// <summary>
        /// Creates a Visibility element for a KML.
        /// </summary>
        /// <param name="xmlDoc">The dom document to modify.</param>
        /// <returns>An element that has been appended to the DOM document.</returns>
        protected XmlElement createVisibility(XmlDocument xmlDoc)
        {
            // Written from the _hidden flag: "0" when hidden, "1" otherwise. Because of this, the
            // length checks on visibility always pass.
            XmlElement xmlVisibility = xmlDoc.CreateElement("visibility");
            if (this._hidden)
            {
                xmlVisibility.InnerText = "0";
            }
            else
            {
                xmlVisibility.InnerText = "1";
            }

            return xmlVisibility;
        }

        /// <summary>
        /// Creates a TimePrimitve element for a KML.
        /// </summary>
        /// <param name="xmlDoc">the Document being created.</param>
        /// <returns>An element that has been appended to the dom document.</returns>
        protected XmlElement createTimePrimitive(XmlDocument xmlDoc)
        {
            XmlElement xmlTimePrimitve = xmlDoc.CreateElement("TimePrimitive");
            return xmlTimePrimitve;
        }
        #endregion
    }

    public class GeoItem_Placemark : GeoItem
    {
        public GeoItem_Placemark(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            // Runs after the base constructor has already parsed the GPS text, so _GpsData is not
            // trimmed to one point here.
            prop.MaxCoordinates = 1;
        }

        public override eGeoItemSubType SubType
        {
            get
            {
                return eGeoItemSubType.Placemark;
            }
        }

        public override XmlElement build(XmlDocument kmlDoc)
        {
            // build goes through create, so building also marks the item as created.
            XmlElement placemarkItem = create(kmlDoc);
            return placemarkItem;
        }

        public override XmlElement create(XmlDocument kmlDoc)
        {
            this._valid = false;

            XmlElement placemarkItem = this.createPlacemark(kmlDoc);
            XmlElement point = this.createPoint(kmlDoc);

            // The Point is appended after the children from createPlacemark, so it follows Style.
            placemarkItem.AppendChild(point);

            this._LastUpdate = DateTime.Now;
            this._valid = true;
            this._created = true;
            return placemarkItem;
        }

        public override XmlElement update(XmlDocument kmlDoc)
        {
            this._valid = false;

            if (this._created == false)
            { // create before updating an element that doesn't exist.
                // Falls back to a full create, whose result carries id instead of targetId.
                // cmd_Update already checks IsCreated first, so this path is reached by direct
                // callers of update.
                return create(kmlDoc);
            }

            XmlElement placemarkItem = this.updatePlacemark(kmlDoc);
            if (hasGeometryChanged())
            {
                // hasGeometryChanged is always true, so the current coordinates are sent with
                // every update.
                XmlElement point = this.createPoint(kmlDoc);
                placemarkItem.AppendChild(point);
            }

            this._LastUpdate = DateTime.Now;
            this._valid = true;
            this._created = true;
            return placemarkItem;
        }

        public override XmlElement delete(XmlDocument kmlDoc)
        {
            this._valid = false;

            XmlElement placemarkItem = this.deletePlacemark(kmlDoc);

            this._LastUpdate = DateTime.Now;
            this._valid = true;
            // Clears _created even when the item was never created, unlike the base delete.
            this._created = false;
            return placemarkItem;
        }

        protected XmlElement createPoint(XmlDocument kmlDoc)
        {
            XmlElement xmlPoint = kmlDoc.CreateElement("Point");
            XmlElement xmlCoord = this.createCoordinates(kmlDoc);
            xmlPoint.AppendChild(xmlCoord);
            return xmlPoint;
        }
    }
}
