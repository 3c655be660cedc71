/*
 * Keeps one KML folder view in step with a display by building its full KML document and sending
 * incremental NetworkLinkControl updates to a sink. Child items and non-independent subviews
 * report their own updates back through onGeoItemUpdate. Those updates are merged into a buffered
 * update document (m_UpdateXmlDoc) under m_UpdateLock, and checkPush sends the buffer once the
 * buffer time has passed or enough children have been merged. A 100 ms timer keeps re-checking
 * while updates wait. create, update, show, hide and delete either go to a worker or run the imp_
 * methods, and then recurse into the subviews. Items are registered with an optional subscriber
 * while the view is alive and unregistered on delete or stop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Threading;
using System.Linq;
using EARTHLib;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using System.Timers;
using System.Diagnostics;

namespace Siemens.Energy.Siguard.UI.Domain.Services {
    /// <summary>
    /// Acts as a folder node in a tree of geo items and views. It is also the update sink its
    /// children push KML fragments into, and it forwards merged fragments to its own sink.
    /// </summary>
    public class GeoView : IxGeoViewEdit, IxGeoItemUpdateSink, IxGeoObjectCommands {
        // Member variables        
        private IxGeoViewProperties _properties;
        /// <summary>
        /// Receives every KML document this view emits; while it is null, the imp_ methods that
        /// send updates do nothing.
        /// </summary>
        private IxGeoItemUpdateSink m_GeoItemUpdateSink;
        /// <summary>
        /// Only the first subscriber passed to SetItemSubscribtor is kept.
        /// </summary>
        private IxGeoItemSubscription m_GeoItemSubsciptionSink;
        /// <summary>
        /// Buffered NetworkLinkControl document that child updates are merged into until
        /// imp_PushUpdate sends it and replaces it with an empty one.
        /// </summary>
        private XmlDocument m_UpdateXmlDoc;
        /// <summary>
        /// Guards m_UpdateXmlDoc and m_Updates. Methods that take both locks take m_geoItems first
        /// and this one second.
        /// </summary>
        private readonly object m_UpdateLock = new object();
        /// <summary>
        /// Number of child elements merged into the buffer since the last push; incremented once
        /// per merged element in MergeChildElements.
        /// </summary>
        private int m_Updates;
        /// <summary>
        /// Minimum gap after a push before the next buffered push; with 350, a push at time T
        /// leaves later updates waiting until T+350 ms.
        /// </summary>
        private int m_UpdateBufferMilliSeconds = 350;
        /// <summary>
        /// Pushes early once m_Updates exceeds this value, so the 26th merged element triggers a
        /// push even inside the buffer gap.
        /// </summary>
        private int m_MaxUpdates = 25;
        private bool m_isValid;
        private bool m_isCreated;
        private bool m_isHidden;

        /// <summary>
        /// Direct child items, used as a lock object by most methods that walk or change them.
        /// </summary>
        private List<IxGeoItemEdit> m_geoItems;
        /// <summary>
        /// Direct subviews; also used as a lock object while iterating or editing.
        /// </summary>
        private List<IxGeoViewEdit> m_geoViews;
        private IxGeoViewEdit m_Parent;
        private DateTime m_LastUpdateTime;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first child update after construction passes the
        /// time check in checkPush and is pushed at once.
        /// </summary>
        private DateTime m_NextUpdateTime;
        /// <summary>
        /// Re-runs checkPush while merged updates are waiting for the buffer time to pass.
        /// </summary>
        private System.Timers.Timer _updatetimer = new System.Timers.Timer();

        /// <summary>
        /// When set, show, hide, create, update, delete and buffered pushes are handed to it
        /// instead of the imp_ methods.
        /// </summary>
        GeoViewWorker m_Worker;
       
        /// <summary>
        /// items and subviews may be null or empty. Each item gets this view as its update sink,
        /// and a subview gets it only when the subview is not Indipendent.
        /// </summary>
        public GeoView(IxGeoViewProperties properties, IEnumerable<IxGeoItemEdit> items, IEnumerable<IxGeoViewEdit> subviews) {
            _properties = properties;
            m_isValid = false;
            m_isCreated = false;
            m_UpdateXmlDoc = createUpdateDocument();

            m_geoItems = new List<IxGeoItemEdit>();
            if (items != null && items.Count() > 0) {
                m_geoItems.AddRange(items);
            }
            m_geoViews = new List<IxGeoViewEdit>();
            if (subviews != null && subviews.Count() > 0) {
                m_geoViews.AddRange(subviews);
            }

            foreach (IxGeoItemEdit geoItem in m_geoItems) {
                geoItem.setGeoItemUpdateSink(this);
            }

            // Independent (Threaded) subviews keep their own sink, so their updates do not pass
            // through this view's buffer.
            foreach (IxGeoView geoView in m_geoViews) {
                if (!geoView.Indipendent()) {
                    geoView.SetGeoItemUpdateSink(this);
                }
            }

            // A pushing view starts with a fresh buffer and no worker.
            if (_properties.Pushing) {
                m_UpdateXmlDoc = createUpdateDocument();
                m_Worker = null;
            }

            // The timer is only configured here; it starts from checkPush once updates are
            // waiting.
            _updatetimer.Interval = 100;
            _updatetimer.Elapsed += new System.Timers.ElapsedEventHandler(onElapsedTime);

            // m_GeoItemSubsciptionSink is still null at this point, so registration happens later
            // through SetItemSubscribtor or SetGeoItemUpdateSink.
            subscribe();
        }
        public void stop() {
            unSubscribe();
        }
        /// <summary>
        /// Copies the properties through GeoViewProperties, clones every item and subview, and
        /// wires the copies to a new view. Parent, sinks and subscriber are not carried over.
        /// </summary>
        public object Clone() {
            IxGeoViewProperties prop_clone = new GeoViewProperties(_properties);
            IxGeoView clone = new GeoView(prop_clone, m_geoItems.ConvertAll(item => (IxGeoItemEdit)item.Clone()), m_geoViews.ConvertAll(view => (IxGeoViewEdit)view.Clone()));
            return clone;
        }
        public void SetProperties(IxGeoViewProperties properties) {
            _properties = properties;
        }
        /// <summary>
        /// Also re-registers the current items with the subscriber, if one is set.
        /// </summary>
        public void SetGeoItemUpdateSink(IxGeoItemUpdateSink sink) {
            m_GeoItemUpdateSink = sink;
            subscribe();
        }
        /// <summary>
        /// A second call is ignored, so the subscriber cannot be swapped once set.
        /// </summary>
        public void SetItemSubscribtor(IxGeoItemSubscription subscriptor) {
            if (m_GeoItemSubsciptionSink == null) {
                m_GeoItemSubsciptionSink = subscriptor;
                subscribe();
            }
        }      
        public XmlDocument build() {
            XmlDocument test = imp_Build();
            return test;
        }
        /// <summary>
        /// Returns only the folder header document (name, open, snippet, description, region,
        /// look-at) with no children.
        /// </summary>
        public XmlDocument publish() {
            return imp_Publish();
        }
        public void show() {
            if (m_Worker != null) {
                m_Worker.show();
            } else {
                imp_Show();
            }
        }
        public void hide() {
            if (m_Worker != null) {
                m_Worker.hide();
            } else {
                imp_Hide();
            }
        }
        /// <summary>
        /// Creates this view (through the worker or imp_Create) before its subviews, so a subview's
        /// Create fragment reaches a parent that has already sent its own.
        /// </summary>
        public void create() {
            if (m_Worker != null) {
                m_Worker.create();                
            } else {
                imp_Create();
            }
            lock (m_geoViews) {
                foreach (IxGeoView geoView in m_geoViews) {
                    geoView.create();
                }
            }
        }
        /// <summary>
        /// If the view is not yet created, it creates first and then retries once. When creation
        /// fails, for example because no sink is set, m_isCreated stays false and nothing more is
        /// sent.
        /// </summary>
        public void update() {
            if (m_isCreated) {
                if (m_Worker != null) {
                    m_Worker.update();
                } else {
                    imp_Update();
                }
                lock (m_geoViews) {
                    foreach (IxGeoView geoView in m_geoViews) {
                        geoView.update();
                    }
                }
            } else {
                create();
                if (m_isCreated)
                    update();
            }
        }
        /// <summary>
        /// Deletes this view, then each subview, and finally unregisters this view's items from the
        /// subscriber.
        /// </summary>
        public void delete() {
            if (m_Worker != null) {
                m_Worker.delete();
            } else {
                imp_Delete();                
            }

            lock (m_geoViews) {
                foreach (IxGeoView geoView in m_geoViews) {
                    geoView.delete();
                }
            }
            unSubscribe();
        }
        public eGeoItemType Type { get { return eGeoItemType.Folder; } }
        public eGeoItemSubType SubType { get { return eGeoItemSubType.None; } }

        /// <summary>
        /// A view counts as independent when its properties mark it as threaded.
        /// </summary>
        public bool Indipendent() {
            return _properties.Threaded;
        }
        public IxGeoViewProperties Properties {
            get {
                return _properties;
            }
            set {
                _properties = value;
            }
        }

        public bool IsHidden() {
            return m_isHidden;
        }
        public bool IsCreated() {
            return m_isCreated;
        }
        public bool IsValid() {
            return m_isValid;
        }
        public bool IsSelectable() {
            return _properties.IsSelectable;
        }
        /// <summary>
        /// Constant true regardless of the Pushing property.
        /// </summary>
        public bool IsPushing() {
            return true;
        }
        /// <summary>
        /// Matches by property Id against direct subviews first, then direct items. Nested levels
        /// are not searched.
        /// </summary>
        public bool hasChild(IxGeoItemTypeProperties props) {
            foreach (IxGeoView test in m_geoViews) {
                if (test.Properties.Id == props.Id)
                    return true;
            }
            foreach (IxGeoItem test in m_geoItems) {
                if (test.Properties.Id == props.Id)
                    return true;
            }
            return false;
        }
        public bool hasGeoItem(IxGeoItem item) {
            if (m_geoItems.Contains(item)) {
                return true;
            } else {
                return false;
            }
        }
        public bool hasGeoView(IxGeoView view) {
            if (m_geoViews.Contains(view)) {
                return true;
            } else {
                return false;
            }
        }
        public IxGeoView Parent {
            get {
                return m_Parent;
            }
            set {
                m_Parent = (IxGeoViewEdit)value;
            }
        }
        /// <summary>
        /// Returns a new camera object on every read and does not reflect the current camera.
        /// </summary>
        public ICameraInfoGE camPos {
            get {
                return new CameraInfoGEClass();
            } 
        }
        /// <summary>
        /// Returns a new list, so a caller that changes it does not change this view's children.
        /// </summary>
        public IEnumerable<IxGeoItem> childrenItems { 
            get
            {
                List<IxGeoItem> children = new List<IxGeoItem>();
                foreach (IxGeoItem item in m_geoItems)
                {
                    children.Add(item);
                }
                return children;
            } 
        }
        public IEnumerable<IxGeoView> childrenViews { 
            get
            { 
                List<IxGeoView> children = new List<IxGeoView>();
                foreach (IxGeoView item in m_geoViews)
                {
                    children.Add(item);
                }
                return children; 
            }
        }
        /// <summary>
        /// Collects direct items whose coordinates intersect the polygon, then recurses into
        /// subviews. A view that is not selectable returns an empty list, and so do all the
        /// subviews under it.
        /// </summary>
        public IEnumerable<IxGeoItem> itemsInArea(IEnumerable<GPSData> Polygon) {
            List<IxGeoItem> items = new List<IxGeoItem>();
            if (_properties.IsSelectable) {
                lock (m_geoItems) {
                    foreach (IxGeoItem item in m_geoItems) {
                        if (GPSData.Intersecting(Polygon, item.Coordinates)) {
                            items.Add(item);
                        }
                    }
                }
                lock (m_geoViews) {
                    foreach (IxGeoView view in m_geoViews) {
                        items.AddRange(view.itemsInArea(Polygon));
                    }
                }
            }
            return items;
        }
        public IxLevelOfDetail LevelOfDetail {
            get {
                return _properties.LevelOfDetails;
            }
        }
        public DateTime LastUpdate {
            get { return m_LastUpdateTime; }
        }
        /// <summary>
        /// A folder has no geometry of its own, so this is always empty.
        /// </summary>
        public IEnumerable<GPSData> Coordinates {
            get {
                return new List<GPSData>();
            }
        }
        public IxGeoCameraData CameraPosition {
            get {
                return _properties.CameraInfo;
            }
        }
        public string Href {
            get {
                return _properties.Href;
            }
        }

        /// <summary>
        /// An order below zero or above Count appends. For example, with 3 subviews, order 5
        /// appends and order 1 inserts before the current second entry. Independent subviews are
        /// added without taking this view as their sink.
        /// </summary>
        public void addChild(IxGeoView view, int order) {
            lock (m_geoViews) {
                if (view != null) {
                    if (order < 0 || order > m_geoViews.Count) {
                        m_geoViews.Add((IxGeoViewEdit)view);
                    } else {
                        m_geoViews.Insert(order, (IxGeoViewEdit)view);
                    }
                    if (!view.Indipendent()) {
                        view.SetGeoItemUpdateSink(this);
                    }
                }
            }
        }
        /// <summary>
        /// Does not reset the removed subview's sink, which still refers to this view.
        /// </summary>
        public void removeChild(IxGeoView view) {
            lock (m_geoViews) {
                if (view != null) {
                    if (m_geoViews.Contains(view)) {
                        m_geoViews.Remove((IxGeoViewEdit)view);
                    }
                }
            }
        }
        /// <summary>
        /// Same ordering rule as for subviews, but every added item gets this view as its sink. The
        /// subscriber is not told about it until subscribe runs again.
        /// </summary>
        public void addChild(IxGeoItem item, int order) {
            lock (m_geoItems) {
                if (item != null) {
                    if (order < 0 || order > m_geoItems.Count) {
                        m_geoItems.Add((IxGeoItemEdit)item);
                    } else {
                        m_geoItems.Insert(order, (IxGeoItemEdit)item);
                    }
                    item.setGeoItemUpdateSink(this);
                }
            }
        }
        public void removeChild(IxGeoItem item) {
            lock (m_geoItems) {
                if (item != null) {
                    if (m_geoItems.Contains(item)) {
                        m_geoItems.Remove((IxGeoItemEdit)item);
                    }
                }
            }
        }
        /// <summary>
        /// Empties this view's items and, recursively, the items of all subviews, but keeps the
        /// subview list itself.
        /// </summary>
        public void clear() {
            lock (m_geoItems) {
                m_geoItems.Clear();
            }
            lock (m_geoViews) {
                foreach (IxGeoViewEdit itemsObj in m_geoViews) {
                    itemsObj.clear();
                }
            }
        }
        public void cmd_Show() {
            imp_Show();
        }
        public void cmd_Update() {
            imp_Show();
        }
        public void cmd_Hide() {
            imp_Hide();
        }
        public void cmd_Delete() {
            imp_Delete();
        }
        /// <summary>
        /// Intentionally does nothing for a folder view.
        /// </summary>
        public void cmd_Mark() {
        }
        public void cmd_Reset() {
            imp_Build();
        }
        public XmlDocument imp_Publish() {
            XmlDocument doc = createBuildDocument();
            return doc;
        }
        /// <summary>
        /// Writes a NetworkLink for each subview, pointing at its Href, and then each item's build
        /// element into the Document node. m_isCreated and m_isValid become true only if this
        /// completes; on an exception the partial document is still returned.
        /// </summary>
        public XmlDocument imp_Build() {
            m_isValid = false;
            XmlDocument kmlDoc = createBuildDocument();
            XmlElement kmlElement = getNode(kmlDoc, "Document");
            try {

                XmlElement netLinkElement;

                foreach (IxGeoView geoView in m_geoViews) {
                    netLinkElement = createNetworkLink(geoView.Properties.Name, geoView.Properties.Href, kmlDoc);
                    if (netLinkElement != null)
                        kmlElement.AppendChild(netLinkElement);
                }

                XmlElement changeElement;
                foreach (IxGeoItemEdit geoItem in m_geoItems) {
                    changeElement = geoItem.build(kmlDoc);
                    if (changeElement != null)
                        kmlElement.AppendChild(changeElement);
                }

                m_isCreated = true;
                m_isValid = true;
            } catch (XmlException ex) {
                System.Diagnostics.Trace.WriteLine(
                    "XmlException While Working in view '" +
                    _properties.Id +
                    "' : " + ex.Message + ", " + ex.StackTrace);
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(
                    "Exception While Working in view '" +
                    _properties.Id +
                    "' : " + ex.Message + ", " + ex.StackTrace);
            }
            return kmlDoc;
        }

        /// <summary>
        /// Sends the Change of all items straight to the sink and bypasses the buffer. m_isValid is
        /// false for the duration and is left false if an item throws.
        /// </summary>
        public void imp_Update() {
            lock (m_geoItems) {
                lock (m_UpdateLock) {
                    try {
                        if (m_GeoItemUpdateSink != null) {
                            m_isValid = false;
                            XmlDocument kmlDoc = createUpdateDocument();
                            // getNode creates the Change element under Update, because a fresh
                            // update document has none.
                            XmlElement kmlElement = getNode(kmlDoc, "Change");
                            XmlElement updateElement;
                            foreach (IxGeoItemEdit geoItem in m_geoItems) {
                                updateElement = geoItem.update(kmlDoc);
                                if (updateElement != null) {
                                    kmlElement.AppendChild(updateElement);
                                }
                            }
                            m_LastUpdateTime = DateTime.Now;
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, kmlDoc);
                           
                            m_isCreated = true;
                            m_isValid = true;
                        }
                    } catch (XmlException ex) {
                        System.Diagnostics.Trace.WriteLine(
                            "XmlException While Working in view '" +
                            _properties.Id +
                            "' : " + ex.Message + ", " + ex.StackTrace);
                    } catch (Exception ex) {
                        System.Diagnostics.Trace.WriteLine(
                            "Exception While Working in view '" +
                            _properties.Id +
                            "' : " + ex.Message + ", " + ex.StackTrace);
                    }
                }
            }
        }
        /// <summary>
        /// Sends one update document whose Create holds a Document targeted at this view,
        /// containing each item's create element. It re-registers the items and marks the view as
        /// created.
        /// </summary>
        public void imp_Create() {
            lock (m_geoItems) {
                lock(m_UpdateLock) {
                    try {
                        if (m_GeoItemUpdateSink != null) {
                            m_isValid = false;
                            XmlDocument kmlDoc = createUpdateDocument();
                            // Must run before the Document lookup below, because the targeted
                            // Document only exists after getNode has created the Create element.
                            getNode(kmlDoc, "Create");
                            XmlElement kmlElement = getNode(kmlDoc, "Document");
                            XmlElement createElement;
                            foreach (IxGeoItemEdit geoItem in m_geoItems) {
                                createElement = geoItem.create(kmlDoc);
                                if (createElement != null) {
                                    kmlElement.AppendChild(createElement);
                                }
                            }
                            m_LastUpdateTime = DateTime.Now;
                            subscribe();
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, kmlDoc);
                            m_isCreated = true;
                            m_isValid = true;
                        }
                    } catch (Exception ex) {
                        System.Diagnostics.Trace.WriteLine(
                            "GeoView '" + _properties.Name +
                            "': imp_Create - Exception:" + ex.Message +
                            ", " + ex.StackTrace);
                    }
                }
            }
        }
        /// <summary>
        /// Sends one Delete holding each item's delete element. The subviews and the subscriber are
        /// handled by delete().
        /// </summary>
        public void imp_Delete() {
            lock (m_geoItems) {
                try {
                    if (m_GeoItemUpdateSink != null) {
                        m_isValid = false;
                        XmlDocument kmlDoc = createUpdateDocument();
                        XmlElement kmlElement = getNode(kmlDoc, "Delete");
                        XmlElement deleteElement;
                        foreach (IxGeoItemEdit geoItem in m_geoItems) {
                            deleteElement = geoItem.delete(kmlDoc);
                            if (deleteElement != null) {
                                kmlElement.AppendChild(deleteElement);
                            }
                        }
                        m_isCreated = true;
                        m_isValid = true;
                        m_LastUpdateTime = DateTime.Now;
                        m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, kmlDoc);
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(
                        "GeoView '" + _properties.Name +
                        "': imp_Create - Exception:" + ex.Message +
                        ", " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Sends the hide only once and never for a decoration view. A view that is already hidden,
        /// or marked as decoration, sends nothing.
        /// </summary>
        public void imp_Hide() {
            lock (m_geoItems) {
                try {
                    if (m_GeoItemUpdateSink != null) {
                        XmlDocument kmlDoc = createUpdateDocument();
                        if (!m_isHidden && !_properties.IsDecoration) {
                            // Set before updateView so that the generated visibility and open
                            // values are "0".
                            m_isHidden = true;
                            XmlElement kmlElement = getNode(kmlDoc, "Change");
                            XmlElement updateElement = updateView(kmlDoc);
                            kmlElement.AppendChild(updateElement);
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, kmlDoc);
                            m_LastUpdateTime = DateTime.Now;
                        }
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(
                        "GeoView '" + _properties.Name +
                        "': imp_Hide - Exception:" + ex.Message +
                        ", " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Sends only when the view is currently hidden, so repeated calls after the first do
        /// nothing.
        /// </summary>
        public void imp_Show() {
            lock (m_geoItems) {
                try {
                    if (m_GeoItemUpdateSink != null) {
                        XmlDocument kmlDoc = createUpdateDocument();
                        if (m_isHidden) {
                            // Cleared before updateView so that visibility and open are written as
                            // "1".
                            m_isHidden = false;
                            XmlElement kmlElement = getNode(kmlDoc, "Change");
                            XmlElement updateElement = updateView(kmlDoc);
                            kmlElement.AppendChild(updateElement);
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, kmlDoc);
                            m_LastUpdateTime = DateTime.Now;
                        }
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine(
                        "GeoView '" + _properties.Name +
                        "': imp_Show - Exception:" + ex.Message +
                        ", " + ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Sends the buffered document and starts a new one. Before creation, it only pushes the
        /// next allowed time 350 ms ahead and keeps the buffer, so child updates collected before
        /// create are sent later.
        /// </summary>
        public void imp_PushUpdate() {
            lock (m_UpdateLock) {
                if (!this.IsCreated()) {
                    m_NextUpdateTime = System.DateTime.Now.AddMilliseconds(m_UpdateBufferMilliSeconds);
                    return;
                }
                try {
                    cleanUpTempDoc(m_UpdateXmlDoc);
                    if (m_GeoItemUpdateSink != null) {
                        m_LastUpdateTime = DateTime.Now;
                        m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, m_UpdateXmlDoc);
                        m_LastUpdateTime = DateTime.Now;
                        m_UpdateXmlDoc = createUpdateDocument();
                        m_NextUpdateTime = System.DateTime.Now.AddMilliseconds(m_UpdateBufferMilliSeconds);
                        // Resetting the count together with the buffer keeps the early-push
                        // threshold relative to the current buffer.
                        m_Updates = 0;
                    }
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine("GeoView: " + _properties.Id + " '" + _properties.Name + "':  Exeption on Update View: " + ex.Message + ", " + ex.StackTrace);
                }
            }
        }
        
        /// <summary>
        /// Produces kml &gt; Document with id set to the fixed prefix plus the view Id, which is
        /// the same target id that update fragments use. Snippet and Description must be non-null,
        /// and each is written only when it is non-empty.
        /// </summary>
        private XmlDocument createBuildDocument() {
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", ""));

            XmlElement kmlElement = xmlDoc.CreateElement("kml");
            kmlElement.SetAttribute("xmlns", "http://www.opengis.net/kml/2.2");

            XmlElement element = xmlDoc.CreateElement("Document");
            element.SetAttribute("id", "SiguardElement" + _properties.Id);

            kmlElement.AppendChild(element);

            XmlElement docElement = xmlDoc.CreateElement("name");
            docElement.InnerText = _properties.Name;
            element.AppendChild(docElement);

            XmlElement openDocElement = xmlDoc.CreateElement("open");
            openDocElement.InnerText = "1";
            element.AppendChild(openDocElement);
            if (_properties.Snippet.Length > 0) {
                XmlElement shippingElement = xmlDoc.CreateElement("snippet"); ;
                shippingElement.InnerText = _properties.Snippet;
                element.AppendChild(shippingElement);
            }
            if (_properties.Description.Length > 0) {
                XmlElement descrElement = xmlDoc.CreateElement("description");
                descrElement.InnerText = _properties.Description;
                element.AppendChild(descrElement);
            }
            if (_properties.LevelOfDetails != null) {
                XmlElement regionElement = _properties.LevelOfDetails.CreateRegion(xmlDoc);
                element.AppendChild(regionElement);
            }
            if (_properties.CameraInfo != null) {
                XmlElement lookatElement = _properties.CameraInfo.CreateLookAt(xmlDoc);
                element.AppendChild(lookatElement);
            }
            xmlDoc.AppendChild(kmlElement);
            return xmlDoc;
        }
        /// <summary>
        /// Produces kml &gt; NetworkLinkControl &gt; Update &gt; targetHref=Href. Change, Create or
        /// Delete sections are added later by getNode or MergeChildElements.
        /// </summary>
        private XmlDocument createUpdateDocument() {
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", ""));
            XmlElement kmlElement = xmlDoc.CreateElement("kml");
            kmlElement.SetAttribute("xmlns", "http://www.opengis.net/kml/2.2");

            xmlDoc.AppendChild(kmlElement);
            XmlElement element = xmlDoc.CreateElement("NetworkLinkControl");
            kmlElement.AppendChild(element);

            XmlElement updateElement = xmlDoc.CreateElement("Update");
            element.AppendChild(updateElement);
            XmlElement kmlTarget = xmlDoc.CreateElement("targetHref");
            kmlTarget.InnerText = _properties.Href;
            updateElement.AppendChild(kmlTarget);
            return xmlDoc;
        }
        /// <summary>
        /// With ShowChildrenList the list item type is "check"; otherwise it is
        /// "checkHideChildren".
        /// </summary>
        private XmlElement createListStyle(XmlDocument xmlDoc) {
            XmlElement element = xmlDoc.CreateElement("ListStyle");
            XmlElement typeElement = xmlDoc.CreateElement("listItemType");
            if (_properties.ShowChildrenList) {
                typeElement.InnerText = "check";
            } else {
                typeElement.InnerText = "checkHideChildren";
            }
            element.AppendChild(typeElement);
            return element;
        }
        private void cleanUpTempDoc(XmlDocument xmldoc) {
        }
        /// <summary>
        /// Builds NetworkLink &gt; name plus Url &gt; href; name and refString are written as
        /// given.
        /// </summary>
        private XmlElement createNetworkLink(string name, string refString, XmlDocument refDoc) {
            XmlElement element = refDoc.CreateElement("NetworkLink");

            XmlElement elementName = refDoc.CreateElement("name");
            elementName.InnerText = name;

            XmlElement elementUrl = refDoc.CreateElement("Url");
            XmlElement elementHref = refDoc.CreateElement("href");
            elementHref.InnerText = refString;

            element.AppendChild(elementName);
            element.AppendChild(elementUrl);
            elementUrl.AppendChild(elementHref);

            return element;
        }
        /// <summary>
        /// Returns the first element with the given tag. If none exists, it creates Change, Create
        /// or Delete under the first Update element. For Create it also adds the targeted Document,
        /// yet still returns the Create element. Any other missing tag gives null.
        /// </summary>
        private XmlElement getNode(XmlDocument xmlDoc, string node) {
            XmlNodeList change = xmlDoc.GetElementsByTagName(node);
            if (change != null && change.Count > 0) {
                foreach (XmlNode childList in change) {
                    if (childList.NodeType == XmlNodeType.Element) {
                        return (XmlElement)childList;
                    }
                }
            } else {
                XmlNodeList update = xmlDoc.GetElementsByTagName("Update");
                if (update.Count > 0) {
                    if (update.Item(0).NodeType != XmlNodeType.Element)
                        return null;
                    XmlElement updateParent = (XmlElement)update[0];
                    switch (node) {
                        case "Change":
                            XmlElement changeElement = xmlDoc.CreateElement("Change");
                            updateParent.AppendChild(changeElement);
                            return changeElement;
                        case "Create":
                            XmlElement createElement = xmlDoc.CreateElement("Create");
                            updateParent.AppendChild(createElement);
                            XmlElement docElement = xmlDoc.CreateElement("Document");
                            docElement.SetAttribute("targetId", "SiguardElement" + _properties.Id);
                            createElement.AppendChild(docElement);

                            return createElement;
                        case "Delete":
                            XmlElement deleteElement = xmlDoc.CreateElement("Delete");
                            updateParent.AppendChild(deleteElement);
                            return deleteElement;
                        default:
                            break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a Document targeted at this view by id, carrying name plus visibility and open
        /// values that both follow m_isHidden: "0" when hidden, "1" otherwise.
        /// </summary>
        private XmlElement updateView(XmlDocument kmlDoc) {
            XmlElement nameElement;
            XmlElement element = kmlDoc.CreateElement("Document");
            element.SetAttribute("targetId", "SiguardElement" + _properties.Id);
            nameElement = kmlDoc.CreateElement("name");
            nameElement.InnerText = _properties.Name;
            element.AppendChild(nameElement);

            nameElement = kmlDoc.CreateElement("visibility");
            if (m_isHidden) {
                nameElement.InnerText = "0";
            } else {
                nameElement.InnerText = "1";
            }
            element.AppendChild(nameElement);
            nameElement = kmlDoc.CreateElement("open");
            if (m_isHidden) {
                nameElement.InnerText = "0";
            } else {
                nameElement.InnerText = "1";
            }
            element.AppendChild(nameElement);
            return element;
        }
        /// <summary>
        /// Runs on a timer thread, not the caller's thread.
        /// </summary>
        void onElapsedTime(object sender, ElapsedEventArgs e) {
            checkPush();
        }
        /// <summary>
        /// Pushes when the buffer time has passed or more than m_MaxUpdates elements are waiting,
        /// then stops the timer. Otherwise it keeps the timer running while anything is buffered.
        /// For example, 3 updates arriving 100 ms after a push wait roughly 250 ms more before
        /// being sent.
        /// </summary>
        void checkPush() {
            if (m_NextUpdateTime < DateTime.Now || m_Updates > m_MaxUpdates) {
                if (m_Worker != null) {
                    m_Worker.incrementalUpdate();
                } else {
                    imp_PushUpdate();
                }
                _updatetimer.Stop();
            } else {
                if (m_Updates > 0) {
                    _updatetimer.Start();
                }
            }
        }
        /// <summary>
        /// Id is not used. The three sections are merged in the order Change, Create, Delete, and
        /// checkPush runs after the lock is released because imp_PushUpdate takes the same lock.
        /// </summary>
        public void onGeoItemUpdate(string Id, XmlDocument kmlDoc) {
            lock (m_UpdateLock) {
                if (kmlDoc.ChildNodes.Count > 0) {
                    MergeChildElements("Change", m_UpdateXmlDoc, kmlDoc);
                    MergeChildElements("Create", m_UpdateXmlDoc, kmlDoc);
                    MergeChildElements("Delete", m_UpdateXmlDoc, kmlDoc);
                }
            }
            checkPush();
        }
        /// <summary>
        /// Registers the direct items only; subviews register their own.
        /// </summary>
        private void subscribe() {
            if (m_GeoItemSubsciptionSink != null) {
                m_GeoItemSubsciptionSink.RegisterGeoItems(childrenItems);
            }
        }
        private void unSubscribe() {
            if (m_GeoItemSubsciptionSink != null) {
                m_GeoItemSubsciptionSink.UnregisterGeoItems(childrenItems);
            }
        }
        /// <summary>
        /// Copies each child of every TagName section in XmlFromMerge into the first matching
        /// section of XmlToMerge, creating that section under Update if it is missing. For Create
        /// the target is the Document inside the new Create. A copied child whose targetId matches
        /// a child already in the target replaces it; any other child is appended.
        /// </summary>
        private void MergeChildElements(string TagName, XmlDocument XmlToMerge, XmlDocument XmlFromMerge) {
            // Maps targetId to existing target child. Only the first child per targetId is kept,
            // and the map is not updated during the merge.
            Dictionary<string, XmlElement> cT = new Dictionary<string, XmlElement>();
            if (XmlToMerge == null || XmlFromMerge == null)
                return;
            XmlNodeList nodesFromMerge = XmlFromMerge.GetElementsByTagName(TagName);
            if (nodesFromMerge == null || nodesFromMerge.Count == 0)
                return;
            XmlNodeList nodesToMerge = XmlToMerge.GetElementsByTagName(TagName);
            if (nodesToMerge == null || nodesToMerge.Count == 0) {
                XmlNodeList update = XmlToMerge.GetElementsByTagName("Update");
                if (update.Count > 0) {
                    if (update.Item(0).NodeType == XmlNodeType.Element) {
                        XmlElement updateParent = (XmlElement)update[0];

                        switch (TagName) {
                            case "Change":
                                XmlElement changeElement = XmlToMerge.CreateElement("Change");
                                updateParent.AppendChild(changeElement);
                                break;
                            case "Create":
                                XmlElement createElement = XmlToMerge.CreateElement("Create");
                                updateParent.AppendChild(createElement);
                                XmlElement docElement = XmlToMerge.CreateElement("Document");
                                docElement.SetAttribute("targetId", "SiguardElement" + _properties.Id);
                                createElement.AppendChild(docElement);
                                // New Create sections merge into their inner Document, so
                                // fragments land inside the targeted folder.
                                TagName = "Document";
                                break;
                            case "Delete":
                                XmlElement deleteElement = XmlToMerge.CreateElement("Delete");
                                updateParent.AppendChild(deleteElement);
                                break;
                        }
                    }
                }
                nodesToMerge = XmlToMerge.GetElementsByTagName(TagName);
            }
            if (nodesToMerge == null || nodesToMerge.Count == 0)
                if (nodesToMerge.Item(0).NodeType != XmlNodeType.Element)
                    return;

            XmlElement parent = (XmlElement)nodesToMerge.Item(0);

            // Indexes the target's existing children so that a later update for the same target
            // replaces the earlier one instead of piling up.
            foreach (XmlNode mergeNode in parent.ChildNodes) {
                    if (mergeNode.NodeType == XmlNodeType.Element) {
                        foreach (XmlAttribute arrt in mergeNode.Attributes) {
                            if (arrt.Name == "targetId") {
                                if (cT.ContainsKey(arrt.InnerText)) {
                                    break;
                                }
                                cT.Add(arrt.InnerText, (XmlElement)mergeNode);
                                break;
                            }
                        }
                    }
            }
            XmlNode clone = null;
            XmlElement mergingElem = null;
            foreach (XmlNode outerItem in nodesFromMerge) { //(XmlNodeList)
				if (outerItem.NodeType == XmlNodeType.Element) {
					foreach (XmlNode mergingNode in outerItem.ChildNodes) { //(XmlNodeList)
						
						bool found = false;
						foreach (XmlAttribute arrt in mergingNode.Attributes) {
							if (arrt.Name == "targetId") {
								if (cT.ContainsKey(arrt.InnerText)) {
									mergingElem = cT[arrt.InnerText];
									found = true;
									break;
								}
							}
						}
						// ImportNode makes a deep copy owned by the buffer document; nodes from
						// another document cannot be inserted directly.
						clone = XmlToMerge.ImportNode(mergingNode, true);
						// Example: the buffer holds a child with targetId "a"; incoming children
						// target "a" and "b". Then "a" is replaced, "b" is appended, and m_Updates
						// rises by 2. Two incoming children with the same new targetId are both
						// appended.
						if (found) {
							parent.ReplaceChild(clone, mergingElem);
						} else {
							parent.AppendChild(clone);
						}
						m_Updates++;
					}
				}
            }
        }
        /// <summary>
        /// Returns the element's "id" attribute, or an empty string if it has none.
        /// </summary>
        private string getId(XmlElement elem) {
            for (int i = 0; i < elem.Attributes.Count; i++) {
                if (elem.Attributes[i].Name == "id") {
                    return elem.Attributes[i].Value;
                }
            }
            return "";
        }
    }
}
