/*
 * Exposes PSS chart state and controls to the UI and links them to the CAB event broker. The data
 * lives in a PSSModel, created once both the data-point and configuration services are injected,
 * and most properties pass through to it. Incoming events (locator, resolution, context, time
 * slice, timer tick) update the model or stop replay. User actions instead publish global events
 * such as PssResolutionChanged and PssLocatorChanged rather than changing state directly. Replay
 * is driven by the injected ITimeService: PlayPressed and RewindPressed configure and start it,
 * and OnTimerTick moves the current locator forward until it reaches the right locator.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class PSSService : IPSSService
    {
        private IDPService _DPService;
        /// <summary>
        /// Whichever of the two services arrives second creates the model. If either setter runs
        /// again while the other is set, a new PSSModel with fresh defaults replaces the current
        /// one.
        /// </summary>
        [ServiceDependency]
        public IDPService DpService
        {
            set {   _DPService = value;
                     if(_configService!=null) _Model = new PSSModel(_DPService, _configService, this); }
        }
        private IConfigurationService _configService;
        [ServiceDependency]
        public IConfigurationService cService
        {
            set { _configService = value;
            if(_DPService!=null) _Model = new PSSModel(_DPService, _configService, this); }
        }

        private ITimeService _TimeService;
        [ServiceDependency]
        public ITimeService TimeService
        {
            set { _TimeService = value; }
        }
        /// <summary>
        /// Null until both services are injected; every member that dereferences it needs that
        /// injection to have happened first.
        /// </summary>
        private PSSModel _Model;

        private bool _IsPlaying;
        private bool _IsOnline;
        private bool _IsSimulation;

        private LocatorInformation _tempLocator = new LocatorInformation( 0, 0, 0, 0, 0 );
		/// <summary>
		/// The PSSSettings getter fills and returns this same instance, and the setter replaces it
		/// with the caller's object.
		/// </summary>
		private PSSFavData _favData = new PSSFavData();

		/// <summary>
		/// Forces the next SetResolutionIndex to publish even when the index is unchanged. It
		/// starts true and is set back to true by the PSSSettings setter.
		/// </summary>
		private bool _bfirst = true;

        #region Event Definitions

        [EventPublication( "PSSModelChanged", PublicationScope.Global )]
        public event EventHandler<DataEventArgs<bool>> PSSModelChangeEventHandler;
        /// <summary>
        /// Public so PSSModel can call it from OnReceive after each data delivery; it publishes the
        /// flag on the global PSSModelChanged topic.
        /// </summary>
        public virtual void PSSModelChangeEvent(bool ChangeWeNeed)
        {
            PSSModelChangeEventHandler(this, new DataEventArgs<bool>(ChangeWeNeed));
        }
        
        [EventPublication( "PssResolutionChanged", PublicationScope.Global )]
        public event EventHandler<DataEventArgs<int>> PssResolutionChangeEvent;
        protected virtual void EventPSSResolutionChanged(int Resolution)
        {
            PssResolutionChangeEvent(this, new DataEventArgs<int>(Resolution));
        }

        [EventPublication( "PssLocatorChanged", PublicationScope.Global )]
        public event EventHandler<DataEventArgs<LocatorInformation>> PSSLocatorChangeEvent;
        protected virtual void EventPSSLocationChanged(LocatorInformation location)
        {
            PSSLocatorChangeEvent(this, new DataEventArgs<LocatorInformation>(location));
        }

        [EventPublication( "PSSSiguardContextChange", PublicationScope.Global )]
        public event EventHandler<DataEventArgs<bool>> PSSContextChangeEvent;
        protected virtual void EventPSSContextChange(bool online)
        {
            PSSContextChangeEvent(this, new DataEventArgs<bool>(online));
        }

        [EventPublication("PssSimulation", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> PSSSimulationEvent;
        protected virtual void EventPSSSimulation(bool isSimulation)
        {
            PSSSimulationEvent(this, new DataEventArgs<bool>(isSimulation));
        }

        [EventPublication( "PSSFavoritesSettings", PublicationScope.Global )]
        public event EventHandler<EventArgs> PSSFavoritesSettings;
        protected virtual void OnPSSFavoritesSettings()
        {
            if( PSSFavoritesSettings != null )
            {
                PSSFavoritesSettings(this, new EventArgs());
            }
        }
        #endregion

        #region Eventhandler
        /// <summary>
        /// ThreadOption.UserInterface makes the broker run these handlers on the UI thread, so the
        /// model and time service are touched from that thread.
        /// </summary>
        [EventSubscription("LocatorChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnLocatorChanged(object sender, DataEventArgs<LocatorInformation> eventArgs)
        {
            _Model.SetLocator(eventArgs.Data);
        }

        [EventSubscription("ResolutionChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnResolutionChanged(object sender, DataEventArgs<int> eventArgs)
        {
            // The model's first resolution assignment also subscribes it to PSS channel data.
            _Model.PSSResolution = eventArgs.Data;
        }

        [EventSubscription("SiguardContextChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnSiguardContextChange(object sender, DataEventArgs<bool> eventArgs)
        {
            _IsOnline = eventArgs.Data;

            // Going online while a replay runs stops it. Going offline does not resume replay.
            if (IsOnline && IsPlaying)
            {
                _TimeService.Stop();
                _IsPlaying = false;
            }
        }

        [EventSubscription("LoadTimeSlice", ThreadOption = ThreadOption.UserInterface)]
        public void OnLoadTimeSlice(object sender, DataEventArgs<IxTimeSliceInfo> eventArgs)
        {
            // Loading a time slice ends any running replay.
            if (IsPlaying)
            {
                _TimeService.Stop();
                _IsPlaying = false;
            }
        }

        [EventSubscription("Tick", ThreadOption = ThreadOption.UserInterface)]
        public void OnTick(object sender, DataEventArgs<long> eventArgs)
        {
            OnTimerTick(eventArgs.Data);
        }
        #endregion

        #region IPSSService Members
        /// <summary>
        /// Publishes the resolution when the range index changes, or on the first call after
        /// construction or after favorites were applied. It stores the index in the model but not
        /// the resolution; this service sets the model's resolution only in OnResolutionChanged and
        /// in the PSSSettings setter.
        /// </summary>
        public void SetResolutionIndex(int resolution, int index)
        {
            if (_Model.RangeSelectorIndex != index || _bfirst)
            {
				_bfirst = false;
                _Model.RangeSelectorIndex = index;
                EventPSSResolutionChanged(resolution);
            }
        }

        /// <summary>
        /// Publishes only when the value differs from the model's current resolution, and does not
        /// store it. For example, with the model at 1000, a request for 500 publishes 500 and a
        /// request for 1000 publishes nothing.
        /// </summary>
        public void SetResolution(int resolution)
        {
            if (_Model.PSSResolution != resolution)
            {
                EventPSSResolutionChanged(resolution);
            }
        }

        public void SetLocator(LocatorInformation locator)
        {
            _Model.SetLocator(locator);
        }

        /// <summary>
        /// Publishes a new LocatorInformation built from the argument; the model itself is not
        /// updated here.
        /// </summary>
        public void LocatorChange(LocatorInformation locator)
        {
            LocatorInformation copy = new LocatorInformation(locator);
            EventPSSLocationChanged(copy);
        }

        /// <summary>
        /// Publishes the opposite of the current online state without changing _IsOnline. That
        /// field changes only in OnSiguardContextChange and the PSSSettings setter.
        /// </summary>
        public void ToggleSiguardContext()
        {
            bool online = !_IsOnline;
            EventPSSContextChange(online);
        }

        /// <summary>
        /// Unlike the context toggle, the simulation flag is flipped locally before it is
        /// published.
        /// </summary>
        public void TogglePSSSimulation()
        {
            _IsSimulation = !_IsSimulation;
            EventPSSSimulation(_IsSimulation);
        }

        public void Unsubscribe()
        {
            _Model.UnsubscribePSSCurve();
        }

        public IDictionary<double, IxChannelData> PSSChartValues
        {
            get { return _Model.PssChartValues; }
        }

        public string ModeButtonLabel(bool online)
        {
            return online ? "Go offline" : "Go online";
        }

        public string SimulationButtonLabel(bool simulation)
        {
            return simulation ? "Stop simulation" : "Start simulation";
        }

        /// <summary>
        /// Returns a new SignalColor on each call, filled with either the simulation colour pair or
        /// the real one.
        /// </summary>
        public SignalColor SignalColors(bool simulation)
        {
            SignalColor mycol = new SignalColor();

            if (simulation)
            {
                mycol.Normal = PSSChartColors.SignalColorNormalSimulation;
                mycol.Critical = PSSChartColors.SignalColorCriticalSimulation;
            }
            else
            {
                mycol.Normal = PSSChartColors.SignalColorNormalReal;
                mycol.Critical = PSSChartColors.SignalColorCriticalReal;
            }
            return mycol;
        }

        public double PSSLimitValue
        {
            get { return _Model.PSSLimit; }
        }

        public string PSSName
        {
            get { return _Model.PSSName; }
        }

        public PSSFavData PSSSettings
        {
            // Deltas are offsets from the range's Left. With Left 1000, LeftLocator 1300,
            // CurrentLocator 1500 and RightLocator 1800, the stored deltas are 300, 500 and 800.
            // The same _favData object is filled and returned on every read.
            get
            {
                _favData.Online = _IsOnline;
                _favData.Resolution = _Model.PSSResolution;
                _favData.RangeSelection = _Model.RangeSelectorIndex;

                _favData.DeltaLeft = _Model.LocatorInfo.LeftLocator - _Model.LocatorInfo.Left;
                _favData.DeltaMiddle = _Model.LocatorInfo.CurrentLocator - _Model.LocatorInfo.Left;
                _favData.DeltaRight = _Model.LocatorInfo.RightLocator - _Model.LocatorInfo.Left;

                return _favData;
            }
            set
            {
                _bfirst = true;

                _favData = value;

                // _IsOnline is set to the inverse so that ToggleSiguardContext publishes the saved
                // state: a saved Online of true gives _IsOnline false, and the toggle then
                // publishes true.
                _IsOnline = !_favData.Online;
                ToggleSiguardContext();

                // SetResolution runs before the model is updated, so it compares against the old
                // resolution and publishes only on a change. The assignment after it may be the
                // model's first, in which case it subscribes the model to channel data.
                SetResolution(_favData.Resolution);

                _Model.PSSResolution = _favData.Resolution;
                _Model.RangeSelectorIndex = _favData.RangeSelection;

                // The saved deltas are not applied here; they stay available through
                // DeltaLeftSlider, DeltaMiddleSlider and DeltaRightSlider.
                OnPSSFavoritesSettings();
            }
        }
                
        public bool IsServerUp
        {
            get { return _DPService.IsPdpStateUp; }
        }

        public LocatorInformation LocatorInfo
        {
            get { return _Model.LocatorInfo; }
        }

        public int RangeSelectorIndex
        {
            get { return _Model.RangeSelectorIndex; }
        }

        public double RangeLeft
        {
            get { return _Model.LocatorInfo.Left; }
        }

        public double RangeRight
        {
            get { return _Model.LocatorInfo.Right; }
        }

        public double SelectionLeft
        {
            get { return _Model.LocatorInfo.Left; }
        }
        public string SelectionLeftTimeString
        {
            get { return _Model.SelectionLeftTimeString; }
        }
        public string SelectionLeftDateString
        {
            get { return _Model.SelectionLeftDateString; }
        }

        public double SelectionRight
        {
            get { return _Model.LocatorInfo.Right; }
        }

        public string SelectionRightTimeString
        {
            get { return _Model.SelectionRightTimeString; }
        }
        public string SelectionRightDateString
        {
            get { return _Model.SelectionRightDateString; }
        }

        public double CurrentLocator
        {
            get { return _Model.LocatorInfo.CurrentLocator; }
        }

        public int PSSResolution
        {
            get { return _Model.PSSResolution; }
        }

        public bool IsOnline
        {
            get { return _IsOnline; }
        }

        public bool IsSimulation
        {
            get { return _IsSimulation; }
        }

        public bool IsChannelUpdateRight
        {
            get { return _Model.IsChannelUpdateRight; }
        }

        public long DeltaLeftSlider
        {
            get { return _favData.DeltaLeft; }
        }
        public long DeltaMiddleSlider
        {
            get { return _favData.DeltaMiddle; }
        }
        public long DeltaRightSlider
        {
            get { return _favData.DeltaRight; }
        }
        #endregion

        public bool IsPlaying
        {
            get { return _IsPlaying; }
        }
        /// <summary>
        /// Toggles replay and returns the new state. Starting requires offline mode; when online
        /// and not playing, it returns false without touching the time service. Replay runs from
        /// the current locator to the right locator.
        /// </summary>
        public bool PlayPressed()
        {
            if (_IsPlaying)
            {
                _TimeService.Stop();
                _IsPlaying = false;
            }
            else
            {
                if( false == _IsOnline )
                {
                    _TimeService.Resolution = calculateReplayResolution();
                    _TimeService.StartTime = _Model.LocatorInfo.CurrentLocator;
                    _TimeService.EndTime = _Model.LocatorInfo.RightLocator;
                    _TimeService.Start();
                    _IsPlaying = true;
                }
            }
            return _IsPlaying;
        }

        /// <summary>
        /// Acts only when offline. A running replay is restarted from the left locator. In every
        /// offline case, the current locator is moved to the left locator by publishing a changed
        /// copy, not by editing the model.
        /// </summary>
        public void RewindPressed()
        {
            if (!IsOnline)
            {
                if (IsPlaying)
                {
                    _TimeService.Stop();
                    _TimeService.Resolution = calculateReplayResolution();
                    _TimeService.StartTime = _Model.LocatorInfo.LeftLocator;
                    _TimeService.EndTime = _Model.LocatorInfo.RightLocator;
                    _TimeService.Start();
                }
                LocatorInformation newInfo = new LocatorInformation(_Model.LocatorInfo);
                newInfo.CurrentLocator = _Model.LocatorInfo.LeftLocator;

                LocatorChange(newInfo);
            }
        }

        /// <summary>
        /// A tick while online stops replay. While playing, a tick at or past the right locator is
        /// clamped and ends replay: with RightLocator 5000, a tick of 5200 publishes 5000 and
        /// stops. A tick that arrives when not playing stops the time service again.
        /// </summary>
        public void OnTimerTick(long time)
        {
            if (IsOnline)
            {
                _TimeService.Stop();
                _IsPlaying = false;
                return;
            }

            if (IsPlaying)
            {
                if (time >= _Model.LocatorInfo.RightLocator)
                {
                    time = _Model.LocatorInfo.RightLocator;
                    _TimeService.Stop();
                    _IsPlaying = false;
                }
                LocatorInformation newInfo = new LocatorInformation(_Model.LocatorInfo);
                newInfo.CurrentLocator = time;
                LocatorChange(newInfo);
            }
            else
            {
                _TimeService.Stop();
            }
        }

        /// <summary>
        /// Returns a fixed 1000 for every replay started by PlayPressed or RewindPressed.
        /// </summary>
        private long calculateReplayResolution()
        {
            long resolution = 1000;

            return resolution;
        }
        #region IDisposable Members

        /// <summary>
        /// Releases the model's channel subscription through Unsubscribe.
        /// </summary>
        public void Dispose()
        {
            Unsubscribe();
        }

        #endregion
    }
}
