/*
 * Keeps an in-memory geographic configuration of item types with their styles, geo items and a
 * tree of views, parsed from XML configuration files and written back in the same XML shape.
 * Loading clears the registries and then reads each file in a fixed order: web server settings,
 * icon paths, item types, items and views. Each step looks up what an earlier step registered, so
 * that order has to hold. After all files are read, a root view is built over the result and the
 * ISD item is attached to it. The editing methods keep the id-keyed dictionaries and the view tree
 * in step, and serialization walks the same dictionaries to rebuild the XML document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.UI.Domain.Services;
using System.Collections;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoConfig
    {
        #region variables
        /// <summary>
        /// Root of the view tree. It stays null until createRootView runs at the end of
        /// LoadConfguration or SetGeneration, and Clear leaves it as it is. Until then RootView
        /// returns null and CreateView has no fallback parent.
        /// </summary>
        private IxGeoViewEdit _RootGeoView = null;
        private IxGeoViewProperties _RootGeoViewData = new GeoViewProperties();
        /// <summary>
        /// The ISD folder item. createRootView builds it only once and Clear does not reset it, so
        /// every reload attaches the same instance to the new root. It is never entered in
        /// _GeoItems or _GeoObjects.
        /// </summary>
        private IxGeoItemEdit _IsdApplication = null;
        private IxGeoViewEdit _TempView = null;

        /// <summary>
        /// Views keyed by their id. The exception is a root created by createRootView, which is
        /// registered under its Name.
        /// </summary>
        private Dictionary<string, IxGeoViewEdit> _GeoViews = new Dictionary<string, IxGeoViewEdit>();
        /// <summary>
        /// Item types keyed by the type id attribute. CreateItem and xExtractGeoItems look types up
        /// here, so types must be loaded before any items that use them.
        /// </summary>
        private Dictionary<string, IxGeoItemType> _GeoItemTypes = new Dictionary<string, IxGeoItemType>();
        private Dictionary<string, IxGeoItemEdit> _GeoItems = new Dictionary<string, IxGeoItemEdit>();
        /// <summary>
        /// Maps a layer name to its enabled flag. The constructor fills it with fixed names, all
        /// disabled, and GoogleEarthLayer hands out this same dictionary.
        /// </summary>
        private Dictionary<string, bool> _AvailiableGoogleEarthLayer = new Dictionary<string, bool>();
        /// <summary>
        /// Holds every registered item and every registered view under its id, so item ids and view
        /// ids share one key space. Dictionary.Add throws ArgumentException when a new item or view
        /// reuses an id already held by the other kind.
        /// </summary>
        private Dictionary<string, IxGeoObjectCommands> _GeoObjects = new Dictionary<string, IxGeoObjectCommands>();

        /// <summary>
        /// The GeoItemTypes element of the most recently loaded document that contained one.
        /// serializeGeoTypes copies this element into the output instead of rebuilding types from
        /// _GeoItemTypes, and Clear does not reset it.
        /// </summary>
        private XmlElement _currentLoadedGeoItemTypes = null;
        /// <summary>
        /// The document loaded by AddTemporaryDocument, kept until RemoveTemporaryDocument drops
        /// it.
        /// </summary>
        private XmlDocument _tempDoc = null;

        private GeoItemFactory _factory = new GeoItemFactory();
        private IConfigurationService _ps = null;

        private GeoWebServerData m_GeoWebServerData = new GeoWebServerData();
        /// <summary>
        /// The last number CreateUniqueId has handed out or skipped. It only grows, and Clear does
        /// not reset it, so generated ids keep rising across reloads.
        /// </summary>
        private int _lastId = 1;
        private String _EngineeringIconPath = "";
        /// <summary>
        /// Every %IconPath% placeholder in icon files and style hrefs is replaced with this value
        /// while parsing. It therefore has to be read by xExtractSiguardConfiguration before the
        /// item types are extracted.
        /// </summary>
        private String _SiguardIconPath = "";
        private GeoService _service = null;
        #endregion
        #region construction
        /// <summary>
        /// The web server starts with binding Local, port 8080 and the default service name.
        /// xExtractWebServerProperties restores exactly these defaults before it reads each file,
        /// so both places must change together.
        /// </summary>
        public GeoConfig(IConfigurationService pservice, GeoService service)
        {
            _service = service;
            _AvailiableGoogleEarthLayer.Add("Grenzen und Beschriftungen", false);
            _AvailiableGoogleEarthLayer.Add("Grenzen", false);
            _AvailiableGoogleEarthLayer.Add("Internationale Grenzen", false);
            _AvailiableGoogleEarthLayer.Add("Ländernamen", false);
            _AvailiableGoogleEarthLayer.Add("Küstenverlauf", false);
            _AvailiableGoogleEarthLayer.Add("Primäre Verwaltungsgrenzen (Bundesländer/Bundesstaaten/Provinzen)", false);
            _AvailiableGoogleEarthLayer.Add("Sekundäre Verwaltungsgrenzen (Bundesländer/Bundesstaaten/Provinzen)", false);
            _AvailiableGoogleEarthLayer.Add("Straßen", false);
            _AvailiableGoogleEarthLayer.Add("Weather", false);
            _AvailiableGoogleEarthLayer.Add("Gelände", false);
            m_GeoWebServerData = new GeoWebServerData();
            m_GeoWebServerData.Binding = "Local";
            m_GeoWebServerData.Port = 8080;
            m_GeoWebServerData.ServiceName = "SiguardEngineer";
            _ps = pservice;
        }
        #endregion
        #region public methods
        //Geo-configuration
        public void LoadConfguration(List<string> Files)
        {
            // A null or empty list returns before Clear, so the configuration already loaded stays
            // in place.
            if (Files != null)
            {
                if (Files.Count > 0)
                {
                    // All files are merged into the same cleared dictionaries, and later files add
                    // to what earlier ones registered. Duplicate item or view ids are traced and
                    // skipped. Web server settings end up as the last file's values, with defaults
                    // for any attribute that file lacks.
                    Clear();
                    foreach (string file in Files)
                    {
                        loadGeoConfiguration(file);
                    }
                    // Runs once, after every file has been read. This way the root is built over
                    // the complete view set and the ISD item is attached a single time.
                    createRootView();
                }
            }
        }
        //Save current Geo-Configuration to local file
        public bool SaveConfiguration(string FileName)
        {
            // Returns true only when the document was built and written. A null document from
            // createGeoFile, or any exception from Save such as an unwritable path, gives false
            // and nothing is reported.
            bool ret = false;
            try
            {
                XmlDocument xmlDocGeoConfig = createGeoFile();
                if (xmlDocGeoConfig != null)
                {
                    xmlDocGeoConfig.Save(FileName);
                    ret = true;
                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (System.Exception Exp)
            {
                string Error = Exp.Message;
            }
            return ret;
        }

        //Gets the current Geometric Configuration of the Siguard Configuration Tool
        public XmlDocument GetGeneration()
        {
            // Builds the same document that SaveConfiguration writes, or returns null when
            // building it failed.
            XmlDocument doc = null;
            try
            {
                doc = createGeoFile();
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (System.Exception Exp)
            {
                string Error = Exp.Message;
            }
            return doc;
        }

        //Sets the given Xml document as the new geometric configuration
        public void SetGeneration(XmlDocument xmlDoc)
        {
            // Unlike loadGeoConfiguration, this reads only types, items and views. Web server data
            // and both icon paths keep their current values. Any %IconPath% in the given document
            // is expanded with the _SiguardIconPath already held. An exception that escapes a step
            // skips the steps after it, including createRootView.
            try
            {
                Clear();
                xExtractGeoItemTypes(xmlDoc);
                xExtractGeoItems(xmlDoc);
                xExtractGeoViews(xmlDoc);
                createRootView();
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (System.Exception Exp)
            {
                string Error = Exp.Message;
            }
        }

        //Clears the current geo configuration
        public void Clear()
        {
            // Empties only the four registries. The root view, the ISD item, the stored
            // GeoItemTypes element, the icon paths, the web server data and _lastId all survive
            // and are reused by the next load.
            _GeoItems.Clear();
            _GeoObjects.Clear();
            _GeoItemTypes.Clear();
            _GeoViews.Clear();
            _TempView = null;
        }
        /// <summary>
        /// Builds a new item under a parent view and shows it. Empty name, displayed name and id
        /// are filled in by autoCompleteItemProperties, and an empty TypeId picks the first
        /// registered type. An unknown type id makes the dictionary indexer throw
        /// KeyNotFoundException. If the parent is not a registered view, the item is still created
        /// and returned, but it is not attached or registered and cmd_Show is not called.
        /// </summary>
        public IxGeoItem CreateItem(IxGeoItemProperties properties, IxGeoViewProperties parent, int order)
        {
            IxGeoViewEdit ParentView = getViewFromProperty(parent);
            IxGeoItemType type = _GeoItemTypes[autoCompleteTypeId(properties.TypeId)];
            IxGeoItemEdit item = _factory.CreateItem(autoCompleteItemProperties(properties), type);
            if (item != null)
            {
                if (ParentView != null)
                {
                    // serializeGeoItems holds the same lock, so a save cannot enumerate _GeoItems
                    // while an item is being added. addChild runs before the Add calls, so a
                    // duplicate id throws ArgumentException after the item has already been
                    // attached to the view.
                    lock (_GeoItems)
                    {
                        ParentView.addChild(item, order);
                        _GeoItems.Add(item.Properties.Id, item);
                        _GeoObjects.Add(item.Properties.Id, (IxGeoObjectCommands)item);
                        ((IxGeoObjectCommands)item).cmd_Show();
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Detaches the item from every view that lists it, not just one parent, then unregisters
        /// it and calls cmd_Delete on its command object. An id that is not registered does
        /// nothing.
        /// </summary>
        public void DeleteItem(IxGeoItemProperties properties)
        {
            IxGeoItemEdit item = getItemFromProperty(properties);
            if (item != null)
            {
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    if (view.hasGeoItem(item))
                        view.removeChild(item);
                }
                lock (_GeoItems)
                {
                    _GeoItems.Remove(properties.Id);
                    _GeoObjects[properties.Id].cmd_Delete();
                    _GeoObjects.Remove(properties.Id);
                }
            }
        }
        /// <summary>
        /// Nothing happens unless both the item and the new parent are registered. The item is
        /// first removed from every view holding it, so afterwards only the new parent lists it. It
        /// is added with order -1, the same value CreateView uses.
        /// </summary>
        public void MoveItem(IxGeoItemProperties properties, IxGeoViewProperties NewParent)
        {
            IxGeoItemEdit item = getItemFromProperty(properties);
            IxGeoViewEdit parent = getViewFromProperty(NewParent);
            if (item != null)
            {
                if (parent != null)
                {
                    foreach (IxGeoViewEdit view in _GeoViews.Values)
                    {
                        if (view.hasGeoItem(item))
                            view.removeChild(item);
                    }
                    parent.addChild(item, -1);
                }
            }
        }
        /// <summary>
        /// Copies the new values onto the registered item, then calls cmd_Update on its command
        /// object so the change is shown. Unregistered ids are ignored.
        /// </summary>
        public void UpdateProperties(IxGeoItemProperties properties, bool leave)
        {
            IxGeoItemEdit item = getItemFromProperty(properties);
            if (item != null)
            {
                item.SetProperties(properties);
                _GeoObjects[properties.Id].cmd_Update();
            }
        }

        /// <summary>
        /// Counterpart for views: it only copies the values onto the registered view, and no
        /// command call follows.
        /// </summary>
        public void UpdateProperties(IxGeoViewProperties properties, bool leave)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            if (view != null)
            {
                view.SetProperties(properties);
            }
        }

        /// <summary>
        /// The Id supplied by the caller is cleared first, so autoCompleteViewProperties always
        /// assigns a fresh number from CreateUniqueId and writes it into the caller's properties
        /// object. Without a registered parent the view goes under the root. If no root has been
        /// built yet, addChild is called on null and throws NullReferenceException.
        /// </summary>
        public IxGeoView CreateView(IxGeoViewProperties properties, IxGeoViewProperties parent, int order)
        {
            properties.Id = "";
            IxGeoViewEdit ParentView = getViewFromProperty(parent);
            IxGeoViewEdit View = null;
            if (ParentView == null)
            {
                ParentView = _RootGeoView;
            }
            View = _factory.CreateView(autoCompleteViewProperties(properties));
            _GeoViews.Add(properties.Id, View);
            _GeoObjects.Add(properties.Id, (IxGeoObjectCommands)View);
            ParentView.addChild(View, -1);
            return View;
        }

        /// <summary>
        /// Detaches the view from every parent that lists it, then deleteViewRek unregisters the
        /// whole subtree below it.
        /// </summary>
        public void DeleteView(IxGeoViewProperties properties)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            if (view != null)
            {
                foreach (IxGeoViewEdit parent in _GeoViews.Values)
                {
                    if (parent.hasGeoView(view))
                        parent.removeChild(view);
                }
                deleteViewRek(view);
            }
        }

        /// <summary>
        /// Follows the same pattern as MoveItem: both the view and the new parent must be
        /// registered, every existing parent link is removed, and the view is added with order -1.
        /// </summary>
        public void MoveView(IxGeoViewProperties properties, IxGeoViewProperties newParent)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            IxGeoViewEdit parent = getViewFromProperty(newParent);
            if (view != null)
            {
                if (parent != null)
                {
                    foreach (KeyValuePair<string, IxGeoViewEdit> pair in _GeoViews)
                    {
                        if (pair.Value.hasGeoView(view))
                            pair.Value.removeChild(view);
                    }
                    parent.addChild(view, -1);
                }
            }
        }
        /// <summary>
        /// Detaches any temporary view from the root, then loads the file with no XmlResolver so
        /// that external resources referenced in it are not resolved. A missing file leaves the
        /// previous _tempDoc in place. Malformed XML throws XmlException to the caller, because
        /// nothing here catches it.
        /// </summary>
        public void AddTemporaryDocument(string FileName)
        {
            if (_TempView != null)
            {
                _RootGeoView.removeChild(_TempView);
            }
            if (File.Exists(FileName))
            {
                _tempDoc = new XmlDocument();
                _tempDoc.XmlResolver = null;
                _tempDoc.Load(FileName);
            }
        }
        /// <summary>
        /// Detaches any temporary view from the root and drops the loaded temporary document.
        /// </summary>
        public void RemoveTemporaryDocument()
        {
            if (_TempView != null)
            {
                _RootGeoView.removeChild(_TempView);
            }
            _tempDoc = null;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Works depth first: child views are removed before their parent, so the whole subtree
        /// leaves _GeoViews and _GeoObjects. Items directly under each visited view are removed
        /// from _GeoItems and _GeoObjects. The ContainsKey checks make it safe to meet an item or
        /// view that is already gone.
        /// </summary>
        private void deleteViewRek(IxGeoView geoView)
        {
            foreach (IxGeoView view in geoView.childrenViews)
            {
                deleteViewRek(view);
            }

            foreach (IxGeoItem item in geoView.childrenItems)
            {
                if (_GeoItems.ContainsKey(item.Properties.Id))
                {
                    lock (_GeoItems)
                    {
                        _GeoItems.Remove(item.Properties.Id);
                    }
                }
                if (_GeoObjects.ContainsKey(item.Properties.Id))
                {
                    _GeoObjects.Remove(item.Properties.Id);
                }
            }

            if (_GeoViews.ContainsKey(geoView.Properties.Id))
            {
                lock (_GeoViews)
                {
                    _GeoViews.Remove(geoView.Properties.Id);
                }
            }
            if (_GeoObjects.ContainsKey(geoView.Properties.Id))
            {
                _GeoObjects.Remove(geoView.Properties.Id);
            }

        }
        #endregion
        #region Access Methods

        /// <summary>
        /// The ISD folder item. It is null until createRootView has run once.
        /// </summary>
        public IxGeoItem ISD
        {
            get
            {
                return _IsdApplication;
            }
        }

        public IxGeoView RootView
        {
            get
            {
                return _RootGeoView;
            }
        }
        //Gets the existing Geotypes
        public IEnumerable<IxGeoItemType> GeoItemTypes
        {
            // Returns the dictionary's live value collection, so later loads show through it.
            // Enumerating it while types are being added throws InvalidOperationException.
            get
            {
                return _GeoItemTypes.Values;
            }
        }
        //Gets all existing geo views
        public IEnumerable<IxGeoView> Views
        {
            // Copies the views into a new list, so callers get a snapshot that later edits do not
            // change. The root is included once it has been built.
            get
            {
                List<IxGeoView> geoViews = new List<IxGeoView>();
                foreach (KeyValuePair<string, IxGeoViewEdit> pair in _GeoViews)
                {
                    geoViews.Add(pair.Value);
                }
                return geoViews;

            }

        }

        //Gets an GeoWebserver element
        public GeoWebServerData GeoWebServerData
        {
            // Returns the shared instance. Changes a caller makes here reach
            // serializeWebServerProperties and the Href copied into views parsed afterwards.
            get
            {
                return m_GeoWebServerData;
            }
        }
        public IxGeoView GetView(string ViewName)
        {
            // Looks the view up by Name, not Id, through findGeoView, and returns null when no
            // name matches.
            IxGeoView view = findGeoView(ViewName);
            return view;
        }
        //gets the enabled google earth layers
        public IDictionary<string, bool> GoogleEarthLayer
        {
            // Returns the live dictionary, so a caller enables or disables a layer by setting its
            // flag in place.
            get
            {
                return _AvailiableGoogleEarthLayer;
            }
        }
        #endregion
        #region GeoService Implementation
        public IEnumerable<IxGeoItem> GetGeoItemsWithMeasurementIds(IEnumerable<long> MeasurementIds)
        {
            return null;
        }
        /// <summary>
        /// Matches by Name, like GetView. When no view has that name, reading childrenItems on null
        /// throws NullReferenceException.
        /// </summary>
        public IEnumerable<IxGeoItem> GetItemsOfView(string ViewName)
        {
            IxGeoView view = findGeoView(ViewName);
            return view.childrenItems;
        }

        /// <summary>
        /// Only views marked selectable are asked for their items. An item held by two selectable
        /// views therefore appears twice in the result.
        /// </summary>
        public IEnumerable<IxGeoItem> getGeoItemsOfArea(IEnumerable<GPSData> Polygon)
        {
            List<IxGeoItem> items = new List<IxGeoItem>();
            foreach (IxGeoView view in _GeoViews.Values)
            {
                if (view.Properties.IsSelectable)
                    items.AddRange(view.itemsInArea(Polygon));
            }
            return items;
        }
        public IEnumerable<IxGeoItem> getGeoItemsOfPoint(GPSData gps)
        {
            return new List<IxGeoItem>(); ;
        }
        /// <summary>
        /// Returns each item whose ChannelIds contain at least one of the given ids. The break
        /// stops at the first hit, so each item is listed once. Example: ids {3, 7} and an item
        /// with channels {7, 9}: 3 is not found, 7 is found, and the item is added once.
        /// </summary>
        public IEnumerable<IxGeoItem> GetSubstationsFromChannels(IEnumerable<long> ChannelIds)
        {
            List<IxGeoItem> items = new List<IxGeoItem>();
            foreach (KeyValuePair<string, IxGeoItemEdit> pair in _GeoItems)
            {
                foreach (long id in ChannelIds)
                {
                    if (pair.Value.Properties.ChannelIds.Contains(id))
                    {
                        items.Add(pair.Value);
                        break;
                    }
                }
            }
            return items;
        }

        private bool contains(GPSData point, IEnumerable<GPSData> Polygon)
        {
            bool ret = false;
            foreach (GPSData vertexOne in Polygon)
            {
                foreach (GPSData vertexTwo in Polygon)
                {
                    if (vertexOne != vertexTwo)
                    {
                        if (((vertexOne.Lat < point.Lat) && (vertexTwo.Lat >= point.Lat)) || ((vertexTwo.Lat < point.Lat) && (vertexOne.Lat >= point.Lat)))
                        {
                            if (vertexOne.Lon + (point.Lat - vertexOne.Lat) / (vertexTwo.Lat - vertexOne.Lat) * (vertexTwo.Lon - vertexOne.Lon) < point.Lon)
                            {
                                ret = !ret;
                            }
                        }
                    }
                }
            }
            return ret;
        }
        public IEnumerable<string> getLayers(string ViewName)
        {
            List<string> childlayer = new List<string>();

            foreach (IxGeoView view in _GeoViews.Values)
            {
                childlayer.Add(view.Properties.Name);
            }
            return childlayer;
        }

        /// <summary>
        /// Names of all registered views in dictionary order, including the root once it is built.
        /// Duplicate names are not merged.
        /// </summary>
        public IEnumerable<string> ViewNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (IxGeoView view in _GeoViews.Values)
                {
                    names.Add(view.Properties.Name);
                }
                return names;
            }
        }
        /// <summary>
        /// Finds items and views alike, because both kinds share _GeoObjects. Returns null for an
        /// unknown id.
        /// </summary>
        public IxGeoObjectCommands GetCommandObjectOfId(string Id)
        {
            if (_GeoObjects.ContainsKey(Id))
            {
                return _GeoObjects[Id];
            }
            return null;
        }
        #endregion
        #region helper Functions

        /// <summary>
        /// Returns null when props.Id is not registered. A null Id makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        private IxGeoViewEdit getViewFromProperty(IxGeoViewProperties props)
        {
            if (_GeoViews.ContainsKey(props.Id)) 
                return _GeoViews[props.Id];
            return null;
        }
        private IxGeoItemEdit getItemFromProperty(IxGeoItemProperties props)
        {
            if (_GeoItems.ContainsKey(props.Id))
            {
                return _GeoItems[props.Id];
            }
            return null;
        }

        /// <summary>
        /// Snapshot of the registered items. The ISD item is not included, because it never enters
        /// _GeoItems.
        /// </summary>
        public List<IxGeoItem> GeoItems
        {
            get
            {
                List<IxGeoItem> geoItems = new List<IxGeoItem>();
                foreach (KeyValuePair<string, IxGeoItemEdit> pair in _GeoItems)
                {
                    geoItems.Add(pair.Value);
                }
                return geoItems;
            }
        }
        #endregion
        #region serialization
        private void createRootView()
        {
            #region create Root
            _RootGeoView = null;
            // A loaded view with the id root becomes the root, and its NetworkLink is set to
            // SiguardUI.kml. Otherwise the factory makes a new root from the current web server
            // Href, and it is registered under its Name.
            if (!_GeoViews.ContainsKey("root"))
            {
                _RootGeoViewData = _factory.CreateRootView(m_GeoWebServerData.Href);
                // The new root is given the live _GeoViews.Values collection as its child-view
                // argument.
                _RootGeoView = new GeoView(_RootGeoViewData, null, _GeoViews.Values);
                lock (_GeoViews)
                {
                    _GeoViews.Add(_RootGeoViewData.Name, _RootGeoView);
                }
            }
            else
            {
                _GeoViews["root"].Properties.NetworkLink = "SiguardUI.kml";
                _RootGeoView = _GeoViews["root"];
            }
            #endregion
            #region create ISD
            // Built on the first call only. Its folder type is private to this item and is not
            // registered in _GeoItemTypes.
            if (_IsdApplication == null)
            {
                GeoItemTypeProperties type = new GeoItemTypeProperties("ISD", "ISD", "Folder");
                GeoItemType ftype = new GeoItemType(type, null);
                GeoItemProperties props = new GeoItemProperties();
                props.Id = "IsdFolder";
                props.Name = "Isd";
                props.Description = "";
                props.DisplayedName = "ISD";
                props.IsDecoration = false;
                props.IsSelectable = false;
                props.IsHiddenOnStart = false;
                props.MaxCoordinates = 50000;
                props.TypeId = "ISD";
                props.TypeName = "ISD";
                _IsdApplication = new IsdGeoItem(this, props, ftype);
            }
            // Runs on every call, so each load attaches the same ISD instance to the current root
            // at order 0.
            _RootGeoView.addChild(_IsdApplication, 0);
            #endregion
        }
        //Loads the Configuration from the specified file
        private void loadGeoConfiguration(string FileName)
        {
            // Reads one file. Web server data comes first because views copy its Href. The icon
            // path comes before the types because icon and style paths substitute it. Types
            // precede items because items resolve their type, and items precede views because
            // views resolve item references. Any exception, such as a missing file or malformed
            // XML, abandons the rest of this file without notice, and the remaining files still
            // load.
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(FileName);
                //extract XML Elements
                xExtractWebServerProperties(xmlDoc);
                xExtractEngineerConfiguration(xmlDoc);
                xExtractSiguardConfiguration(xmlDoc);
                xExtractGoogleEarthLayer(xmlDoc);
                xExtractGeoItemTypes(xmlDoc);
                xExtractGeoItems(xmlDoc);
                xExtractGeoViews(xmlDoc);
            }
            catch (Exception Exc)
            {
                string Error = Exc.Message;
            }
            finally
            {
                xmlDoc = null;
            }
        }


        //extracts the Siguard configuration
        private void xExtractSiguardConfiguration(XmlDocument xmlDoc)
        {
            // Scans every SiguardUIConfiguration element anywhere in the document, and when
            // several carry IconPath the last one wins. %InstallPath% becomes the current working
            // directory: the value %InstallPath%\Icons with working directory C:\App gives
            // C:\App\Icons.
            XmlNodeList nodeList_IPMConfigList = xmlDoc.GetElementsByTagName("SiguardUIConfiguration");
            if (nodeList_IPMConfigList != null)
            {
                foreach (XmlNode node in nodeList_IPMConfigList)
                {
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name.Equals("IconPath"))
                        {
                            _SiguardIconPath = node.Attributes[i].Value;
                            _SiguardIconPath = _SiguardIconPath.Replace("%InstallPath%", getInstPath());
                        }
                    }
                }
            }
        }
        //extracts the Engineer configuration from the XML file
        private void xExtractEngineerConfiguration(XmlDocument xmlDoc)
        {
            // IconPath is stored exactly as written, with no placeholder substitution. It is only
            // written back by serializeEngineerConfiguration.
            XmlNodeList nodeList_IPMConfigList = xmlDoc.GetElementsByTagName("EngineerConfiguration");
            if (nodeList_IPMConfigList != null)
            {
                foreach (XmlNode node in nodeList_IPMConfigList)
                {
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name.Equals("IconPath"))
                        {
                            _EngineeringIconPath = node.Attributes[i].Value;
                        }
                    }
                }
            }
        }
        private void xExtractGoogleEarthLayer(XmlDocument xmlDoc)
        {
        }
        private void xExtractWebServerProperties(XmlDocument xmlDoc)
        {

            // Defaults are restored before each file, so attributes missing from this file do not
            // inherit values from a file loaded earlier in the same load.
            m_GeoWebServerData.Binding = "Local";
            m_GeoWebServerData.Port = 8080;
            m_GeoWebServerData.ServiceName = "SiguardEngineer";
            
            XmlNodeList nodeList_IPMConfigList = xmlDoc.GetElementsByTagName("SiguardUIConfiguration");
            if (nodeList_IPMConfigList != null)
            {
                foreach (XmlNode node in nodeList_IPMConfigList)
                {
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name.Equals("Port"))
                        {
                            // TryParse sets port to 0 when parsing fails, so the fallback is
                            // assigned explicitly. Port="abc" stores 10034, and Port="9000" stores
                            // 9000.
                            Int32 port = 10034;
                            bool ok = Int32.TryParse(node.Attributes[i].Value, out port);
                            if (!ok)
                            {
                                m_GeoWebServerData.Port = 10034;
                            }
                            else
                            {
                                m_GeoWebServerData.Port = port;
                            }

                        }
                        else if (node.Attributes[i].Name.Equals("ServiceName"))
                        {
                            m_GeoWebServerData.ServiceName = node.Attributes[i].Value;

                        }
                        else if (node.Attributes[i].Name.Equals("Binding"))
                        {
                            m_GeoWebServerData.Binding = node.Attributes[i].Value;
                        }
                    }
                }
            }
        }

        //extracts the GeoItemTypes which are defining the the Styles of Items
        private void xExtractGeoItemTypes(XmlDocument xmlDoc)
        {
            try
            {
                // Only the first GeoItemTypes element is kept for saving. A document without one
                // leaves the element stored by an earlier load in place.
                XmlNodeList nodeList_TypeConfig = xmlDoc.GetElementsByTagName("GeoItemTypes");
                if (nodeList_TypeConfig.Count > 0)
                {
                    _currentLoadedGeoItemTypes = (XmlElement)nodeList_TypeConfig[0];
                }
                // GetElementsByTagName finds GeoItemType elements at any depth, in document order.
                XmlNodeList nodeList_ItemType = xmlDoc.GetElementsByTagName("GeoItemType");

                if (nodeList_ItemType != null)
                {
                    // These are declared outside the loop, so a GeoItemType lacking an id, name or
                    // GeometryType attribute keeps the value read from the type before it.
                    String typeId = "", name = "", shape = "";
                    foreach (XmlNode node_ItemType in nodeList_ItemType)
                    {
                        if (node_ItemType.NodeType == XmlNodeType.Element)
                        {
                            if (node_ItemType.Name == "GeoItemType")
                            {
                                for (int i = 0; i < node_ItemType.Attributes.Count; i++)
                                {
                                    if (node_ItemType.Attributes[i].Name.Equals("id"))
                                        typeId = node_ItemType.Attributes[i].Value;
                                    else if (node_ItemType.Attributes[i].Name.Equals("name"))
                                        name = node_ItemType.Attributes[i].Value;
                                    else if (node_ItemType.Attributes[i].Name.Equals("GeometryType"))
                                        shape = node_ItemType.Attributes[i].Value;

                                }
                                GeoItemTypeProperties Properties = new GeoItemTypeProperties(typeId, name, shape);
                                IEnumerable<IxGeoItemStyle> Styles = null;
                                foreach (XmlNode node in node_ItemType.ChildNodes)
                                {
                                    if (node.NodeType == XmlNodeType.Element)
                                    {
                                        if (node.Name == "Engineer")
                                        {
                                            // The Engineer child supplies the image list, the help
                                            // text and the tooltip for the type.
                                            Properties.Images = xExtractImageList(typeId, (XmlElement)node);
                                            Properties.HelpString = xExtractHelpString((XmlElement)node);
                                            Properties.ToolTip = xExtractToolTip((XmlElement)node);
                                        }
                                        else if (node.Name == "Geometry")
                                        {
                                            Properties.GeometryProperties = xExtractGeometryProperties((XmlElement)node);
                                        }
                                        else if (node.Name == "Region")
                                        {
                                            Properties.LevelOfDetail = new LOD((XmlElement)node);
                                        }
                                        else if (node.Name == "StyleSets")
                                        {
                                            // StyleNames lists the ids of the parsed Style and
                                            // StateStyle entries in document order. A StyleSets
                                            // element with no such children gives an empty list.
                                            List<string> names = new List<string>();
                                            Styles = xExtractGeoStyles((XmlElement)node);
                                            if (Styles != null)
                                            {

                                                foreach (IxGeoItemStyle style in Styles)
                                                {
                                                    names.Add(style.Id);
                                                }
                                            }
                                            Properties.StyleNames = names;
                                        }
                                    }
                                }
                              
                                GeoItemType Type = new GeoItemType(Properties, Styles);
                                // Add throws ArgumentException on a repeated type id, including
                                // one loaded from an earlier file in the same load. The catch
                                // below then ends type parsing for this document, so the types
                                // after it are lost.
                                _GeoItemTypes.Add(Type.Properties.Id, Type);
                            }
                        }
                    }
                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (Exception Exp)
            {
                string Error = Exp.Message;
            }
        }

        //extracts the Engineers UI Elements from the geo configuration file
        //Items are representing items in the engineers view
        private ImageList xExtractImageList(String TypeId, XmlElement subnode)
        {
            // The text of each Icon element is a file path after %IconPath% is replaced by
            // _SiguardIconPath. Existing files are loaded under the key typeId_value, where value
            // comes from the Icon's first attribute. Example: type T1, an Icon whose first
            // attribute is big, text %IconPath%\a.png and icon path C:\Icons load C:\Icons\a.png
            // as T1_big. Files that do not exist are skipped without notice.
            ImageList imageList = new ImageList();
            XmlNodeList imageNodes = subnode.GetElementsByTagName("Icon");
            if (imageNodes != null)
            {
                string imagePath = "";
                String key = "";
                foreach (XmlNode node in imageNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        imagePath = node.InnerText;
                        imagePath = imagePath.Replace("%IconPath%", _SiguardIconPath);
                        key = TypeId + '_' + node.Attributes[0].Value;
                        if (File.Exists(imagePath))
                        {
                            imageList.Images.Add(key, Image.FromFile(imagePath));
                        }
                    }
                }
            }
            return imageList;
        }
        private String xExtractHelpString(XmlElement subnode)
        {
            // Returns the text of the first HelpText element at any depth under the given element,
            // or an empty string when there is none.
            XmlNodeList imageNodes = subnode.GetElementsByTagName("HelpText");
            if (imageNodes != null)
            {
                foreach (XmlNode node in imageNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        return node.InnerText;

                    }
                }
            }
            return "";
        }
        private String xExtractToolTip(XmlElement subnode)
        {
            // Same lookup as the help text, but for the first ToolTipText element.
            XmlNodeList imageNodes = subnode.GetElementsByTagName("ToolTipText");
            if (imageNodes != null)
            {
                foreach (XmlNode node in imageNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        return node.InnerText;

                    }
                }
            }
            return "";
        }

        //extracts the Geo Items - within Xml Config-file
        private void xExtractGeoItems(XmlDocument xmlDoc)
        {
            try
            {
                // Finds GeoItem elements at any depth, in document order, so items nested anywhere
                // in the file are read.
                XmlNodeList Items = xmlDoc.GetElementsByTagName("GeoItem");
                if (Items != null)
                {
                    foreach (XmlNode node in Items)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            if (node.Name == "GeoItem")
                            {
                                GeoItemProperties Properties = new GeoItemProperties();
                                // hack: if this property has been set, this will not get overwritten by name
                                bool nameWasDefined = false;
                                for (int i = 0; i < node.Attributes.Count; i++)
                                {
                                    if (node.Attributes[i].Name.Equals("id"))
                                        Properties.Id = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("name"))
                                        Properties.Name = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("GeoItemType"))
                                        Properties.TypeId = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("displayedName"))
                                    {
                                        nameWasDefined = true;
                                        Properties.DisplayedName = node.Attributes[i].Value;
                                    }

                                }
                                // A displayedName attribute wins even when it is empty. Without
                                // one, the name is shown.
                                if (!nameWasDefined)
                                {
                                    Properties.DisplayedName = Properties.Name;
                                }
                                foreach (XmlNode subnode in node.ChildNodes)
                                {
                                    if (subnode.NodeType == XmlNodeType.Element)
                                    {
                                        if (subnode.Name == "coordinates")
                                        {
                                            // Every coordinates child is passed with index -1, so
                                            // several such children each go through AddCoordinate
                                            // in document order.
                                            Properties.AddCoordinate(-1, subnode.InnerText);
                                        }
                                        else if (subnode.Name == "ChannelReferences")
                                        {
                                            // A non-numeric Channel or PmuDevice id throws
                                            // FormatException. The catch below then stops reading
                                            // the remaining items of this document.
                                            Properties.ChannelIds.AddRange(xExtractMeasuremenMatching((XmlElement)subnode));
                                            Properties.PmuIds.AddRange(xExcractPmuDevices((XmlElement)subnode));
                                        }
                                        else if (subnode.Name == "LookAt")
                                        {
                                            Properties.CameraInfo = new GeoCameraData((XmlElement)subnode);
                                        }
                                        else if (subnode.Name == "Region")
                                        {
                                            Properties.LevelOfDetail = new LOD((XmlElement)subnode);
                                        }
                                        else if (subnode.Name == "description")
                                        {
                                            Properties.Description = subnode.InnerText;
                                        }
                                        else if (subnode.Name == "snippet")
                                        {
                                            Properties.Snippet = subnode.InnerText;
                                        }
                                    }
                                }
                                // An unknown type id yields null here, and that null is passed on
                                // to the factory. Items the factory returns as null are skipped.
                                IxGeoItemType type = findGeoItemType(Properties.TypeId);
                                IxGeoItemEdit item = _factory.CreateItem(Properties, type);
                                if (item != null)
                                {
                                    // A duplicate id, including one from an earlier file in the
                                    // same load, is traced and the later item is dropped.
                                    if (_GeoItems.ContainsKey(item.Properties.Id))
                                    {
                                        System.Diagnostics.Trace.WriteLine("Error: " + item.Properties.Id + "Already exists, name: " + item.Properties.Name);
                                        continue;
                                    }
                                    lock (_GeoItems)
                                    {
                                        _GeoItems.Add(item.Properties.Id, item);
                                        // When a view already holds this id in _GeoObjects, this
                                        // Add throws after _GeoItems.Add has succeeded. The item
                                        // then sits in _GeoItems only, and the catch ends item
                                        // parsing for this document.
                                        _GeoObjects.Add(item.Properties.Id, (IxGeoObjectCommands)item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (Exception Exp)
            {
                string Error = Exp.Message;
            }
        }

        /// <summary>
        /// Builds each view from its attributes and children and resolves its item references at
        /// once. Sub-views are linked only after every view is registered, so a GeoViewReference
        /// may point to a view defined later in the file.
        /// </summary>
        private void xExtractGeoViews(XmlDocument xmlDoc)
        {
            try
            {
                XmlNodeList Views = xmlDoc.GetElementsByTagName("GeoView");
                if (Views != null)
                {

                    foreach (XmlNode node in Views)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            if (node.Name == "GeoView")
                            {
                                GeoViewProperties properties = new GeoViewProperties();
                                // Href is copied from the web server data read for this file,
                                // which is why xExtractWebServerProperties runs first.
                                properties.Href = m_GeoWebServerData.Href;
                                for (int i = 0; i < node.Attributes.Count; i++)
                                {
                                    if (node.Attributes[i].Name.Equals("id"))
                                        properties.Id = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("name"))
                                        properties.Name = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("NetworkLink"))
                                        properties.NetworkLink = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("Selectable"))
                                    {
                                        // Boolean attributes are compared case-insensitively with
                                        // true. True gives true, while yes or 1 gives false.
                                        if (node.Attributes[i].Value.ToLower() == "true")
                                        {
                                            properties.IsSelectable = true;
                                        }
                                        else
                                        {
                                            properties.IsSelectable = false;
                                        }
                                    }
                                    else if (node.Attributes[i].Name.Equals("Permanent"))
                                    {
                                        if (node.Attributes[i].Value.ToLower() == "true")
                                        {
                                            properties.IsDecoration = true;
                                        }
                                        else
                                        {
                                            properties.IsDecoration = false;
                                        }
                                    }
                                    else if (node.Attributes[i].Name.Equals("Pushing"))
                                    {
                                        if (node.Attributes[i].Value.ToLower() == "true")
                                        {
                                            properties.Pushing = true;
                                        }
                                        else
                                        {
                                            properties.Pushing = false;
                                        }
                                    }
                                    else if (node.Attributes[i].Name.Equals("HideOnStart"))
                                    {
                                        if (node.Attributes[i].Value.ToLower() == "true")
                                        {
                                            properties.IsHiddenOnStart = true;
                                        }
                                        else
                                        {
                                            properties.IsHiddenOnStart = false;
                                        }
                                    }
                                    else if (node.Attributes[i].Name.Equals("ShowChildren"))
                                    {
                                        if (node.Attributes[i].Value.ToLower() == "true")
                                        {
                                            properties.ShowChildrenList = true;
                                        }
                                        else
                                        {
                                            properties.ShowChildrenList = false;
                                        }
                                    }
                                }
                                foreach (XmlNode subnode in node.ChildNodes)
                                {
                                    if (subnode.NodeType == XmlNodeType.Element)
                                    {
                                        if (subnode.Name == "description")
                                        {
                                            properties.Description = subnode.InnerText;
                                        }
                                        else if (subnode.Name.Equals("snippet"))
                                        {
                                            properties.Snippet = subnode.InnerText;
                                        }
                                        else if (subnode.Name == "Region")
                                        {
                                            properties.LevelOfDetail = new LOD((XmlElement)subnode);
                                        }
                                        else if (subnode.Name == "LookAt")
                                        {
                                            properties.CameraInfo = new GeoCameraData((XmlElement)subnode);
                                        }
                                        else if (subnode.Name == "GeoItemReference")
                                        {
                                            string id = "";
                                            string order = "";
                                            for (int i = 0; i < subnode.Attributes.Count; i++)
                                            {
                                                if (subnode.Attributes[i].Name.Equals("id"))
                                                    id = subnode.Attributes[i].Value;
                                                else if (subnode.Attributes[i].Name.Equals("order"))
                                                    order = subnode.Attributes[i].Value;
                                            }
                                            // order is converted to a short. An empty order throws
                                            // FormatException, and a value outside -32768 to 32767
                                            // throws OverflowException. Either is caught below and
                                            // ends view parsing for this document. When two
                                            // references share an order, the first one wins.
                                            if (!properties.items.ContainsKey(Convert.ToInt16(order)))
                                                properties.items.Add(Convert.ToInt16(order), id);
                                        }
                                        else if (subnode.Name == "GeoViewReference")
                                        {
                                            string id = "";
                                            string order = "";
                                            for (int i = 0; i < subnode.Attributes.Count; i++)
                                            {
                                                if (subnode.Attributes[i].Name.Equals("id"))
                                                    id = subnode.Attributes[i].Value;
                                                else if (subnode.Attributes[i].Name.Equals("order"))
                                                    order = subnode.Attributes[i].Value;
                                            }
                                            // Sub-view orders are parsed as int, and as with item
                                            // references, the first reference for each order is
                                            // kept.
                                            int int_Order = Convert.ToInt32(order);
                                            if (!properties.subviews.ContainsKey(int_Order))
                                                properties.subviews.Add(int_Order, id);
                                        }
                                    }
                                }
                                // Passed in empty, because sub-views are attached after the
                                // parsing loop.
                                List<IxGeoViewEdit> Geoviews = new List<IxGeoViewEdit>();
                              
                                List<IxGeoItemEdit> GeoItems = new List<IxGeoItemEdit>();
                                // Item ids that are not registered in _GeoItems are dropped
                                // without notice, so the referenced items must have been loaded
                                // earlier.
                                foreach (KeyValuePair<int, string> pair in properties.items)
                                {

                                    IxGeoItemEdit geoitem = findGeoItemById(pair.Value);
                                    if (geoitem != null)
                                    {
                                        GeoItems.Add(geoitem);
                                    }
                                }
                              
                                GeoView geoView = new GeoView(properties, GeoItems, Geoviews);
                                // A view whose id is already registered is traced and discarded.
                                // Otherwise it gets TypeId Folder1 and enters both registries.
                                if (!_GeoViews.ContainsKey(geoView.Properties.Id))
                                {
                                    lock (_GeoViews)
                                    {
                                        geoView.Properties.TypeId = "Folder1";
                                        _GeoViews.Add(geoView.Properties.Id, geoView);
                                        _GeoObjects.Add(geoView.Properties.Id, geoView);
                                    }
                                    continue;
                                }
                                System.Diagnostics.Trace.WriteLine("Error: " + geoView.Properties.Id + " Is not Unique. Please Check Configuration");
                            }
                        }
                    }

                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (Exception Exp)
            {
                string Error = Exp.Message;
            }
            //assign subviews
            foreach (KeyValuePair<string, IxGeoViewEdit> parent in _GeoViews)
            {
                // Runs even after a parse exception, and over every registered view, including
                // views from earlier files of the same load. Each stored sub-view id is resolved
                // against _GeoViews and added with its order, and ids that are not found are
                // skipped. The cast requires every registered view's properties to be
                // GeoViewProperties.
                GeoViewProperties props = (GeoViewProperties)parent.Value.Properties;
                foreach (KeyValuePair<int, string> pair in props.subviews)
                {
                    if (_GeoViews.ContainsKey(pair.Value))
                    {
                        parent.Value.addChild(_GeoViews[pair.Value], pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the id of each direct Channel child, parsed as a long with en-US number format,
        /// so 42 gives 42. id is declared outside the loop, so a Channel without an id repeats the
        /// previous channel's id, or 0 for the first one.
        /// </summary>
        private IEnumerable<long> xExtractMeasuremenMatching(XmlElement MeasuremntReferences)
        {
            List<long> ChannelIds = new List<long>();
            long id = 0;
            foreach (XmlNode node in MeasuremntReferences.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "Channel")
                {
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name.Equals("id"))
                            id = System.Convert.ToInt64(node.Attributes[i].Value, System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);

                    }
                    ChannelIds.Add(id);

                }

            }
            return ChannelIds;
        }

        /// <summary>
        /// Uses the same scheme for direct PmuDevice children, including the carried-over id when
        /// one is missing.
        /// </summary>
        private IEnumerable<long> xExcractPmuDevices(XmlElement MeasuremntReferences)
        {
            List<long> PmuIds = new List<long>();
            long id = 0;
            foreach (XmlNode node in MeasuremntReferences.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "PmuDevice")
                {
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name.Equals("id"))
                            id = System.Convert.ToInt64(node.Attributes[i].Value, System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);

                    }
                    PmuIds.Add(id);

                }

            }
            return PmuIds;
        }

        private IEnumerable<IxGeoItemStyle> xExtractGeoStyles(XmlElement StyleSets)
        {

            List<IxGeoItemStyle> Styles = new List<IxGeoItemStyle>();
            // Returns an empty list for null or for any element not named StyleSets.
            if (StyleSets == null)
                return Styles;
            if (StyleSets.Name != "StyleSets")
                return Styles;
            #region Get IconPaths
            // Rewrites %IconPath% inside every href at any depth, directly in the loaded XML,
            // before any style is built. The stored GeoItemTypes element belongs to the same
            // document, so a later save writes the expanded paths instead of the placeholder.
            XmlNodeList icons = StyleSets.GetElementsByTagName("href");
            foreach (XmlNode node in icons)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    string href = node.InnerText.Replace("%IconPath%", _SiguardIconPath);
                    node.InnerText = href;
                }
            }
            #endregion
            try
            {

                // Only direct children count as styles. Style and StateStyle produce entries, and
                // every Dynamic kind and any unknown element is passed over.
                foreach (XmlNode node in StyleSets.ChildNodes)
                {
                    if (node == null)
                        continue;
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.Name)
                        {
                            case "Style":
                                #region extract Style information
                                string id = "";
                                string name = "";
                                for (int i = 0; i < node.Attributes.Count; i++)
                                {
                                    if (node.Attributes[i].Name.Equals("id"))
                                        id = node.Attributes[i].Value;
                                    else if (node.Attributes[i].Name.Equals("name"))
                                        name = node.Attributes[i].Value;

                                }
                                // The style receives the element itself, whose hrefs have already
                                // been expanded above.
                                GeoItemStyle Style = new GeoItemStyle(id, name, (XmlElement)node);

                                Styles.Add(Style);
                                continue;
                            #endregion
                            case "StateStyle":
                                GeoItemStyle_State state = xExtractStateStyle((XmlElement)node);
                                if (state != null)
                                {
                                    Styles.Add(state);
                                }
                                continue;
                            case "DynamicColor":
                                continue;
                            case "DynamicSize":
                                continue;
                            case "DynamicTransparency":
                                continue;
                            case "DynamicHeight":
                                continue;
                            case "DynamicHeading":
                                continue;
                            case "DynamicPosition":
                                continue;
                            case "DynamicGeometry":
                                continue;
                            default:
                                continue;
                        }
                    }
                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.Message;
            }
            catch (Exception Exp)
            {
                string Error = Exp.Message;
            }
            return Styles;
        }

        /// <summary>
        /// Builds a state style from its id, its DefaultState and every State element found at any
        /// depth below it. Each State is parsed by xExtractStateStyleElement.
        /// </summary>
        private GeoItemStyle_State xExtractStateStyle(XmlElement StateStyle)
        {
            List<GeoItemStyle_StateElement> States = new List<GeoItemStyle_StateElement>();
            string id = "";
            string name = "";
            string MeasurementType = "";
            string DefaultState = "";
            for (int i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name.Equals("id"))
                    id = StateStyle.Attributes[i].Value;
                else if (StateStyle.Attributes[i].Name.Equals("name"))
                    name = StateStyle.Attributes[i].Value;
                else if (StateStyle.Attributes[i].Name.Equals("MeasurementType"))
                    MeasurementType = StateStyle.Attributes[i].Value;
                else if (StateStyle.Attributes[i].Name.Equals("DefaultState"))
                    DefaultState = StateStyle.Attributes[i].Value;
            }
            XmlNodeList statelist = StateStyle.GetElementsByTagName("State");
            foreach (XmlNode node in statelist)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "State")
                {
                    GeoItemStyle_StateElement stele = xExtractStateStyleElement((XmlElement)node);
                    if (stele != null)
                    {
                        States.Add(stele);
                    }
                }
            }
            GeoItemStyle_State state = new GeoItemStyle_State(id, States, DefaultState);
            return state;
        }

        /// <summary>
        /// Bounds are parsed with invariant culture, allowing exponents and thousands separators:
        /// 1,000.5 gives 1000.5 and 1e3 gives 1000. A missing or unparsable bound stays 0, because
        /// TryParse writes 0 on failure. Both bounds are inclusive unless MinInIntervall or
        /// MaxInIntervall is false, in any letter case.
        /// </summary>
        private GeoItemStyle_StateElement xExtractStateStyleElement(XmlElement StateStyle)
        {
            string id = "";
            double MinValue = 0;
            double MaxValue = 0;
            bool MinInclusive = true;
            bool MaxInclusive = true;
            for (int i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name.Equals("id"))
                    id = StateStyle.Attributes[i].Value;
                if (StateStyle.Attributes[i].Name.Equals("MaxValue"))
                {
                    string value_str = StateStyle.Attributes[i].Value;
                    double.TryParse(value_str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out MaxValue);
                }
                else if (StateStyle.Attributes[i].Name.Equals("MinValue"))
                {
                    string value_str = StateStyle.Attributes[i].Value;
                    double.TryParse(value_str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out MinValue);
                }
                else if (StateStyle.Attributes[i].Name.Equals("MinInIntervall"))
                {
                    string value_str = StateStyle.Attributes[i].Value;
                    if (value_str.ToLower() == "false")
                    {
                        MinInclusive = false;
                    }
                    else
                    {
                        MinInclusive = true;
                    }

                }
                else if (StateStyle.Attributes[i].Name.Equals("MaxInIntervall"))
                {
                    string value_str = StateStyle.Attributes[i].Value;
                    if (value_str.ToLower() == "false")
                    {
                        MaxInclusive = false;
                    }
                    else
                    {
                        MaxInclusive = true;
                    }

                }

            }
            GeoItemStyle_StateElement Element = new GeoItemStyle_StateElement(id, MaxValue, MaxInclusive, MinValue, MinInclusive, StateStyle);
            return Element;
        }

        /// <summary>
        /// Expects a single geometry element under Geometry: its name goes under the key Geometry
        /// and each of its attributes under its own name. A second element, or an attribute named
        /// Geometry, makes Add throw ArgumentException on the repeated key. xExtractGeoItemTypes
        /// catches that, which ends type parsing for that document.
        /// </summary>
        private Dictionary<string, string> xExtractGeometryProperties(XmlElement Geometry)
        {
            Dictionary<string, string> Properties = new Dictionary<string, string>();
            foreach (XmlNode node in Geometry.ChildNodes)
            {
                if (node != null && node.NodeType == XmlNodeType.Element)
                {
                    Properties.Add("Geometry", node.Name);
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        Properties.Add(node.Attributes[i].Name, node.Attributes[i].Value);
                    }
                }
            }

            return Properties;
        }

        #region Helper Functions
        /// <summary>
        /// Applies only the element names IsKmlProperty accepts. Placemark is not among them, so
        /// this overload ignores a Placemark, while the view overload walks into it.
        /// </summary>
        public void ImportKml(IxGeoItemProperties properties, XmlElement element)
        {
            if (properties != null && element != null && IsKmlProperty(element))
            {
                ImportKmlProperties(properties, element);
            }
        }
        /// <summary>
        /// Builds a fresh item from the element, where a Placemark contributes all its children,
        /// and creates it under the given view through CreateItem. Type, name and id are therefore
        /// filled by the same autocompletion, and an unregistered view leaves the item unattached.
        /// </summary>
        public void ImportKml(IxGeoViewProperties properties, XmlElement element)
        {
            if (properties != null && element != null)
            {
                IxGeoItemProperties newProps = new GeoItemProperties();
                ImportKmlProperties(newProps, element);
                CreateItem(newProps, properties, -1);
            }
        }
        public bool IsKmlProperty(XmlElement element)
        {
            switch (element.Name)
            {
                // properties
                case "description":
                case "name":
                case "snippet":
                // additional
                case "Camera":
                case "LookAt":
                case "Region":
                case "coordinates":
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Placemark recurses into its child elements. Camera, LookAt and Region are accepted but
        /// change nothing. coordinates text is parsed as a KML coordinate list and replaces the
        /// item's coordinates. Any other element name changes nothing.
        /// </summary>
        private void ImportKmlProperties(IxGeoItemProperties properties, XmlElement element)
        {
            switch (element.Name)
            {
                case "Placemark":
                    foreach (XmlNode prop in element.ChildNodes)
                    {
                        if (prop.NodeType == XmlNodeType.Element)
                        {
                            ImportKmlProperties(properties, (XmlElement)prop);
                        }
                    }
                    break;
                case "description":
                    properties.Description = element.InnerText;
                    break;
                case "name":
                    properties.Name = element.InnerText;
                    break;
                case "snippet":
                    properties.Snippet = element.InnerText;
                    break;
                case "Camera":
                case "LookAt":
                case "Region":
                    break;
                case "coordinates":
                    IEnumerable<GPSData> coordinates = GPSData.convertKmlVector(element.InnerText);
                    properties.SetCoordinates(GPSData.convertToInterface(coordinates));
                    break;
                default:
                    return;
            }
        }
        private void checkPmuReferences(IxGeoItemProperties properties)
        {
        }
        #endregion
        #region Serialization
        //Creates the config file
        private System.Xml.XmlDocument createGeoFile()
        {
            // Builds the document in the shape loadGeoConfiguration reads: the declaration and
            // comment, then a GeoConfiguration root holding the web server and icon path element,
            // the engineer element, the item types, the items and the views, in that order. Any
            // exception yields null.
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                if (xmlDoc != null)
                {
                    XmlElement GeoConfig = createGeoConfigFile(xmlDoc);
                    XmlElement SiguardElement = serializeSiguardConfiguration(xmlDoc);
                    XmlElement EngineerElement = serializeEngineerConfiguration(xmlDoc);
                    XmlElement nodeTypes = serializeGeoTypes(xmlDoc);
                    XmlElement nodeItems = serializeGeoItems(xmlDoc);
                    XmlElement nodeViews = serializeGeoViews(xmlDoc);

                    GeoConfig.AppendChild(SiguardElement);
                    GeoConfig.AppendChild(EngineerElement);
                    GeoConfig.AppendChild(nodeTypes);
                    GeoConfig.AppendChild(nodeItems);
                    GeoConfig.AppendChild(nodeViews);
                }
            }
            catch (XmlException Exc)
            {
                string Error = Exc.StackTrace;
                xmlDoc = null;
            }
            catch (Exception Exp)
            {
                string Error = Exp.StackTrace;
                xmlDoc = null;
            }
            return xmlDoc;
        }
        // Creates the config file
        private XmlElement createGeoConfigFile(XmlDocument xmlDoc)
        {
            // Appends the declaration, the comment and the root element to the document in that
            // order, and returns the root for the caller to fill.
            XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "no");
            XmlComment comment = xmlDoc.CreateComment("Siguard PDP UI GeoConfiguration File, Siemens AG");
            xmlDoc.AppendChild(xmlDec);
            xmlDoc.AppendChild(comment);

            XmlElement Config = xmlDoc.CreateElement("GeoConfiguration");
            XmlAttribute xmlnsschemaattribute = xmlDoc.CreateAttribute("xmlns:xsi");
            xmlnsschemaattribute.InnerText = "http://www.w3.org/2001/XMLSchema-instance";
            Config.Attributes.Append(xmlnsschemaattribute);


            // Marks the root as described by GraphicConfig.xsd, without a target namespace.
            XmlAttribute xsiNoSchemaAttr = xmlDoc.CreateAttribute("xsi:noNamespaceSchemaLocation");
            xsiNoSchemaAttr.InnerText = "GraphicConfig.xsd";
            Config.Attributes.Append(xsiNoSchemaAttr);
            xmlDoc.AppendChild(Config);

            return Config;
        }

        //Serializes the web server elements
        private XmlElement serializeWebServerProperties(XmlDocument xmlDoc)
        {
            // Port, ServiceName and Binding are exactly the attributes xExtractWebServerProperties
            // reads back.
            XmlElement Server = xmlDoc.CreateElement("SiguardUIConfiguration");
            XmlAttribute atPort = xmlDoc.CreateAttribute("Port");
            atPort.Value = m_GeoWebServerData.Port.ToString();
            XmlAttribute atServiceName = xmlDoc.CreateAttribute("ServiceName");
            atServiceName.Value = m_GeoWebServerData.ServiceName;
            XmlAttribute atBinding = xmlDoc.CreateAttribute("Binding");
            atBinding.Value = m_GeoWebServerData.Binding;

            Server.Attributes.Append(atPort);
            Server.Attributes.Append(atServiceName);
            Server.Attributes.Append(atBinding);
            return Server;
        }

        //Serializes additional XmlData to the config file
        private XmlElement serializeSiguardConfiguration(XmlDocument xmlDoc)
        {

            // Adds IconPath to the same element, matching xExtractSiguardConfiguration. The path
            // is written already expanded, so a %InstallPath% placeholder is not restored.
            XmlElement SiguardUIConfiguration = serializeWebServerProperties(xmlDoc);

            XmlAttribute atIconPath = xmlDoc.CreateAttribute("IconPath");
            atIconPath.Value = _SiguardIconPath;
            SiguardUIConfiguration.Attributes.Append(atIconPath);

            return SiguardUIConfiguration;
        }

        //Serializes additional XmlData to the config file
        private XmlElement serializeEngineerConfiguration(XmlDocument xmlDoc)
        {

            XmlElement EngineerConfiguration = xmlDoc.CreateElement("EngineerConfiguration");

            XmlAttribute atIconPath = xmlDoc.CreateAttribute("IconPath");
            atIconPath.Value = _EngineeringIconPath;
            EngineerConfiguration.Attributes.Append(atIconPath);
            return EngineerConfiguration;
        }

        //Serializes the Itemtypes
        private XmlElement serializeGeoTypes(XmlDocument xmlDoc)
        {
            // Item types are not rebuilt from _GeoItemTypes. The last loaded GeoItemTypes element
            // is deep-copied into this document with ImportNode, or an empty element is written
            // when none was loaded. Type changes made only in memory therefore do not reach the
            // file.
            XmlElement nodeTypes = null;
            if (_currentLoadedGeoItemTypes != null)
            {
                XmlNode node = xmlDoc.ImportNode(_currentLoadedGeoItemTypes, true);
                nodeTypes = (XmlElement)node;
            }
            else
            {
                nodeTypes = xmlDoc.CreateElement("GeoItemTypes");
            }
            return nodeTypes;
        }

        //Serializes the Item geo Items
        private XmlElement serializeGeoItems(XmlDocument xmlDoc)
        {
            XmlElement nodeItems = xmlDoc.CreateElement("GeoItems");
            // Holds the same lock that CreateItem and DeleteItem take while changing _GeoItems.
            lock (_GeoItems)
            {
                foreach (IxGeoItemEdit item in _GeoItems.Values)
                {
                    
                    XmlElement nodeItem = serializeGeoItem(item.Properties, xmlDoc);
                    nodeItems.AppendChild(nodeItem);
                }
            }
            return nodeItems;
        }

        //Serializes teh GeoViews
        private XmlElement serializeGeoViews(XmlDocument xmlDoc)
        {
            XmlElement nodeViews = xmlDoc.CreateElement("GeoViews");
            // All registered views, the root included, are written as a flat list. Nesting is
            // expressed only through the GeoViewReference entries inside each view.
            lock (_GeoViews)
            {
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    XmlElement nodeView = serializeGeoView(view, xmlDoc);
                    nodeViews.AppendChild(nodeView);
                }
            }
            return nodeViews;
        }

        //Serializes one view to a Xml element
        private XmlElement serializeGeoView(IxGeoViewEdit view, XmlDocument xmlDoc)
        {
            // Writes the attributes xExtractGeoViews parses, with booleans as lowercase true or
            // false so they read back unchanged. Description and Snippet are checked by length, so
            // they must not be null.
            IxGeoViewProperties props = view.Properties;
            XmlElement nodeView = xmlDoc.CreateElement("GeoView");

            if (props != null)
            {
                XmlAttribute id = xmlDoc.CreateAttribute("id");
                XmlAttribute pushing = xmlDoc.CreateAttribute("Pushing");
                XmlAttribute name = xmlDoc.CreateAttribute("name");
                XmlAttribute networklink = xmlDoc.CreateAttribute("NetworkLink");
                XmlAttribute permanent = xmlDoc.CreateAttribute("Permanent");
                XmlAttribute showchildren = xmlDoc.CreateAttribute("ShowChildren");
                XmlAttribute hideonstart = xmlDoc.CreateAttribute("HideOnStart");
                XmlAttribute selectable = xmlDoc.CreateAttribute("Selectable");

                id.InnerText = props.Id;
                name.InnerText = props.Name;
                networklink.InnerText = props.NetworkLink;
                pushing.InnerText = props.Pushing.ToString().ToLower();
                permanent.InnerText = props.IsDecoration.ToString().ToLower();
                showchildren.InnerText = props.ShowChildrenList.ToString().ToLower();
                hideonstart.InnerText = props.IsHiddenOnStart.ToString().ToLower();
                selectable.InnerText = props.IsSelectable.ToString().ToLower();

                nodeView.Attributes.Append(id);
                nodeView.Attributes.Append(name);
                nodeView.Attributes.Append(networklink);
                nodeView.Attributes.Append(pushing);
                nodeView.Attributes.Append(permanent);
                nodeView.Attributes.Append(showchildren);
                nodeView.Attributes.Append(hideonstart);
                nodeView.Attributes.Append(selectable);
                if (props.Description.Length > 0)
                {
                    XmlElement description = xmlDoc.CreateElement("description");
                    description.InnerText = props.Description;
                    nodeView.AppendChild(description);
                }
                if (props.Snippet.Length > 0)
                {
                    XmlElement snippet = xmlDoc.CreateElement("snippet");
                    snippet.InnerText = props.Snippet;
                    nodeView.AppendChild(snippet);
                }
                if (props.LevelOfDetails != null)
                {
                    XmlElement Region = props.LevelOfDetails.CreateRegion(xmlDoc);
                    nodeView.AppendChild(Region);
                }

                if (props.CameraInfo != null)
                {
                    XmlElement Camera = props.CameraInfo.CreateLookAt(xmlDoc);
                    nodeView.AppendChild(Camera);
                }
                // One counter numbers the sub-views first and then the items. Example: two
                // sub-views and three items get orders 1, 2 and then 3, 4, 5. xExtractGeoViews
                // keys item and sub-view references in separate maps, and the shared counter keeps
                // the keys unique within each map.
                int order = 0;
                foreach (IxGeoView subview in view.childrenViews)
                {
                    order++;
                    XmlElement subElement = xmlDoc.CreateElement("GeoViewReference");
                    XmlAttribute subid = xmlDoc.CreateAttribute("id");
                    XmlAttribute suborder = xmlDoc.CreateAttribute("order");
                    subid.InnerText = subview.Properties.Id;
                    suborder.InnerText = order.ToString();
                    subElement.Attributes.Append(subid);
                    subElement.Attributes.Append(suborder);

                    nodeView.AppendChild(subElement);
                }
                foreach (IxGeoItem item in view.childrenItems)
                {
                    order++;
                    XmlElement subElement = xmlDoc.CreateElement("GeoItemReference");
                    XmlAttribute subid = xmlDoc.CreateAttribute("id");
                    XmlAttribute suborder = xmlDoc.CreateAttribute("order");
                    subid.InnerText = item.Properties.Id;
                    suborder.InnerText = order.ToString();
                    subElement.Attributes.Append(subid);
                    subElement.Attributes.Append(suborder);

                    nodeView.AppendChild(subElement);
                }
            }
            return nodeView;
        }

        //Serializes one item to a Xml element
        private XmlElement serializeGeoItem(IxGeoItemProperties props, XmlDocument xmlDoc)
        {
            checkPmuReferences(props);

            // Writes id, name, displayedName and GeoItemType, the attributes xExtractGeoItems
            // reads. The coordinates element is always written, whatever GPS holds.
            XmlElement nodeItem = xmlDoc.CreateElement("GeoItem");
            if (props != null)
            {
                XmlAttribute id = xmlDoc.CreateAttribute("id");
                XmlAttribute geoType = xmlDoc.CreateAttribute("GeoItemType");
                XmlAttribute name = xmlDoc.CreateAttribute("name");
                XmlAttribute dispname = xmlDoc.CreateAttribute("displayedName");
                id.InnerText = props.Id;
                geoType.InnerText = props.TypeId;
                name.InnerText = props.Name;
                dispname.InnerText = props.DisplayedName;
                nodeItem.Attributes.Append(id);
                nodeItem.Attributes.Append(name);
                nodeItem.Attributes.Append(dispname);
                nodeItem.Attributes.Append(geoType);

                if (props.Description.Length > 0)
                {
                    XmlElement description = xmlDoc.CreateElement("description");
                    description.InnerText = props.Description;
                    nodeItem.AppendChild(description);
                }
                if (props.Snippet.Length > 0)
                {
                    XmlElement snippet = xmlDoc.CreateElement("snippet");
                    snippet.InnerText = props.Snippet;
                    nodeItem.AppendChild(snippet);
                }
                XmlElement coords = xmlDoc.CreateElement("coordinates");
                String coordText = GPSData.toKmlVector(props.GPS);
                coords.InnerText = coordText;
                nodeItem.AppendChild(coords);
                // PmuDevice entries are only emitted inside ChannelReferences, so an item with PMU
                // ids but no channel ids is saved without its PMU ids.
                if (props.ChannelIds != null && props.ChannelIds.Count() > 0)
                {
                    XmlElement measurementRef = xmlDoc.CreateElement("ChannelReferences");
                    foreach (long item in props.ChannelIds)
                    {
                        XmlElement subElement = xmlDoc.CreateElement("Channel");
                        XmlAttribute subid = xmlDoc.CreateAttribute("id");
                        subid.InnerText = item.ToString();
                        subElement.Attributes.Append(subid);
                        measurementRef.AppendChild(subElement);
                    }
                    foreach (long item in props.PmuIds)
                    {
                        XmlElement subElement = xmlDoc.CreateElement("PmuDevice");
                        XmlAttribute subid = xmlDoc.CreateAttribute("id");
                        subid.InnerText = item.ToString();
                        subElement.Attributes.Append(subid);
                        measurementRef.AppendChild(subElement);
                    }
                    nodeItem.AppendChild(measurementRef);
                }

                if (props.LevelOfDetails != null)
                {
                    XmlElement Region = props.LevelOfDetails.CreateRegion(xmlDoc);
                    nodeItem.AppendChild(Region);
                }

                if (props.CameraInfo != null)
                {
                    XmlElement Camera = props.CameraInfo.CreateLookAt(xmlDoc);
                    nodeItem.AppendChild(Camera);
                }

            }
            return nodeItem;
        }

        private XmlElement serializeGeoItemType(IxGeoItemProperties props, XmlDocument xmlDoc)
        {
            XmlElement nodeItem = xmlDoc.CreateElement("GeoItem");
            if (props != null)
            {
                XmlAttribute id = xmlDoc.CreateAttribute("id");
                XmlAttribute geoType = xmlDoc.CreateAttribute("GeoItemTypeRef");
                XmlAttribute name = xmlDoc.CreateAttribute("name");
                XmlAttribute dispname = xmlDoc.CreateAttribute("displayedName");
                id.InnerText = props.Id;
                geoType.InnerText = props.TypeId;
                name.InnerText = props.Name;
                dispname.InnerText = props.DisplayedName;
                nodeItem.Attributes.Append(id);
                nodeItem.Attributes.Append(geoType);
                nodeItem.Attributes.Append(name);
                nodeItem.Attributes.Append(dispname);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = props.Description;
                nodeItem.AppendChild(description);
                if (props.Snippet.Length > 0)
                {
                    XmlElement snippet = xmlDoc.CreateElement("snippet");
                    snippet.InnerText = props.Snippet;
                    nodeItem.AppendChild(snippet);
                }
                XmlElement coords = xmlDoc.CreateElement("coordinates");
                String coordText = "";
                foreach (String coord in props.GPS)
                {
                    coordText = coordText + coord;
                }
                coords.InnerText = coordText;
                nodeItem.AppendChild(coords);

                if (props.LevelOfDetails != null)
                {
                    XmlElement Region = props.LevelOfDetails.CreateRegion(xmlDoc);
                    nodeItem.AppendChild(Region);
                }

                if (props.CameraInfo != null)
                {
                    XmlElement Camera = props.CameraInfo.CreateLookAt(xmlDoc);
                    nodeItem.AppendChild(Camera);
                }

            }
            return nodeItem;
        }

        //Serializes additional XmlData to the config file
        private XmlElement serializeGoogleEarthLayer(XmlDocument xmlDoc)
        {
            XmlElement serializeLayers = xmlDoc.CreateElement("GoogleEarthLayer");
            return serializeLayers;
       }

        //Extracts install path
        private String getInstPath()
        {
            // The result depends on the working directory at load time, not on where the
            // executable lives.
            return System.Environment.CurrentDirectory;
        }
        #endregion
        #endregion
        #region Search Functions
        private IxGeoViewEdit findGeoView(string name)
        {
            // Linear search by Name. With duplicate names, the first view in dictionary order
            // wins.
            foreach (IxGeoViewEdit view in _GeoViews.Values)
            {
                if (view.Properties.Name == name)
                {
                    return view;
                }
            }
            return null;
        }
        private IEnumerable<IxGeoItem> findGeoItemsById(IEnumerable<string> geoIds)
        {
            List<IxGeoItem> items = new List<IxGeoItem>();
            foreach (String id in geoIds)
            {
                IxGeoItem item = findGeoItemById(id);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Lookup by id that returns null for an unknown id. xExtractGeoViews uses it to resolve
        /// item references.
        /// </summary>
        public IxGeoItemEdit findGeoItemById(string GeoId)
        {
            if (_GeoItems.ContainsKey(GeoId))
            {
                return _GeoItems[GeoId];
            }
            return null;
        }
        public IxGeoItemType findGeoItemType(string TypeName)
        {
            // The dictionary keys are type ids taken from each type's id attribute.
            if (_GeoItemTypes.ContainsKey(TypeName))
            {
                return _GeoItemTypes[TypeName];
            }
            return null;
        }

        /// <summary>
        /// Tests every registered item directly with GPSData.Intersecting, ignoring views and
        /// selectability, so each matching item is listed once.
        /// </summary>
        public IEnumerable<IxGeoItem> findGeoItemInArea(IEnumerable<GPSData> Area)
        {
            List<IxGeoItem> itemList = new List<IxGeoItem>();
            foreach (IxGeoItem item in _GeoItems.Values)
            {
                if (GPSData.Intersecting(item.Coordinates, Area))
                {
                    itemList.Add(item);
                }
            }
            return itemList;
        }
        #endregion
        #region Autocomplete
        /// <summary>
        /// Fills only the empty fields and changes the passed object in place. Example: an empty
        /// name with TypeName Line becomes New Line, the displayed name becomes New Line, and the
        /// id becomes the next free number, such as 3.
        /// </summary>
        private IxGeoItemProperties autoCompleteItemProperties(IxGeoItemProperties properties)
        {
            if (properties.Name.Length == 0)
            {
                if (properties.TypeName.Length > 0)
                {
                    properties.Name = "New " + properties.TypeName;
                }
                else
                {
                    properties.Name = "New Element";
                }

            }
            if (properties.DisplayedName.Length == 0)
            {
                properties.DisplayedName = properties.Name;
            }
            if (properties.Id.Length == 0)
            {
                properties.Id = CreateUniqueId().ToString();
            }
            return properties;

        }
        /// <summary>
        /// Same filling for views, with New layer as the default name and an id from the same
        /// counter as items.
        /// </summary>
        private IxGeoViewProperties autoCompleteViewProperties(IxGeoViewProperties properties)
        {
            if (properties.Name.Length == 0)
            {
                properties.Name = "New layer";

            }
            if (properties.DisplayedName.Length == 0)
            {
                properties.DisplayedName = properties.Name;
            }
            if (properties.Id.Length == 0)
            {
                properties.Id = CreateUniqueId().ToString();
            }
            return properties;
        }
        private String autoCompleteTypeId(String typeId)
        {
            // An empty id falls back to the first key of _GeoItemTypes. With no types loaded,
            // First throws InvalidOperationException.
            if (typeId.Length == 0)
            {

                return _GeoItemTypes.Keys.First();
            }
            return typeId;
        }
        /// <summary>
        /// Advances _lastId until its decimal text is used neither as a view id nor as an item id.
        /// Example: _lastId 1 with an item 2 present tries 2, moves on, returns 3 and leaves
        /// _lastId at 3. Non-numeric loaded ids never collide with these numbers.
        /// </summary>
        private int CreateUniqueId()
        {
            int id = _lastId;
            bool start = false;
            while (!start)
            {
                _lastId++;
                if (_GeoViews.Keys.Contains(_lastId.ToString()) == false && _GeoItems.Keys.Contains(_lastId.ToString()) == false)
                {
                    id = _lastId;
                    start = true;
                }

            }


            return id;
        }
        private string CreateUniqeName()
        {
            return "new Siguard Element";
        }
        #endregion
    }
}
