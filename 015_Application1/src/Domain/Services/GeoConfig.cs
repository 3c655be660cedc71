/*
 * Holds the geographic configuration model: item types, items and views (folders) read from XML
 * into id-keyed dictionaries, changed through create, delete, move and update calls, and written
 * back to XML. LoadConfguration parses a file into the dictionaries. createRootView then hangs
 * every parentless view under an editor root, which in turn sits under a second outer root, so
 * RootView and GeoRootView stay null until a load has run. Edit methods keep three structures in
 * step: the view tree, each view's Properties child lists by id, and the _GeoObjects command
 * registry. They then report through the GeoService via DataChanged or PropertiesChanged.
 * GetGeneration and SetGeneration snapshot the model to XML and replay a snapshot's differences
 * with reason UndoRedo, and Validate checks names, channel references and view references; TRACE
 * is defined so the Trace.WriteLine calls reporting duplicate ids stay compiled.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Library = Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// Implements IxGeoModel. Clear empties the registries but leaves the layer table, web server
    /// settings, icon paths, ports and _lastId as they are.
    /// </summary>
    public class GeoConfig : Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoModel
    {
        
        /// <summary>
        /// Editor root view, set by createRootView either as a newly built view or as the loaded
        /// view stored under the key "root". Parentless views are attached to it, and Validate
        /// counts view references starting from it.
        /// </summary>
        private IxGeoViewEdit _RootGeoView;
        /// <summary>
        /// Outer root that receives _RootGeoView as its child at order 0; GeoRootView exposes it.
        /// </summary>
        private IxGeoViewEdit _GoogleRootGeoView;

        /// <summary>
        /// Temporary view that the temporary-document methods detach from the editor root whenever
        /// it is set; Clear resets it to null.
        /// </summary>
        private IxGeoViewEdit _TempView;

        /// <summary>
        /// Property data behind a newly built root; createRootView replaces both of these initial
        /// instances with factory-made ones when it builds the roots itself.
        /// </summary>
        private Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties _RootGeoViewData = new GeoViewProperties();
        private Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties _GoogleRootGeoViewData = new GeoViewProperties();

        /// <summary>
        /// Every view keyed by its Properties.Id, including the entries createRootView registers.
        /// Id lookups, name lookups, unique-id checks and serialization all read this dictionary,
        /// and a load replaces it with a new instance.
        /// </summary>
        private Dictionary<String, IxGeoViewEdit>    _GeoViews = new Dictionary<String, IxGeoViewEdit>();
        
        /// <summary>
        /// Item types keyed by type id. CreateItem indexes it directly, and auto-completion falls
        /// back to its first key when a type id is empty.
        /// </summary>
        public Dictionary<String, IxGeoItemType>     _GeoItemTypes = new Dictionary<string, IxGeoItemType>();
        /// <summary>
        /// Items keyed by Properties.Id. It is locked around structural edits, serialization and
        /// validation, and a load replaces it with a new instance.
        /// </summary>
        private Dictionary<String, IxGeoItemEdit>    _GeoItems = new Dictionary<string, IxGeoItemEdit>();
        /// <summary>
        /// Layer name mapped to a visibility flag. The constructor seeds it, and GoogleEarthLayer
        /// hands out this same dictionary, so edits made by callers land here.
        /// </summary>
        private Dictionary<string,bool>              _AvailiableGoogleEarthLayer = new Dictionary<string, bool>();

        /// <summary>
        /// Command interface for every item and view, keyed by the same id as in _GeoItems or
        /// _GeoViews. cmd_Show, cmd_Update and cmd_Delete are issued through it, so an id has to be
        /// registered here whenever it is added to either dictionary.
        /// </summary>
        private Dictionary<String, IxGeoObjectCommands> _GeoObjects = new Dictionary<string, IxGeoObjectCommands>();
        /// <summary>
        /// The raw GeoItemTypes element from the last load. serializeGeoTypes copies it into every
        /// written document, so type definitions are saved as loaded rather than rebuilt from
        /// _GeoItemTypes.
        /// </summary>
        private XmlElement _currentLoadedGeoItemTypes;
        /// <summary>
        /// Document loaded by AddTemporaryDocument and dropped by RemoveTemporaryDocument.
        /// </summary>
        private XmlDocument _tempDoc;

        /// <summary>
        /// Project service whose GraphicData supplies the PMU device tables that checkPmuReferences
        /// scans.
        /// </summary>
        private Siemens.Energy.Siguard.Engineer.Common.Interfaces.IProjectService _ps;
        private GeoItemFactory _factory = new GeoItemFactory();
        /// <summary>
        /// Receives DataChanged(reason) after structural edits and PropertiesChanged after property
        /// updates.
        /// </summary>
        private GeoService _service;

        /// <summary>
        /// Port, service name, binding and Href for the web server. xExtractWebServerProperties
        /// resets and refills it on each load, and every parsed view copies its Href.
        /// </summary>
        private GeoWebServerData m_GeoWebServerData = new GeoWebServerData();
        /// <summary>
        /// Seed for CreateUniqueId. It only ever grows, so ids generated within one instance are
        /// not handed out twice, even after the object that carried one is deleted.
        /// </summary>
        private int _lastId = 1;
        

        /// <summary>
        /// Port attribute of EngineerConfiguration. It is 0 when the attribute does not parse,
        /// because TryParse writes 0 to its out argument on failure.
        /// </summary>
        private int _EngineerPort;
        /// <summary>
        /// Engineering icon directory with %InstallPath% already expanded. It is substituted for
        /// %IconPath% in icon and style hrefs on load and turned back into that token on save.
        /// </summary>
        private string _EngineeringIconPath = "";

        /// <summary>
        /// Port and icon path from SiguardUIConfiguration, written back by
        /// serializeSiguardConfiguration with only the installation path turned into its token.
        /// </summary>
        private int _SiguardPort;
        private string _SiguardIconPath = "";

        /// <summary>
        /// Seeds the layer table with ten names, all hidden, and sets default web server values; no
        /// configuration data is loaded here.
        /// </summary>
        public GeoConfig(Siemens.Energy.Siguard.Engineer.Common.Interfaces.IProjectService pservice,GeoService service)
        {
            _service = service;
            
            // Layer names are dictionary keys and must be distinct, as Add throws
            // ArgumentException on a repeated key.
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
            // Replaces the instance made by the field initializer, so the defaults below are set
            // on a fresh object.
            m_GeoWebServerData = new GeoWebServerData();

            // Defaults until a file is loaded. xExtractWebServerProperties later applies the same
            // Binding and Port but a different ServiceName before reading the file's values.
            m_GeoWebServerData.Binding = "Local";
            m_GeoWebServerData.Port = 8080;
            m_GeoWebServerData.ServiceName = "SiguardEngineer";

            _ps = pservice;

        }

        #region Internal Accessors
        /// <summary>
        /// Null until LoadConfguration has run with at least one file, since only createRootView
        /// sets it.
        /// </summary>
        public IxGeoView RootView
        {
            get { return this._RootGeoView; }
        }
        /// <summary>
        /// Outer root whose child is RootView; it has the same lifetime as RootView.
        /// </summary>
        public IxGeoView GeoRootView 
        {
            get { return this._GoogleRootGeoView; }

        }
        /// <summary>
        /// Returns the live value collection of the current dictionary. A load assigns a new
        /// dictionary, so a reference held across a load keeps showing the old types.
        /// </summary>
        public IEnumerable<IxGeoItemType> GeoItemTypes 
        {
            get { return this._GeoItemTypes.Values; }
        }

        /// <summary>
        /// Copies the views into a new list on each call, so a caller can keep the result while
        /// views are added or removed.
        /// </summary>
        public IEnumerable<IxGeoView> Views
        {
            get 
            {
                List<IxGeoView> views = new List<IxGeoView>();
                foreach (IxGeoViewEdit view in this._GeoViews.Values)
                    views.Add(view);
                return views;
            }
        }
        public GeoWebServerData GeoWebServerData
        {
            get 
            {
                return m_GeoWebServerData;
            }
        }
        #endregion

        #region Access methods to Graph Database

        /// <summary>
        /// Retrieves a graphical element by name.
        /// </summary>
        /// <param name="ViewName">The unique name of the queried element in the graph</param>
        /// <returns></returns>
        public IxGeoView GetView(String ViewName) 
        {
            // Matches on Properties.Name, not on the id key, and returns the first view with that
            // name, or null.
            IxGeoView view = findGeoView(ViewName);
            return view;
        }

        /// <summary>
        /// Retrieves a Dictionary of Layers to be displayed by Google Earth
        /// </summary>
        /// <returns></returns>
        public IDictionary<string,bool> GoogleEarthLayer 
        {
            get { return _AvailiableGoogleEarthLayer; }
        }

        /// <summary>
        /// Retrives a Item Collection referencing the given measurements
        /// </summary>
        /// <param name="MeasurementIds">The ids of the measurements</param>
        /// <returns></returns>
        public IEnumerable<IxGeoItem> GetGeoItemsWithMeasurementIds(IEnumerable<long> MeasurementIds) 
        {
            return null;
        }

        /// <summary>
        /// Retrives all GeoElements of a certain view
        /// </summary>
        /// <param name="ViewName">The name of the view.</param>
        /// <returns></returns>
        public IEnumerable<IxGeoItem> GetItemsOfView(String ViewName) 
        {
            // Finds the view by name in the same way as GetView and returns the items the view
            // holds as children.
            IxGeoView view = findGeoView(ViewName);
            return view.childrenItems;
        }

        /// <summary>
        /// Collects items from every view whose IsSelectable is set, in dictionary order.
        /// Duplicates are not removed, so an item listed in two selectable views appears twice.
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
            return new List<IxGeoItem>();
        }

        private bool contains(GPSData point, IEnumerable<GPSData> Polygon)
        {
            bool inside = false;
            foreach (GPSData p1 in Polygon)
            {
                foreach (GPSData p2 in Polygon)
                {
                    if (!Object.ReferenceEquals(p1, p2))
                    {
                        if ((p1.Lat < point.Lat && p2.Lat >= point.Lat) || (p2.Lat < point.Lat && p1.Lat >= point.Lat))
                        {
                            if ((p1.Lon + (point.Lat - p1.Lat)) / (p2.Lat - p1.Lat) * (p2.Lon - p1.Lon) < point.Lon)
                                inside = !inside;
                        }
                    }
                }
            }
            return inside;
        }

        public IEnumerable<string> getLayers(string ViewName)
        {
            List<string> layers = new List<string>();
            foreach (IxGeoView view in _GeoViews.Values)
                layers.Add(view.Properties.Name);
            return layers;
        }

        /// <summary>
        /// Lists the name of every view in _GeoViews, including the root entries that
        /// createRootView registers.
        /// </summary>
        public IEnumerable<string> ViewNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (IxGeoView view in _GeoViews.Values)
                    names.Add(view.Properties.Name);
                return names;
            }
        }

        /// <summary>
        /// Resolves an item id or a view id to its command interface; returns null when the id is
        /// unknown.
        /// </summary>
        public IxGeoObjectCommands GetCommandObjectOfId(string Id)
        {
            if (_GeoObjects.ContainsKey(Id))
                return _GeoObjects[Id];
            return null;
        }


        #endregion

        #region Load & Save Methods
        /// <summary>
        /// Creates an internal Database from a List of Files. 
        /// Previously loaded Data will be overwritten
        /// </summary>
        /// <param name="Files">List of xml files</param>
        public void LoadConfguration(List<String> Files) 
        {
            // A null or empty list leaves everything untouched, the roots included.
            if (Files == null || Files.Count <= 0)
                return;

            // xtractGeoConfiguration clears the model before each file, so with several files only
            // the last one's data remains. A file that fails to parse leaves the model cleared or
            // partly filled, because each extraction step reports its own errors and returns what
            // it has gathered so far.
            foreach (String file in Files)
                xtractGeoConfiguration(file);


            // Runs once after all files have been read, attaching parentless views to the editor
            // root. It has to follow extraction because it reads _GeoViews.
            createRootView();

        }

        /// <summary>
        /// Writes the current database in a xml file.
        /// </summary>
        /// <param name="FileName">FileName to write in</param>
        /// <returns></returns>
        public bool SaveConfiguration(String FileName)
        {
            // Returns false without writing when the model is empty. It also returns false when
            // any step throws, after showing the error.
            bool res = false;

            try
            {
                if (_GeoItems.Count == 0 && _GeoItemTypes.Count == 0 && _GeoViews.Count == 0)
                    return false;

                XmlDocument xmlFile = createGeoFile();
                // During loading, colors in Line1 and Line2 type styles were replaced by a
                // numbered marker followed by a fixed placeholder color. This pattern finds each
                // such marker so the original text can be put back before the file is written.
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"<!--2 be modified-No[0-9]*--><color>FF00FFFF");
                System.Text.RegularExpressions.MatchCollection mc = re.Matches(xmlFile.InnerXml.ToString());
                for (int k = 0; k < mc.Count; k++)
                {
                    re = new System.Text.RegularExpressions.Regex(@"No[0-9]*");
                    System.Text.RegularExpressions.MatchCollection reMc = re.Matches(mc[k].Value.ToString());

                    // Example: for the match "<!--2 be modified-No3--><color>FF00FFFF", the inner
                    // pattern yields "No3", Substring(2) leaves "3", and key 3 selects the
                    // original color text that was stored in the static table at load time.
                    int key = Convert.ToInt32(reMc[0].Value.ToString().Substring(2, reMc[0].Value.ToString().Length - 2));

                    // Each replacement reassigns InnerXml, which reparses the document. The
                    // matches were collected from the text before the loop, and Replace works on
                    // their string values, so the remaining matches are still found.
                    xmlFile.InnerXml = xmlFile.InnerXml.Replace(mc[k].Value.ToString(), GeoItemStyle_State.hashtTable4colors_not_2_be_overridden[key].ToString());
                }
                // Turns the expanded icon directory back into the %IconPath% token that loading
                // expanded, so the written file does not contain the local directory.
                if (_EngineeringIconPath.Length > 0)
                    xmlFile.InnerXml = xmlFile.InnerXml.Replace(_EngineeringIconPath, "%IconPath%");
                if (xmlFile != null)
                {
                    // XmlDocument.Save overwrites an existing file at this path.
                    xmlFile.Save(FileName);
                    res = true;
                }
            }
            catch (XmlException xe) 
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString()+xe.StackTrace.ToString(),"SaveConfiguration");
            }
            catch (Exception ex) 
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "SaveConfiguration");
            }

            return res;
        }

        /// <summary>
        /// Builds the same document as SaveConfiguration, but does not restore marked colors or
        /// re-insert %IconPath%, so the snapshot carries the markers and expanded paths as they are
        /// held in memory. SetGeneration reads such snapshots back.
        /// </summary>
        public XmlDocument GetGeneration() 
        {
            XmlDocument xmlFile = null;


            try
            {
                xmlFile = createGeoFile();
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "GetGeneration");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "GetGeneration");
            }
            return xmlFile;
        }

        /// <summary>
        /// Compares a snapshot with the live model and replays the differences through the public
        /// create, delete, move and update methods with reason UndoRedo, so every change raises the
        /// usual notifications.
        /// </summary>
        public void SetGeneration(XmlDocument xmlDoc) 
        {
            try
            {
                // Items are parsed first. Their types resolve against the current _GeoItemTypes,
                // because the snapshot's types are not read here.
                Dictionary<String, IxGeoItemEdit> geoItems = xExtractGeoItems(xmlDoc);
                Dictionary<String, IxGeoViewEdit> geoViews = xExtractGeoViews(xmlDoc);

                // Rebuilds parent links inside the snapshot only, using the item and subview
                // orders stored in each view, so the steps below can compare a snapshot parent
                // with the live one.
                lock (geoViews)
                {
                    foreach (KeyValuePair<String, IxGeoViewEdit> view in geoViews)
                    {
                        foreach (KeyValuePair<int, string> item in view.Value.Properties.items)
                        {
                            if (geoItems.ContainsKey(item.Value))
                            {
                                view.Value.addChild(geoItems[item.Value], item.Key);
                                geoItems[item.Value].Parent = view.Value;
                            }
                        }
                        foreach (KeyValuePair<int, string> item in view.Value.Properties.subviews)
                        {
                            if (geoViews.ContainsKey(item.Value))
                            {
                                view.Value.addChild(geoViews[item.Value], item.Key);
                                geoViews[item.Value].vParent = view.Value;
                            }
                        }
                    }
                }
                // For views present in both, compareProperties returns true when fields differ,
                // which triggers an update. A different parent id triggers a move to the snapshot
                // parent, and the live objects are looked up by id.
                foreach (KeyValuePair<String, IxGeoViewEdit> pair in geoViews)
                {
                    if (this._GeoViews.ContainsKey(pair.Key))
                    {
                        
                        if (this.compareProperties(pair.Value.Properties, this._GeoViews[pair.Key].Properties))
                            this.UpdateProperties(pair.Value.Properties, true, Common.Interfaces.eProjectUpdateReason.UndoRedo);

                        if (pair.Value.Parent != null && this._GeoViews[pair.Key].Parent != null && pair.Value.Parent.Properties.Id != this._GeoViews[pair.Key].Parent.Properties.Id)
                            this.MoveView(pair.Value.Properties, pair.Value.Parent.Properties, Common.Interfaces.eProjectUpdateReason.UndoRedo, -1);
                    }
                    else
                    {
                        // The first view not yet in the model ends this loop; it is created under
                        // its snapshot parent only when it has one.
                        if (pair.Value.Parent == null)
                            break;
                        this.CreateView(pair.Value.Properties, pair.Value.Parent.Properties, -1, Common.Interfaces.eProjectUpdateReason.UndoRedo);
                        break;
                    }
                }
                // Views missing from the snapshot are deleted, except those keyed "root" or the
                // empty string. The loop stops after the first deletion because DeleteView changes
                // _GeoViews, which is being enumerated here.
                foreach (KeyValuePair<String, IxGeoViewEdit> pair in this._GeoViews)
                {
                    if (pair.Key == "root" || pair.Key == "")
                        continue;
                    if (!geoViews.ContainsKey(pair.Key))
                    {
                        this.DeleteView(pair.Value.Properties,  Common.Interfaces.eProjectUpdateReason.UndoRedo);
                        break;
                    }
                }

                // Items follow the same rules: update when fields differ, move when the parent id
                // differs, create when the id is unknown.
                foreach (KeyValuePair<String, IxGeoItemEdit> pair in geoItems)
                {
                    if (this._GeoItems.ContainsKey(pair.Key))
                    {
                        if (this.compareProperties(pair.Value.Properties, this._GeoItems[pair.Key].Properties))
                            this.UpdateProperties(pair.Value.Properties, true, Common.Interfaces.eProjectUpdateReason.UndoRedo);
                        if (pair.Value.Parent != null && this._GeoItems[pair.Key].Parent != null && pair.Value.Parent.Properties.Id != this._GeoItems[pair.Key].Parent.Properties.Id)
                            this.MoveItem(pair.Value.Properties, pair.Value.Parent.Properties, Common.Interfaces.eProjectUpdateReason.UndoRedo, -1);
                    }
                    else
                    {
                       
                        this.CreateItem(pair.Value.Properties, pair.Value.Parent.Properties, -1, Common.Interfaces.eProjectUpdateReason.UndoRedo);
                    }
                }
                // Deletes at most one item that is missing from the snapshot per call, for the
                // same enumeration reason as the view loop.
                foreach (KeyValuePair<String, IxGeoItemEdit> pair in this._GeoItems)
                {
                    if (!geoItems.ContainsKey(pair.Key))
                    {
                        this.DeleteItem(pair.Value.Properties, Common.Interfaces.eProjectUpdateReason.UndoRedo);
                        break;
                    }
                }
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "SetGeneration");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "SetGeneration");
            }
        }

        /// <summary>
        /// Empties the registries and drops the stored types element. The roots, web server data,
        /// icon paths, layer table and _lastId are kept, and no cmd_Delete is sent to the objects
        /// that are dropped.
        /// </summary>
        public void Clear() 
        {
            _GeoItems.Clear();
            _GeoObjects.Clear();
            _GeoItemTypes.Clear();
            _GeoViews.Clear();
            _TempView = null;
            _currentLoadedGeoItemTypes = null;
        }
        #endregion

        #region Content modifying methods
        /// <summary>
        /// Fills in blank properties, builds the item through the factory and, when both the item
        /// and the parent view exist, wires it into the view tree, the parent's property list and
        /// both registries before showing it. The item is returned even when the parent was not
        /// found, in which case it is not registered or shown.
        /// </summary>
        public IxGeoItem CreateItem(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties parent,int order, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {

            IxGeoViewEdit pview = getViewFromProperty(parent);
            // An empty TypeId resolves to the first type key. An unknown id makes the indexer
            // throw KeyNotFoundException, and with no types loaded First throws
            // InvalidOperationException. autoCompleteItemProperties later picks the same first key
            // for the stored TypeId, so the type object and the id agree.
            IxGeoItemType type = _GeoItemTypes[autoCompleteTypeId(properties.TypeId)];

            // The factory receives the auto-completed properties; a null result changes nothing
            // and is returned as it is.
            IxGeoItemEdit item = _factory.CreateItem(autoCompleteItemProperties(properties), type);

            if (item != null && pview != null)
            {
                lock (_GeoItems)
                {
                    // The view tree holds the item object, while the parent's property list
                    // records the id at the same order.
                    pview.addChild(item, order);
                    parent.addChild(order, item.Properties.Id);
                    item.Parent = pview;
                    _GeoItems.Add(item.Properties.Id, item);
                    _GeoObjects.Add(item.Properties.Id, (IxGeoObjectCommands)item);
                    // The item must be registered in _GeoObjects before cmd_Show, because the
                    // command is reached through that registry.
                    _GeoObjects[item.Properties.Id].cmd_Show();
                }
                // The notification is raised after the lock has been released.
                _service.DataChanged(reason);
            }
            return item;
        }

        /// <summary>
        /// Detaches the item from every view that lists it, then unregisters it, sending cmd_Delete
        /// before its command entry is removed. An id that is not in _GeoItems does nothing.
        /// </summary>
        public void DeleteItem(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {
            IxGeoItemEdit item = getItemFromProperty(properties);

            if (item != null)
            {
                // Every view is checked because no single owner is recorded, and an item may be
                // listed in several views.
                foreach (IxGeoViewEdit vview in _GeoViews.Values)
                {
                    if (vview.hasGeoItem(item))
                    {
                        vview.removeChild(item);
                        vview.Properties.removeChild(item.Properties.Id);
                    }
                }
                lock (_GeoItems)
                {
                    _GeoItems.Remove(properties.Id);
                    _GeoObjects[properties.Id].cmd_Delete();
                    _GeoObjects.Remove(properties.Id);
                }
                
                _service.DataChanged(reason);
            }
        }

        /// <summary>
        /// Detaches the item from all current views and attaches it to the new parent at the given
        /// order; callers in this class pass -1. Unlike MoveView, no display command is sent.
        /// </summary>
        public void MoveItem(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties NewParent, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason,int order)
        {

            IxGeoItemEdit item = getItemFromProperty(properties);
            IxGeoViewEdit newParent = getViewFromProperty(NewParent);
            if (item != null && newParent != null)
            {
                foreach (IxGeoViewEdit vview in _GeoViews.Values)
                {
                    if (vview.hasGeoItem(item))
                    {
                        vview.removeChild(item);
                        vview.Properties.removeChild(item.Properties.Id);
                    }
                }
                newParent.addChild(item, order);
                newParent.Properties.addChild(order, item.Properties.Id);

                item.Parent = newParent;
                _service.DataChanged(reason);
            }
        }

        //Dedicated to pushing the Values to the Item
        public void UpdateProperties(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, bool leave, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {
            // Applies the values to the live item found by id, refreshes its display with
            // cmd_Update and always raises PropertiesChanged. DataChanged with the given reason
            // follows only when leave is true.
            IxGeoItemEdit item = getItemFromProperty(properties);
            
            if (item != null)
            {
                
                item.SetProperties(properties);
                _GeoObjects[properties.Id].cmd_Update();
                _service.PropertiesChanged();
                if (leave)
                {
                    _service.DataChanged(reason);
                }
            }
            
        }

        /// <summary>
        /// View variant of the same flow; no display command is sent.
        /// </summary>
        public void UpdateProperties(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties properties, bool leave, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            if (view != null)
            {
                view.SetProperties(properties);
                _service.PropertiesChanged();
                if (leave)
                {
                    _service.DataChanged(reason);
                }

            }
        }

        /// <summary>
        /// Always assigns a fresh id: clearing Id makes autoCompleteViewProperties call
        /// CreateUniqueId, and the caller's properties object is changed in place so it ends up
        /// carrying that id, which then keys both registries. An unknown parent falls back to the
        /// editor root, and the new view is appended with order -1.
        /// </summary>
        public IxGeoView CreateView(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties properties, Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties parent, int order, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {
            ((IxGeoItemProperties)properties).Id = "";
            IxGeoViewEdit pview = getViewFromProperty(parent);
            if (pview == null)
                pview = _RootGeoView;

            IxGeoViewEdit view = _factory.CreateView(autoCompleteViewProperties(properties));
            // The parent link, the tree child and the parent's subview list by id are all set, so
            // the view is reachable both as an object and by id.
            view.vParent = pview;
            pview.addChild(view, -1);
            pview.Properties.addSubview(-1, ((IxGeoItemProperties)view.Properties).Id);
            _GeoViews.Add(properties.Id, view);
            _GeoObjects.Add(properties.Id, (IxGeoObjectCommands)view);
            _GeoObjects[properties.Id].cmd_Show();
            _service.DataChanged(reason);

            return view;
        }

        /// <summary>
        /// Detaches the view from every parent, then deleteViewRek unregisters the whole subtree
        /// and sends cmd_Delete to each part. The checks that follow cover the view itself, which
        /// the recursion has normally already removed, so both are guarded by ContainsKey.
        /// </summary>
        public void DeleteView(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties properties, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            if (view != null)
            {
                foreach (IxGeoViewEdit vview in _GeoViews.Values)
                {
                    if (vview.hasGeoView(view))
                    {
                        vview.removeChild(view);
                        vview.Properties.removeChild(view.Properties.Id);
                    }
                }
                deleteViewRek(view);
                if (_GeoObjects.ContainsKey(view.Properties.Id))
                {
                    _GeoObjects[view.Properties.Id].cmd_Delete();
                    _GeoObjects.Remove(view.Properties.Id);
                }
                if (_GeoViews.ContainsKey(view.Properties.Id))
                {
                    _GeoViews.Remove(view.Properties.Id);
                }

                _service.DataChanged(reason);

            }
        }

        /// <summary>
        /// Unlike DeleteView, detaching uses removeSubview on the old parents' property lists. The
        /// view is then attached under the new parent at the given order, and its display is
        /// refreshed.
        /// </summary>
        public void MoveView(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties properties, Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties newParent, Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateReason reason,int order)
        {
            IxGeoViewEdit view = getViewFromProperty(properties);
            IxGeoViewEdit nparent = getViewFromProperty(newParent);
            if (view != null && nparent != null)
            {
                foreach (KeyValuePair<String, IxGeoViewEdit> pair in _GeoViews)
                {
                    if (pair.Value.hasGeoView(view))
                    {
                        pair.Value.removeChild(view);
                        pair.Value.Properties.removeSubview(view.Properties.Id);
                    }
                }
                nparent.addChild(view, order);
                nparent.Properties.addSubview(order, view.Properties.Id);

                _GeoObjects[view.Properties.Id].cmd_Update();
                
                _service.DataChanged(reason);

            }
        }
        #endregion

        #region Temporary Document Handling
        /// <summary>
        /// Loads the file with XmlResolver set to null, so no external resources such as DTDs are
        /// fetched. A missing file leaves any earlier _tempDoc in place.
        /// </summary>
        public void AddTemporaryDocument(String FileName) 
        {
            // Only detaches the view from the root; the object stays in _TempView.
            if(_TempView != null)
                _RootGeoView.removeChild(_TempView);
                
            if (System.IO.File.Exists(FileName))
            {
                _tempDoc = new System.Xml.XmlDocument();
                _tempDoc.XmlResolver = null;
                _tempDoc.Load(FileName);
            }
        }

        public void RemoveTemporaryDocument() 
        {
            if (_TempView != null)
                _RootGeoView.removeChild(_TempView);
            
            _tempDoc = null;
        }
        #endregion


        #region Private methods of Xml Deserialization
        /// <summary>
        /// Works depth-first: child views are handled before the view's own items and before the
        /// view itself. Each item and view is removed from its registry and sent cmd_Delete, with
        /// every step guarded by ContainsKey so a part that is already gone is skipped.
        /// </summary>
        private void deleteViewRek(IxGeoView geoView) 
        {
            foreach (IxGeoView childGeoView in geoView.childrenViews) 
            { 
                deleteViewRek(childGeoView);
            }
            foreach (IxGeoItem childGeoItem in geoView.childrenItems) 
            {
                if(_GeoItems.ContainsKey(childGeoItem.Properties.Id))
                    lock (_GeoItems)
                    {
                        _GeoItems.Remove(childGeoItem.Properties.Id);
                    }
                if(_GeoObjects.ContainsKey(childGeoItem.Properties.Id)) 
                {
                    _GeoObjects[childGeoItem.Properties.Id].cmd_Delete();
                    _GeoObjects.Remove(childGeoItem.Properties.Id);
                }
            }
        
            if (_GeoViews.ContainsKey(geoView.Properties.Id))
            {
                lock (_GeoViews)
                {
                    _GeoViews.Remove(geoView.Properties.Id);
                }
            }
            if(_GeoObjects.ContainsKey(geoView.Properties.Id)) 
            {
                _GeoObjects[geoView.Properties.Id].cmd_Delete();
                _GeoObjects.Remove(geoView.Properties.Id);
            }
        }

        #region Private Create Methods

        /// <summary>
        /// Sets up both roots. With no loaded "root" view, a new editor root is built and every
        /// parentless view is attached to it; otherwise the loaded "root" becomes the editor root,
        /// gets the NetworkLink EngineerUI.kml and adopts the other parentless views. The outer
        /// root is likewise built, or taken from a loaded "GoogleRootGeoView" entry, and receives
        /// the editor root at order 0.
        /// </summary>
        private void createRootView() 
        {
            this._RootGeoView = null;
            this._GoogleRootGeoView = null;

            if (!_GeoViews.ContainsKey("root"))
            {
                //setup the View Hierachyconfig file
                this._RootGeoViewData = _factory.CreateRootView(m_GeoWebServerData.Href);
                // The new root's data comes from the factory, with the web server Href passed in.
                this._RootGeoView = new GeoView(this._RootGeoViewData);

                this._GoogleRootGeoViewData = _factory.CreateRootView(m_GeoWebServerData.Href);
                this._GoogleRootGeoView = new GeoView(this._GoogleRootGeoViewData);

                //set all components to be elements of editor rootview
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    if (view.Parent == null)
                    {
                        view.vParent = _RootGeoView;
                        _RootGeoView.addChild(view, -1);
                    }
                }
                // The root is registered only after the loop, because adding to _GeoViews while it
                // is being enumerated would throw.
                lock (_GeoViews)
                {
                    _GeoViews.Add(this._RootGeoViewData.Name, this._RootGeoView);//added root view to collection
                }
            }
            else
            {
                //setup the View Hierachyconfig file
                _GeoViews["root"].Properties.NetworkLink = "EngineerUI.kml";
                this._RootGeoView = _GeoViews["root"];

                //set all components to be elements of editor rootview
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    // The id test keeps the loaded root from becoming its own child.
                    if (view.Parent == null && view.Properties.Id != "root")
                    {
                        view.vParent = _RootGeoView;
                        _RootGeoView.addChild(view, -1);
                    }
                }
                this._RootGeoView = _GeoViews["root"];
            }
            //setup the view Hierachyconfig for google earth

            if (!_GeoViews.ContainsKey("GoogleRootGeoView"))
            {
                this._GoogleRootGeoViewData = _factory.CreateGoogleRootView(m_GeoWebServerData.Href);
                this._GoogleRootGeoView = new GeoView(this._GoogleRootGeoViewData);
                this._GoogleRootGeoView.addChild(_RootGeoView, 0);
            }
            else
            {
                //setup the View Hierachyconfig for google earth
                _GeoViews["GoogleRootGeoView"].Properties.NetworkLink = "RootLayer.kml";
                this._GoogleRootGeoView = _GeoViews["GoogleRootGeoView"];
                this._GoogleRootGeoView.addChild(_RootGeoView, 0);
            }
            // The indexer adds or replaces the entry, so the outer root always ends up stored
            // under this key.
            _GeoViews["GoogleRootGeoView"] = this._GoogleRootGeoView;
        }

        //called by loadconfguration
        private void xtractGeoConfiguration(String FileName)
        {
            // Clears first, so each call replaces the model instead of merging into it.
            this.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDoc.XmlResolver = null;
            
            try
            {
                xmlDoc.Load(FileName);
                // The order matters. Web server data must be read before views copy its Href. The
                // engineering icon path must be known before item types substitute it into icon
                // and style paths. Types must be in _GeoItemTypes before items look theirs up.
                xExtractWebServerProperties(xmlDoc);
                xExtractEngineerConfiguration(xmlDoc);
                xExtractSiguardConfiguration(xmlDoc);
                xExtractGoogleEarthLayer(xmlDoc);

                this._GeoItemTypes = xExtractGeoItemTypes(xmlDoc);
                this._GeoItems = xExtractGeoItems(xmlDoc);
                this._GeoViews = xExtractGeoViews(xmlDoc);
                //based on GeoItemType Name
                lock (_GeoItemTypes)
                {
                    // For each type whose id contains Line1 or Line2, each eight-hex-digit color
                    // in a style's XML is moved into the static table under the next number and
                    // replaced by a numbered marker plus a placeholder color. A color that already
                    // equals the placeholder ends the scan of that style, and SaveConfiguration
                    // reverses the marking.
                    foreach (KeyValuePair<String, IxGeoItemType> itemType in _GeoItemTypes)
                    {
                        itemType.Value.ToString();
                        {
                            if (itemType.Key.IndexOf("Line1") >= 0 || itemType.Key.IndexOf("Line2") >= 0)
                            {
                                foreach (GeoItemStyle_State geoItemStyle_State in itemType.Value.Styles)
                                {
                                    System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"<color>[:blank]*[0-9A-F]{8,8}");
                                    System.Text.RegularExpressions.MatchCollection mc = re.Matches(geoItemStyle_State.m_CurrentStyle.m_StyleElement.InnerXml.ToString());
                                    for (int k = 0; k < mc.Count; k++)
                                    {
                                        if (mc[k].Value.IndexOf("FF00FFFF") >= 0) { break; }
                                        // Example: with No at 4, a match "<color>FF0000FF" is
                                        // stored as entry 5 and its text becomes "<!--2 be
                                        // modified-No5--><color>FF00FFFF". The counter and table
                                        // are static and Clear does not reset them, so numbers
                                        // keep rising across loads.
                                        GeoItemStyle_State.No++;
                                        GeoItemStyle_State.hashtTable4colors_not_2_be_overridden.Add(GeoItemStyle_State.No, mc[k].Value.ToString());
                                        geoItemStyle_State.m_CurrentStyle.m_StyleElement.InnerXml = geoItemStyle_State.m_CurrentStyle.m_StyleElement.InnerXml.Replace(mc[k].Value, @"<!--2 be modified-No" + GeoItemStyle_State.No.ToString() + @"--><color>FF00FFFF");
                                    }
                                }
                            }
                        }
                    }
                }

                
                // Registers the command objects: items under their dictionary key and views under
                // their Properties.Id, which is also the key xExtractGeoViews used.
                lock (_GeoItems)
                {
                    foreach (KeyValuePair<String, IxGeoItemEdit> item in _GeoItems)
                    {
                        this._GeoObjects.Add(item.Key, (IxGeoObjectCommands)item.Value);
                    }
                }
                lock (_GeoViews)
                {

                    foreach (KeyValuePair<String, IxGeoViewEdit> view in _GeoViews)
                    {
                        this._GeoObjects.Add(view.Value.Properties.Id, (IxGeoObjectCommands)view.Value);
                        // Attaches the referenced items and subviews at their stored orders;
                        // references to unknown ids are skipped.
                        foreach (KeyValuePair<int, string> item in view.Value.Properties.items)
                        {
                            IxGeoItem geoitem = findGeoItemById(item.Value);
                            if (geoitem != null)
                                view.Value.addChild(geoitem, item.Key);
                        }
                        foreach (KeyValuePair<int, string> subview in view.Value.Properties.subviews)
                        {
                            IxGeoView geoview = findGeoView(subview.Value);
                            if (geoview != null)
                                view.Value.addChild((IxGeoViewEdit)geoview, subview.Key);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                
                String message = ex.Message;
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(),"xtractGeoConfiguration");
                
            }
            finally
            {
                xmlDoc = null;// zerstört nur den handle -> xMLReader muss noch beendet werden bzw. muss der Speicher freigegeben werden (ist bei Dispose der Fall).
            }

            


        }

        /// <summary>
        /// Reads IconPath and Port from every SiguardUIConfiguration element, with the last one
        /// winning. The path is kept exactly as written, without the %InstallPath% expansion
        /// applied to the engineering path.
        /// </summary>
        private void xExtractSiguardConfiguration(XmlDocument xmlDoc)
        { 
            XmlNodeList nodelist = xmlDoc.GetElementsByTagName("SiguardUIConfiguration");
            if (nodelist != null)
            {
                foreach (XmlNode subnode in nodelist)
                {                
                    // All attributes are scanned, and names other than these two are ignored.
                    for (Int32 i = 0; i < subnode.Attributes.Count; i++)
                    {
                        if (subnode.Attributes[i].Name == "IconPath")
                        {
                            _SiguardIconPath = subnode.Attributes[i].Value;

                        }
                        if (subnode.Attributes[i].Name == "Port")
                        {
                            int.TryParse(subnode.Attributes[i].Value, out _SiguardPort);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same scan for EngineerConfiguration, except that %InstallPath% in IconPath is expanded
        /// to the installation path RegistryHandler.getPath returns. For example,
        /// "%InstallPath%\Icons" with an installation path of "D:\Tool" becomes "D:\Tool\Icons",
        /// and serializeEngineerConfiguration turns it back.
        /// </summary>
        private void xExtractEngineerConfiguration(XmlDocument xmlDoc)
        {
            
            XmlNodeList nodelist = xmlDoc.GetElementsByTagName("EngineerConfiguration");
            if (nodelist != null)
            {
                foreach (XmlNode subnode in nodelist)
                {
                    for (Int32 i = 0; i < subnode.Attributes.Count; i++)
                    {
                        if (subnode.Attributes[i].Name == "IconPath")
                        {

                            _EngineeringIconPath = subnode.Attributes[i].Value;
                            _EngineeringIconPath = _EngineeringIconPath.Replace("%InstallPath%", Common.Library.RegistryHandler.getPath(Common.Library.RegistryHandler.KeySelector.InstallationPath));

                        }
                        if (subnode.Attributes[i].Name == "Port")
                        {
                            int.TryParse(subnode.Attributes[i].Value, out _EngineerPort);
                        }
                    }
                }
            }

        }

        private void xExtractGoogleEarthLayer(XmlDocument xmlDoc)
        { 
        }

        /// <summary>
        /// Resets the web server data to Local, 8080 and a fixed service name. Port, ServiceName
        /// and Binding are then overridden from EngineerConfiguration when the assembly name
        /// contains Engineer, and otherwise from SiguardUIConfiguration.
        /// </summary>
        private void xExtractWebServerProperties(XmlDocument xmlDoc) 
        { 
            m_GeoWebServerData.Binding =  "Local";
            m_GeoWebServerData.Port = 8080;
            m_GeoWebServerData.ServiceName = "SiguardEngineerWebServer";

            
            // the program this code runs in (under mono the process is "mono")
            bool isEngineering = typeof(GeoConfig).Assembly.GetName().Name.IndexOf("Engineer") >= 0;

            XmlNodeList nodelist = null;

            if (isEngineering)
                nodelist = xmlDoc.GetElementsByTagName("EngineerConfiguration");
            else 
                nodelist = xmlDoc.GetElementsByTagName("SiguardUIConfiguration");
            

            if (nodelist != null)
            {
                foreach (XmlNode subnode in nodelist)
                {
                    for (Int32 i = 0; i < subnode.Attributes.Count; i++)
                    {
                        if (subnode.Attributes[i].Name == "Port")
                        {
                            // A Port that does not parse falls back to 10034 rather than to 8080:
                            // "9000" gives 9000, "abc" gives 10034, and an absent Port attribute
                            // keeps 8080.
                            Int32 port = 10034;
                            bool result = Int32.TryParse(subnode.Attributes[i].Value, out port);
                            if (!result)
                            {
                                m_GeoWebServerData.Port = 10034;

                            }
                            else
                                m_GeoWebServerData.Port = port;
                        }
                        else if (subnode.Attributes[i].Name == "ServiceName")
                        {
                            m_GeoWebServerData.ServiceName = subnode.Attributes[i].Value;
                        }
                        else if (subnode.Attributes[i].Name == "Binding")
                        {
                            m_GeoWebServerData.Binding = subnode.Attributes[i].Value;
                        }
                        
                        
                    }
                }
            }

        }

        #region Private GeoItemTypes
        /// <summary>
        /// Builds a GeoItemType from each GeoItemType element anywhere in the document and keeps
        /// the first GeoItemTypes container for saving. A repeated type id makes Add throw; the
        /// catch reports the error and the types read so far are returned.
        /// </summary>
        private Dictionary<string, IxGeoItemType> xExtractGeoItemTypes(XmlDocument xmlDoc)
        {
            Dictionary<String, IxGeoItemType> a = new Dictionary<string, IxGeoItemType>();
            try
            {

                XmlNodeList nodelist = xmlDoc.GetElementsByTagName("GeoItemTypes");
                // Only the first container is kept. GeoItemType elements in any later container
                // are still parsed, but they are not written back on save.
                if (nodelist.Count > 0)
                {
                   
                    _currentLoadedGeoItemTypes = (XmlElement)nodelist[0];
                    
               
                }

                nodelist = xmlDoc.GetElementsByTagName("GeoItemType");
                if (nodelist != null)
                {
                    {
                        GeoItemTypeProperties prop;
                        string id = "";
                        string name = "";
                        string geomType = "";
                        foreach (XmlNode node in nodelist)
                        {
                            if (node.NodeType == XmlNodeType.Element)
                            {
                                if (node.Name == "GeoItemType")
                                {

                                    for (Int32 i = 0; i < node.Attributes.Count; i++)
                                    {
                                        if (node.Attributes[i].Name == "id")
                                        {
                                            id = node.Attributes[i].Value;
                                        }
                                        else if (node.Attributes[i].Name == "name")
                                        {
                                            name = node.Attributes[i].Value;

                                        }
                                        else if (node.Attributes[i].Name == "GeometryType")
                                        {
                                            geomType = node.Attributes[i].Value;
                                        }
                                    }

                                    prop = new GeoItemTypeProperties(id, name, geomType);

                                    IEnumerable<IxGeoItemStyle> styles = null;
                                    List<String> knownStyleIds = null;
                                    // Child elements fill the properties. A type without StyleSets
                                    // keeps null styles and gets no StyleNames assignment.
                                    foreach (XmlNode subnode in node.ChildNodes)
                                    {
                                        if (subnode.NodeType == XmlNodeType.Element)
                                        {
                                            if (subnode.Name == "Engineer")
                                            {
                                                prop.Images = xExtractImageList(id, (XmlElement)subnode);
                                                prop.HelpString = xExtractHelpString((XmlElement)subnode);                                                
                                                prop.ToolTip = xExtractToolTip((XmlElement)subnode);

                                            }
                                            else if (subnode.Name == "Geometry")
                                            {

                                                prop.GeometryProperties = xExtractGeometryProperties((XmlElement)subnode);

                                            }
                                            else if (subnode.Name == "Region")
                                            {
                                                prop.LevelOfDetail = new LOD((XmlElement)subnode);

                                            }
                                            else if (subnode.Name == "StyleSets")
                                            {
                                                // StyleNames lists the ids of the parsed styles in
                                                // document order.
                                                knownStyleIds = new List<String>(); ;
                                                styles = xExtractGeoStyles((XmlElement)subnode);
                                                if (styles != null)
                                                {
                                                    foreach (IxGeoItemStyle st in styles)
                                                    {
                                                        knownStyleIds.Add(st.Id);
                                                    }
                                                }
                                                prop.StyleNames = knownStyleIds;
                                            }

                                        }
                                    }
                                    // Keyed by the id held in the type's properties.
                                    GeoItemType itemType = new GeoItemType(prop, styles);
                                    a.Add(itemType.Properties.Id, itemType);
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "xExtractGeoItemTypes");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "xExtractGeoItemTypes");
            }
            return a;
        }

        /// <summary>
        /// Loads each Icon element's file into an ImageList under the key TypeId, an underscore,
        /// and the value of the Icon's first attribute. For example, type Line1 with attribute
        /// value small gives the key Line1_small; files that do not exist are skipped without a
        /// message.
        /// </summary>
        private ImageList xExtractImageList(string TypeId, XmlElement subnode)
        {
            ImageList imaglist = new ImageList();

            XmlNodeList nodelist = subnode.GetElementsByTagName("Icon");
            if (nodelist != null)
            {
                String iconpath = "";
                String realname = "";
                foreach (XmlNode node in nodelist)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        iconpath = node.InnerText;
                        iconpath = iconpath.Replace("%IconPath%", _EngineeringIconPath);
 
                        realname = TypeId + '_' + node.Attributes[0].Value;

                        if (System.IO.File.Exists(iconpath))
                            imaglist.Images.Add(realname, Image.FromFile(iconpath));
                    }
                }
            }
            return imaglist;
        }

        /// <summary>
        /// Returns the text of the first HelpText element below the Engineer node, or an empty
        /// string when there is none.
        /// </summary>
        private string xExtractHelpString(XmlElement subnode)
        {
            XmlNodeList nodelist = subnode.GetElementsByTagName("HelpText");
            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        return node.InnerText;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same lookup for ToolTipText.
        /// </summary>
        private string xExtractToolTip(XmlElement subnode)
        {
            XmlNodeList nodelist = subnode.GetElementsByTagName("ToolTipText");
            if (nodelist != null)
            {
                foreach (XmlNode node in nodelist)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        return node.InnerText;
                    }
                }
            }
            return "";
        }

        #endregion

        #region Private GeoElements
        /// <summary>
        /// Parses every GeoItem element into properties, creates the item through the factory with
        /// its type from _GeoItemTypes, and keys it by id. A repeated id is traced and skipped, so
        /// the first occurrence wins.
        /// </summary>
        private Dictionary<string, IxGeoItemEdit> xExtractGeoItems(XmlDocument xmlDoc)
        {
            Dictionary<string, IxGeoItemEdit> a = new Dictionary<string, IxGeoItemEdit>();
            try
            {

                XmlNodeList nodelist = xmlDoc.GetElementsByTagName("GeoItem");
                if (nodelist != null)
                {
                    foreach (XmlNode node in nodelist)
                    {
                        // GetElementsByTagName matches at any depth, so GeoItem elements are found
                        // wherever they sit in the document.
                        if (node.NodeType == XmlNodeType.Element && node.Name == "GeoItem")
                        {
                            GeoItemProperties prop = new GeoItemProperties();

                            bool hasDisplayedName = false;


                            for (Int32 i = 0; i < node.Attributes.Count; i++)
                            {
                                if (node.Attributes[i].Name == "id")
                                {
                                    prop.Id = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "name")
                                {
                                    prop.Name = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "GeoItemType")
                                {
                                    prop.TypeId = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "displayedName")
                                {
                                    hasDisplayedName = true;
                                    prop.DisplayedName = node.Attributes[i].Value;
                                }
                            }

                            // displayedName falls back to name when the attribute is absent.
                            if (!hasDisplayedName)
                                prop.DisplayedName = prop.Name;

                            foreach (XmlNode subnode in node.ChildNodes)
                            {
                                if (subnode.NodeType == XmlNodeType.Element)
                                {
                                    if (subnode.Name == "coordinates")
                                    {

                                        prop.AddCoordinate(-1, subnode.InnerText);
                                    }
                                    else if (subnode.Name == "ChannelReferences")
                                    {
                                        // Channel ids and PmuDevice ids both come from the
                                        // ChannelReferences element; checkPmuReferences recomputes
                                        // PmuIds from project data when the item is saved.
                                        prop.ChannelIds.AddRange(xExtractMeasuremenMatching((XmlElement)subnode));
                                        prop.PmuIds.AddRange(xExcractPmuDevices((XmlElement)subnode));

                                    }
                                    else if (subnode.Name == "LookAt")
                                    {
                                        prop.CameraInfo = new GeoCameraData((XmlElement)subnode);

                                    }
                                    else if (subnode.Name == "Region")
                                    {
                                        prop.LevelOfDetail = new LOD((XmlElement)subnode);
                                    }
                                    else if (subnode.Name == "description")
                                    {
                                        prop.Description = subnode.InnerText;
                                    }

                                }
                            }


                            // The type lookup reads _GeoItemTypes, so during a load the types must
                            // already be assigned; an unknown type id passes null to the factory.
                            IxGeoItemType type = findGeoItemType(prop.TypeId);
                            IxGeoItemEdit geoitem = _factory.CreateItem(prop, type);
                            
                            if (geoitem != null)
                            {

                                if (a.ContainsKey(geoitem.Properties.Id))
                                {
                                    Trace.WriteLine("Error: " + geoitem.Properties.Id + "Already exists, name: "+geoitem.Properties.Name);
                                    continue;
                                }
                                a.Add(geoitem.Properties.Id, geoitem);
                            }
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "xExtractGeoItems");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "xExtractGeoItems");
            }
            return a;

        }

        #endregion

        #region Private Geo Viewe

        /// <summary>
        /// Parses every GeoView element into a GeoView, recording the referenced items and subviews
        /// by order in its properties, then links subviews among the parsed views. Type id and name
        /// are fixed to Folder1, and a repeated view id is traced and skipped.
        /// </summary>
        private Dictionary<string, IxGeoViewEdit> xExtractGeoViews(XmlDocument xmlDoc)
        {
            Dictionary<String, IxGeoViewEdit> a = new Dictionary<string, IxGeoViewEdit>();
            try
            {
                XmlNodeList nodelist = xmlDoc.GetElementsByTagName("GeoView");
                if (nodelist != null)
                {
                    foreach (XmlNode node in nodelist)
                    {
                        if (node.NodeType == XmlNodeType.Element && node.Name == "GeoView")
                        {
                            GeoViewProperties prop = new GeoViewProperties();

                            // Copied before the attributes are read, which is why the web server
                            // data has to be loaded first.
                            prop.Href = m_GeoWebServerData.Href;


                            for (Int32 i = 0; i < node.Attributes.Count; i++)
                            {
                                if (node.Attributes[i].Name == "id")
                                {
                                    prop.Id = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "name")
                                {
                                    prop.Name = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "NetworkLink")
                                {
                                    prop.NetworkLink = node.Attributes[i].Value;
                                }
                                else if (node.Attributes[i].Name == "Selectable")
                                {
                                    // Boolean attributes are compared case-insensitively with
                                    // "true"; any other value, "1" included, gives false.
                                    if (node.Attributes[i].Value.ToLower() == "true")
                                        prop.IsSelectable = true;
                                    else
                                        prop.IsSelectable = false;
                                }
                                else if (node.Attributes[i].Name == "Permanent")
                                {
                                    if (node.Attributes[i].Value.ToLower() == "true")
                                        prop.IsDecoration = true;
                                    else
                                        prop.IsDecoration = false;
                                }
                                else if (node.Attributes[i].Name == "Pushing")
                                {
                                    if (node.Attributes[i].Value.ToLower() == "true")
                                        prop.Pushing = true;
                                    else
                                        prop.Pushing = false;
                                }
                                else if (node.Attributes[i].Name == "HideOnStart")
                                {
                                    if (node.Attributes[i].Value.ToLower() == "true")
                                        prop.IsHiddenOnStart = true;
                                    else
                                        prop.IsHiddenOnStart = false;
                                }

                                else if (node.Attributes[i].Name == "ShowChildren")
                                {
                                    if (node.Attributes[i].Value.ToLower() == "true")
                                        prop.ShowChildrenList = true;
                                    else
                                        prop.ShowChildrenList = false;
                                }
                            }

                            foreach (XmlNode subnode in node.ChildNodes)
                            {
                                if (subnode.NodeType == XmlNodeType.Element)
                                {
                                    if (subnode.Name == "description")
                                    {
                                        prop.Description = subnode.InnerText;

                                    }
                                    else if (subnode.Name == "Region")
                                    {
                                        prop.LevelOfDetail = new LOD((XmlElement)subnode);
                                    }
                                    else if (subnode.Name == "LookAt")
                                    {
                                        prop.CameraInfo = new GeoCameraData((XmlElement)subnode);

                                    }
                                    else if (subnode.Name == "GeoItemReference")
                                    {
                                        String itemId = "";
                                        String order = "";

                                        for (Int32 i = 0; i < subnode.Attributes.Count; i++)
                                        {
                                            if (subnode.Attributes[i].Name == "id")
                                            {
                                                itemId = subnode.Attributes[i].Value;

                                            }
                                            else if (subnode.Attributes[i].Name == "order")
                                            {
                                                order = subnode.Attributes[i].Value;
                                            }
                                        }
                                        // Item orders go through Int16. Values outside -32768 to
                                        // 32767 throw, and so does a missing order attribute,
                                        // since the empty string does not convert; either case
                                        // ends parsing through the catch. A repeated order keeps
                                        // the first reference.
                                        if (!prop.items.ContainsKey((int)Convert.ToInt16(order)))
                                            prop.items.Add((int)Convert.ToInt16(order), itemId);
                                    }
                                    else if (subnode.Name == "GeoViewReference")
                                    {

                                        String viewId = "";
                                        String order = "";

                                        for (Int32 i = 0; i < subnode.Attributes.Count; i++)
                                        {
                                            if (subnode.Attributes[i].Name == "id")
                                            {
                                                viewId = subnode.Attributes[i].Value;

                                            }
                                            else if (subnode.Attributes[i].Name == "order")
                                            {
                                                order = subnode.Attributes[i].Value;

                                            }
                                        }
                                        // Subview orders use Int32; a repeated order keeps the
                                        // first reference.
                                        int k = Convert.ToInt32(order);
                                        if (!prop.subviews.ContainsKey(k))
                                            prop.subviews.Add(k, viewId);
                                    }

                                    
                                }
                            }

                            
                            prop.TypeId = "Folder1";
                            prop.TypeName = "Folder1";


                            // The view is constructed directly, not through the factory that
                            // CreateView uses.
                            IxGeoViewEdit geoview = new GeoView(prop);
                            if (!a.ContainsKey(geoview.Properties.Id))
                            {
                                lock (_GeoViews)
                                {
                                    a.Add(geoview.Properties.Id, geoview);
                                }
                            }
                            else
                            {
                                Trace.WriteLine("Error: " + geoview.Properties.Id + " Is not Unique. Please Check Configuration");
                            }
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "xExtractGeoViews");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "xExtractGeoViews");
            }
            //Making subview references
            foreach (KeyValuePair<string, IxGeoViewEdit> pair in a)
            {

                GeoViewProperties prop = (GeoViewProperties)pair.Value.Properties;
                foreach (KeyValuePair<int, string> item in prop.subviews)
                {
                    if (a.ContainsKey(item.Value))
                    {
                        pair.Value.addChild(a[item.Value], item.Key);
                    }
                }
            }
                        
            return a;

        }
        
        #endregion

        #region private Geo Units
        /// <summary>
        /// Collects the id of each direct Channel child, parsed with the en-US number format; a
        /// non-numeric id throws FormatException to the caller.
        /// </summary>
        private IEnumerable<long> xExtractMeasuremenMatching(XmlElement MeasuremntReferences)
        {
            List<long> measureIds = new List<long>();
            long Id = 0;

            foreach (XmlNode node in MeasuremntReferences.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "Channel")
                {
                    for (Int32 i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name == "id")
                        {
                            Id = Convert.ToInt64(node.Attributes[i].Value, global::System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
                        }
                    }
                    measureIds.Add(Id);
                }
            }
            return measureIds;
        }

        /// <summary>
        /// Same as above for direct PmuDevice children.
        /// </summary>
        private IEnumerable<long> xExcractPmuDevices(XmlElement MeasuremntReferences)
        {
            List<long> measureIds = new List<long>();
            long Id = 0;

            foreach (XmlNode node in MeasuremntReferences.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "PmuDevice")
                {
                    for (Int32 i = 0; i < node.Attributes.Count; i++)
                    {
                        if (node.Attributes[i].Name == "id")
                        {
                            Id = Convert.ToInt64(node.Attributes[i].Value, global::System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
                        }
                    }
                    measureIds.Add(Id);
                }
            }
            return measureIds;
        }

        #region private Geo Styles
        /// <summary>
        /// First expands %IconPath% in every href below StyleSets, editing the loaded XML in place.
        /// Each direct child then becomes a style: Style and StateStyle are parsed, the Dynamic
        /// kinds are reported as unsupported and skipped, and other names are ignored.
        /// </summary>
        private IEnumerable<IxGeoItemStyle> xExtractGeoStyles(XmlElement StyleSets)
        {

            XmlNodeList iconPaths = StyleSets.GetElementsByTagName("href");
            foreach (XmlNode node in iconPaths)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    node.InnerText = node.InnerText.Replace("%IconPath%", _EngineeringIconPath);
                }
            }


            List<IxGeoItemStyle> geoStyles = new List<IxGeoItemStyle>();

            try
            {
                if (StyleSets == null || StyleSets.Name != "StyleSets")
                    return geoStyles;

                foreach (XmlNode node in StyleSets.ChildNodes)
                {
                    if (node != null && node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.Name)
                        {
                            case "Style":

                                string id = "";
                                string name = "";

                                for (Int32 i = 0; i < node.Attributes.Count; i++)
                                {
                                    if (node.Attributes[i].Name == "id")
                                    {
                                        id = node.Attributes[i].Value;

                                    }
                                    else if (node.Attributes[i].Name == "name")
                                    {
                                        name = node.Attributes[i].Value;

                                    }
                                }

                                GeoItemStyle style = new GeoItemStyle(id, name, (XmlElement)node);
                                geoStyles.Add(style);

                                break;
                            case "StateStyle":

                                GeoItemStyle_State state = xExtractStateStyle((XmlElement)node);
                                if (state != null)
                                {
                                    geoStyles.Add(state);
                                }

                                break;
                            // Each Dynamic kind shows a message and adds no style, so a type using
                            // only these kinds ends up with an empty style list.
                            case "DynamicColor":

                                String messageDC = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDC + "  does not support at the moment... to be developed", "xExtractGeoStyles");

                                break;
                            case "DynamicSize":


                                String messageDS = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDS + "  does not support at the moment... to be developed", "xExtractGeoStyles");

                                break;
                            case "DynamicTransparency":

                                String messageDT = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDT + "  does not support at the moment... to be developed", "xExtractGeoStyles");

                                break;
                            case "DynamicHeight":

                                String messageDH = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDH + "  does not support at the moment... to be developed", "xExtractGeoStyles");
                                break;
                            case "DynamicHeading":

                                String messageDHe = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDHe + "  does not support at the moment... to be developed", "xExtractGeoStyles");

                                break;
                            case "DynamicPosition":

                                String messageDPo = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDPo + "  does not support at the moment... to be developed", "xExtractGeoStyles");
                                break;
                            case "DynamicGeometry":


                                String messageDG = node.OuterXml.ToString();
                                Library.ErrorInfoHandler.Show(messageDG + "  does not support at the moment... to be developed", "xExtractGeoStyles");
                                break;

                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                String message = xe.Message;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString() , "xExtractGeoStyles");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "xExtractGeoStyles");
            }
            return geoStyles;           
        }

        /// <summary>
        /// Builds a state style from its id and DefaultState attributes, plus one element for each
        /// State element found below it.
        /// </summary>
        private GeoItemStyle_State xExtractStateStyle(XmlElement StateStyle)
        {

            List<GeoItemStyle_StateElement> stateElements = new List<GeoItemStyle_StateElement>();

            string id = "";
            string name = "";
            string measType = "";
            string defaultState = "";


            for (Int32 i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name == "id")
                {
                    id = StateStyle.Attributes[i].Value;

                }
                else if (StateStyle.Attributes[i].Name == "name")
                {
                    name = StateStyle.Attributes[i].Value;

                }
                else if (StateStyle.Attributes[i].Name == "MeasurementType")
                {
                    measType = StateStyle.Attributes[i].Value;

                }
                else if (StateStyle.Attributes[i].Name == "DefaultState")
                {
                    defaultState = StateStyle.Attributes[i].Value;
                }
            }

            
            // GetElementsByTagName also returns State elements nested at any depth.
            XmlNodeList nodelist = StateStyle.GetElementsByTagName("State");

            foreach (XmlNode node in nodelist)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "State")
                {
                    GeoItemStyle_StateElement stateelem = xExtractStateStyleElement((XmlElement)node);
                    if (stateelem != null)
                    {
                        stateElements.Add(stateelem);
                    }
                }                
            }
            GeoItemStyle_State state = new GeoItemStyle_State(id, stateElements, defaultState);
            return state;

        }

        /// <summary>
        /// Reads one State. Bounds are parsed with the invariant culture, so "1.5" is read and
        /// "1,5" is not, and a bound that fails to parse is 0. Both bounds count as inside the
        /// interval unless the matching flag is "false" in any letter case; for example,
        /// MinValue="10" with MinInIntervall="False" gives an exclusive lower bound of 10.
        /// </summary>
        private GeoItemStyle_StateElement xExtractStateStyleElement(XmlElement StateStyle)
        {
            string id = "";
            double maxVal = 0;
            double minVal = 0;
            bool minInInter = true;
            bool maxInInter = true;
            for (Int32 i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name == "id")
                {
                    id = StateStyle.Attributes[i].Value;
                }
                if (StateStyle.Attributes[i].Name == "MaxValue")
                {
                    string strMaxVal = StateStyle.Attributes[i].Value;
                    Double.TryParse(strMaxVal, NumberStyles.Float, CultureInfo.InvariantCulture, out maxVal);
                }
                else if (StateStyle.Attributes[i].Name == "MinValue")
                {
                    string strMinVal = StateStyle.Attributes[i].Value;
                    Double.TryParse(strMinVal, NumberStyles.Float, CultureInfo.InvariantCulture, out minVal);
                }
                else if (StateStyle.Attributes[i].Name == "MinInIntervall")
                {
                    string strMinInInter = StateStyle.Attributes[i].Value;
                    if (strMinInInter.ToLower() == "false")
                        minInInter = false;
                    else
                        minInInter = true;

                }
                else if (StateStyle.Attributes[i].Name == "MaxInIntervall")
                {
                    string strMaxInInter = StateStyle.Attributes[i].Value;
                    if (strMaxInInter.ToLower() == "false")
                        maxInInter = false;
                    else
                        maxInInter = true;

                }
            }
            GeoItemStyle_StateElement stateelem = new GeoItemStyle_StateElement(id, maxVal, maxInInter, minVal, minInInter, StateStyle);
            return stateelem;
        }

        /// <summary>
        /// Maps "Geometry" to the element name of the Geometry node's child and adds that child's
        /// attributes by name; for example, &lt;Point size="3"/&gt; gives Geometry=Point and
        /// size=3. A second element child, or an attribute named Geometry, makes Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, string> xExtractGeometryProperties(XmlElement Geometry)
        {
            Dictionary<string, string> geomProps = new Dictionary<string, string>();

            foreach (XmlNode node in Geometry.ChildNodes)
            {
                if (node != null && node.NodeType == XmlNodeType.Element)
                {
                    geomProps.Add("Geometry", node.Name);
                    for (Int32 i = 0; i < node.Attributes.Count; i++)
                    {
                        geomProps.Add(node.Attributes[i].Name, node.Attributes[i].Value);
                    }
                }
            }
            return geomProps;
        }
        #endregion

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Applies a single KML property element to item properties. Only the names that
        /// IsKmlProperty accepts are used, so a whole Placemark is ignored by this overload.
        /// </summary>
        public void ImportKml(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, XmlElement element)
        {
            if (properties == null || element == null)
                return;

            if (IsKmlProperty(element))
                ImportKmlProperties(properties, element);
        }

        public void ImportKml(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoViewProperties properties, XmlElement element)
        {
            if (properties == null || element == null)
                return;
            //wrap view in item to make it usable
            GeoItemProperties prop = new GeoItemProperties();
            // Unlike the item overload, a Placemark is accepted here, and its children are read
            // into fresh properties. The resulting item is created under the view with reason
            // UndoRedo, with auto-completion filling in id, name and type.
            ImportKmlProperties(prop, element);
            CreateItem(prop, properties, -1, Common.Interfaces.eProjectUpdateReason.UndoRedo);
        }
        /// <summary>
        /// Names of the KML elements that are treated as importable properties.
        /// </summary>
        public bool IsKmlProperty(XmlElement element)
        {
            switch (element.Name)
            {
                case "description":
                case "name":
                case "snippet":
                case "Camera":
                case "LookAt":
                case "Region":
                case "coordinates":
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// A Placemark recurses over its element children. description and name are copied,
        /// coordinates are parsed from KML text into GPS data, and snippet, Camera, LookAt and
        /// Region are accepted without effect; any other name is ignored.
        /// </summary>
        private void ImportKmlProperties(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties, XmlElement element)
        {
            IEnumerable<GPSData> lod;
            switch (element.Name)
            {
                case "Placemark":
                    
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                            ImportKmlProperties(properties, (XmlElement)node);
                    }
                    break;
                case "description":
                    properties.Description = element.InnerText;
                    break;
                case "name":
                    properties.Name = element.InnerText;
                    break;
                case "snippet":
                case "Camera":
                case "LookAt":
                case "Region":
                    break;
                case "coordinates":
                    lod = GPSData.convertKmlVector(element.InnerText);
                    properties.SetCoordinates(GPSData.convertToInterface(lod));
                    break;
            }
        }

        /// <summary>
        /// Recomputes an item's PmuIds from the project's PMU tables. For each channel id it scans
        /// the devices, their PMUs and each PMU's references, and on the first matching RefID
        /// within a PMU adds that PMU's id and its device's id, each only once; the No* counts
        /// bound how many array entries are scanned. For example, channel 42 referenced by PMU 7 on
        /// device 3 yields [7, 3]. On an exception the error is shown and PmuIds keeps its earlier
        /// value.
        /// </summary>
        private void checkPmuReferences(Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemProperties properties)
        {            
            try
            {
                Siemens.Energy.Siguard.Engineer.Common.Interfaces.PMUDev[] pmuDevs = this._ps.GraphicData.PMUDevs;
                List<long> pmuDevIds = new List<long>();
                int i = -1;
                foreach (long itemId in properties.ChannelIds)
                {
                    i = -1;
                    foreach (Siemens.Energy.Siguard.Engineer.Common.Interfaces.PMUDev pmuDev in pmuDevs)
                    {
                        i++;
                        if (i > this._ps.GraphicData.NoPMUDevs)
                            break;
                        int k = -1;
                        foreach (Siemens.Energy.Siguard.Engineer.Common.Interfaces.PMU pmu in pmuDev.PMUs)
                        {
                            k++;
                            if (k > pmuDev.NoPMUs)
                                break;
                            int l = -1;
                            foreach (Siemens.Energy.Siguard.Engineer.Common.Interfaces.PMU.sRef refer in pmu.Ref)
                            {
                                l++;
                                if (l > pmu.NoRef)
                                    break;
                                if (refer.RefID == itemId)
                                {
                                    if (!pmuDevIds.Contains((long)pmu.PMUID))
                                        pmuDevIds.Add((long)pmu.PMUID);
                                    if (!pmuDevIds.Contains((long)pmuDev.PMUDevID))
                                        pmuDevIds.Add((long)pmuDev.PMUDevID);
                                    break;
                                }
                            }
                        }
                    }
                }
                properties.PmuIds = pmuDevIds;
            }
            catch (Exception ex) 
            {
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show("Severe Error " + ex.Message.ToString() + ex.StackTrace.ToString(), "checkPMUReferences");
            }
        }

        #region Private methods of XmlSerialization
        /*-- Serialize Methods ---------------------------------------------------------------------
         * 
         * creates all xmlElements for serialization
         * Start: createGeoFile
         * --------------------------------------------------------------------------------------*/

        private XmlDocument createGeoFile()
        {

            // Sections are appended in a fixed order: SiguardUIConfiguration,
            // EngineerConfiguration, GeoItemTypes, GeoItems, GeoViews. Errors are shown, and a
            // partly built document is returned.
            XmlDocument xmlDoc = new XmlDocument();


            try
            {

                if (xmlDoc != null)
                {
                    // createGeoConfigFile has already attached the declaration, comment and root
                    // to the document; the sections are built separately and then appended to that
                    // root.
                    XmlElement graphicConframework = createGeoConfigFile(xmlDoc);

                    XmlElement webserver = serializeSiguardConfiguration(xmlDoc);
                    XmlElement engineer = serializeEngineerConfiguration(xmlDoc);
                    XmlElement geoTypes = serializeGeoTypes(xmlDoc);
                    XmlElement geoItems = serializeGeoItems(xmlDoc);
                    XmlElement geoViews = serializeGeoViews(xmlDoc);
                    

                    graphicConframework.AppendChild(webserver);
                    graphicConframework.AppendChild(engineer);
                    graphicConframework.AppendChild(geoTypes);
                    graphicConframework.AppendChild(geoItems);
                    graphicConframework.AppendChild(geoViews);


                }
            }
            catch (XmlException xe)
            {
                String message = xe.StackTrace;
                Library.ErrorInfoHandler.Show(xe.Message.ToString() + xe.StackTrace.ToString(), "createGeoFile");
            }
            catch (Exception ex)
            {
                String message = ex.StackTrace;
                Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "createGeoFile");
            }


            return xmlDoc;

        }

        /// <summary>
        /// Adds the declaration, a comment and the GeoConfiguration root with the schema-instance
        /// namespace and schema location, and returns the root so the sections can be appended to
        /// it.
        /// </summary>
        private XmlElement createGeoConfigFile(XmlDocument xmlDoc)
        {

            //Documentdeclaration

            XmlDeclaration xmldecl;
            // The declaration is appended before anything else because XmlDocument accepts it only
            // as the first node.
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "no");

            // Create a new comment node.
            XmlComment xmlcomment = xmlDoc.CreateComment("Siguard PDP UI GeoConfiguration File, Siemens AG");


            // Add the new node to the document.
            xmlDoc.AppendChild(xmldecl);
            xmlDoc.AppendChild(xmlcomment);

            //Graphic_Configuration_File

            XmlElement xmlnode = xmlDoc.CreateElement("GeoConfiguration");
            XmlAttribute attributeName = xmlDoc.CreateAttribute("xmlns:xsi");

            attributeName.InnerText = @"http://www.w3.org/2001/XMLSchema-instance";
            xmlnode.Attributes.Append(attributeName);

            XmlAttribute attributeNameSchema = xmlDoc.CreateAttribute("xsi", "noNamespaceSchemaLocation", @"http://www.w3.org/2001/XMLSchema-instance");
            attributeNameSchema.Value = @"GraphicConfig.xsd";
            xmlnode.Attributes.Append(attributeNameSchema);


            xmlDoc.AppendChild(xmlnode);

            return xmlnode;

        }

        #region Serialize SubNodes
        /// <summary>
        /// Builds a GeoWebServer element carrying Port, ServiceName and Binding from the web server
        /// data.
        /// </summary>
        private XmlElement serializeWebServerProperties(XmlDocument xmlDoc)
        {


            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoWebServer");

            XmlAttribute PortAttribute = xmlDoc.CreateAttribute("Port");
            PortAttribute.InnerText = m_GeoWebServerData.Port.ToString();

            XmlAttribute NameAttribute = xmlDoc.CreateAttribute("ServiceName");
            NameAttribute.InnerText = m_GeoWebServerData.ServiceName;

            XmlAttribute HrefAttribute = xmlDoc.CreateAttribute("Binding");

            HrefAttribute.InnerText = m_GeoWebServerData.Binding;


            xmlSubnode.Attributes.Append(PortAttribute);
            xmlSubnode.Attributes.Append(NameAttribute);
            xmlSubnode.Attributes.Append(HrefAttribute);


            return xmlSubnode;
        }

        /// <summary>
        /// Writes the Siguard icon path with the installation path turned back into %InstallPath%,
        /// together with the Siguard port.
        /// </summary>
        private XmlElement serializeSiguardConfiguration(XmlDocument xmlDoc)
        {
            XmlElement xmlSubnode = xmlDoc.CreateElement("SiguardUIConfiguration");
            
            XmlAttribute attributeName1 = xmlDoc.CreateAttribute("IconPath");
            attributeName1.InnerText = _SiguardIconPath.Replace(Common.Library.RegistryHandler.getPath(Common.Library.RegistryHandler.KeySelector.InstallationPath), "%InstallPath%");
            xmlSubnode.Attributes.Append(attributeName1);
            XmlAttribute attributeName2 = xmlDoc.CreateAttribute("Port");
            attributeName2.InnerText = _SiguardPort.ToString();

            xmlSubnode.Attributes.Append(attributeName2);
            return xmlSubnode;
        }

        /// <summary>
        /// Writes the engineering icon path with %InstallPath% restored, then Port, ServiceName and
        /// Binding from the web server data. In an engineering assembly,
        /// xExtractWebServerProperties reads these back from this element.
        /// </summary>
        private XmlElement serializeEngineerConfiguration(XmlDocument xmlDoc)
        {
            
            XmlElement xmlSubnode = xmlDoc.CreateElement("EngineerConfiguration");

            XmlAttribute attributeName1 = xmlDoc.CreateAttribute("IconPath");
            attributeName1.InnerText = _EngineeringIconPath.Replace(Siemens.Energy.Siguard.Engineer.Common.Library.RegistryHandler.getPath(Siemens.Energy.Siguard.Engineer.Common.Library.RegistryHandler.KeySelector.InstallationPath), "%InstallPath%");
            xmlSubnode.Attributes.Append(attributeName1);
            XmlAttribute attributeName2 = xmlDoc.CreateAttribute("Port");
            attributeName2.InnerText = m_GeoWebServerData.Port.ToString();

            xmlSubnode.Attributes.Append(attributeName2);
            XmlAttribute attributeName3 = xmlDoc.CreateAttribute("ServiceName");
            attributeName3.InnerText = m_GeoWebServerData.ServiceName;
            xmlSubnode.Attributes.Append(attributeName3);
            XmlAttribute attributeName4 = xmlDoc.CreateAttribute("Binding");
            attributeName4.InnerText = m_GeoWebServerData.Binding;
            xmlSubnode.Attributes.Append(attributeName4);
            return xmlSubnode;
        }

        /// <summary>
        /// ImportNode deep-copies the loaded types element into the new document, because a node
        /// can only be appended to the document that owns it. Without a load, an empty container is
        /// written instead.
        /// </summary>
        private XmlElement serializeGeoTypes(XmlDocument xmlDoc)
        {
            
            XmlElement xmlSubnode = null;
            if (_currentLoadedGeoItemTypes != null)
            {
                XmlNode xmlNode = xmlDoc.ImportNode(_currentLoadedGeoItemTypes, true);
                xmlSubnode = (XmlElement)xmlNode;
            }
            else
            {
                xmlSubnode = xmlDoc.CreateElement("GeoItemTypes");
            }
            return xmlSubnode;
        }

        /// <summary>
        /// Writes one GeoItem per registered item, in dictionary order, under the lock.
        /// </summary>
        private XmlElement serializeGeoItems(XmlDocument xmlDoc)
        {

            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoItems");
            XmlElement tmpnode;
            lock (_GeoItems)
            {
                foreach (IxGeoItemEdit item in _GeoItems.Values)
                {
                    tmpnode = serializeGeoItem(item.Properties, xmlDoc);
                    xmlSubnode.AppendChild(tmpnode);
                }
            }
            return xmlSubnode;
        }

        /// <summary>
        /// Views for which serializeGeoView returns null are left out.
        /// </summary>
        private XmlElement serializeGeoViews(XmlDocument xmlDoc)
        {
            
            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoViews");
            XmlElement tmpnode;
            lock (_GeoViews)
            {
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    tmpnode = serializeGeoView(view, xmlDoc);
                    if (tmpnode != null)
                    {  //skips auto generated 'root'-view
                        xmlSubnode.AppendChild(tmpnode);
                    }
                }
            }
            return xmlSubnode;
        }

        #region Serialize SubNodeLeaves
        /// <summary>
        /// Returns null for the ids root and GoogleRoot. Booleans are written in lower case, which
        /// matches the loader's case-insensitive test for "true".
        /// </summary>
        private XmlElement serializeGeoView(IxGeoViewEdit view, XmlDocument xmlDoc)
        {
            IxGeoViewProperties viewprops = view.Properties;
            if (viewprops.Id == @"root")
                return null;
            if (viewprops.Id == @"GoogleRoot")
                return null;

            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoView");

            if (viewprops != null)
            {
                XmlAttribute attribId = xmlDoc.CreateAttribute("id");
                XmlAttribute attribPushing = xmlDoc.CreateAttribute("Pushing");
                XmlAttribute attribName = xmlDoc.CreateAttribute("name");
                XmlAttribute attribNetworkLink = xmlDoc.CreateAttribute("NetworkLink");
                XmlAttribute attribDecoration = xmlDoc.CreateAttribute("Permanent");


                XmlAttribute attribShowChildren = xmlDoc.CreateAttribute("ShowChildren");
                XmlAttribute attribHideOnStart = xmlDoc.CreateAttribute("HideOnStart");
                XmlAttribute attribSelectable = xmlDoc.CreateAttribute("Selectable");

                attribId.InnerText = viewprops.Id;
                attribName.InnerText = viewprops.Name;
                attribNetworkLink.InnerText = viewprops.NetworkLink;
                attribPushing.InnerText = viewprops.Pushing.ToString().ToLower();
                attribDecoration.InnerText = viewprops.IsDecoration.ToString().ToLower();
                attribShowChildren.InnerText = viewprops.ShowChildrenList.ToString().ToLower();
                attribHideOnStart.InnerText = viewprops.IsHiddenOnStart.ToString().ToLower();
                attribSelectable.InnerText = true.ToString().ToLower();


                xmlSubnode.Attributes.Append(attribId);
                xmlSubnode.Attributes.Append(attribName);
                xmlSubnode.Attributes.Append(attribNetworkLink);
                xmlSubnode.Attributes.Append(attribPushing);
                xmlSubnode.Attributes.Append(attribDecoration);
                xmlSubnode.Attributes.Append(attribShowChildren);
                xmlSubnode.Attributes.Append(attribHideOnStart);
                xmlSubnode.Attributes.Append(attribSelectable);

                // The description element is written only when the text is non-empty.
                if (viewprops.Description.Length > 0)
                {
                    XmlElement xmlSubnode2 = xmlDoc.CreateElement("description");
                    xmlSubnode2.InnerText = viewprops.Description;
                    xmlSubnode.AppendChild(xmlSubnode2);
                }

                if (viewprops.LevelOfDetails != null)
                {
                    XmlElement lod = viewprops.LevelOfDetails.CreateRegion(xmlDoc);
                    xmlSubnode.AppendChild(lod);
                }

                if (viewprops.CameraInfo != null)
                {
                    XmlElement lookAt = viewprops.CameraInfo.CreateLookAt(xmlDoc);
                    xmlSubnode.AppendChild(lookAt);
                }
                // One counter numbers the subviews first and the items after them; for example,
                // two subviews and three items get orders 1 and 2, then 3, 4 and 5. The loader
                // keeps the two kinds in separate maps, so the relative order within each kind is
                // restored.
                int order = 0;
                foreach (IxGeoView childView in view.childrenViews)
                {
                    order++;
                    XmlElement viewRef = xmlDoc.CreateElement("GeoViewReference");
                    XmlAttribute viewRefId = xmlDoc.CreateAttribute("id");
                    XmlAttribute viewRefOrder = xmlDoc.CreateAttribute("order");


                    viewRefId.InnerText = childView.Properties.Id;
                    viewRefOrder.InnerText = order.ToString();
                    viewRef.Attributes.Append(viewRefId);
                    viewRef.Attributes.Append(viewRefOrder);
                    xmlSubnode.AppendChild(viewRef);
                }
                foreach (IxGeoItem childItem in view.childrenItems)
                {
                    order++;
                    XmlElement itemRef = xmlDoc.CreateElement("GeoItemReference");
                    XmlAttribute itemRefId = xmlDoc.CreateAttribute("id");
                    XmlAttribute itemRefOrder = xmlDoc.CreateAttribute("order");

                    itemRefId.InnerText = childItem.Properties.Id;
                    itemRefOrder.InnerText = order.ToString();

                    itemRef.Attributes.Append(itemRefId);
                    itemRef.Attributes.Append(itemRefOrder);

                    xmlSubnode.AppendChild(itemRef);

                }


            }
            return xmlSubnode;

        }

        #endregion
        /// <summary>
        /// Refreshes PmuIds from project data before writing, so the saved PMU ids follow the
        /// current channel references. ChannelReferences, and with it any PmuDevice entries, is
        /// written only when the item has channel ids.
        /// </summary>
        private XmlElement serializeGeoItem(IxGeoItemProperties props, XmlDocument xmlDoc)
        {
            checkPmuReferences(props);
            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoItem");
            if (props != null)
            {
                XmlAttribute attribId = xmlDoc.CreateAttribute("id");
                XmlAttribute attribGeoItemType = xmlDoc.CreateAttribute("GeoItemType");
                XmlAttribute attribName = xmlDoc.CreateAttribute("name");
                XmlAttribute attribDisplayedName = xmlDoc.CreateAttribute("displayedName");

                attribId.InnerText = props.Id;
                attribGeoItemType.InnerText = props.TypeId;
                attribName.InnerText = props.Name;
                attribDisplayedName.InnerText = props.DisplayedName;

                xmlSubnode.Attributes.Append(attribId);

                xmlSubnode.Attributes.Append(attribName);
                xmlSubnode.Attributes.Append(attribDisplayedName);
                xmlSubnode.Attributes.Append(attribGeoItemType);

                if (props.Description.Length > 0)
                {
                    XmlElement xmlSubnode2 = xmlDoc.CreateElement("description");
                    xmlSubnode2.InnerText = props.Description;
                    xmlSubnode.AppendChild(xmlSubnode2);
                }

                XmlElement xmlSubnode3 = xmlDoc.CreateElement("coordinates");
                // The coordinates element is written for every item, built from the GPS entries by
                // toKmlVector.
                string data = GPSData.toKmlVector(props.GPS);

                xmlSubnode3.InnerText = data;
                xmlSubnode.AppendChild(xmlSubnode3);

                if (props.ChannelIds != null && props.ChannelIds.Count() > 0)
                {

                    XmlElement xmlSubnode4 = xmlDoc.CreateElement("ChannelReferences");
                    foreach (long measid in props.ChannelIds)
                    {
                        XmlElement xmlSubnode5 = xmlDoc.CreateElement("Channel");
                        XmlAttribute attribMeasId = xmlDoc.CreateAttribute("id");
                        attribMeasId.InnerText = measid.ToString();
                        xmlSubnode5.Attributes.Append(attribMeasId);
                        xmlSubnode4.AppendChild(xmlSubnode5);
                    }
                    // These PMU ids were just recomputed by checkPmuReferences at the top of this
                    // method.
                    foreach (long refpmuid in props.PmuIds)
                    {
                        XmlElement xmlSubnode5 = xmlDoc.CreateElement("PmuDevice");
                        XmlAttribute attribpMeasId = xmlDoc.CreateAttribute("id");
                        attribpMeasId.InnerText = refpmuid.ToString();
                        xmlSubnode5.Attributes.Append(attribpMeasId);
                        xmlSubnode4.AppendChild(xmlSubnode5);
                    }
                    xmlSubnode.AppendChild(xmlSubnode4);
                }


                if (props.LevelOfDetails != null)
                {
                    XmlElement lod = props.LevelOfDetails.CreateRegion(xmlDoc);
                    xmlSubnode.AppendChild(lod);
                }
                if (props.CameraInfo != null)
                {
                    XmlElement lookAt = props.CameraInfo.CreateLookAt(xmlDoc);
                    xmlSubnode.AppendChild(lookAt);
                }
            }
            return xmlSubnode;
        }

        /// <summary>
        /// Builds a GeoItem element with a GeoItemTypeRef attribute, a description element that is
        /// always present, and the GPS entries joined with no separator.
        /// </summary>
        private XmlElement serializeGeoItemType(IxGeoItemProperties props, XmlDocument xmlDoc)
        {
            XmlElement xmlSubnode = xmlDoc.CreateElement("GeoItem");
            if (props != null)
            {
                XmlAttribute attribId = xmlDoc.CreateAttribute("id");
                XmlAttribute attribGeoItemType = xmlDoc.CreateAttribute("GeoItemTypeRef");
                XmlAttribute attribName = xmlDoc.CreateAttribute("name");
                XmlAttribute attribDisplayedName = xmlDoc.CreateAttribute("displayedName");

                attribId.InnerText = props.Id;
                attribGeoItemType.InnerText = props.TypeId;
                attribName.InnerText = props.Name;
                attribDisplayedName.InnerText = props.DisplayedName;

                xmlSubnode.Attributes.Append(attribId);
                xmlSubnode.Attributes.Append(attribGeoItemType);
                xmlSubnode.Attributes.Append(attribName);
                xmlSubnode.Attributes.Append(attribDisplayedName);

                XmlElement xmldesc = xmlDoc.CreateElement("description");
                xmldesc.InnerText = props.Description;
                xmlSubnode.AppendChild(xmldesc);


                XmlElement xmlcoord = xmlDoc.CreateElement("coordinates");
                string data = "";
                foreach (string pair in props.GPS)
                {
                    data += pair;
                }
                xmlcoord.InnerText = data;
                xmlSubnode.AppendChild(xmlcoord);

                if (props.LevelOfDetails != null)
                {
                    XmlElement lod = props.LevelOfDetails.CreateRegion(xmlDoc);
                    xmlSubnode.AppendChild(lod);
                }
                if (props.CameraInfo != null)
                {
                    XmlElement lookAt = props.CameraInfo.CreateLookAt(xmlDoc);
                    xmlSubnode.AppendChild(lookAt);
                }
            }
            return xmlSubnode;
        }

        /// <summary>
        /// Returns an empty GoogleEarthLayer element.
        /// </summary>
        private XmlElement serializeGoogleEarthLayer(XmlDocument xmlDoc)
        {
            XmlElement xmlSubnode = xmlDoc.CreateElement("GoogleEarthLayer");
            return xmlSubnode;
        }
        #endregion

        #endregion

        #region Utility methods
        /// <summary>
        /// Returns true when the two differ: in any of the listed scalar fields, or in GPS or
        /// ChannelIds, which are compared by count and then element by element when both sides are
        /// non-null. A null argument gives false, so the caller makes no update. For example, equal
        /// names but 3 versus 4 GPS entries returns true.
        /// </summary>
        private bool compareProperties(IxGeoItemProperties p1, IxGeoItemProperties p2)
        {
            if (p1 == null)
                return false;
            if (p2 == null)
                return false;
            if (p1.Name != p2.Name)
                return true;
            if (p1.Description != p2.Description)
                return true;
            if (p1.DisplayedName != p2.DisplayedName)
                return true;
            if (p1.IsDecoration != p2.IsDecoration)
                return true;
            if (p1.IsHiddenOnStart != p2.IsHiddenOnStart)
                return true;
            if (p1.IsSelectable != p2.IsSelectable)
                return true;
            if (p1.TypeId != p2.TypeId)
                return true;
            if (p1.TypeName != p2.TypeName)
                return true;
            if (p1.GPS != null && p2.GPS != null)
            {
                if (p1.GPS.Count() != p2.GPS.Count())
                    return true;
                for (Int32 i = 0; i < p1.GPS.Count(); i++)
                {
                    if (p1.GPS.ElementAt(i) != p2.GPS.ElementAt(i))
                        return true;
                }
            }
            if (p1.ChannelIds != null && p2.ChannelIds != null)
            {
                if (p1.ChannelIds.Count() != p2.ChannelIds.Count())
                    return true;
                for (Int32 i = 0; i < p1.ChannelIds.Count(); i++)
                {
                    if (p1.ChannelIds.ElementAt(i) != p2.ChannelIds.ElementAt(i))
                        return true;
                }
            }
           
                
            return false;
                    

        }

        #endregion
        #region Private Find Methods
        /// <summary>
        /// Resolves a view by Properties.Id; returns null when the id is not registered.
        /// </summary>
        private IxGeoViewEdit getViewFromProperty(IxGeoViewProperties props)
        {
            if (_GeoViews.ContainsKey(props.Id))
                return _GeoViews[props.Id];
            return null;
        }

        /// <summary>
        /// Resolves an item by Properties.Id; returns null when the id is not registered.
        /// </summary>
        private IxGeoItemEdit getItemFromProperty(IxGeoItemProperties props)
        {
            if (_GeoItems.ContainsKey(props.Id))
                return _GeoItems[props.Id];
            return null;
        }

        /// <summary>
        /// Linear search by name; when names repeat, the first match in dictionary order wins.
        /// </summary>
        private IxGeoViewEdit findGeoView(String name)
        {
            foreach (IxGeoViewEdit geoview in _GeoViews.Values)
                if (geoview.Properties.Name == name)
                    return geoview;
            return null;
        }

        /// <summary>
        /// Ids that are not registered are dropped from the result.
        /// </summary>
        private IEnumerable<IxGeoItem> findGeoItemsById(IEnumerable<String> geoIds)
        {
            List<IxGeoItem> geoItems = new List<IxGeoItem>();
            foreach (String id in geoIds)
            {
                IxGeoItem item = findGeoItemById(id);
                if (item != null)
                    geoItems.Add(item);
            }

            return geoItems;
        }
         
        /// <summary>
        /// Looks up an item by its id key, returning null when absent.
        /// </summary>
        public IxGeoItemEdit findGeoItemById(String GeoId)
        {
            if (_GeoItems.ContainsKey(GeoId))
                return _GeoItems[GeoId];
            return null;
        }
        
        /// <summary>
        /// Looks up a type by its id key, returning null when absent.
        /// </summary>
        public IxGeoItemType findGeoItemType(String TypeName)
        {
            if (_GeoItemTypes.ContainsKey(TypeName))
                return _GeoItemTypes[TypeName];
            return null;
        }

        /// <summary>
        /// Scans every item, whatever view it is in or whether that view is selectable, and keeps
        /// those whose coordinates intersect the area according to GPSData.Intersecting.
        /// </summary>
        public IEnumerable<IxGeoItem> findGeoItemInArea(IEnumerable<GPSData> Area)
        {
            List<IxGeoItem> items = new List<IxGeoItem>();
            foreach (IxGeoItem item in _GeoItems.Values)
            {
                if (GPSData.Intersecting(item.Coordinates, Area))
                    items.Add(item);
            }
            return items;
        }

        #endregion

        #region Private Auto Complete Methods
        /// <summary>
        /// Fills blanks in place and returns the same object. An empty Name becomes "New " plus
        /// TypeName, or "New Element"; DisplayedName defaults to Name; Id comes from
        /// CreateUniqueId; and an empty TypeId takes the first type key when any type exists.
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
                properties.Id = CreateUniqueId().ToString();
           
            if (properties.TypeId.Length == 0 && _GeoItemTypes.Count > 0)
                properties.TypeId = _GeoItemTypes.Keys.First();

            return properties;
        }

        /// <summary>
        /// View counterpart: an empty name becomes "New layer" with a fixed description, and the
        /// other defaults follow the same rules as for items.
        /// </summary>
        private IxGeoViewProperties autoCompleteViewProperties(IxGeoViewProperties properties) 
        {
            if (properties.Name.Length == 0)
            {
                properties.Name = "New layer";

                properties.Description = "Siguard PDP UI Layer";

                }
            if (properties.DisplayedName.Length == 0)
                properties.DisplayedName = properties.Name;
            if (properties.Id.Length == 0)
                properties.Id = CreateUniqueId().ToString();
            if (properties.TypeId.Length == 0 && _GeoItemTypes.Count > 0)
                properties.TypeId = _GeoItemTypes.Keys.First();

            return properties;
        }

        /// <summary>
        /// An empty type id maps to the first key; with no types loaded, First throws
        /// InvalidOperationException.
        /// </summary>
        private string autoCompleteTypeId(String typeId)
        {

            if (typeId.Length == 0)
                return _GeoItemTypes.Keys.First();
            return typeId;
        }

        /// <summary>
        /// Advances _lastId until its decimal text is neither a view key nor an item key, then
        /// returns it, so the starting value itself is never returned. For example, with _lastId at
        /// 1 and keys "2" and "3" taken, it tries 2 and 3, then returns 4 and leaves _lastId at 4.
        /// </summary>
        private int CreateUniqueId()
        {
            int id = _lastId;
            bool found = false;
            while (!found)
            {
                _lastId++;
                if (!_GeoViews.Keys.Contains(_lastId.ToString()) && !_GeoItems.Keys.Contains(_lastId.ToString()))
                {
                    id = _lastId;
                    found = true;
                }

            }
            return id;
        }
        #endregion


        #region Engineering Config Member
        /// <summary>
        /// Returns ValidationInfo entries: an error when nothing is loaded, each item's own
        /// findings, a warning for each channel id not found among measurements, functions,
        /// calculations or application results, warnings for views reached zero times or several
        /// times from the editor root, and one warning for each name used more than once across
        /// items and views.
        /// </summary>
        public List<Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo> Validate(Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData confData)
        {
            // Name counts are shared by items and views, so an item and a view both called
            // "Feeder" count 2 and produce a warning.
            Dictionary<String, int> names = new Dictionary<string, int>();

            List<Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo> infos = new List<Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo>();

            if (_GeoItems.Count == 0 && _GeoItemTypes.Count == 0 && _GeoViews.Count == 0)
            { 
                Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo vi = new Siguard.Engineer.Common.Interfaces.ValidationInfo(
                    Siguard.Engineer.Common.Interfaces.eValidationMsgType.Error,
                    Siguard.Engineer.Common.Interfaces.eValidationTopic.eGraphics,
                    "No Graphic Data is Loaded");
                infos.Add(vi);

            }

            lock (_GeoItems)
            {
                foreach (IxGeoItemEdit item in _GeoItems.Values)
                {
                    if (names.ContainsKey(item.Properties.Name))
                        names[item.Properties.Name]++;
                    else
                        names.Add(item.Properties.Name, 1);


                    infos.AddRange(item.Properties.Validate());

                    //validating ChannelReferences
                    foreach (Int64 mRef in item.Properties.ChannelIds)
                    {
                        // A channel id may match any of four tables; the search stops at the first
                        // hit, and the later tables are then skipped.
                        bool found = false;

                        for (Int32 i = 0; i <= confData.NoMeasurements; i++)
                        {
                            if (confData.Measurements[i].ID == mRef)
                            {
                                found = true;
                                break;
                            }
                        }
                        //Test Functions
                        if (!found)
                        {
                            for (Int32 k = 0; k < confData.NoFunctions; k++)
                            {

                                if (confData.Functions[k].FunctionID == mRef)
                                {
                                    found = true;
                                    break;
                                }
                            }

                        }
                        //Test Calculations
                        if (!found)
                        {
                            for (Int32 k = 0; k < confData.NoCalculations; k++)
                            {
                                if (confData.Calculations[k].ID == mRef)
                                {
                                    found = true;
                                    break;
                                }
                            }

                        }
                        if (!found)
                        {
                            for (Int32 l = 0; l < confData.NoApplicationResults; l++)
                            {
                                if (confData.ApplicationResults[l].ID == mRef)
                                {
                                    found = true;
                                    break;
                                }
                            }

                        }
                        if (!found)
                        {
                            Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo vi = new Siguard.Engineer.Common.Interfaces.ValidationInfo(
                                Siguard.Engineer.Common.Interfaces.eValidationMsgType.Warning,
                                Siguard.Engineer.Common.Interfaces.eValidationTopic.eGraphics,
                                "Graphics Element '" + item.Properties.Name + "' has a non existent Channel: " + mRef + " referenced.");
                            infos.Add(vi);
                        }
                    }
                }
            }

            lock (_GeoViews) 
            {
                foreach (IxGeoViewEdit view in _GeoViews.Values)
                {
                    // The root views are left out of name counting and of the reference check.
                    if (view.Properties.Id == "root") continue;
                    if (view.Properties.Id == "GoogleRoot") continue;
                    if (view.Properties.Id == "EngineerRoot") continue;
                    if (names.ContainsKey(view.Properties.Name))
                        names[view.Properties.Name]++;
                    else
                        names.Add(view.Properties.Name, 1);


                    infos.AddRange(view.Properties.Validate());

                    
                    //Validate if cross reference occurs
                    foreach (IxGeoViewEdit tmpView in _GeoViews.Values)
                    {
                        int a = 0;
                        validateCrossReference(view, _RootGeoView, ref a);
                        // The count says how often the view occurs in the tree below the editor
                        // root: 0 means it is not referenced, and more than 1 means it is
                        // referenced several times.
                        if (a == 0)
                        {
                            Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo vi = new Siguard.Engineer.Common.Interfaces.ValidationInfo(
                                Siguard.Engineer.Common.Interfaces.eValidationMsgType.Warning,
                                Siguard.Engineer.Common.Interfaces.eValidationTopic.eGraphics,
                                "Graphics Element '" + view.Properties.Name + "' is not Referenced");
                            infos.Add(vi);
                        }
                        if (a > 1)
                        {
                            Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo vi = new Siguard.Engineer.Common.Interfaces.ValidationInfo(
                                Siguard.Engineer.Common.Interfaces.eValidationMsgType.Warning,
                                Siguard.Engineer.Common.Interfaces.eValidationTopic.eGraphics,
                                "Graphics Element '" + view.Properties.Name + "' is referenced more than one time");
                            infos.Add(vi);
                        }

                    }
                }
            }
            // Each repeated name gives exactly one warning, however often it repeats.
            foreach (KeyValuePair<String, int> pair in names)
            {
                if (pair.Value > 1)
                {
                    Siemens.Energy.Siguard.Engineer.Common.Interfaces.ValidationInfo vi = new Siguard.Engineer.Common.Interfaces.ValidationInfo(
                        Siguard.Engineer.Common.Interfaces.eValidationMsgType.Warning,
                        Siguard.Engineer.Common.Interfaces.eValidationTopic.eGraphics,
                        "Graphics Element '" + pair.Key + "' Name is not Unique");
                    infos.Add(vi);
                }
            }

            return infos;
        }

        
        //recursive method investigating view hierachy to test, whether view is referenced once
        //ensures single reference
        private void validateCrossReference(IxGeoViewEdit searchView, IxGeoViewEdit currentView, ref int foundCount)
        {
            // Once more than five occurrences have been counted, every further call returns at
            // once, which caps the walk for views that are referenced many times.
            if (foundCount > 5)
                return;
            if (searchView != null && currentView != null)
            {
                // Matches by id and recurses into child views only; items are not visited.
                if (currentView.Properties.Id == searchView.Properties.Id)
                    foundCount++;
                foreach (IxGeoViewEdit child in currentView.childrenViews)
                {
                    validateCrossReference(searchView, child, ref foundCount);
                }
            }
        }
        #endregion
    }
}
