using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
using Siemens.Energy.Siguard.Engineer.Domain.Services.GEService.Constants;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// Summary description for <see cref="GeoService"/>.
    /// </summary>
    [Service(typeof(IGEService))]
    public class GeoService : IGEService, IValidator
    {
        /// <summary>
        /// The time out sec.
        /// </summary>
        private const int _timeout = 120;
        /// <summary>
        /// The worker thread.
        /// </summary>
        private Thread _workerThread = null;
        /// <summary>
        /// The validation service.
        /// </summary>
        private IValidationService _validationService = null;
        /// <summary>
        /// The config service.
        /// </summary>
        private IProjectService _configService = null;
        /// <summary>
        /// The g e_ model_relay.
        /// </summary>
        private GeoItemModel _GeoItemModel = null;
        /// <summary>
        /// The m_ k e_ model.
        /// </summary>
        private KmlModel _KmlModel = null;
        /// <summary>
        /// The g e_ model_relay_ group.
        /// </summary>
        private GeoItemTypeModel _GeoItemTypeModel = null;
        /// <summary>
        /// The m_ g e_ model.
        /// </summary>
        private GeoConfig _GeoModel = null;
        /// <summary>
        /// The _ ge data provider.
        /// </summary>
        private GeoDataPresenter _GeoDataProvider = null;
        /// <summary>
        /// The _ ge main widget controller.
        /// </summary>
        private GeoMainWidgetCtrl _GeoMainWidgetController = null;
        /// <summary>
        /// The shared singleton instance. The presenter and the widget controller are both built
        /// over this same object.
        /// </summary>
        private GoogleEarthInstance _instance=GoogleEarthInstance.Instance;
        /// <summary>
        /// The _b ready.
        /// </summary>
        private bool _bReady = false;

        /// <summary>
        /// The _b loaded.
        /// </summary>
        private bool _bLoaded = false;
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoService"/> class. 
        /// </summary>
        public GeoService()
        {
        }
        /// <summary>
        /// Runs on the finalizer thread. It expects both service dependencies to have been
        /// injected, because every model cleared here is created in the ConfigService setter.
        /// </summary>
        ~GeoService()
        {
            _KmlModel.Clear();
            _GeoItemTypeModel.Clear();
            _GeoItemModel.Clear();
            _GeoModel.Clear();
            _GeoMainWidgetController.Clear();
            _GeoModel = null;
            _GeoMainWidgetController = null;
            _validationService.RemoveValidation(this);
        }
        #endregion



        /// <summary>
        /// Gets a value indicating whether Ready.
        /// </summary>
        /// <returns>The Ready.</returns>
        public bool Ready()
        {
            // Set only by startAsyncInit, and true only once the process reported Started_Ready
            // within the time limit.
            return _bReady;
        }

        /// <summary>
        /// Prepares geo data for work.
        /// </summary>
        public void StartDataModel()
        {
            // LoadConfguration takes a list, but only the project's graphics file is passed.
            List<string> filePath = new List<string>();
            filePath.Add(_configService.GraphicsFileName);

            // The configuration must load first, because the type and item models were built over
            // _GeoModel and reload from it.
            _GeoModel.LoadConfguration(filePath);
            _GeoItemTypeModel.Reload();
            _GeoItemModel.Reload();

            // Published before the presenter is prepared. Subscribers see reloaded models, but the
            // views are not yet prepared.
            sendEventGeoFileLoaded(this, new EventArgs());
            // The first call creates the presenter. Later calls stop it and reinitialize it with
            // the reloaded configuration.
            if (_GeoDataProvider == null)
            {
                _GeoDataProvider = new GeoDataPresenter(_instance,_GeoModel);
            }
            else
            {
                _GeoDataProvider.Stop();
                _GeoDataProvider.Reinitialize(_GeoModel);
            }
            _GeoDataProvider.PrepareViews();
            // The root file is pushed only when the map process is already up. Otherwise GeoReady
            // registers the root view after start.
            if (_bReady)
                _instance.PushFile(_GeoModel.GeoRootView.Href);
        }

        /// <summary>
        /// Stops the data model.
        /// </summary>
        public void StopDataModel()
        {
            // The dependent models reload after the clear so they reflect the emptied
            // configuration.
            _GeoModel.Clear();
            _GeoItemTypeModel.Reload();
            _GeoItemModel.Reload();
            
            if(_GeoDataProvider != null)
                _GeoDataProvider.Stop();
        }

        /// <summary>
        /// Starts Google earth.
        /// </summary>
        public void Start()
        {
            // When the process is flagged as run by another application and a "googleearth"
            // process still exists, no own instance is started and _bReady stays false. If none
            // exists, the flag is cleared and start proceeds.
            if (_instance.goolgeearth_already_run_by_other_application)
            {
                Process[] processesByName = null;
                int cnt = 0;

                processesByName = Process.GetProcessesByName("googleearth");

                foreach (Process process in processesByName)
                {
                    cnt++;
                }
                if (cnt <= 0)
                {
                    _instance.goolgeearth_already_run_by_other_application = false;
                }
                else
                {
                    return;
                }
            }
            // Up to 5 attempts, 1 s apart. Only an exception in startAsyncInit causes another
            // attempt. Each attempt can poll for up to 120 s, so the worst case is about 10
            // minutes.
            for (int retry = 0; retry < 5; retry++)
            {
                if (startAsyncInit())
                    break;
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Start by Async
        /// </summary>
        /// <returns></returns>
        private bool startAsyncInit()
        {
            DateTime start = DateTime.Now;
            // The limit is counted from this call, 120 s later.
            DateTime timeout = DateTime.Now.AddSeconds(_timeout);
            bool google_earth_started = false;
            bool first_time = true;
            try //call the Google Earth Start thread method
            {
                _instance.Start();
                _GeoMainWidgetController.HideMainWidget();

                // Polls about every 100 ms. On the first Started_Ready it waits another 200 ms and
                // then leaves the loop.
                while (google_earth_started == false && DateTime.Now < timeout)
                {
                    if (_instance.WaitForProcess() == GoogleEarthInstance.GoogleEarthState.Started_Ready)
                    {
                        Thread.Sleep(200);
                        if (first_time)
                        {
                            first_time = false;
                            google_earth_started = true;
                        }
                    }
                    if(!google_earth_started)
                        Thread.Sleep(100);
                }
                // On timeout this still returns true, so Start does not retry, and GeoReady(false)
                // is published.
                if(DateTime.Now>timeout)
                {
                    Trace.WriteLine("Start of Google Earth Timed out");
                }

            }
            catch (Exception except)
            {
                Trace.WriteLine("Start of Google Earth Excepted: " + except.Message);
                // Returning false makes Start try again.
                return false;

            }
            // The event is raised before _bReady is set, so a handler calling Ready() still sees
            // the previous value.
            GeoReady(google_earth_started);
            _bReady= google_earth_started;
            return true;
        }
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_GeoDataProvider != null)
                    _GeoDataProvider.Stop();
                // The process is stopped only if this service was not told it belongs to another
                // application.
                if (!_instance.goolgeearth_already_run_by_other_application)
                {
                    _instance.StopAndKillProcess();
                }
            }
            catch (Exception x)
            {
                String message = "Error while stopping GEService :" + x.Message;
                Trace.WriteLine(message);
                // Errors are shown to the user and not rethrown, so the rest of shutdown proceeds.
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "Dispose");
                x = null;
            }
        }

        #region IGEService Members
        /// <summary>
        /// Gets the Ge widget.
        /// </summary>
        /// <value>The Ge widget.</value>
        public IxGeoMainWidgetCtrl GeWidget
        {
            // The same controller object serves both the widget interface and the selection
            // interface.
            get { return (IxGeoMainWidgetCtrl)_GeoMainWidgetController; }
        }

        /// <summary>
        /// Gets the ge selection controller.
        /// </summary>
        /// <value>The ge selection.</value>
        public IxGeoSelectionCtrl GeSelection
        {
            get { return (IxGeoSelectionCtrl)_GeoMainWidgetController; }
        }

        /// <summary>
        /// Gets the Ge Content interface.
        /// </summary>
        /// <value>The Ge content.</value>
        public IxGeoContentCtrl GeContent
        {
            // Null until the presenter is created by StartDataModel or OnGeoReady.
            get { return (IxGeoContentCtrl)_GeoDataProvider; }
        }

        /// <summary>
        /// Gets the Ge type model.
        /// </summary>
        /// <value>The Ge type model.</value>
        public IxGeoItemTypeModel GeTypeModel
        {
            get { return (IxGeoItemTypeModel)_GeoItemTypeModel; }
        }

        /// <summary>
        /// Gets the Ge item model.
        /// </summary>
        /// <value>The Ge item model.</value>
        public IxGeoItemModel GeItemModel
        {
            get { return (IxGeoItemModel)_GeoItemModel; }
        }
        /// <summary>
        /// Kml Model READ only
        /// </summary>
        public IxKmlModel KmlModel
        {
            get { return (IxKmlModel)_KmlModel; }
        }

        /// <summary>
        /// Gets the Ge model.
        /// </summary>
        /// <value>The Ge model.</value>
        public IxGeoModel GeModel
        {
            get { return (IxGeoModel)_GeoModel; }
        }

        #endregion

        /// <summary>
        /// Sets the config service.
        /// </summary>
        /// <value>The config service.</value>
        [ServiceDependency]
        public IProjectService ConfigService
        {
            // Every assignment replaces all models, discarding the earlier ones. GeoConfig has to
            // be built first because the other models and the widget controller are constructed
            // over it.
            set
            {
                _configService = value;
                // Registers this service back on the project service.
                _configService.GeService = this;
                _GeoModel = new GeoConfig(_configService, this);
                _GeoItemTypeModel = new GeoItemTypeModel(_GeoModel);
                _GeoItemModel = new GeoItemModel(_GeoModel);
                _KmlModel = new KmlModel(_GeoModel);
                _GeoMainWidgetController = new Services.GeoMainWidgetCtrl(_GeoModel,_instance); 
            }
        }

        /// <summary>
        /// Sets the validation service.
        /// </summary>
        /// <value>The validation service.</value>
        [ServiceDependency]
        public IValidationService ValidationService
        {
            set
            {
                _validationService = value;
                // Registration here is matched by RemoveValidation in the finalizer.
                _validationService.AddValidator(this);
            }
        }

        /// <summary>
        /// Event: used to signal data stuff.
        /// </summary>
        [EventPublication(EventTopicNames.GeoEdit.OnGeoFileLoaded, PublicationScope.Global)]
        public event EventHandler<EventArgs> sendEventGeoFileLoaded;

        /// <summary>
        /// Event: EventGeoReady.
        /// </summary>
        [EventPublication(EventTopicNames.GeoEdit.GeoReady, PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> EventGeoReady;

        /// <summary>
        /// Event: Validations the changed.
        /// </summary>
        [EventPublication("StartValidation", PublicationScope.Global)]
        public event System.EventHandler<EventArgs> StartValidation;

        /// <summary>
        /// Event handler: If the GEService receives the event "GeoReady"
        /// from UI the map will be reinitialized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [EventSubscription(EventTopicNames.GeoEdit.GeoReady, ThreadOption.UserInterface)]
        public void OnGeoReady(object sender, EventArgs e)
        {
            // Runs on the UI thread. It can run before any StartDataModel, so it creates the
            // presenter if it is missing.
            if (_GeoDataProvider == null)
            {
                _GeoDataProvider = new GeoDataPresenter(_instance,_GeoModel);
            }
            _GeoDataProvider.Update();
        }

        /// <summary>
        /// Event: Triggered when project is emptied
        /// </summary>
        [EventSubscription("ProjectEventDataEmpty", ThreadOption.UserInterface)]
        public void OnProjectEmpty(object sender, EventArgs e)
        {
            try
            {
                StopDataModel();
                // Reset only when StopDataModel succeeds, so the next ProjectLoad reloads the
                // data.
                _bLoaded = false;
            }
            catch (Exception x)
            {
                String message = "Error while Stop Data model :" + x.Message;
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "OnProjectEmpty");
            }
        }
        /// <summary>
        /// Event: Handle event project is ready
        /// </summary>
        [EventSubscription("ProjectEventDataReady", ThreadOption.UserInterface)]
        public void OnProjectReady(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event: Handle event update ( have the sender already updated all data?)
        /// </summary>
        [EventSubscription("ProjectUpdate", ThreadOption.UserInterface)]
        public void OnProjectUpdate(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            try
            {
                eProjectUpdateReason reason = e.Data.Reason;
                eProjectUpdateType type = e.Data.UpdateType;
                // Only channel and PMU updates reload the item model. Other update types are
                // ignored.
                if (type == eProjectUpdateType.eChannelChanged ||
                    type == eProjectUpdateType.ePmu)
                {
                    _GeoItemModel.Reload();
                }
            }
            catch (Exception x)
            {
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "OnProjectUpdate");
            }
        }

        /// <summary>
        /// Event: Handle event update (save all dirty data)
        /// </summary>
        [EventSubscription("ProjectSave", ThreadOption.UserInterface)]
        public void OnProjectSave(object sender, EventArgs e)
        {
            try
            {
                SaveDataModel();
            }
            catch (Exception x)
            {
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "OnProjectSave");
            }
        }

        /// <summary>
        /// Event: Handle event load (data)
        /// </summary>
        [EventSubscription("ProjectLoad", ThreadOption.UserInterface)]
        public void OnProjectLoad(object sender, EventArgs e)
        {
            Process[] processesByName = null;
            int cnt = 0;

            // When no "googleearth" process exists, the flag is cleared, so a later Start launches
            // an own instance and Dispose stops it.
            processesByName = Process.GetProcessesByName("googleearth");

            foreach (Process process in processesByName)
            {
                cnt++;
            }
            if (cnt <= 0)
            {
                _instance.goolgeearth_already_run_by_other_application = false;
            }

            try
            {
                // Prevents reloading on repeated ProjectLoad events until OnProjectEmpty resets
                // the flag.
                if (!_bLoaded)
                {
                    StartDataModel();
                    _bLoaded = true;
                }
            }
            catch (Exception x)
            {
                String message = "Error while Load Data model :" + x.Message;
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "OnProjectLoad");
            }
        }
        /// <summary>
        /// Saves the data model.
        /// </summary>
        private void SaveDataModel()
        {
            _GeoModel.SaveConfiguration(_configService.GraphicsFileName);
        }

        /// <summary>
        /// FE notification
        /// </summary>
        private void GeoReady(bool Ready)
        {
            try
            {
                if (_GeoDataProvider != null)
                {
                    // The root view can be registered only after StartDataModel or OnGeoReady has
                    // created the presenter.
                    _GeoDataProvider.RegisterRootView();
                }
                EventGeoReady(this, new DataEventArgs<bool>(Ready));
            }
            catch (Exception x)
            {
                ErrorInfoHandler.Show(x.Message.ToString() + x.StackTrace.ToString(), "GeoReady");
            }
        }
        #region IGEService Members

        /// <summary>
        /// Event will be fired, if data with context menu changes something
        /// </summary>
        public void DataChanged(eProjectUpdateReason reason)
        {
            // User edits are saved into the project's graphic data. Any other reason reloads both
            // models and publishes the "GeoUndoRedo" topic.
            if (reason == eProjectUpdateReason.UserEdit)
            {
                _configService.GraphicData.SaveChanges(eProjectUpdateType.eGraphics);
            }
            else
            {
                // Reload GeoItemTypeModel.
                _GeoItemTypeModel.Reload();
                _GeoItemModel.Reload();
                eventGeoUndoRedo(this, new EventArgs());
            }
        }

        /// <summary>
        /// Events for GeoEdit
        /// </summary>
        [EventPublication(EventTopicNames.GeoEdit.OnGeoUndoRedo, PublicationScope.Global)]
        public event EventHandler<EventArgs> eventGeoUndoRedo;

        /// <summary>
        /// Event will be fired, if properties changed 
        /// </summary>
        public void PropertiesChanged()
        {
            // Published on the global "StartValidation" topic.
            StartValidation(this, new EventArgs());
        }
        #endregion
        #region IValidator Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ValidationInfo> Validate()
        {
            List<ValidationInfo> collection = new List<ValidationInfo>();

            // Before ConfigService is injected there is no configuration, so a single error entry
            // is returned instead.
            if (_GeoModel != null)
            {
                collection.AddRange(_GeoModel.Validate(_configService.GraphicData));
            }
            else
            {
                ValidationInfo info = new ValidationInfo(eValidationMsgType.Error,
                                                         eValidationTopic.eGraphics,
                                                         "No Graphics Data is loaded");
                collection.Add(info);
            }
            return collection;
        }

        #endregion
    }
}
