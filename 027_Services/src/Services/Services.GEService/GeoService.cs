using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Threading;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using System.Runtime.CompilerServices;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoService : IGEService
    {
        

        /// <summary>
        /// SystemEvents.SessionSwitch is a static event and keeps this instance reachable until
        /// Dispose removes the handler. Until then the finalizer cannot run.
        /// </summary>
        public GeoService()
        {
            Microsoft.Win32.SystemEvents.SessionSwitch += new 
                Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            _GeoModel = new GeoConfig(_configService, this);
            _GeoItemTypeModel = new GeoItemTypeModel(_GeoModel);
            _GeoItemModel = new GeoItemModel(_GeoModel);
            _KmlModel = new KmlModel(_GeoModel);
        }
       
        /// <summary>
        /// Runs on the finalizer thread. Dependent models are cleared before the GeoConfig they
        /// were built on.
        /// </summary>
        ~GeoService()
        {
            //Possibly not all of these calls need to be executed, but we really want them to execute!
            _KmlModel.Clear();
            _GeoItemTypeModel.Clear();
            _GeoItemModel.Clear();
            _GeoModel.Clear();
            if (_GeoMainWidgetController != null)
            {
                _GeoMainWidgetController.Clear();
            }

            //Probably not strictly necessary, but maybe they help in notifying the Garbage Collector that the objects could be collected:
            _GeoModel = null;
            _GeoMainWidgetController = null;
        }

        [ServiceDependency]
        public IDPService DpService
        {
            // The event provider is fetched here. Session lock and unlock call it, so this
            // dependency must be set before such an event arrives.
            set
            {
                _dpService = value;
                _eventDataProvider = _dpService.GetEventDataProvider("MainEventProvider");
            }
        }
        [ServiceDependency]
        public IConfigurationService ConfigService
        {
            // Rebuilds all models over the new configuration service and replaces any built
            // before. The type, item and KML models share the one GeoConfig instance.
            set
            {
                _configService = value;
                _GeoModel = new GeoConfig(_configService, this);
                _GeoItemTypeModel = new GeoItemTypeModel(_GeoModel);
                _GeoItemModel = new GeoItemModel(_GeoModel);
                _KmlModel = new KmlModel(_GeoModel);
            }
        }

        public bool Ready()
        {
            return _bReady;
        }


        /// <summary>
        /// The item type and item models are reloaded from the freshly loaded configuration before
        /// the presenter reads them.
        /// </summary>
        public void StartDataModel()
        {
            List<string> ConfigFiles = new List<string>();
            ConfigFiles.AddRange(_configService.GetGeoConfigFiles());
            _GeoModel.LoadConfguration(ConfigFiles);
            _GeoItemTypeModel.Reload();
            _GeoItemModel.Reload();

            //Done after TypeModel and ItemModel, as GeoDataPresenter requests the item position in the Google Earth list as it reads the items.
            //Google Earth must be running at that point. (Hence only "Ready" is passed as an argument to GeoReady().)
            _GeoDataProvider = new GeoDataPresenter(_instance, _GeoModel, _dpService);
            _GeoDataProvider.PrepareViews();
        }

        public void StopDataModel()
        {            
            if (_GeoDataProvider != null)
            {
                _GeoDataProvider.Stop();
            }

            // The item models are reloaded after Clear so that they reflect the emptied
            // configuration.
            _GeoModel.Clear();
            _GeoItemTypeModel.Reload();
            _GeoItemModel.Reload();            
        }


        public void Start()
        {
            //check if another googleearth-instance runs
            if (_instance.goolgeearth_already_run_by_other_application)
            {
                System.Diagnostics.Process[] processes = null;
                int googleEarthCount = 0;
                processes = System.Diagnostics.Process.GetProcessesByName("googleearth");
                
                foreach(Process p in processes){
                    googleEarthCount++;
                }
                //no googleearth instance found, so we are allowed to start
                if (googleEarthCount <= 0)
                {
                    _instance.goolgeearth_already_run_by_other_application = false;                    
                }
                else
                {  
                    //if googleearth is running and it is not used by us, do not start
                    return;
                }
            }
            //Google Earth start blocks when kml files are too big to be loaded
            //The blocking one would be _instance.Start();
            //Above call leaves GEService::Start blocked, so I do it the other way around.

            _workerThread = new Thread(new ThreadStart(startAsyncInit));
            _workerThread.IsBackground = true;
            _workerThread.Start();

            // Only one watch thread is ever created, even though Start is called again from that
            // thread on each restart.
            if (_memoryWatchThread == null)
            {
                _memoryWatchThread = new Thread(new ThreadStart(startMemoryWatch));
                _memoryWatchThread.Name = "GE_MemoryWatch";
                _memoryWatchThread.IsBackground = true;
                _memoryWatchThread.Start();
            }
        }

        private void startMemoryWatch()
        {
            while (true)
            {
                // Memory is checked every 30 s for the lifetime of the process. The thread is a
                // background thread, so it does not keep the application alive.
                Thread.Sleep(memoryWatchUpdateTime);
                //Note: we need only one thread watching the memory, as there is always only one googleearth.exe
                if (_instance.RestartOnTooMuchMemoryConsume())
                {
                    //stop google earth instance and all running timers etc.
                    StopDataModel();
                    //restart google earth
                    _instance.StopAndKillProcess();
                    // If another application's Google Earth is running, Start returns before
                    // creating a worker. Join then returns at once on the previous, already
                    // finished thread.
                    Start();
                    //wait until the asynchronous Google Earth start has finished
                    _workerThread.Join();
                    //restart data model as described in StartDataModel
                    StartDataModel();
                }
            }
        }

        private void startAsyncInit()
        {
            // Google Earth start can block very long if KML files are too big to be loaded so it must run in 
            // a own thread until it is ready or the timeout is reached
            DateTime end = DateTime.Now.AddSeconds(_timeout);
            bool ok = false;
            bool hide = true;
            bool recover = false;
            // The 120 s deadline is taken before this wait, so time spent waiting for the session
            // to be unlocked counts against it. The wait itself has no limit and polls every 500
            // ms.
            while (_sessionLock == true)
            {
                Thread.Sleep(500);
            }
            // An exception makes one retry after 1 s. A second exception in a row clears recover
            // and leaves the loop with ok as it stood. A pass without exception always ends the
            // loop, even after a timeout.
            do
            {
                try
                {
                    _instance.Start();
                    //Done after start of Google Earth, as it needs a running Google Earth.
                    //It must be done in the loop, however, as _GeoMainWidgetController must exist before leaving this function.
                    _GeoMainWidgetController = new GeoMainWidgetCtrl(this, _GeoModel, _instance);
                
                    // Polls every 100 ms until Google Earth reports Started_Ready or the deadline
                    // passes. The hide flag makes HideDataBaseExcept run only once.
                    while (!ok && (DateTime.Now < end))
                    {
                        if (_instance.WaitForProcess() == GoogleEarthInstance.GoogleEarthState.Started_Ready)
                        {
                            if (hide == true)
                            {
                                _instance.HideDataBaseExcept(_GeoModel.GoogleEarthLayer);
                                hide = false;
                                ok = true;
                            }
                        }
                        if (!ok)
                        {
                            Thread.Sleep(100);
                        }
                    }
                    if (DateTime.Now > end)
                    {
                        Trace.WriteLine("Start of Google Earth Timed out");
                    }
                    recover = false;
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine("Start of Google Earth Excepted: " + e.Message);
                    if (recover == false)
                    {
                        recover = true;
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        recover = false;
                    }
                }

            } while (recover == true);
            // GeoReady runs even when ok is false. _bReady is set only after GeoReady returns, so
            // Ready() still returns its previous value while GeoReady subscribers are notified.
            GeoReady(ok);
            _bReady = ok;
        }

        public void Dispose()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            Microsoft.Win32.SystemEvents.SessionSwitch -= new 
                Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            try
            {
                if (_GeoDataProvider != null)
                {
                    _GeoDataProvider.Stop();
                }              
                // The process is killed only when this service started it. Errors are traced and
                // not rethrown, so Dispose does not fail.
                if (_instance.goolgeearth_already_run_by_other_application == false)
                {
                    _instance.StopAndKillProcess();
                }
            }
            catch (Exception ex)
            {
                string msg = "Error while stopping GEService :" + ex.Message.ToString();
                Trace.WriteLine(msg);
                ex = null;
            }
        }

        #region events
        //
        //   EventGeoSelectedChannelIds
        //
        [EventPublication("GeoSelectedMeasurements", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<IEnumerable<long>>> SelectedGeoChannelIds
        {
            // Synchronized locks on this instance, so add and remove calls are serialized with
            // each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                EventGeoSelectedChannelIds += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                EventGeoSelectedChannelIds -= value;
            }
        }
        public void publishSelectedChannels(IEnumerable<long> ChannelIds)
        {
            try
            {
                DataEventArgs<IEnumerable<long>> args = new DataEventArgs<IEnumerable<long>>(ChannelIds);
                EventGeoSelectedChannelIds(this, args);
            }
            catch (Exception exp)
            {
                Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.SiguardExceptionTraceHelper.TraceEx("publishSelectedChannels", exp);
            }
        }

        //
        //   EventGeoReady
        //
        [EventPublication("GeoReady", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<bool>> EventGeoReady
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                EventGeoReadyEvent += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                EventGeoReadyEvent -= value;
            }
        }

        /// <summary>
        /// Called at the end of the GoogleEarth startup phase.
        /// It initiates the getting of data from EventStore into the KML file loaded by GoogleEarth.
        /// </summary>
        /// <param name="Ready">true if everything went well, false if a timeout occured.</param>
        private void GeoReady(bool Ready)
        {
            try
            {
                //If nothing went well, we better initialise the data provider here. It will need it to fill Google Earth with the requested information.
                if (_GeoDataProvider == null)
                {
                    _GeoDataProvider = new GeoDataPresenter(_instance, _GeoModel, _dpService);
                }
                _GeoDataProvider.RegisterRootView();

                //Must wait here till all callback returned
                int i = 0;
                // Waits at most 10 × 50 ms = 500 ms for pending callbacks. It then goes on whether
                // ReadyForUpdate is true or not, after a fixed 200 ms pause.
                do
                {
                    if (_GeoDataProvider.ReadyForUpdate() == false)
                    {
                        Thread.Sleep(50);
                        ++i;
                    }
                } while (_GeoDataProvider.ReadyForUpdate() == false && i < 10);
                Thread.Sleep(200);
                _GeoDataProvider.PrepareItems();

                _GeoDataProvider.Update();

                EventGeoReadyEvent(this, new DataEventArgs<bool>(Ready));
            }
            catch (System.Exception ex)
            {
                Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.SiguardExceptionTraceHelper.TraceEx("GeoReady", ex);
            }
        }
        #endregion
        #region event_handler
        //   ConfigurationChanged
        //
        [EventSubscription("ConfigurationChanged", ThreadOption.UserInterface)]        
        public void OnConfigurationChange(object sender, EventArgs e)
        {
            // Runs on the UI thread because of the subscription option.
            _GeoModel .LoadConfguration(_configService.GetGeoConfigFiles());
            if (_GeoItemModel != null) {
                _GeoItemModel.Reload();
            }
            if (_GeoItemTypeModel != null) {
                _GeoItemTypeModel.Reload();
            }
        }
        #endregion
        #region public_function
        public void SelectChannels(IEnumerable<long> ChannelIds)
        {
            if (ChannelIds != null)
            {
                publishSelectedChannels(ChannelIds);
            }
        }
        #endregion

        public List<GeoControlData> GeoControlData {
            get {
                List<GeoControlData> GCDL = new List<GeoControlData>();
                GeoControlData GCD;

                // Only items with at least one channel id are returned. Items with a null or empty
                // list are skipped.
                foreach (IxGeoItem GI in _GeoModel.GeoItems) {
                    if (    (GI.Properties.ChannelIds != null) && (GI.Properties.ChannelIds.Count>0)) {
                        GCD = new GeoControlData();
                        GCD.Name = GI.Properties.Name;
                        GCD.MeasurementId.AddRange(GI.Properties.ChannelIds);
                        GCDL.Add(GCD);
                    }
                }
                return GCDL;
            }
        }
        public IxGeoMainWidgetCtrl GeWidget {
            get {
                return _GeoMainWidgetController;
            }
        }
        public IxGeoSelectionCtrl GeSelection {
            get {
                return _GeoMainWidgetController;
            }
        }
        public IxGeoContentCtrl GeContent {
            get {
                return _GeoDataProvider;
            }
        }
        public IxGeoItemTypeModel GeTypeModel {
            get {
                return _GeoItemTypeModel;
            }
        }
        public IxGeoItemModel GeItemModel {
            get {
                return _GeoItemModel;
            }
        }
        public IxKmlModel KmlModel {
            get {
                return _KmlModel;
            }
        }


        public void CommandCreateGeoItem(object sender, EventArgs e)
        {
            // Current Beta Version : Selected No Item is the Root, selected new item is not saved since no Storage and no change to Google Earth
            TreeNode Parent= new TreeNode();
            IxGeoItemProperties _GIP = null;
            _GeoItemModel.CreateNode(Parent, _GIP);
        }

        public void CommandDuplicateGeoItem(object sender, EventArgs e)
        {
        }

        #region sessionlock_event_handler
        private void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
         {   
                   
            // Lock marks all filtered event clients busy. Unlock releases them and starts a new
            // refresh thread on every unlock.
            if(e.Reason == Microsoft.Win32.SessionSwitchReason.SessionLock)
            {
                _sessionLock = true;
                SetClientBusyForAllGeoItems(_sessionLock);
                Trace.WriteLine("Session lock");
            }
            if( e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock){
                _sessionLock = false;
                SetClientBusyForAllGeoItems(_sessionLock);
                _refreshGEWindowThread= new Thread(new ThreadStart(RefreshGEWindow));
                _refreshGEWindowThread.Name = "GE_RefreshWindow";
                _refreshGEWindowThread.IsBackground = true;
                _refreshGEWindowThread.Start();

                Trace.WriteLine("Session unlock");

            }
        }

        private void SetClientBusyForAllGeoItems(bool busy)
        {
            _eventDataProvider .SetAllFilteredEventClientsBusy(busy);
        }

        /// <summary>
        /// The 1 s delay gives the unlocked desktop time before the windows are raised. A zero
        /// handle means the window does not exist and is skipped.
        /// </summary>
        private void RefreshGEWindow()
        {
            //wait a second before executing
            Thread.Sleep(1000);
            //Refresh GE 
            //If Widget is hidden, the call does nothing
            if ( _instance.MainWidget.ToInt32() != 0)
            {
                NativeWin32.SetForegroundWindow(_instance.MainWidget.ToInt32());
            }
            //Bring the GE Map view to top:
            if ( _instance.RenderWidget.ToInt32() != 0)
            {
                //BringGEViewToTop() does not work.
                NativeWin32.SetForegroundWindow(_instance.RenderWidget.ToInt32());
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// Seconds allowed for Google Earth to reach Started_Ready.
        /// </summary>
        private const int _timeout = 120;
        /// <summary>
        /// Milliseconds between memory checks, so 30 s.
        /// </summary>
        private const int memoryWatchUpdateTime = 30000;        

        private event EventHandler<DataEventArgs<IEnumerable<long>>> EventGeoSelectedChannelIds;
        private event EventHandler<DataEventArgs<bool>> EventGeoReadyEvent;

        private Thread _workerThread;        
        private Thread _memoryWatchThread;
        private Thread _refreshGEWindowThread;

        private IDPService _dpService;
        private IConfigurationService _configService;
        
        private GoogleEarthInstance _instance = GoogleEarthInstance.Instance;
        private GeoItemModel _GeoItemModel;
        private KmlModel _KmlModel;
        private GeoItemTypeModel _GeoItemTypeModel;
        private GeoConfig _GeoModel; // aka config
        private GeoDataPresenter _GeoDataProvider;  // aka controller
        private GeoMainWidgetCtrl _GeoMainWidgetController;


        private bool _bReady;
        private bool _sessionLock;

        private IxEventDataProvider _eventDataProvider;
        #endregion
    }
}
