/*
 * Models one folder in a tree of map views and keeps that folder, its child views and its geo
 * items in step with a KML consumer reached through an update sink. A full KML Document can be
 * built for the folder, and incremental NetworkLinkControl/Update documents carry Create, Change
 * and Delete sections. The show, hide, create, update and delete calls either go to an optional
 * worker or build one of these update documents directly and hand it to the sink under this view's
 * Id. Child items report their own KML fragments back through onGeoItemUpdate; these are merged
 * into a shared buffered update document and then pushed. m_geoItems, m_geoViews and m_UpdateLock
 * serve as locks, and update() first runs create() when the folder has not yet been created.
 */
#pragma warning disable 1591

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using EARTHLib;
    using Siemens.Energy.Siguard.Engineer.Common.Library;
    using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// A KML folder node that holds child views and child items. It acts as the update sink for its
    /// own items and forwards the KML it builds to its own update sink.
    /// </summary>
    public class GeoView : IxGeoViewEdit, IxGeoView, ICloneable, IxGeoViewImp, IxGeoItemUpdateSink, IxGeoObjectCommands
    {
        /// <summary>
        /// The up.
        /// </summary>
        /// 
        int up;
        /// <summary>
        /// Buffer interval in milliseconds for the next-update timestamp. imp_PushUpdate sets the
        /// next time to now plus 250 ms while the view is not yet created, and to now plus three
        /// times this value (750 ms) after a successful push.
        /// </summary>
        private int m_UpdateBufferMilliSeconds=250;
        /// <summary>
        /// Source of the Id, Name, Href and display options. The Id is used in the network link
        /// file name, in the root Document id ("SiguardElement" + Id) and in every call to the
        /// update sink.
        /// </summary>
        private IxGeoViewProperties _properties;

        /// <summary>
        /// The m_Geo item update sink.
        /// </summary>
        private IxGeoItemUpdateSink m_GeoItemUpdateSink;
        /// <summary>
        /// Receives registrations of this view's items. Only the first subscriptor passed to
        /// SetItemSubscribtor is kept.
        /// </summary>
        private IxGeoItemSubscription m_GeoItemSubsciptionSink;
        /// <summary>
        /// The m_ update xml doc.
        /// </summary>
        private XmlDocument m_UpdateXmlDoc;
        /// <summary>
        /// Guards the buffered update document m_UpdateXmlDoc. imp_Update and imp_Create take
        /// m_geoItems first and this lock second; onGeoItemUpdate and imp_PushUpdate take only this
        /// lock.
        /// </summary>
        private readonly object m_UpdateLock = new object();

        /// <summary>
        /// The m_is valid.
        /// </summary>
        private bool m_isValid;
        /// <summary>
        /// Set by a successful imp_Build, imp_Update, imp_Create or imp_Delete. update() and
        /// imp_PushUpdate use it to decide whether to create first or to defer pushing.
        /// </summary>
        private bool m_isCreated;
        /// <summary>
        /// Starts false and is changed only by imp_Hide and imp_Show. updateView reads it to write
        /// visibility and open as 0 or 1.
        /// </summary>
        private bool m_isHidden;

        /// <summary>
        /// The m_geo items.
        /// </summary>
        private List<IxGeoItemEdit> m_geoItems;
        /// <summary>
        /// Child views in display order; the list object itself also serves as the lock for changes
        /// and for recursive walks.
        /// </summary>
        private List<IxGeoViewEdit> m_geoViews;
        /// <summary>
        /// Set by the parent's addChild and cleared by its removeChild through vParent.
        /// </summary>
        private IxGeoViewEdit m_Parent;
        private DateTime m_LastUpdateTime;
        private DateTime m_NextUpdateTime;
        /// <summary>
        /// When non-null, show, hide, create, update, delete and checkPush delegate to the worker
        /// instead of running the imp_ methods in this class.
        /// </summary>
        private GeoViewWorker m_Worker;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoView"/> class.
        /// </summary>
        /// <param name="properties">
        /// The properties.
        /// </param>
        public GeoView(IxGeoViewProperties properties)
        {
            // The properties object is kept by reference, so setting NetworkLink here also changes
            // the caller's object. For example, Id "7" gives "SiguardLayer7.kml".
            _properties = properties;
            _properties.NetworkLink = "SiguardLayer" + _properties.Id + ".kml";
            m_isValid = false;
            m_isCreated = false;
            // The buffer reads _properties.Href for its targetHref, so it must be created after
            // the properties are assigned.
            m_UpdateXmlDoc = createUpdateDocument();
            m_geoItems = new List<IxGeoItemEdit>();
            m_geoViews = new List<IxGeoViewEdit>();
            if (_properties.Pushing)
            {
                m_UpdateXmlDoc = createUpdateDocument();
                m_Worker = null;
            }

            // Both sinks are still null at this point, so no items are registered yet.
            // Registration runs again when SetGeoItemUpdateSink or SetItemSubscribtor is called.
            this.subscribe();
        }

        /// <summary>
        /// Stops and disposes the worker when there is one; without a worker the call does nothing.
        /// </summary>
        public void stop()
        {
            if (m_Worker != null)
            {
                m_Worker.stop();
                m_Worker.Dispose();
            }
        }


        #region IxGeoViewEdit members

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // The clone gets a copy of the properties and therefore gets its own NetworkLink from
            // the constructor.
            IxGeoViewProperties props = new GeoViewProperties(_properties);
            GeoView newView = new GeoView(props);

            // Children are cloned in their current order. Each index i equals the clone's current
            // child count, so every child lands at the end. Child views receive the clone's update
            // sink, which is null at this point, and cloned items get the clone itself as their
            // sink.
            int i = 0;
            foreach (IxGeoView view in m_geoViews)
            {
                newView.addChild((IxGeoViewEdit)view.Clone(), i);
                i++;
            }
            i = 0;
            foreach (IxGeoItem item in childrenItems)
            {
                newView.addChild((IxGeoItem)item.Clone(), i);
                i++;
            }
            return newView;
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public void SetProperties(IxGeoViewProperties properties)
        {
            // Recomputes NetworkLink from the new Id. m_UpdateXmlDoc keeps the targetHref it was
            // created with until the next createUpdateDocument call.
            _properties = properties;
            _properties.NetworkLink = "SiguardLayer" + _properties.Id+ ".kml";
        }
        #endregion

        /// <summary>
        /// Sets GeoItem Update Sink.
        /// </summary>
        /// <param name="sink">
        /// he Geo item update sink.
        /// </param>
        public void SetGeoItemUpdateSink(IxGeoItemUpdateSink sink)
        {
            // addChild passes the parent's sink here. Calling subscribe registers the current
            // items again with the subscription sink, if one is set.
            m_GeoItemUpdateSink = sink;
            subscribe();
        }

        public void SetItemSubscribtor(IxGeoItemSubscription subscriptor)
        {
            // Later subscriptors are ignored once one is set, so items are registered with only
            // the first one.
            if (m_GeoItemSubsciptionSink == null)
            {
                m_GeoItemSubsciptionSink = subscriptor;
                this.subscribe();
            }
        }

        #region IxGeoView members

        /// <summary>
        /// Reads the GeographicView as an XmlDocument.
        /// </summary>
        /// <returns>
        /// The build.
        /// </returns>
        public XmlDocument build()
        {
            // Returns the full KML document: the folder header, a NetworkLink for each child view
            // and each item's built element. Building marks the view as created and valid.
            XmlDocument xmlDoc = imp_Build();
            return xmlDoc;
        }

        /// <summary>
        /// Builds the Geoview and pushes update.
        /// </summary>
        /// <returns>
        /// The publish.
        /// </returns>
        public XmlDocument publish()
        {
            // Returns only the folder header document from createBuildDocument, without child
            // links or items, and hands nothing to the sink.
            return imp_Publish();

        }

        /// <summary>
        /// Shows all IxGeoItems in the GeoView.
        /// </summary>
        public void show()
        {
            // Unlike create, update and delete, this method does not recurse into child views.
            if (m_Worker != null)
            {
                m_Worker.show();
            }
            else
            {
                this.imp_Show();
            }
        }

        /// <summary>
        /// Hides all IxGeoItems in the GeoView.
        /// </summary>
        public void hide()
        {
            if (m_Worker != null)
            {
                m_Worker.hide();
            }
            else
            {
                this.imp_Hide();
            }
        }

        /// <summary>
        /// Create all IxGeoItems in the GeoView.
        /// </summary>
        public void create()
        {
            // Creates this folder's items first and then each child view, holding the child-view
            // lock while it walks them.
            if (m_Worker != null)
            {
                m_Worker.create();
            }
            else
            {
                this.imp_Create();
            }
            lock (m_geoViews)
            {
                foreach (IxGeoView view in m_geoViews)
                {
                    view.create();
                }
            }
        }

        /// <summary>
        /// Updates all IxGeoItems in the GeoView.
        /// If the KML is not referenced yet, it will be created
        /// with a subsequent update call.
        /// </summary>
        public void update()
        {
            // If the view is already created, it updates itself and then every child view.
            if (m_isCreated)
            {
                if (m_Worker != null)
                {
                    m_Worker.update();
                }
                else
                {
                    this.imp_Update();
                }
                lock (m_geoViews)
                {
                    foreach (IxGeoView view in m_geoViews)
                    {
                        view.update();
                    }
                }
            }
            else
            {
                // Not yet created: create() runs first, and update recurses only if creation
                // succeeded. Without an update sink imp_Create changes nothing, m_isCreated stays
                // false and the method returns without recursing.
                create();
                if (m_isCreated)
                {
                    update();
                }
            }
        }

        /// <summary>
        /// Deletes all IxGeoItems in the GeoView.
        /// </summary>
        public void delete()
        {
            // Sends the deletion for this folder's items, then deletes the child views and finally
            // unregisters this folder's items. m_isCreated remains true afterwards.
            if (m_Worker != null)
            {
                m_Worker.delete();
            }
            else
            {
                this.imp_Delete();
            }

            lock (m_geoViews)
            {
                foreach (IxGeoView childView in m_geoViews)
                {
                    childView.delete();

                }
            }
            unSubscribe();
        }

        /// <summary>
        /// Type of the GeoView
        /// always Folder
        /// </summary>
        public eGeoItemType Type
        {
            // Views always report themselves as KML folders, whatever their properties hold.
            get { return eGeoItemType.Folder; }
        }
        /// <summary>
        /// Subtype of the GeoView.
        /// always eGeoItemSubType.None
        /// </summary>
        public eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.None; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public IxGeoViewProperties Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }


        /// <summary>
        /// Determines whether this instance is hidden.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is hidden; otherwise, <c>false</c>.
        /// </returns>
        public bool IsHidden()
        {
            return m_isHidden;
        }

        public bool IsCreated()
        {
            return m_isCreated;
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid()
        {
            return m_isValid;
        }

        /// <summary>
        /// Determines whether this instance is selectable.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is selectable; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSelectable()
        {
            return _properties.IsSelectable;
        }

        /// <summary>
        /// Determines whether this instance is pushing.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is pushing; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPushing()
        {
            // Returns true regardless of _properties.Pushing.
            return true;
        }


        /// <summary>
        /// Haschild the specified item.
        /// </summary>
        /// <param name="props">The props.</param>
        /// <returns></returns>
        public bool hasChild(IxGeoItemTypeProperties props)
        {
            // Checks only direct children by Id, child views first and then items; grandchildren
            // are not searched.
            foreach (IxGeoView geoView in m_geoViews)
            {
                if (geoView.Properties.Id == props.Id)
                {
                    return true;
                }
            }

            foreach (IxGeoItem item in m_geoItems)
            {
                if (item.Properties.Id == props.Id)
                {
                    return true;
                }
            }
            return false;
        }

        public bool hasGeoItem(IxGeoItem item)
        {
            // Matches by reference through List.Contains. A non-null argument that does not
            // implement IxGeoItemEdit makes the cast throw InvalidCastException.
            if (m_geoItems.Contains((IxGeoItemEdit)item))
            {
                return true;
            }
            return false;
        }

        public bool hasGeoView(IxGeoView view)
        {
            // Same reference check for child views; the argument must implement IxGeoViewEdit.
            if (m_geoViews.Contains((IxGeoViewEdit)view))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public IxGeoView Parent
        {
            get
            {
                return m_Parent;
            }
        }
        /// <summary>
        /// Writable twin of Parent, used by addChild and removeChild on the parent to link and
        /// unlink a child.
        /// </summary>
        public IxGeoViewEdit vParent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                m_Parent = value;
            }

        }

        public ICameraInfoGE camPos
        {
            get
            {
                // Creates a new EARTHLib camera info object on every read, so no camera state is
                // kept between reads.
                return new CameraInfoGEClass();
            }
        }
        /// <summary>
        /// childrenItems
        /// </summary>
        public IEnumerable<IxGeoItem> childrenItems
        { 
            get 
            { 
                 // Returns a snapshot copy, so callers can enumerate it while the list changes.
                 // The copy is made without taking the m_geoItems lock.
                 List<IxGeoItem> items = new List<IxGeoItem>();
                 foreach (IxGeoItemEdit item in m_geoItems)
                 {
                     items.Add((IxGeoItem)item);
                 }
                 return items;
            } 
        }
        public IEnumerable<IxGeoView> childrenViews
        { 
            get 
            { 
                List<IxGeoView> views = new List<IxGeoView>();
                foreach (IxGeoViewEdit view in m_geoViews)
                {
                    views.Add((IxGeoView)view);
                }
                return views;
            } 
        }

        public IEnumerable<IxGeoItem> itemsInArea(IEnumerable<GPSData> Polygon)
        {
            // Returns nothing when this view is not selectable, and then its child views are not
            // searched either. Each child view applies its own selectable check.
            List<IxGeoItem> lst = new List<IxGeoItem>();
            if (_properties.IsSelectable == true)
            {
                lock (m_geoItems)
                {
                    foreach (IxGeoItem item in m_geoItems)
                    {
                        // Collects each direct item whose coordinates intersect the polygon, then
                        // appends the results gathered recursively from the child views.
                        if (GPSData.Intersecting(Polygon, item.Coordinates) == true)
                        {
                            lst.Add(item);
                        }

                    }
                }

                lock (m_geoViews)
                {
                    foreach (IxGeoView view in m_geoViews)
                    {
                        lst.AddRange(view.itemsInArea(Polygon));
                    }
                }
            }
            // The result is a fresh list, empty when nothing matched.
            return lst;

        }

        /// <summary>
        /// Level of details.
        /// </summary>
        /// <value>The level of details.</value>
        public IxLevelOfDetail LevelOfDetail
        {
            get
            {
                return _properties.LevelOfDetails;
            }
        }
        /// <summary>
        /// Timestamp of last update.
        /// </summary>
        /// <value>Last update.</value>
        public DateTime LastUpdate
        {
            get
            {
                return m_LastUpdateTime;
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public IEnumerable<GPSData> Coordinates
        {
            get 
            { 
                return new List<GPSData>(); 
            }
        }
        /// <summary>
        /// Camera for zooming to the items.
        /// Only for Decorations.
        /// </summary>
        /// <value>The camera position.</value>
        public IxGeoCameraData CameraPosition
        {
            get
            {
                return _properties.CameraInfo;
            }
        }
        /// <summary>
        /// Links the files.
        /// </summary>
        /// <value>The href.</value>
        public string Href
        {
            get
            {
                return _properties.Href;
            }
        }
        /// <summary>
        /// Add a IxGeoViewEdit to the list of Children.
        /// </summary>
        /// <param name="view">
        /// The view to add
        /// </param>
        /// <param name="order">
        /// The position where to add the view;
        /// -1 will result in appending to the end of the list
        /// </param>
        public void addChild(IxGeoViewEdit view, int order)
        {
            // Order values below zero or above Count append the view. With three children, order 3
            // inserts at the end, 5 appends and 0 puts the view first. Duplicates are not checked.
            lock (m_geoViews)
            {
                if (view != null)
                {
                    if (order < 0 || order > m_geoViews.Count)
                    {
                        m_geoViews.Add(view);
                        view.vParent = this;
                    }
                    else
                    {
                        m_geoViews.Insert(order, view);
                        view.vParent = this;
                    }
                    // The child inherits this view's current update sink, which may be null, so
                    // its KML goes to the same consumer.
                    view.SetGeoItemUpdateSink(m_GeoItemUpdateSink);
                }
            }
        }

        /// <summary>
        /// Only a view that is present is removed and unlinked. Its update sink is left as it was.
        /// </summary>
        public void removeChild(IxGeoViewEdit view)
        {
            lock (m_geoViews)
            {

                if (view != null)
                {
                    if (m_geoViews.Contains(view))
                    {
                        m_geoViews.Remove(view);
                        view.vParent = null;
                    }
                }
            }
        }
        /// <summary>
        /// Add a IxGeoItem to the list of Children.
        /// </summary>
        /// <param name="item">
        /// The item to add
        /// </param>
        /// <param name="order">
        /// The position where to add the view;
        /// -1 will result in appending to the end
        /// </param>
        public void addChild(IxGeoItem item, int order)
        {
            // Uses the same order rules as the child-view overload. Duplicates are not checked.
            lock (m_geoItems)
            {
                if (item != null)
                {
                    if (order < 0 || order > m_geoItems.Count)
                    {
                        m_geoItems.Add((IxGeoItemEdit)item);
                    }
                    else
                    {
                        m_geoItems.Insert(order, (IxGeoItemEdit)item);
                    }
                    // The item reports its KML fragments back to this view, so they arrive in
                    // onGeoItemUpdate and are merged into the buffer.
                    item.setGeoItemUpdateSink(this);
                }
            }
        }

        /// <summary>
        /// Remove a IxGeoItem from the list of Children.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void removeChild(IxGeoItem item)
        {
            // Removes the item by reference if present. The item keeps this view as its sink, and
            // no Delete is sent here.
            lock (m_geoItems)
            {
                if (item != null)
                {
                    if (m_geoItems.Contains((IxGeoItemEdit)item))
                    {
                        m_geoItems.Remove((IxGeoItemEdit)item);
                    }
                }
            }
        }


        /// <summary>
        /// Empties this view's item list and clears each child view recursively. The child views
        /// stay attached, and nothing is sent to the sink or unregistered.
        /// </summary>
        public void clear()
        {
            lock (m_geoItems)
            {
                m_geoItems.Clear();
            }
            lock (m_geoViews)
            {
                foreach (IxGeoViewEdit view in m_geoViews)
                {

                    view.clear();

                }
            }

        }

        #endregion

        #region IxGeoObjectCommands members
        /// <summary>
        /// The cmd_ show.
        /// </summary>
        public void cmd_Show()
        {
            // The cmd_ methods call the imp_ methods directly. They bypass the worker and do not
            // recurse into child views.
            imp_Show();
        }

        /// <summary>
        /// The cmd_ update.
        /// </summary>
        public void cmd_Update()
        {
            imp_Show();
        }

        /// <summary>
        /// The cmd_ hide.
        /// </summary>
        public void cmd_Hide()
        {
            imp_Hide();
        }

        /// <summary>
        /// The cmd_ delete.
        /// </summary>
        public void cmd_Delete()
        {

            imp_Delete();
        }

        /// <summary>
        /// The cmd_ mark.
        /// </summary>
        public void cmd_Mark()
        {
        }

        /// <summary>
        /// The cmd_ reset.
        /// </summary>
        public void cmd_Reset()
        {

            // Rebuilds the full document and discards it. What remains is the side effect of
            // setting m_isCreated and m_isValid.
            imp_Build();
        }
        #endregion

        #region implementation
        public XmlDocument imp_Publish()
        {
            // Gives the same header-only document as publish().
            XmlDocument xmlDoc = createBuildDocument();
            return xmlDoc;
        }

        /// <summary>
        /// The imp_ build.
        /// </summary>
        /// <returns>
        /// The <see cref="XmlDocument"/>.
        /// </returns>
        public XmlDocument imp_Build()
        {
            // m_isValid stays false if building throws before the end of the try block.
            m_isValid = false;
            XmlDocument xmlDoc = createBuildDocument();
            
            // Finds the Document element that createBuildDocument just added, so children are
            // appended inside the folder.
            XmlElement document = getNode(xmlDoc, KMLConst.cDocumentNode);
            try
            {
                XmlElement networkLink;

                XmlElement item;
                foreach (IxGeoViewEdit childView in m_geoViews)
                {
                    // Each child view appears as a NetworkLink that loads that child's Href.
                    networkLink = createNetworkLink(childView.Properties.Name, childView.Properties.Href, xmlDoc);

                    if (networkLink != null)
                        document.AppendChild(networkLink);
                }
                foreach (IxGeoItemEdit childItem in m_geoItems)
                {
                    // Each item builds its own element into this document; a null result is
                    // skipped.
                    item = childItem.build(xmlDoc);
                    if (item != null)
                        document.AppendChild(item);
                }
                // Marks the view as created even though nothing was sent to the sink.
                m_isCreated = true;
                m_isValid = true;
            }
            catch (XmlException xEx)
            {
                // Errors are traced and shown, and the partly filled document is still returned.
                Trace.WriteLine("XmlException While Working in view '" + _properties.Id + "' : " + xEx.Message + ", " + xEx.StackTrace);
                ErrorInfoHandler.Show(xEx.Message.ToString() + xEx.StackTrace.ToString(), "imp_Build");

            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception While Working in view '" + _properties.Id + "' : " + ex.Message + ", " + ex.StackTrace);
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Build");

            }
            return xmlDoc;
        }


        /// <summary>
        /// The imp_ update.
        /// </summary>
        public void imp_Update()
        {
            // Holds the item list and the buffer lock together, so items and merged buffer
            // contents cannot change while the full state is re-sent.
            lock (m_geoItems)
            {
                lock(m_UpdateLock)
                {
                    try
                    {
                        // Without an update sink nothing is built or sent, and m_isCreated and
                        // m_isValid keep their old values.
                        if (m_GeoItemUpdateSink != null)
                        {
                            m_isValid = false;

                            XmlDocument xmlDoc = createUpdateDocument();
                            // A fresh update document has no Change element yet, so getNode
                            // creates one under Update.
                            XmlElement change = getNode(xmlDoc, KMLConst.cChangeNode);


                            XmlElement networkLink;

                            // The whole content is re-sent inside Change: a NetworkLink for each
                            // child view and each item's create element.
                            foreach (IxGeoViewEdit childView in m_geoViews)
                            {
                                networkLink = (XmlElement)createNetworkLink(childView.Properties.Name, childView.Properties.Href, xmlDoc);

                                if(networkLink != null)
                                {
                                    change.AppendChild(networkLink);
                                }
                            }
                            foreach (IxGeoItemEdit childItem in m_geoItems)
                            {
                                XmlElement item = childItem.create(xmlDoc);
                                if (item != null)
                                {
                                    change.AppendChild(item);
                                }
                            }
                            m_LastUpdateTime = DateTime.Now;
                            // The sink is called while both locks are held, and the document is
                            // tagged with this view's Id.
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);

                            

                            m_isCreated = true;
                            m_isValid = true;
                        }
                    }
                    catch (XmlException xEx)
                    {
                        Trace.WriteLine("XmlException While Working in view '" + _properties.Id + "' : " + xEx.Message + ", " + xEx.StackTrace);
                        ErrorInfoHandler.Show(xEx.Message.ToString() + xEx.StackTrace.ToString(), "imp_Update");

                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Exception While Working in view '" + _properties.Id + "' : " + ex.Message + ", " + ex.StackTrace);
                        ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Update");

                    }
                }
            }
        }

        /// <summary>
        /// The imp_ create.
        /// </summary>
        public void imp_Create()
        {
            // Uses the same lock order as imp_Update: items first, then the buffer lock.
            lock (m_geoItems)
            {
                lock (m_UpdateLock)
                {
                    try
                    {
                        if (m_GeoItemUpdateSink != null)
                        {
                            m_isValid = false;

                            XmlDocument xmlDoc = createUpdateDocument();
                            // getNode creates Create with a Document child that targets
                            // "SiguardElement" + Id. FirstChild is that Document, so the new items
                            // are added into the folder that build() produced.
                            XmlElement document = (XmlElement)getNode(xmlDoc, KMLConst.cCreateNode).FirstChild;

                            foreach (IxGeoItemEdit childItem in m_geoItems)
                            {
                                XmlElement item = childItem.create(xmlDoc);
                                if (item != null)
                                    document.AppendChild(item);
                            }

                            m_LastUpdateTime = DateTime.Now;
                            // Items are registered before the Create document is sent.
                            subscribe();
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);
                            m_isCreated = true;
                            m_isValid = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("GeoView '" + _properties.Name + "': imp_Create - Exception:" + ex.Message + ", " + ex.StackTrace);
                        ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Create");

                    }
                }
            }
        }

        /// <summary>
        /// The imp_ delete.
        /// </summary>
        public void imp_Delete()
        {
            // Takes only the item lock, not the buffer lock.
            lock (m_geoItems)
            {
                try
                {
                    if (m_GeoItemUpdateSink != null)
                    {
                        m_isValid = false;
                        XmlDocument xmlDoc = createUpdateDocument();
                        // getNode adds a Delete element under Update, and each item contributes
                        // its own delete element.
                        XmlElement del = getNode(xmlDoc, KMLConst.cDeleteNode);

                        foreach (IxGeoItemEdit childItem in m_geoItems)
                        {
                            XmlElement item = childItem.delete(xmlDoc);
                            if (item != null)
                                del.AppendChild(item);
                        }
                        // Marks the view as created and valid even after a deletion, so a later
                        // update() does not run create() again.
                        m_isCreated = true;
                        m_isValid = true;
                        m_LastUpdateTime = DateTime.Now;
                        m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GeoView '" + _properties.Name + "': imp_Create - Exception:" + ex.Message + ", " + ex.StackTrace);
                    ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Delete");

                }

            }

        }

        /// <summary>
        /// The imp_ hide.
        /// </summary>
        public void imp_Hide()
        {
            // Hides by sending a Change that targets the folder Document and sets visibility and
            // open to 0; the items are not touched one by one.
            lock (m_geoItems)
            {
                try
                {
                    if (m_GeoItemUpdateSink != null)
                    {
                        XmlDocument xmlDoc = createUpdateDocument();
                        
                        // A view that is already hidden, or one marked as decoration, sends
                        // nothing. A decoration therefore never becomes hidden.
                        if (!m_isHidden && !_properties.IsDecoration)
                        {
                            // The flag is set before updateView runs, because updateView reads it
                            // to write "0".
                            m_isHidden = true;
                            XmlElement change = getNode(xmlDoc, KMLConst.cChangeNode);
                            XmlElement document = updateView(xmlDoc);
                            change.AppendChild(document);

                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);
                            m_LastUpdateTime = DateTime.Now;

                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GeoView '" + _properties.Name + "': imp_Hide - Exception:" + ex.Message + ", " + ex.StackTrace);
                    ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Hide");

                }
            }
        }

        /// <summary>
        /// Implementation of the Open Command
        /// </summary>
        public void imp_Show()
        {
            // Reverses imp_Hide when the view is created. When it is not created and not hidden,
            // it sends a header-only build document instead.
            lock (m_geoItems)
            {
                try
                {
                    if (m_GeoItemUpdateSink != null)
                    {
                        if (this.IsCreated() == true)
                        {
                            XmlDocument xmlDoc = createUpdateDocument();
                            
                            // A created view that is already visible sends nothing.
                            if (m_isHidden == true)
                            {
                                // The flag is cleared before updateView runs, so visibility and
                                // open are written as "1".
                                m_isHidden = false;
                                XmlElement change = getNode(xmlDoc, KMLConst.cChangeNode);
                                XmlElement document = updateView(xmlDoc);
                                change.AppendChild(document);

                                m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);
                                m_LastUpdateTime = DateTime.Now;
                            }
                        }
                        else if (m_isHidden == false)
                        {
                            // The build document has no Update element, so this getNode call
                            // returns null. Only the folder header built here reaches the sink,
                            // and m_isCreated is not set.
                            XmlDocument xmlDoc = createBuildDocument();
                            XmlNode create = getNode(xmlDoc, KMLConst.cCreateNode);
                            
                            m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, xmlDoc);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GeoView '" + _properties.Name + "': imp_Show - Exception:" + ex.Message + ", " + ex.StackTrace);
                    ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_Show");

                }
            }
        }

        /// <summary>
        /// Sends the buffered update document that onGeoItemUpdate has filled, then starts a new
        /// empty buffer.
        /// </summary>
        public void imp_PushUpdate()
        {
            lock (m_UpdateLock)
            {
                // Before the view is created the buffered fragments are kept, not sent, and only
                // the next-update time moves forward by 250 ms.
                if (!IsCreated())
                {
                    m_NextUpdateTime = DateTime.Now.AddMilliseconds(m_UpdateBufferMilliSeconds);
                    return;
                }
                try
                {
                    cleanUpTempDoc(m_UpdateXmlDoc);
                    if (m_GeoItemUpdateSink != null)
                    {
                        m_LastUpdateTime = DateTime.Now;
                        // The buffer is handed to the sink under this view's Id while the buffer
                        // lock is held.
                        m_GeoItemUpdateSink.onGeoItemUpdate(_properties.Id, m_UpdateXmlDoc);
                        m_LastUpdateTime = DateTime.Now;

                        // A fresh buffer is used for the next merges, so the document already
                        // given to the sink is not written again here. The merge counter is also
                        // reset.
                        m_UpdateXmlDoc = this.createUpdateDocument();
                        m_NextUpdateTime = DateTime.Now.AddMilliseconds(m_UpdateBufferMilliSeconds * 3);
                        up = 0;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("GeoView: " + _properties.Id + " '" + _properties.Name + "':  Exeption on Update View: " + ex.Message + ", " + ex.StackTrace);
                    ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "imp_PushUpdate");

                }

            }
        }
        /// <summary>
        /// The create build document.
        /// </summary>
        /// <returns>The<see cref="XmlDocument"/>.</returns>
        private XmlDocument createBuildDocument()
        {
            // Layout: kml with namespace, then Document with id "SiguardElement" + Id, name and
            // open=1. Description, Region and LookAt follow only when present.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", KMLConst.cUTFCode, ""));
            XmlElement root = xmlDoc.CreateElement(KMLConst.cKMLNode);
            root.SetAttribute(KMLConst.cXMLNS, KMLConst.cKMLRef);
            XmlElement document = xmlDoc.CreateElement(KMLConst.cDocumentNode);

            document.SetAttribute(KMLConst.cIdNode, "SiguardElement" + _properties.Id);
            root.AppendChild(document);

            XmlElement namew = xmlDoc.CreateElement(KMLConst.cNameNode);
            namew.InnerText = _properties.Name;
            document.AppendChild(namew);


            XmlElement open = xmlDoc.CreateElement(KMLConst.cOpen);
            open.InnerText = "1";
            document.AppendChild(open);

            // Description must not be null, because its Length is read. An empty description adds
            // no element.
            if (_properties.Description.Length > 0)
            {
                XmlElement description = xmlDoc.CreateElement(KMLConst.cDescriptionNode);
                description.InnerText = _properties.Description;
                document.AppendChild(description);
            }

            if (_properties.LevelOfDetails != null)
            {
                XmlElement region = (XmlElement)_properties.LevelOfDetails.CreateRegion(xmlDoc);
                document.AppendChild(region);
            }
            if (_properties.CameraInfo != null)
            {
                 XmlElement lookAt = (XmlElement)_properties.CameraInfo.CreateLookAt(xmlDoc);
                 document.AppendChild(lookAt);
            }
            xmlDoc.AppendChild(root);
            return xmlDoc;
        }

        /// <summary>
        /// The create update document.
        /// </summary>
        /// <returns>
        /// The <see cref="XmlDocument"/>.
        /// </returns>
        private XmlDocument createUpdateDocument()
        {
            // Layout: kml, then NetworkLinkControl, then Update with targetHref set to this view's
            // Href. The Change, Create and Delete sections are added on demand by getNode and
            // MergeChildElements.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", KMLConst.cUTFCode, ""));
            XmlElement root = xmlDoc.CreateElement(KMLConst.cKMLNode);
            root.SetAttribute(KMLConst.cXMLNS, KMLConst.cKMLRef);
            xmlDoc.AppendChild(root);

            XmlElement networkLinkControl = xmlDoc.CreateElement(KMLConst.cNetworkLinkControl);
            root.AppendChild(networkLinkControl);



            XmlElement update = xmlDoc.CreateElement(KMLConst.cUpdateNode);
            networkLinkControl.AppendChild(update);



            XmlElement targetHref = xmlDoc.CreateElement(KMLConst.cTargetHRefNode);
            targetHref.InnerText = _properties.Href;
            update.AppendChild(targetHref);

            return xmlDoc;
        }

        /// <summary>
        /// Builds a ListStyle whose listItemType shows or hides the children list in the viewer,
        /// depending on ShowChildrenList.
        /// </summary>
        private XmlElement createListStyle(XmlDocument xmlDoc)
        {
            XmlElement listStyle = xmlDoc.CreateElement(KMLConst.cListStyleNode);
            XmlElement itemType = xmlDoc.CreateElement(KMLConst.cListItemTypeNode);
            if (_properties.ShowChildrenList)
            {
                itemType.InnerText = KMLConst.cCheck;
            }
            else
            {
                itemType.InnerText = KMLConst.cCheckHideChildren;
            }

            listStyle.AppendChild(itemType);
            return listStyle;
        }

        private void cleanUpTempDoc(XmlDocument xmldoc)
        {
        }

        /// <summary>
        /// The create network link.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="refString">
        /// The ref string.
        /// </param>
        /// <param name="refDoc">
        /// The ref doc.
        /// </param>
        /// <returns>
        /// The <see cref="XmlElement"/>.
        /// </returns>
        private XmlElement createNetworkLink(string name, string refString, XmlDocument refDoc)
        {
            // Builds NetworkLink, with name and Url/href inside, for use in a build or Change
            // section. The id attribute is built from this view's Id.
            XmlElement networkLink = refDoc.CreateElement(KMLConst.cNetworkLink);
            networkLink.SetAttribute(KMLConst.cIdNode, KMLConst.cNetworkLink + _properties.Id);
            XmlElement tmpName = refDoc.CreateElement(KMLConst.cNameNode);
            tmpName.InnerText = name;
            XmlElement url = refDoc.CreateElement(KMLConst.cUrlNode);
            XmlElement href = refDoc.CreateElement(KMLConst.cHrefNode);
            href.InnerText = refString;




            networkLink.AppendChild(tmpName);
            networkLink.AppendChild(url);
            // The href is attached after the Url is already in the tree; DOM order of appending
            // does not change the result.
            url.AppendChild(href);

            return networkLink;
        }

        /// <summary>
        /// Same structure as createNetworkLink, but it carries targetId instead of id, so a Change
        /// can address an existing link.
        /// </summary>
        private XmlElement updateNetworkLink(string name, string refString, XmlDocument refDoc)
        {
            XmlElement networkLink = refDoc.CreateElement(KMLConst.cNetworkLink);
            networkLink.SetAttribute(KMLConst.cTargetId, KMLConst.cNetworkLink + _properties.Id);

            XmlElement tmpName = refDoc.CreateElement(KMLConst.cNameNode);
            tmpName.InnerText = name;
            XmlElement url = refDoc.CreateElement(KMLConst.cUrlNode);
            XmlElement href = refDoc.CreateElement(KMLConst.cHrefNode);
            href.InnerText = refString;

            networkLink.AppendChild(tmpName);
            networkLink.AppendChild(url);
            url.AppendChild(href);

            return networkLink;
        }

        /// <summary>
        /// The get node.
        /// </summary>
        /// <param name="xmlDoc">
        /// The xml doc.
        /// </param>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <returns>
        /// The <see cref="XmlElement"/>.
        /// </returns>
        private XmlElement getNode(XmlDocument xmlDoc, string node)
        {
            // Returns the first element with the given tag if one exists. Otherwise it creates
            // Change, Create or Delete under the first Update element.
            XmlNodeList xmlListDoc = xmlDoc.GetElementsByTagName(node);
            if (xmlListDoc != null && xmlListDoc.Count > 0)
            {
                foreach (XmlNode xmlNode in xmlListDoc)
                {
                    if (xmlNode.NodeType == XmlNodeType.Element)
                    {
                        return (XmlElement)xmlNode;
                    }
                }
            }
            else
            {
                // A build document has no Update element, so requests for missing tags return null
                // there.
                XmlNodeList xmlListDocu = xmlDoc.GetElementsByTagName(KMLConst.cUpdateNode);
                if (xmlListDocu.Count > 0 && xmlListDocu.Item(0).NodeType == XmlNodeType.Element)
                {
                    XmlElement xmldocu = (XmlElement)xmlListDocu[0];
                    switch (node)
                    {
                        case KMLConst.cChangeNode:
                            XmlElement changeNode = xmlDoc.CreateElement(KMLConst.cChangeNode);
                            xmldocu.AppendChild(changeNode);
                            return changeNode;

                        // A new Create always gets a Document child that targets the folder, and
                        // callers such as imp_Create use its FirstChild to reach that Document.
                        case KMLConst.cCreateNode:
                            XmlElement createNode = xmlDoc.CreateElement(KMLConst.cCreateNode);
                            xmldocu.AppendChild(createNode);

                            XmlElement folderNode1 = xmlDoc.CreateElement(KMLConst.cDocumentNode);
                            folderNode1.SetAttribute(KMLConst.cTargetId, "SiguardElement" + _properties.Id);
                            createNode.AppendChild(folderNode1);



                            return createNode;

                        case KMLConst.cDeleteNode:
                            XmlElement deleteNode = xmlDoc.CreateElement(KMLConst.cDeleteNode);
                            xmldocu.AppendChild(deleteNode);
                            return deleteNode;
                    }
                }
            }
            // Also reached for tag names other than Change, Create or Delete when no such element
            // exists.
            return null;
        }

        /// <summary>
        /// The update view.
        /// </summary>
        /// <param name="kmlDoc">
        /// The kml doc.
        /// </param>
        /// <returns>
        /// The <see cref="XmlElement"/>.
        /// </returns>
        private XmlElement updateView(XmlDocument kmlDoc)
        {
            // Builds a Change target for the folder Document holding name, visibility and open;
            // both flags follow m_isHidden.
            XmlElement document = kmlDoc.CreateElement(KMLConst.cDocumentNode);

            document.SetAttribute(KMLConst.cTargetId, "SiguardElement" + _properties.Id);

            XmlElement nodename = kmlDoc.CreateElement(KMLConst.cNameNode);
            nodename.InnerText =_properties.Name;
            document.AppendChild(nodename);

            XmlElement visibility = kmlDoc.CreateElement(KMLConst.cVisibilityNode);
            if (m_isHidden)
            {
                visibility.InnerText = "0";
            }
            else
            {
                visibility.InnerText = "1";
            }
            document.AppendChild(visibility);

            XmlElement open = kmlDoc.CreateElement(KMLConst.cOpen);
            if (m_isHidden)
            {
                open.InnerText = "0";
            }
            else
            {
                open.InnerText = "1";
            }
            document.AppendChild(open);

            return document;
        }

        #endregion


        /// <summary>
        /// checkPush
        /// </summary>
        private void checkPush()
        {
            // Called after every merge. Without a worker each item update is pushed at once,
            // unless the view is not yet created.
            if (m_Worker != null)
            {
                m_Worker.incrementalUpdate();
            }
            else
            {
                imp_PushUpdate();
            }
        }

        #region IxGeoItemUpdateSink members

        /// <summary>
        /// The on geo item update.
        /// </summary>
        /// <param name="Id">
        /// The id.
        /// </param>
        /// <param name="kmlDoc">
        /// The kml doc.
        /// </param>
        public void onGeoItemUpdate(string Id, XmlDocument kmlDoc)
        {
            lock (m_UpdateLock)
            {
                // A document without child nodes merges nothing, but checkPush still runs.
                if (kmlDoc.ChildNodes.Count > 0)
                {
                    // Change, Create and Delete contents from the item are each appended into the
                    // matching section of the shared buffer.
                    MergeChildElements(KMLConst.cChangeNode, m_UpdateXmlDoc, kmlDoc);
                    MergeChildElements(KMLConst.cCreateNode, m_UpdateXmlDoc, kmlDoc);
                    MergeChildElements(KMLConst.cDeleteNode, m_UpdateXmlDoc, kmlDoc);
                }
            }
            // The push runs outside this lock; imp_PushUpdate then takes the lock again itself.
            checkPush();

        }  


        #endregion


        #region private


        private void subscribe()
        {
            // Registers a snapshot of the current items; it does nothing until a subscription sink
            // is set.
            if (m_GeoItemSubsciptionSink != null)
                m_GeoItemSubsciptionSink.RegisterGeoItems(this.childrenItems);
        }

        private void unSubscribe()
        {
            if (m_GeoItemSubsciptionSink != null)
                m_GeoItemSubsciptionSink.UnregisterGeoItems(this.childrenItems);
        }

            /// <summary>
            /// Copies the children of every source element with the given tag into the first such
            /// element of the target document. The target element is created under Update if it is
            /// missing.
            /// </summary>
            private void MergeChildElements(string TagName, XmlDocument XmlToMerge, XmlDocument XmlFromMerge)
        {
            // A missing document, or a source without the tag, leaves the target unchanged.
            if (XmlToMerge == null || XmlFromMerge == null) return;

            XmlNodeList nodefrom = XmlFromMerge.GetElementsByTagName(TagName);

            if (nodefrom == null || nodefrom.Count == 0) return;

            XmlNodeList nodeto = XmlToMerge.GetElementsByTagName(TagName);
            if (nodeto == null || nodeto.Count == 0)
            {
                XmlElement xmldoc;
                XmlNodeList xmlListDocu = XmlToMerge.GetElementsByTagName(KMLConst.cUpdateNode);
                if (xmlListDocu.Count > 0 && xmlListDocu.Item(0).NodeType == XmlNodeType.Element)
                {
                    xmldoc = (XmlElement)xmlListDocu[0];
  
                    XmlElement element;
                    switch (TagName)
                    {
                        case KMLConst.cChangeNode:
                            element = XmlToMerge.CreateElement(KMLConst.cChangeNode);
                            xmldoc.AppendChild(element);
                            break;

                        // A new Create section gets a Document wrapper that targets the folder.
                        // TagName is switched to Document so the items land inside that wrapper.
                        // When Create already exists, the source Create's children are appended
                        // directly under it.
                        case KMLConst.cCreateNode:
                            element = XmlToMerge.CreateElement(KMLConst.cCreateNode);
                            xmldoc.AppendChild(element);

                            XmlElement docNode = XmlToMerge.CreateElement(KMLConst.cDocumentNode);
                            docNode.SetAttribute(KMLConst.cTargetId, "SiguardElement" + _properties.Id);
                            element.AppendChild(docNode);
                            TagName = KMLConst.cDocumentNode;
                        break;

                        case KMLConst.cDeleteNode:
                            element = XmlToMerge.CreateElement(KMLConst.cDeleteNode);
                            xmldoc.AppendChild(element);
                            break;
                    }
                }
                // Looks the tag up again after creating it, so nodeto points at the new section.
                nodeto = XmlToMerge.GetElementsByTagName(TagName);
            }

            if (nodeto == null || nodeto.Count == 0)
            { 
                if(nodeto.Item(0).NodeType != XmlNodeType.Element) 
                return;
            }

            // Every merged fragment goes into the first matching target element, whatever the
            // number of source sections.
            XmlElement nodet = (XmlElement)nodeto.Item(0);

            foreach (XmlNode tmp in nodefrom)
            {
                if (tmp.NodeType == XmlNodeType.Element)
                {
                    foreach (XmlNode childElement in tmp.ChildNodes)
                    {
                        // Nodes from another XmlDocument must be imported before they can be
                        // appended. Deep import copies the whole subtree. For example, two source
                        // Change sections with two children each add four nodes and raise the
                        // counter by four.
                        XmlNode copiedChild = XmlToMerge.ImportNode(childElement, true);
                       nodet.AppendChild(copiedChild);
                        up++;
                    }
                }
            }
        }


        /// <summary>
        /// The get id.
        /// </summary>
        /// <param name="elem">A possible XmlElement that may have an Attribute with the name 'Id' </param>
        /// <returns>Value of the 'Id' attribute or empty string if no id was found</returns>
        /// <remarks>XmlElement cannot be empty because of early testing!</remarks>
        private string getId(XmlElement elem)
        {
            // Compares attribute names case-sensitively, so only "id" matches. An element without
            // that attribute gives an empty string.
            for (int i = 0; i < elem.Attributes.Count; i++)
            {
                if (elem.Attributes[i].Name == "id")
                {
                    return elem.Attributes[i].Value;
                }
            }
            return "";
        }
        #endregion
    }
}
