/*
 * Publishes a root view and its child views as base files on a local web server, hands the root
 * file to the earth instance, then streams per-item KML updates and forwards alarm events to the
 * geo items. RegisterRootView reads _rootView, which PrepareViews sets, so PrepareViews must run
 * first. Item KML arrives through onGeoItemUpdate and is written to a temp file. That file is
 * pushed at once if the server reports the base file as sent; otherwise it waits in
 * _tempFileBuffer until a later ReadyForUpdate call flushes it. Stop unsubscribes every item from
 * the event provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using EARTHLib;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoDataPresenter : IxGeoItemUpdateSink, IxGeoItemSubscription, IxGeoContentCtrl
    {
        private const string _MainSiguardView = "Siguard";

        /// <summary>
        /// Set only by Dispose; once true, ReadyForUpdate returns false, so later item updates are
        /// queued instead of pushed.
        /// </summary>
        bool Disposed = false;
        private LocalGeoWebServer _geoWebserver;
        private GoogleEarthInstance _instance;
        private GeoConfig _geoModel;
        private IDPService _dpService;
        private IxEventDataProvider _EventDataProvider;

        private IxGeoView _rootView;

        /// <summary>
        /// Paths of temp KML files waiting for the base file to be sent, oldest first; the list is
        /// also the lock guarding itself.
        /// </summary>
        List<string> _tempFileBuffer = new List<string>();

        /// <summary>
        /// The web server is started here, before PrepareViews registers any base file on it.
        /// </summary>
        public GeoDataPresenter(GoogleEarthInstance instance, GeoConfig model, IDPService dpService)
        {
            _geoModel = model;
            _instance = instance;
            _dpService = dpService;
            _EventDataProvider = _dpService.GetEventDataProvider("MainEventProvider");

            _geoModel = model;
            _geoWebserver = new LocalGeoWebServer(_geoModel.GeoWebServerData);
            _geoWebserver.run();
        }

        public void PrepareViews()
        {
            _rootView = _geoModel.RootView;
            _rootView.SetGeoItemUpdateSink(this);

            // Each child view's KML is registered under its own Href before the root file, which
            // the instance is later asked to load.
            foreach (IxGeoView view in _rootView.childrenViews)
            {
                _geoWebserver.addBaseFile(view.Properties.Href, view.build());
                view.SetGeoItemUpdateSink(this);
            }
            _geoWebserver.addBaseFile(_rootView.Href, _rootView.build());

            // Clearing drops any item updates queued before the views were rebuilt, so stale files
            // are not pushed on top of the new base files.
            lock (_tempFileBuffer)
            {
                _tempFileBuffer.Clear();
            }
        }

        public void RegisterRootView()
        {
            // If the instance already has a layer with the root id, the file is not pushed again;
            // fileSent marks it as delivered so ReadyForUpdate can start returning true.
            IFeatureGE layer =  _instance.GetLayer(_rootView.Properties.Id);
            if (layer != null)
            {
                System.Diagnostics.Trace.WriteLine("RootView is allready Provided");
                _geoWebserver.fileSent(_rootView.Properties.Name);
            }
            else
            {
                _instance.PushFile(_rootView.Href);
            }
        }

        /// <summary>
        /// Returns true only when not disposed and the server reports the base file sent; a true
        /// result also pushes every queued file, in arrival order, before returning.
        /// </summary>
        public bool ReadyForUpdate()
        {
            bool resp = false;
            if (Disposed)
            {
                return resp;
            }

            if (_geoWebserver.BaseFileSent)
            {
                resp = true;
            }

            if (resp)
            {
                lock (_tempFileBuffer)
                {
                    foreach (string file in _tempFileBuffer)
                    {
                        _instance.PushUpdate(file);
                    }
                    _tempFileBuffer.Clear();
                }
            }

            return resp;
        }

        /// <summary>
        /// Only views reporting Indipendent() get this presenter as their update sink; every view
        /// gets it as item subscriber, and its items are subscribed to alarm events.
        /// </summary>
        public void PrepareItems()
        {
            foreach (IxGeoView view in _geoModel.Views)
            {
                if (view.Indipendent())
                {
                    view.SetGeoItemUpdateSink(this);
                }
                view.SetItemSubscribtor(this);
                RegisterGeoItems(view.childrenItems);
            }
        }

        public void Update()
        {
            //forward update to views
            foreach (IxGeoView view in _geoModel.Views)
            {
                // Hidden views are skipped, so they produce no KML until shown again.
                if(!view.IsHidden()) {
                    view.update();
                }
            }
        }

        public void Stop()
        {            
            _geoWebserver.stop();

            // The server is stopped first, then each view is stopped and its items' event
            // callbacks are removed.
            foreach (IxGeoView view in _geoModel.Views)
            {
                view.stop();                
                UnregisterGeoItems(view.childrenItems);
            }
        }

        public void Dispose()
        {
            _geoWebserver.stop();

            Disposed = true;
        }

        public void ShowGoogleEarthLayer(string LayerId)
        {
            _instance.ShowInDataBase(LayerId);
        }

        public void HideGoogleEarthLayer(string LayerId)
        {
            _instance.HideInDataBase(LayerId);
        }

        public void ShowItem(string ItemId)
        {
            // An unknown id yields null and the command is silently ignored; HideItem and MarkItem
            // follow the same lookup.
            IxGeoObjectCommands _commandObj = _geoModel.GetCommandObjectOfId(ItemId);
            if (_commandObj != null)
            {
                _commandObj.cmd_Show();
            }
        }

        public void HideItem(string ItemId)
        {
            IxGeoObjectCommands _commandObj = _geoModel.GetCommandObjectOfId(ItemId);
            if (_commandObj != null)
            {
                _commandObj.cmd_Hide();
            }
        }        

        public void MarkItem(string ItemId)
        {
            IxGeoObjectCommands _commandObj = _geoModel.GetCommandObjectOfId(ItemId);
            if (_commandObj != null)
            {
                _commandObj.cmd_Mark();
            }
        }

        public void DimBackground(double amount)
        {
            double _amount = Math.Max(1.0, amount);
        }

        public void onGeoItemUpdate(string Id, System.Xml.XmlDocument kmlDoc)
        {
            // Locking on the document serializes this push with any other code locking the same
            // document while it is modified.
            lock (kmlDoc)
            {
                pushKml(kmlDoc);
            }
        }

        private void pushKml(System.Xml.XmlDocument kmlDoc)
        {
            string _Filepath = _geoWebserver.addTempFile(kmlDoc);

            // ReadyForUpdate flushes older queued files first, so this file still reaches the
            // instance after them.
            if (ReadyForUpdate())
            {
                _instance.PushUpdate(_Filepath);
            }
            else
            {
                lock (_tempFileBuffer)
                {
                    _tempFileBuffer.Add(_Filepath);
                }
            }
        }



        public void RegisterGeoItems(IEnumerable<IxGeoItem> Items)
        {
            foreach (IxGeoItem _item in Items)
            {
                // Items with channel ids get alarms filtered by those channel and PMU ids; an item
                // with id "IsdFolder" and no channel ids gets every ISD alarm; any other item is
                // not subscribed.
                if (_item.Properties.ChannelIds.Count<long>() > 0)
                {
                    _EventDataProvider.SubscribeFiltered(_item.EventCallback, eEventSubscriptionType.eAlarms, _item.Properties.ChannelIds, _item.Properties.PmuIds);
                }
                else if (_item.Properties.Id == "IsdFolder")
                {
                    _EventDataProvider.SubscribeFiltered(_item.EventCallback, eEventSubscriptionType.eAlarmsIsd);
                }
            }
        }

        /// <summary>
        /// Unlike RegisterGeoItems, only the channel-id case subscribes here.
        /// </summary>
        public void RegisterGeoItem(IxGeoItem item)
        {
            if (item.Properties.ChannelIds.Count<long>() > 0)
            {
                _EventDataProvider.SubscribeFiltered(item.EventCallback, eEventSubscriptionType.eAlarms, item.Properties.ChannelIds, item.Properties.PmuIds);
            }            
        }

        public void UnregisterGeoItem(IxGeoItem item)
        {
            _EventDataProvider.Unsubscribe(item.EventCallback);
        }

        public void UnregisterGeoItems(IEnumerable<IxGeoItem> Items)
        {
            foreach (IxGeoItem _item in Items)
            {
                _EventDataProvider.Unsubscribe(_item.EventCallback);
            }
        }

        /// <summary>
        /// Cycles every child view through hide and show, then removes and re-adds each item at
        /// position 999, calling update after each step.
        /// </summary>
        public void Test()
        {
            //for Testing
            GeoView _view;
            foreach (IxGeoView _geoView in _rootView.childrenViews)
            {
                _view = (GeoView)_geoView;
                if(_view.IsHidden()) {
                    _view.show();
                }

                _view.hide();
                _view.show();

                foreach (IxGeoItem _item in _view.childrenItems)
                {
                    _view.removeChild(_item);
                    _view.update();

                    _view.addChild(_item, 999);
                    _view.update();
                }
            }
        }
    }
}
