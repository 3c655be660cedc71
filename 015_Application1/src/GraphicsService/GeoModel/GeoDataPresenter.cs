using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using System.Xml;
using EARTHLib;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// Scheduler class that pushes model changes to Google Earth.
    /// </summary>
    public class GeoDataPresenter : IxGeoItemUpdateSink, IxGeoItemSubscription, IxGeoContentCtrl
    {
        /// <summary>
        /// The name of the only shown KML Layer.
        /// </summary>
        private const string _MainSiguardView = "Siguard";
        /// <summary>
        /// Webserver that serves KML to Goggle Earth
        /// </summary>
        private LocalGeoWebServer _geoWebserver;
        /// <summary>
        /// Google Earth Instance.
        /// </summary>
        private GoogleEarthInstance _instance;
        /// <summary>
        /// List of temporary files that are waiting for transmittion.
        /// </summary>
        private List<string> _tempFileBuffer = new List<string>();
        /// <summary>
        /// Model.
        /// </summary>
        GeoConfig _geoModel;
        /// <summary>
        /// RootView;
        /// </summary>
        IxGeoView _rootView;

        /// <summary>
        /// Construcor
        /// </summary>
        /// <param name="instance">Google Earth Instance</param>
        public GeoDataPresenter(GoogleEarthInstance instance, GeoConfig model)
        {
            // The web server is started here, so PrepareViews can add base files to a server that
            // is already running.
            _instance = instance;
            _geoModel = model;
            _geoWebserver = new LocalGeoWebServer(_geoModel.GeoWebServerData);
            _geoWebserver.run();
        }

        /// <summary>
        /// Initialize the data prsentation.
        /// </summary>
        public void Reinitialize(GeoConfig model)
        {
            // The old server is cleared and replaced by one built from the new model's server
            // data. _geoModel is swapped only at the end of this method.
            _geoWebserver.Clear();
            _geoWebserver = new LocalGeoWebServer(model.GeoWebServerData);
            _geoWebserver.run();
            // If views were prepared before, the old root view is deleted and this presenter is
            // set again as its update sink.
            if (_rootView != null)
            {
                _rootView.delete();
                _rootView.SetGeoItemUpdateSink(this);
            }
            _geoModel = model;
        }

        /// <summary>
        /// Prepares the Views for transmission.
        /// </summary>
        public void PrepareViews()
        {
            // Only the root view, its children and their children are registered as base files.
            // Deeper views are not walked here.
            this._rootView = this._geoModel.GeoRootView;
            _rootView.SetGeoItemUpdateSink(this);
            _geoWebserver.addBaseFile(_rootView.Href, _rootView.build());
            foreach (IxGeoView view in _rootView.childrenViews)
            {
                view.SetGeoItemUpdateSink(this);
                _geoWebserver.addBaseFile(view.Properties.Href, view.build());
                foreach (IxGeoView child_view in view.childrenViews)
                {
                    _geoWebserver.addBaseFile(child_view.Properties.Href, child_view.build());
                    child_view.SetGeoItemUpdateSink(this);
                }
            }
            // Queued temporary files from before are dropped, so only updates made after these
            // base files were registered get pushed.
            lock (this._tempFileBuffer)
            {
                _tempFileBuffer.Clear();
            }
        }

        /// <summary>
        /// Prepare Google Earth for presentation.
        /// </summary>
        public void RegisterRootView()
        {
            // If Google Earth already has a layer with the root view's id, the root file is not
            // pushed again. It is marked as sent on the web server instead.
            IFeatureGE rootFeature = _instance.GetLayer(this._rootView.Properties.Id);
            if (rootFeature != null)
            {
                Trace.WriteLine("RootView is allready Provided");
                _geoWebserver.fileSent(this._rootView.Properties.Name);
                return;
            } 
            _instance.PushFile(this._rootView.Href);
        }

        /// <summary>
        /// Awaits following actions from Google Earth that describes the state of the Project tree.
        /// </summary>
        /// <returns>True if the project tree has been proceeced.</returns>
        public bool ReadyForUpdate()
        {
            // This returns false until the server reports all base files as sent. Every true call
            // sets the sink and subscriber again on all views and flushes the queue, so this work
            // repeats for each pushed update.
            bool sync = false;
            // see if all base files were transmitted
            if (_geoWebserver.BaseFileSent)
            {
                // enable project updating
                foreach (IxGeoView view in _geoModel.Views)
                {
                    view.SetGeoItemUpdateSink(this);
                    view.SetItemSubscribtor(this);
                }
                sync = true;
            }
            // when synchronized
            if (sync)
            {
                // push all temporary files waiting in queue
                lock (this._tempFileBuffer)
                {
                    // push files
                    foreach (string KmlFile in this._tempFileBuffer)
                    {
                        // Queued files are pushed in queue order while the buffer lock is held, so
                        // pushKml cannot add files during the flush.
                        _instance.PushUpdate(KmlFile);
                    }
                    // then clear queue
                    _tempFileBuffer.Clear();
                }
            }

            return sync;
        }

        /// <summary>
        /// Update called by the main thread to display graphics
        /// </summary>
        public void Update()
        {
            // Hidden views are skipped and get no update until they are shown again.
            foreach (IxGeoView view in _geoModel.Views)
            {
                if (!view.IsHidden())
                {
                    view.update();
                }
            }
        }

        /// <summary>
        /// Stop the webserver
        /// </summary>
        public void Stop()
        {
            // Stop ends the server and every view. Dispose only stops the server.
            _geoWebserver.stop();
            // for each view
            foreach (IxGeoView view in this._geoModel.Views)
            {
                view.stop();
            }
        }

        public void Dispose()
        {
            _geoWebserver.stop();
        }
        #region Google Earth related Functions
        public void ShowGoogleEarthLayer(string LayerId)
        {
            _instance.ShowInDataBase(LayerId);
        }

        public void HideGoogleEarthLayer(string LayerId)
        {
            _instance.HideInDataBase(LayerId);
        }

        /// <summary>
        /// An id with no matching command object is ignored, here and in HideItem and MarkItem.
        /// </summary>
        public void ShowItem(string ItemId)
        {
            IxGeoObjectCommands item = _geoModel.GetCommandObjectOfId(ItemId);
            if (item != null)
            {
                item.cmd_Show();
            }
        }

        public void HideItem(string ItemId)
        {
            IxGeoObjectCommands item = _geoModel.GetCommandObjectOfId(ItemId);
            if (item != null)
            {
                item.cmd_Hide();
            }
        }

        public void MarkItem(string ItemId)
        {
            IxGeoObjectCommands item = _geoModel.GetCommandObjectOfId(ItemId);
            if (item != null)
            {
                item.cmd_Mark();
            }
        }

        public void DimBackground(double amount)
        {
            double alpha = Math.Max(1.0, amount);
        }
        #endregion // Google Earth

        #region IxGeoItemUpdateSink implemetation

        /// <summary>
        /// Call back function for each geo item that has been modified.
        /// The call back function is syncronized by the geo item.
        /// </summary>
        /// <param name="Id">The id of the item</param>
        /// <param name="kmlDoc">The KML doc that summs characterizes the item's change</param>
        public void onGeoItemUpdate(string Id, XmlDocument kmlDoc)
        {
            // sync to prevent other threads of using the 
            // shared kmlDom object
            lock (kmlDoc)
            {
                // Locking on the document makes a second caller with the same document wait until
                // pushKml returns.
                pushKml(kmlDoc);
            }
        }
        
        /// <summary>
        /// Generates a temporary Kml File and pushes the file to GE.
        /// If Google Earth is not ready the file is queued up.
        /// </summary>
        /// <param name="kmlDoc"></param>
        private void pushKml(XmlDocument kmlDoc)
        {
            // The temporary file is added before the readiness check, so a queued entry names a
            // file the server already holds.
            string kmlTempFile = _geoWebserver.addTempFile(kmlDoc);
            // ReadyForUpdate flushes older queued files first, so the new file is pushed after
            // them and the order of updates is kept.
            if (ReadyForUpdate())
            {// if ready then push file directly
                _instance.PushUpdate(kmlTempFile);
            }
            else
            {// otherwise shed file on queue
                // Files queued here wait for the next true result of ReadyForUpdate, or are
                // dropped by PrepareViews.
                lock (this._tempFileBuffer)
                {
                    this._tempFileBuffer.Add(kmlTempFile);
                }
            }
        }
        #endregion // IxGeoItemUpdateSink

        #region IxGeoItemSubscription Members

        public void RegisterGeoItems(IEnumerable<IxGeoItem> Items)
        {
            foreach (IxGeoItem item in Items)
            {
                long n = item.Properties.ChannelIds.Count();
            }
        }

        public void RegisterGeoItem(IxGeoItem item)
        {
            long n = item.Properties.ChannelIds.Count();
        }

        public void UnregisterGeoItem(IxGeoItem item)
        {
        }

        public void UnregisterGeoItems(IEnumerable<IxGeoItem> Items)
        {
            foreach (IxGeoItem item in Items)
            {
            }
        }

        #endregion

        #region Testing
        public void Test()
        {
            foreach (IxGeoView view in _rootView.childrenViews)
            {
                GeoView geoView = (GeoView)view;
                if (geoView.IsHidden())
                {
                    geoView.show();
                }
                geoView.hide();
                geoView.show();
                foreach (IxGeoItem it in geoView.childrenItems)
                {
                    geoView.removeChild(it);
                    geoView.update();
                    geoView.addChild(it, 999);
                    geoView.update();
                }
            }
        }
        #endregion Testing
    }
}
