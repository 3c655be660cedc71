/*
 * Acts as the central data provider service. It builds an SSI factory and command facade from the
 * configuration, keeps named channel and event data providers, and passes context, resolution,
 * locator, online and time-slice changes to all of them before republishing each change as a
 * global event. Setting ConfigurationService runs setup in a fixed order: SSI first, then the
 * providers, then channel info. Provider callbacks come back through Dispatch and reach the UI
 * thread through the DecoupleWorkerThread event. Formulas (class C channels) and dynamic limits
 * are kept in memory, persisted through the command facade, and written to or read from favorites
 * XML.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedWrapper;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Diagnostics;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using System.Xml;
using System.Windows.Forms;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    ///<summary>
    ///Class for Data Provider Service
    ///</summary>
    public class DPService : IDPService, IxSsiCommandClient, IxFavSerializer
    {


        #region EventPublication


        /// <summary>
        /// Raised by Dispatch with the provider as sender. Its scope is the WorkItem, so the
        /// matching subscription below is the intended receiver.
        /// </summary>
        [EventPublication("DecoupleWorkerThread", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<bool>> EventDispatch = null;


        /// <summary>
        /// The UserInterface thread option makes the broker call this on the UI thread, so a
        /// provider's own Dispatch runs there whatever thread called Dispatch. Senders other than
        /// the two provider types are ignored. The bool payload is forwarded only to channel
        /// providers.
        /// </summary>
        [EventSubscription("DecoupleWorkerThread", ThreadOption.UserInterface)]
        public void OnEventDispatch(object sender, DataEventArgs<bool> eventArg)
        {
            if (sender != null)
            {
                if (sender is ChannelDataProvider)
                {
                    var provider = (ChannelDataProvider)sender;
                    provider.Dispatch(eventArg.Data);
                }
                else if (sender is EventDataProvider)
                {
                    var provider = (EventDataProvider)sender;
                    provider.Dispatch();
                }
            }
        }


        /// <summary>
        /// Raised by ChangeOnline with the new online state.
        /// </summary>
        [EventPublication("SiguardContextChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> EventChangeContext = null;

        /// <summary>
        /// Raised by ChangeResolution after every provider has received the new resolution.
        /// </summary>
        [EventPublication("ResolutionChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<int>> EventChangeResolution = null;

        /// <summary>
        /// Raised by ChangeLocator with the stored copy of the locator, after all providers are
        /// updated.
        /// </summary>
        [EventPublication("LocatorChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<LocatorInformation>> EventChangeLocator = null;

        /// <summary>
        /// Raised by OnTimeChange, only when the reported time moves forward.
        /// </summary>
        [EventPublication("PDPTime", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<long>> EventPdpTime = null;

        /// <summary>
        /// Raised by OnPdpMessage for the Down and Up states, carrying false and true respectively.
        /// </summary>
        [EventPublication("EventPdpServerState", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> EventPdpServerState = null;

        /// <summary>
        /// Raised by LoadTimeSlice for each slice whose name matches.
        /// </summary>
        [EventPublication("LoadTimeSlice", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<IxTimeSliceInfo>> eventLoadTimeSlice;

        /// <summary>
        /// Raised by ChangeLocator when the locator leaves the loaded time slice or the service is
        /// online.
        /// </summary>
        [EventPublication("StopTimeSlice", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<IxTimeSliceInfo>> eventStopTimeSlice;

        [EventPublication("SiguardLicenseInvalide", PublicationScope.Global)]
        public event EventHandler<EventArgs> eventSiguardLicenseInvalide;

        /// <summary>
        /// Raised from ResetDataProvider when the server reports Up. This class also subscribes to
        /// it in OnResetDataProvider, so its own event providers are refreshed too.
        /// </summary>
        [EventPublication("ResetDataProvider", PublicationScope.Global)]
        public event EventHandler<EventArgs> eventResetDataProvider;

        /// <summary>
        /// Invoked asynchronously from OnPdpMessage on a Restart state.
        /// </summary>
        [EventPublication("RestartUI", PublicationScope.Global)]
        public event EventHandler<EventArgs> EventRestartUI = null;

        #endregion

        #region EventSinks


        [EventSubscription("PSSSiguardContextChange", ThreadOption.UserInterface)]
        public void OnPssContextChange(object sender, DataEventArgs<bool> eventArg)
        {
            // After Dispose has set _bOnExit, incoming context changes are dropped so that
            // disposed providers are not touched.
            if (_bOnExit)
            {
                return;
            }

            try
            {
                // The payload is the online flag. ChangeOnline stores it and uses it to end any
                // loaded time slice on the next locator change.
                Boolean bStateOnline = eventArg.Data;
                ChangeOnline(bStateOnline);
            }
            catch (Exception ex)
            {
                SiguardExceptionTraceHelper.TraceEx("DpService.OnPssContextChange", ex);
            }
        }

        [EventSubscription("PssResolutionChanged", ThreadOption.UserInterface)]
        public void OnPssResolutionChange(object sender, DataEventArgs<int> eventArg)
        {
            if (_bOnExit) { return; }

            try
            {
                // The integer is passed unchanged to every provider and then republished as
                // ResolutionChanged.
                int resolution = eventArg.Data;
                ChangeResolution(resolution);
            }
            catch (Exception ex)
            {
                SiguardExceptionTraceHelper.TraceEx("DpService.OnPssResolutionChange", ex);
            }
        }

        [EventSubscription("PssLocatorChanged", ThreadOption.UserInterface)]
        public void OnPssLocatorChange(object sender, DataEventArgs<LocatorInformation> eventArg)
        {
            if (_bOnExit)
            {
                return;
            }

            try
            {
                // Replaces the whole stored locator with a copy of the incoming one. A separate
                // copy is passed on, so ChangeLocator works on an object distinct from the field
                // it overwrites.
                _locator = new LocatorInformation(eventArg.Data);
                var localCopy = new LocatorInformation(_locator);
                ChangeLocator(localCopy);
            }
            catch (Exception ex)
            {
                SiguardExceptionTraceHelper.TraceEx("DpService.OnPssLocatorChange", ex);
            }
        }

        [EventSubscription("CurrentTimeChangedByChartView", ThreadOption.UserInterface)]
        public void OnChartLocatorChange(object sender, DataEventArgs<LocatorInformation> eventArg)
        {
            if (_bOnExit)
            {
                return;
            }

            try
            {
                // Only the current position and the mouse-up flag come from the chart. All other
                // locator values, such as left and right, are kept from the last stored locator.
                var localCopy = new LocatorInformation(_locator);
                localCopy.CurrentLocator = eventArg.Data.CurrentLocator;
                localCopy.MouseUp = eventArg.Data.MouseUp;
                ChangeLocator(localCopy);
            }
            catch (Exception ex)
            {
                SiguardExceptionTraceHelper.TraceEx("DpService.OnChartLocatorChange", ex);
            }
        }

        [EventSubscription("ResetDataProvider", ThreadOption.UserInterface)]
        public void OnResetDataProvider(object sender, EventArgs e)
        {
            // Refreshes only the event providers. Channel providers are not touched on a reset.
            foreach (EventDataProvider evp in _EventDataProvider)
            {
                evp.UpdateProvider();
            }
        }

        #endregion


        #region ServiceDependencies

        /// <summary>
        /// Sets the reference to the ConfigurationService
        /// </summary>
        [ServiceDependency]
        public IConfigurationService ConfigurationService
        {
            // Setting the configuration triggers the whole setup. initSSI must run first because
            // initDataProvider does nothing without a factory, and channel info is filled last.
            set
            {
                _ConfigurationService = value;
                initSSI();
                initDataProvider();
                OnConfigurationChange();
            }
        }


        [ServiceDependency]
        public IShellService ShellService
        {
            set
            {
                // Registers this service with the favorite manager, which then uses FavId,
                // Serialize and Deserialize for the "DataProvider" section.
                value.FavoriteManager.RegisterFavSerializer(this);
            }
        }



        #endregion
#region Members
        /// <summary>
        /// Created by initSSI. It is null until a configuration is set, or if SSI setup threw.
        /// </summary>
        IxSsiManagedFactory _SSIFactory;
        /// <summary>
        /// Command facade used for time slices, CSV export, unique ids, limits and class B
        /// channels.
        /// </summary>
        IxSsiCommandFacade _SSICommand;
        /// <summary>
        /// Set only by Dispose. Most public entry points return early once it is true.
        /// </summary>
        bool _bOnExit;
        
        object _bOnExitSyncObject = new object();
        /// <summary>
        /// Last locator applied. Every assignment stores a fresh copy, never the caller's instance.
        /// </summary>
        LocatorInformation _locator = new LocatorInformation(0,0,0,0,0);
        /// <summary>
        /// Set only when a NoLicense state arrives and never reset in this class.
        /// </summary>
        bool _isLicenseInvalid;
        /// <summary>
        /// Last online state from ChangeOnline. ChangeLocator reads it to decide whether a loaded
        /// time slice must be stopped.
        /// </summary>
        bool _isOnline;
        /// <summary>
        /// Together with _ReferencePhasorActive, this is the last reference phasor state sent to
        /// the CtsChartProvider, and it is what Serialize writes.
        /// </summary>
        long _ReferencePhasorId;
        bool _ReferencePhasorActive;
        /// <summary>
        /// Unsaved dynamic limits keyed by channel id, holding at most one entry per limit type, as
        /// enforced by UpdateDynamicLimit. PersistDynamicLimit removes entries once they are saved.
        /// </summary>
        Dictionary<long, List<ILimitData>> _DynamicLimits = new Dictionary<long, List<ILimitData>>();
        /// <summary>
        /// Channels from the configuration's chart measurements and nose curves. initChannelInfo
        /// refills this same list instance.
        /// </summary>
        List<ChannelInfo> _ChannelInfo = new List<ChannelInfo>();
        /// <summary>
        /// Class C channels created by AddFormula that are not yet persisted as class B.
        /// </summary>
        List<ChannelInfo> _ClassCChannelInfo = new List<ChannelInfo>();
        /// <summary>
        /// Formulas that exist only in memory, one per class C channel id.
        /// </summary>
        List<Siemens.Energy.Siguard.UI.SSIManagedLibrary.IxFormula> _formulas = new List<Siemens.Energy.Siguard.UI.SSIManagedLibrary.IxFormula>();
        IxEventDataProvider _EventDataProviderConfigChange;
        IConfigurationService _ConfigurationService = null;
        bool _useSimulation;
        List<ChannelDataProvider> _ChannelDataProvider = new List<ChannelDataProvider>();
        List<EventDataProvider> _EventDataProvider = new List<EventDataProvider>();
        bool _isPdpStateUp;
        /// <summary>
        /// The time slice currently loaded, or null when none is loaded. A non-null value makes CSV
        /// export and CurrentPermanentNumber use its id.
        /// </summary>
        IxTimeSliceInfo _timeSliceInfo;
        /// <summary>
        /// These resolution thresholds, 0.75 and 1.25, are passed to every channel provider this
        /// class creates.
        /// </summary>
        double _upperResolutionTreashold = 1.25;
        double _lowerResolutionTreashold = 0.75;
        /// <summary>
        /// Highest time reported so far by OnTimeChange. It starts at 0.
        /// </summary>
        long __NowTime;
        /// <summary>
        /// At most one client receives forwarded command sent and finished callbacks.
        /// </summary>
        IxSsiCommandClient _traceClient;
        /// <summary>
        /// Once true, OnPdpMessage ignores every further server state message.
        /// </summary>
        private bool m_bGlobalDisposeStarted = false;
        #endregion
#region Construtor

        public DPService()
        {


            // Simulation is enabled when any argument contains "simu", compared in lower case. For
            // example, "-Simulation" lowers to "-simulation" and matches.
            string[] args = System.Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                if (arg.ToLower().Contains("simu"))
                {
                    _useSimulation = true;
                }
            }
            _bOnExit = false;
        }

        public void OnConfigurationChange()
        {
            // Rebuilds only the channel list. Providers and the SSI connection are left as they
            // are.
            initChannelInfo();
        }

        private void initChannelInfo()
        {
            if (_ConfigurationService != null)
            {
                try
                {
                    // The list is cleared and refilled in place rather than replaced, so every
                    // holder of this list instance sees the new contents.
                    _ChannelInfo.Clear();

                    ChannelInfo b;
                    foreach (IChartMeasurement m in _ConfigurationService.ChartMeasurementList)
                    {
                        b = new ChannelInfo();
                        b.Id = m.ID;
                        b.DataClass = m.Class;
                        b.DataType = m.CType;
                        b.Name = m.Name;
                        _ChannelInfo.Add(b);
                    }
                    // Nose curves become class A channels of type Nose, added after all chart
                    // measurements.
                    foreach (INoseCurve nc in _ConfigurationService.NoseCurveList)
                    {
                        b = new ChannelInfo();
                        b.Id = nc.NoseCurveID;
                        b.DataClass = eChannelDataClass.CLASS_A;
                        b.Name = nc.NoseCurveName;
                        b.DataType = eChannelDataType.Nose;
                        _ChannelInfo.Add(b);
                    }

                }
                catch (Exception ex)
                {
                    // A failure part way through leaves only the channels added before the
                    // exception.
                    SiguardExceptionTraceHelper.TraceEx("OnConfigurationChange", ex);
                }
            }
        }

        private void initSSI()
        {
            if (_ConfigurationService != null)
            {
                try
                {
                    // The simulation factory takes the whole configuration and needs an explicit
                    // callback registration. The real factory only needs the server's IP address
                    // and port.
                    if (_useSimulation)
                    {
                        _SSIFactory = new SsiSimFactory(_ConfigurationService);
                        _SSICommand = _SSIFactory.GetCommandFacade(this);

                        if (_SSICommand != null)
                        {
                            _SSICommand.SetCallback(this);
                        }
                    }
                    else
                    {
                        string ip = _ConfigurationService.GetCommonData.PdpIpAddress;
                        int port = _ConfigurationService.GetCommonData.PdpPort;
                        _SSIFactory = new SsiManagedObjectFactory(ip, port);
                        _SSICommand = _SSIFactory.GetCommandFacade(this);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the factory may stay null, and initDataProvider then creates no
                    // providers.
                    SiguardExceptionTraceHelper.TraceEx("Initiailize", ex);
                }
            }
        }
        private void initDataProvider()
        {
            if (_SSIFactory != null)
            {
                // Only channel providers are cleared. An existing event provider named
                // "MainEventProvider" is returned again rather than recreated.
                _ChannelDataProvider.Clear();
                // Each call below creates a provider and adds it to the list, because no channel
                // provider with that name exists after the clear.
                IxChannelDataProvider CtsProvider = GetChannelDataProvider("CtsChartProvider");
                IxChannelDataProvider PssProvider = GetChannelDataProvider("PSSProvider");
                IxEventDataProvider eventProvider = GetEventDataProvider("MainEventProvider");
                IxChannelDataProvider geoProvider = GetChannelDataProvider("GeoChannelProvider");

                // Set Subscriptions
                geoProvider.SetProvidedTimeRange(eDataProviderTimeRange.fromLeftLocatorToRightLocator);

                // The PSS provider covers left to right, while the CTS and geo providers are
                // limited to the span between the left and right locators.
                PssProvider.SetProvidedTimeRange(eDataProviderTimeRange.fromLeftToRight);
                CtsProvider.SetProvidedTimeRange(eDataProviderTimeRange.fromLeftLocatorToRightLocator);

            }
        }
        #endregion

        #region Destructor
        public void Dispose()
        {
            // The flag is set before any teardown, so calls that arrive during disposal return
            // early instead of reaching disposed providers.
            _bOnExit = true;
            foreach (ChannelDataProvider cdp in this._ChannelDataProvider)
            {
                cdp.Dispose();
            }
            _ChannelDataProvider.Clear();

            foreach (EventDataProvider edp in this._EventDataProvider)
            {
                edp.Dispose();
            }
            _EventDataProvider.Clear();

            // The command facade is released before the factory that created it.
            _SSICommand.ManagedDispose();
            _SSIFactory.ManagedDispose();
        }

        #endregion


        #region IDataProviderService Member

        /// <summary>
        /// Returns a new list of provider names on each call, so changes to it do not affect the
        /// providers.
        /// </summary>
        public List<string> ChannelDataProvider
        {
            get
            {
                List<string> lst = new List<string>();
                foreach (ChannelDataProvider p in _ChannelDataProvider)
                {
                    lst.Add(p.Name);
                }
                return lst;
            }
        }


        /// <summary>
        /// Searches channel providers first, then event providers, and returns the first name
        /// match. Unlike the Get…DataProvider methods, it never creates a provider and returns null
        /// when nothing matches.
        /// </summary>
        public IxTraceProvider GetTraceProvider(string Name)
        {
            if (_bOnExit)
            {
                return null;
            }
            IxTraceProvider provider;

            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                if (cdp.Name == Name)
                {
                    provider = (IxTraceProvider)cdp;
                    return provider;
                }
            }
            foreach (EventDataProvider edp in _EventDataProvider)
            {
                if (edp.Name == Name)
                {
                    provider = (IxTraceProvider)edp;
                    return provider;
                }
            }
            return null;
        }

        /// <summary>
        /// Get or create: an existing provider with this name is returned. Otherwise a new one is
        /// built with the shared factory, channel list, resolution thresholds and a default
        /// locator-to-locator time range, and then registered. It returns null after Dispose.
        /// </summary>
        public IxChannelDataProvider GetChannelDataProvider(string Name)
        {
            if (_bOnExit)
            {
                return null;
            }
            ChannelDataProvider provider;
            IxChannelDataProvider retVal;

            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                if (cdp.Name == Name)
                {
                    retVal = (IxChannelDataProvider)cdp;
                    return retVal;
                }
            }
            provider = new ChannelDataProvider(this, Name, this._SSIFactory, this._ChannelInfo, eDataProviderTimeRange.fromLeftLocatorToRightLocator, _lowerResolutionTreashold, _upperResolutionTreashold);
            _ChannelDataProvider.Add(provider);
            return provider;

        }

        /// <summary>
        /// Get or create for event providers. The new provider gets the current channel list. This
        /// method has no _bOnExit check.
        /// </summary>
        public IxEventDataProvider GetEventDataProvider(string Name)
        {

            EventDataProvider provider;
            IxEventDataProvider retVal;
            foreach (EventDataProvider edp in _EventDataProvider)
            {
                if (edp.Name == Name)
                {
                    retVal = (IxEventDataProvider)edp;
                    return retVal;
                }
            }
            provider = new EventDataProvider(Name, _SSIFactory, this, _ConfigurationService);
            provider.SetConfigurationData(this._ChannelInfo);
            _EventDataProvider.Add(provider);
            return provider;
        }

        public void SetReferencePhasor(long ChannelId, bool Active)
        {
            foreach (ChannelDataProvider p in _ChannelDataProvider)
            {
                if ("CtsChartProvider" == p.Name)
                {
                    // && binds tighter than ||. For example, with id 5 active: (7, true) updates
                    // because the id changed; (5, false) updates because the active state changed;
                    // (7, false) while already inactive changes nothing, even though the id
                    // differs.
                    if (Active && ChannelId != _ReferencePhasorId || Active != _ReferencePhasorActive)
                    {
                        _ReferencePhasorId = ChannelId;
                        _ReferencePhasorActive = Active;
                        p.SetReferencePhasor(ChannelId, Active);
                    }
                }
            }
        }
        public void PersistReferencePhasor()
        {

        }

        public void ChangeResolution(int Resolution)
        {
            // Every provider receives the new resolution before ResolutionChanged is raised.
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.ChangeResolution(Resolution);
            }
            foreach (EventDataProvider edp in _EventDataProvider)
            {
                edp.ChangeResolution(Resolution);
            }
            var e = new DataEventArgs<int>(Resolution);
            EventChangeResolution(this, e);
        }

        public void ChangeLocator(LocatorInformation locator)
        {
            if (_bOnExit)
            {
                return;
            }
            // The stored copy, not the argument, is what providers and subscribers receive.
            _locator = new LocatorInformation(locator);
            // If the new locator interval does not intersect or is fully contained inside the selected TimeSlice, stop the selection
            if (_timeSliceInfo != null)
            {
                // For example, with a slice from 100 to 200, a locator from 300 to 400 neither
                // intersects nor is contained, so the slice is stopped and cleared. A locator from
                // 150 to 250 keeps it, unless the service is online.
                var loadedTimeSlice = new TimeRange(_timeSliceInfo.From, _timeSliceInfo.To);
                var locatorRange = new TimeRange(locator.Left, locator.Right);
                if ((!locatorRange.Intersects(loadedTimeSlice) && !loadedTimeSlice.Contains(locatorRange)) || _isOnline)
                {
                    this.eventStopTimeSlice(this, new DataEventArgs<IxTimeSliceInfo>(_timeSliceInfo));
                    this._timeSliceInfo = null;
                }
            }
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.ChangeLocator(_locator);
            }
            foreach (EventDataProvider edp in _EventDataProvider)
            {
                edp.ChangeLocator(_locator);
            }
            var e = new DataEventArgs<LocatorInformation>(_locator);
            EventChangeLocator(this, e);
        }


        public void ChangeOnline(Boolean IsOnline)
        {
            if (_bOnExit) { return; }

            // Stored so that ChangeLocator can end a loaded time slice while online.
            _isOnline = IsOnline;
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.ChangeOnline(IsOnline);
            }
            foreach (EventDataProvider edp in _EventDataProvider)
            {
                edp.ChangeOnline(IsOnline);
            }
            DataEventArgs<bool> e = new DataEventArgs<bool>(IsOnline);
            EventChangeContext(this, e);
        }

        public int CurrentPermanentNumber()
        {
            // 0 means no time slice is loaded. SaveToCsv uses the same value in that case.
            if (_timeSliceInfo == null)
            {
                return 0;
            }
            return _timeSliceInfo.Id;
        }

        public void UpdateDynamicLimit(long ChannelId, Siemens.Energy.Siguard.UI.SSIManagedLibrary.ILimitData data)
        {
            // Update UI
            if (_bOnExit) { return; }

            // Every channel provider receives the limit before it is recorded here.
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.AddDynamicLimit(ChannelId, data);
            }
            if (_DynamicLimits.ContainsKey(ChannelId))
            {
                // At most one limit is kept per type and channel. A matching type has its value
                // and enabled flag overwritten in place, and the first stored object for that type
                // is kept.
                foreach (ILimitData ld in _DynamicLimits[ChannelId])
                {
                    if (ld.Type == data.Type)
                    {
                        ld.Value = data.Value;
                        ld.Enabled = data.Enabled;
                        return;
                    }

                }
                _DynamicLimits[ChannelId].Add(data);
            }
            else
            {
                var lst = new List<ILimitData>();
                lst.Add(data);
                _DynamicLimits.Add(ChannelId, lst);
            }
        }

        public void PersistDynamicLimit(long ChannelId, List<ILimitData> data)
        {
            // Dont persist during PDP shutdown phase
            if (_bOnExit) { return; }

            List<ILimitData> listData = new List<ILimitData>();
            // The configured limits for the channel are the base. When none exist, the passed list
            // is sent as given.
            var limits = _ConfigurationService.GetLimit(Convert.ToInt64(ChannelId));
            foreach (var limit in limits.Limits)
            {
                listData.Add(limit);
            }
            if (limits.Limits.Count == 0)
            {
                listData = data;
            }
            else
            {
                // Only types that already exist in the configuration are updated. For example,
                // with configured NOMINAL and HIGH_1 and passed HIGH_1 and LOW_1, HIGH_1 is
                // updated and LOW_1 is not sent.
                foreach (ILimitData limit in data)
                {
                    foreach (ILimitData ld in listData)
                    {
                        if (ld.Type == limit.Type)
                        {
                            ld.Enabled = limit.Enabled;
                            ld.Value = limit.Value;
                        }
                    }
                }
            }
            if (_SSICommand != null)
            {
                _SSICommand.SetLimit(ChannelId, listData);
            }
            // Once saved, the limits are taken out of the providers' dynamic set and out of
            // _DynamicLimits.
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.RemoveDynamicLimit(ChannelId, data);
            }
            foreach (ILimitData ld in data)
            {
                if (_DynamicLimits.ContainsKey(ChannelId) && _DynamicLimits[ChannelId].Contains(ld))
                {
                    _DynamicLimits[ChannelId].Remove(ld);
                }
            }
        }

        public IEnumerable<IxFunctionData> GetFunctionList()
        {
            List<IxFunctionData> retVal = _SSIFactory.GetFunctionList();
            return retVal;
        }

        public long AddFormula(string Name, int UnitId, int FunctionId, IEnumerable<ParamData> Parameter)
        {
            // The channel id comes from the command facade's unique id pool, and the data type is
            // then set from the created formula.
            ChannelInfo inf = CreateNewCClassChannel(Name);
            inf.UnitId = UnitId;
            IxFormula fml = _SSIFactory.CreateFormula(inf.Id, FunctionId, Parameter);
            if (fml != null)
            {
                _formulas.Add(fml);
                inf.DataType = fml.ChannelDataType();
                _ClassCChannelInfo.Add(inf);
                try
                {
                    foreach (ChannelDataProvider cdp in _ChannelDataProvider)
                    {

                        cdp.AddFormula(inf, fml);
                    }

                    // Returns the new channel id. -1 means the formula could not be created or a
                    // provider threw while adding it.
                    return inf.Id;
                }
                catch (Exception ex)
                {
                    SiguardExceptionTraceHelper.TraceEx("AddForumla", ex);
                }

            }
            return -1;
        }

        public void RemoveFormula(long ChannelId)
        {
            bool contains = false;
            ChannelInfo cInfo = null;
            foreach (ChannelInfo ch in _ClassCChannelInfo)
            {
                if (ch.Id == ChannelId)
                {
                    cInfo = ch;
                    contains = true;
                    break;
                }
            }
            // The channel id is released back to the pool and every provider drops the formula
            // before local bookkeeping is removed.
            if (contains)
            {
                FreeCClassChannel(cInfo);
                foreach (ChannelDataProvider cdp in _ChannelDataProvider)
                {
                    cdp.RemoveFormula(ChannelId);
                }
                _ClassCChannelInfo.Remove(cInfo);
                foreach (IxFormula fml in _formulas)
                {
                    if (fml.ChannelId() == ChannelId)
                    {
                        // The break is needed because continuing the foreach after Remove would
                        // make the enumerator throw.
                        _formulas.Remove(fml);
                        break;
                    }
                }

            }
            // Dynamic limits are removed from the providers for this id even when it is not a
            // class C channel.
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.RemoveDynamicLimit(ChannelId);
            }
        }

        public void PersistFormula(long ChannelId)
        {
            foreach (IxFormula fml in _formulas)
            {
                if (fml.ChannelId() == ChannelId)
                {
                    ChannelInfo cInfo = findCChannelInfo(ChannelId);
                    if (cInfo == null)
                    {
                        break;
                    }
                    // The formula's channel is created on the server as a class B channel. A
                    // positive result removes it from the class C list.
                    long oldId = _SSICommand.CreateClassBChannel(cInfo, fml.FunctionId(), fml.Parameter());

                    if (oldId > 0)
                    {
                        _ClassCChannelInfo.Remove(cInfo);
                    }
                    List<ILimitData> lst = new List<ILimitData>();
                    // Each provider persists the formula, and its dynamic limits for the channel
                    // are collected once each, skipping any already in the list, before they are
                    // saved.
                    foreach (ChannelDataProvider cdp in _ChannelDataProvider)
                    {
                        cdp.PersistFormula(ChannelId);
                        // Save Limits
                        foreach (ILimitData dls in cdp.Processor.DynamicLimits(ChannelId))
                        {
                            if (!lst.Contains(dls))
                            {
                                lst.Add(dls);
                            }
                        }
                    }
                    // The formula is removed inside the loop, and the break that follows stops
                    // enumeration before the changed list is read again.
                    _formulas.Remove(fml);
                    PersistDynamicLimit(ChannelId, lst);
                    break;
                }
            }

        }



        public void SaveToCsv(string FileName)
        {
            if (_timeSliceInfo == null)
            {
                // Exports the current locator span. Slice id 0 is used when no time slice is
                // loaded.
                _SSICommand.SaveToCsv(FileName, _locator.LeftLocator, _locator.RightLocator, 0);
            }
            else
            {
                _SSICommand.SaveToCsv(FileName, _locator.LeftLocator, _locator.RightLocator, _timeSliceInfo.Id);
            }
        }

        public void ExportTimeSlice(string TimeSliceName, int PermanentNumber)
        {
            // The span saved is the current locator's left-to-right range, not any loaded slice.
            _SSICommand.ExportTimeSlice(TimeSliceName, _locator.LeftLocator, _locator.RightLocator, PermanentNumber);
        }

        public void LoadTimeSlice(string TimeSliceName)
        {
            IEnumerable<IxTimeSliceInfo> lst = _SSICommand.GetTimeSliceInfo();
            // Slices are matched by name. Every match is loaded in turn without a break, so with
            // duplicate names the last match becomes _timeSliceInfo.
            foreach (IxTimeSliceInfo ts in lst)
            {
                if (ts.Name == TimeSliceName)
                {
                    long from = ts.From;
                    long to = ts.To;
                    int id = ts.Id;
                    foreach (ChannelDataProvider cdp in _ChannelDataProvider)
                    {
                        cdp.LoadTimeSlice(from, to, id);
                    }
                    foreach (EventDataProvider edp in _EventDataProvider)
                    {
                        edp.LoadTimeSlice(from, to, id);
                    }
                    TimeSliceInfo inf = new TimeSliceInfo();
                    inf.From = from;
                    inf.To = to;
                    inf.Name = ts.Name;
                    inf.Id = ts.Id;
                    this._timeSliceInfo = inf;
                    var e = new DataEventArgs<IxTimeSliceInfo>(inf);
                    eventLoadTimeSlice(this, e);
                }
            }
        }
        public void DeleteTimeSlice(string TimeSliceId)
        {
            _SSICommand.DeleteTimeSlice(TimeSliceId);
        }

        public IxTimeSliceInfo TimeSliceNameProposal()
        {
            // The proposal is a fixed name prefix with id 0 and the current locator's
            // left-to-right span.
            return new TimeSliceInfo() { Name = "TimeSlice_", Id = 0, From = _locator.Left, To = _locator.Right };
        }
        public IEnumerable<IxTimeSliceInfo> AllTimeSlices
        {
            get
            {
                IEnumerable<IxTimeSliceInfo> lst = _SSICommand.GetTimeSliceInfo();
                // A null or empty result from the facade becomes an empty list, so callers never
                // get null.
                if (lst != null && lst.Count() > 0)
                {
                    return lst;
                }
                else
                {
                    return new List<IxTimeSliceInfo>();
                }
            }
        }

        public IEnumerable<Siemens.Energy.Siguard.UI.SSIManagedLibrary.ChannelInfo> AllChannelIds
        {
            get { return _ChannelInfo; }
        }

        /// <summary>
        /// Filters the configured channel list by class C. Channels created by AddFormula are kept
        /// in _ClassCChannelInfo and so are not part of this result.
        /// </summary>
        public IEnumerable<ChannelInfo> CClassChannels
        {
            get
            {
                List<ChannelInfo> lst = new List<ChannelInfo>();
                foreach (ChannelInfo i in _ChannelInfo)
                {
                    if (i.DataClass == eChannelDataClass.CLASS_C)
                    {
                        lst.Add(i);
                    }
                }
                return lst;
            }
        }
        /// <summary>
        /// Returns an empty ChannelInfo rather than null for an unknown id.
        /// </summary>
        public ChannelInfo GetChannelInfo(long ChannelId)
        {
            foreach (ChannelInfo i in _ChannelInfo)
            {
                if (i.Id == ChannelId)
                {
                    return i;
                }
            }
            return new ChannelInfo();
        }

        /// <summary>
        /// Used by Serialize to look up formula names. An unknown id yields an empty ChannelInfo,
        /// and its name is written as found.
        /// </summary>
        private ChannelInfo GetCClassChannelInfo(long ChannelId)
        {
            foreach (ChannelInfo i in _ClassCChannelInfo)
            {
                if (i.Id == ChannelId)
                {
                    return i;
                }
            }
            return new ChannelInfo();
        }
        // R 3.05 Special-Features: To be used by PSS-Simulator
        public void SetPssSimulationMode(bool bSimulationOn)
        {
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                if (cdp.SubscriptedChannelIds.Contains(_ConfigurationService.PSSConfig.ID))
                {
                }
            }
        }
#endregion

        #region IDPService
        public LocatorInformation CurrentLocator
        {
            get { return _locator; }
        }

        public bool IsLicenseInvalid
        {
            get { return _isLicenseInvalid; }
        }

        public bool IsPdpStateUp
        {
            get { return _isPdpStateUp; }
        }
        #endregion

        #region Event
        /// <summary>
        /// Dispatch Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="Raw"></param>
        public void Dispatch(object sender, Boolean Raw)
        {
            try
            {
                if (!_bOnExit)
                {
                    var e = new DataEventArgs<bool>(Raw);
                    if (EventDispatch != null)
                    {
                        EventDispatch(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                SiguardExceptionTraceHelper.TraceEx("Dispatch", ex);
            }
        }

        public void OnTimeChange(long NewTime)
        {
            // Time only moves forward. For example, after 100 a report of 90 is ignored, and 120
            // is stored and published.
            if (NewTime > __NowTime)
            {
                __NowTime = NewTime;
                if (this.EventPdpTime != null)
                {
                    this.EventPdpTime(this, new DataEventArgs<long>(__NowTime));
                }
            }
        }

        private ChannelInfo CreateNewCClassChannel(string Name)
        {
            // create id
            long id = _SSICommand.GetUniqueId();

            return new ChannelInfo() { Name = Name, Id = id, DataClass = eChannelDataClass.CLASS_C, DataType = eChannelDataType.Analog };
        }
        private void FreeCClassChannel(ChannelInfo cinfo)
        {
            _SSICommand.FreeUniqueId(cinfo.Id);
        }

        /// <summary>
        /// Unlike GetCClassChannelInfo, this returns null when the id is not found. PersistFormula
        /// relies on that to stop.
        /// </summary>
        private ChannelInfo findCChannelInfo(long channelId)
        {
            foreach (ChannelInfo cInfo in _ClassCChannelInfo)
            {
                if (cInfo.Id == channelId)
                {
                    return cInfo;
                }
            }
            return null;
        }

        private void ResetDataProvider()
        {
            if (this.eventResetDataProvider != null)
            {
                this.eventResetDataProvider(this, new EventArgs());
            }
        }

        #endregion

        #region PDP Event
        public void OnPdpMessage(ePdpState state)
        {
            // Once a global dispose has begun, server state messages are ignored entirely.
            if (m_bGlobalDisposeStarted)
                return;

            // Starts as true, so any state not handled below leaves the server marked as up by the
            // final assignment.
            Boolean bStateOnline = true;
            try
            {
                switch (state)
                {
                    // PDP Down
                    case ePdpState.Down:
                        bStateOnline = false;
                        _isPdpStateUp = bStateOnline;
                        if (this.EventPdpServerState != null)
                        {
                            this.EventPdpServerState(this, new DataEventArgs<bool>(bStateOnline));
                        }
                        break;

                    // PDP Up
                    case ePdpState.Up:
                        // Providers are reset before subscribers learn that the server is up
                        // again.
                        ResetDataProvider();
                        bStateOnline = true;
                        _isPdpStateUp = bStateOnline;
                        if (this.EventPdpServerState != null)
                        {
                            this.EventPdpServerState(this, new DataEventArgs<bool>(bStateOnline));
                        }
                        break;


                    case ePdpState.NoLicense:
                        bStateOnline = false;
                        _isPdpStateUp = bStateOnline;
                        // The license state has no event for server state. Only the license event
                        // is raised.
                        _isLicenseInvalid = true;
                        if (eventSiguardLicenseInvalide != null)
                        {
                            eventSiguardLicenseInvalide(this, new EventArgs());
                        }
                        break;
                    case ePdpState.Restart:
                        bStateOnline = false;
                        if (this.EventRestartUI != null)
                        {
                            // BeginInvoke starts the restart handlers asynchronously, so this
                            // method does not wait for them.
                            this.EventRestartUI.BeginInvoke(this, new EventArgs(), null, null);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EventPdpServerState: " + ex.Message + ex.StackTrace);
            }

            // Applied even after an exception, so a Restart state also marks the server as down.
            _isPdpStateUp = bStateOnline;
        }



        public void OnCommandSent(CommandInfo cinfo)
        {
            // Forwarded only while a trace client is subscribed.
            if (_traceClient != null)
            {
                _traceClient.OnCommandSent(cinfo);
            }
        }

        public void OnCommandFinished(CommandInfo cinfo)
        {
            if (_traceClient != null)
            {
                _traceClient.OnCommandFinished(cinfo);
            }
        }

        public void SubscribeForCommandTrace(IxSsiCommandClient client)
        {
            // A new subscription replaces the previous client. Only one receives traces.
            _traceClient = client;
        }

        public void UnsubscribeForCommandTrace()
        {
            _traceClient = null;
        }
        #endregion

        #region IXml Member



        public string FavId
        {
            get 
            {
                return "DataProvider";
            }
        }

        public void Serialize(XmlDocument xmlDoc)
        {
            // Layout: a DataProvider element under the document root, holding ReferencePhasor,
            // ClassCFormulas with one ClassCFormula per in-memory formula, each with its Parameter
            // children, and DynamicLimits with one entry per stored limit.
            XmlElement newElement = xmlDoc.CreateElement("DataProvider");
            xmlDoc.DocumentElement.AppendChild(newElement);
            
            XmlElement refPhasor = xmlDoc.CreateElement("ReferencePhasor");
            refPhasor.SetAttribute("channelId",_ReferencePhasorId.ToString());
            refPhasor.SetAttribute("active",_ReferencePhasorActive.ToString());
            newElement.AppendChild(refPhasor);

            XmlElement cClassList = xmlDoc.CreateElement("ClassCFormulas");
            newElement.AppendChild(cClassList);
            
            foreach(IxFormula fml in _formulas)
            {
                string name = "";
                ChannelInfo inf = GetCClassChannelInfo(fml.ChannelId());
                name = inf.Name;
                XmlElement cClassForml = xmlDoc.CreateElement("ClassCFormula");
                cClassForml.SetAttribute("channelId",fml.ChannelId().ToString());
                cClassForml.SetAttribute("functionId", fml.FunctionId().ToString());
                cClassForml.SetAttribute("name", name);
                foreach (ParamData p in fml.Parameter())
                {
                    XmlElement parameter = xmlDoc.CreateElement("Parameter");
                    parameter.SetAttribute("channelId", p.ParamMeasID.ToString());
                    parameter.SetAttribute("factor", p.ParamFactor.ToString());
                    cClassForml.AppendChild(parameter);
                }

                cClassList.AppendChild(cClassForml);

            }
            XmlElement limitList = xmlDoc.CreateElement("DynamicLimits");
            newElement.AppendChild(limitList);
            
                foreach (KeyValuePair<long, List<ILimitData>> kp in _DynamicLimits)
                {
                    foreach (ILimitData l in kp.Value)
                    {
                        XmlElement limit = xmlDoc.CreateElement("DynamicLimit");
                        limit.SetAttribute("channelId", kp.Key.ToString());
                        limit.SetAttribute("type", l.Type.ToString());
                        limit.SetAttribute("value", l.Value.ToString());
                        limit.SetAttribute("enabled", l.Enabled.ToString());
                        limitList.AppendChild(limit);
                    }
                }
            
        }

        /// <summary>
        /// Empties provider processors, in-memory formulas and unsaved limits, so that Deserialize
        /// starts from nothing.
        /// </summary>
        private void Clear()
        {
            foreach (ChannelDataProvider cdp in _ChannelDataProvider)
            {
                cdp.Processor.Clear();
            }
            _formulas.Clear();
            this._DynamicLimits.Clear();

        }


        public Dictionary<long, Control> Deserialize(XmlDocument xmlDoc)
        {
            // get old id for reference  with new id  
            Dictionary<long,long> IdReference = new Dictionary<long,long>();
            // Existing formulas and limits are discarded before the saved ones are recreated.
            Clear();
            XmlNodeList elementList = xmlDoc.GetElementsByTagName("DataProvider");
            
            
            // Formula Handling
            foreach (XmlNode element in elementList)
            {
                if (element.NodeType == XmlNodeType.Element)
                {
                    XmlElement el = (XmlElement)element;
                    
                    foreach (XmlNode n in el.GetElementsByTagName("ClassCFormula"))
                    {
                        if (n.NodeType == XmlNodeType.Element)
                        {
                            XmlElement elem = (XmlElement)n;
                            int UnitId = 0;
                            // The saved channelId is the formula's old id. AddFormula below
                            // assigns a new one.
                            int functionId = int.Parse(elem.GetAttribute("functionId"));
                            int channelId = int.Parse(elem.GetAttribute("channelId"));
                            string name = elem.GetAttribute("name");
                            List<ParamData> par = new List<ParamData>();
                            foreach (XmlNode p in elem.GetElementsByTagName("Parameter"))
                            {
                                if (p.NodeType == XmlNodeType.Element)
                                {
                                    XmlElement paramElem = (XmlElement)p;
                                    int cId = int.Parse(paramElem.GetAttribute("channelId"));
                                    int factor = int.Parse(paramElem.GetAttribute("factor"));
                                    ParamData pd = new ParamData();
                                    pd.ParamFactor = factor;
                                    pd.ParamMeasID = cId;
                                    par.Add(pd);
                                }
                            }

                            // The unit id is always 0 when restoring. A duplicate saved channelId
                            // makes IdReference.Add throw.
                            long newId = this.AddFormula(name, UnitId, functionId, par);
                            IdReference.Add(channelId, newId);
                        }
                    }
                    // DynamicLimits
                    foreach (XmlNode n in el.GetElementsByTagName("DynamicLimit"))
                    {
                        if (n.NodeType == XmlNodeType.Element)
                        {
                            Boolean enabled;
                            double val;
                            string type;
                            XmlElement elem = (XmlElement)n;
                            enabled = bool.Parse(elem.GetAttribute("enabled"));
                            val = double.Parse(elem.GetAttribute("value"));
                            type = elem.GetAttribute("type");
                            // A type string not listed below keeps the NOMINAL default.
                            eLimitType eType = eLimitType.NOMINAL;
                            switch (type)
                            {
                                case "NOMINAL":
                                    eType = eLimitType.NOMINAL;
                                    break;
                                case "LOW_3":
                                    eType = eLimitType.LOW_3;
                                    break;
                                case "LOW_2":
                                    eType = eLimitType.LOW_2;
                                    break;
                                case "LOW_1":
                                    eType = eLimitType.LOW_1;
                                    break;
                                case "HIGH_1":
                                    eType = eLimitType.HIGH_1;
                                    break;
                                case "HIGH_2":
                                    eType = eLimitType.HIGH_2;
                                    break;
                                case "HIGH_3":
                                    eType = eLimitType.HIGH_3;
                                    break;
                            }
                            LimitData inst = new LimitData(eType);
                            inst.Enabled = enabled;
                            inst.Value = val;
                            long limitChannelId = long.Parse(elem.GetAttribute("channelId"));
                            long mappedId;
                            // Limits on formula channels are moved to the formula's new id. For
                            // example, a limit saved for 42, where the formula 42 was recreated as
                            // 1005, is stored under 1005. Other ids are used unchanged.
                            if (IdReference.TryGetValue(limitChannelId, out mappedId))
                            {
                                limitChannelId = mappedId;
                            }
                            UpdateDynamicLimit(limitChannelId, inst);
                        }
                    }
                }
            }
            // reserved for later use
            return new Dictionary<long,Control>();
        }

        /// <summary>
        /// Read by OnPdpMessage. Once set, server state messages are no longer processed.
        /// </summary>
        public bool GlobalDisposeStarted
        {
            set
            {
                m_bGlobalDisposeStarted = true;
            }
            get
            {
                return m_bGlobalDisposeStarted;
            }
        }
        #endregion
    }


}
