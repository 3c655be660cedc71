/*
 * Holds the state behind a PSS chart: the latest channel samples, the locator positions, the
 * selected time range and resolution, and the limit and name read from configuration. The owning
 * PSSService creates it with its data-point and configuration services and a reference to itself.
 * Samples arrive through the IxChannelDataCallback method OnReceive once SubscribePSSCurve has
 * registered this object with the "PSSProvider" channel provider. Each delivery replaces the
 * cached samples and calls back into the service to publish a model change. The first assignment
 * of PSSResolution triggers that subscription, and UnsubscribePSSCurve undoes it in reverse order.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// A named time range choice: SpanDelta is the width of the range and UnitDelta the step that
    /// goes with it, so "1 Hour" spans one hour in ten-minute units. Values are fixed by the
    /// constructor and can only be read afterwards.
    /// </summary>
    public class TimeRangeItem
    {
        private string _name;
        private TimeSpan _span;
        private TimeSpan _unit;

        public TimeRangeItem( string Name, TimeSpan Span, TimeSpan Unit )
        {
            _name = Name;
            _span = Span;
            _unit = Unit;
        }

        public string Name
        {
            get { return _name; }
        }

        public TimeSpan SpanDelta
        {
            get { return _span; }
        }

        public TimeSpan UnitDelta
        {
            get { return _unit; }
        }
    }

    /// <summary>
    /// _PSSChannelId is filled only by SubscribePSSCurve, so UnsubscribePSSCurve removes whichever
    /// id was read then, even if configuration has changed since.
    /// </summary>
    public class PSSModel : IxChannelDataCallback
    {
        #region member variables
		private PSSService _pssService;
        private int _PSSResolution = 1000;
        private double _Limit;
        private bool _IsChannelUpdateRight = false;
        private string _Name;
        private long _PSSChannelId = 0;
		private List<TimeRangeItem> _TimeRangeItems = new List<TimeRangeItem>();
		/// <summary>
		/// Guards the one-time subscription in the PSSResolution setter; nothing sets it back to
		/// true, so a model instance subscribes through that path at most once.
		/// </summary>
		private bool _bfirst = true;
        private int _RangeSelectorIndex;
        private LocatorInformation _locatorInfo;
        private IDictionary<double, IxChannelData> _PssValues = new Dictionary<double, IxChannelData>();

		private IConfigurationService _ConfigService;
        [ServiceDependency]
        public IConfigurationService CfgService
        {
            set { _ConfigService = value; }
        }

        private IDPService _DPService;
        [ServiceDependency]
        public IDPService DpService
        {
            set { _DPService = value; }
        }

		private IxChannelDataProvider _PSSDataProvider;
        #endregion

        /// <summary>
        /// The services passed here are used until the [ServiceDependency] setters above overwrite
        /// them. The order of the range list fixes the indexes used by RangeSelectorIndex and
        /// RangeSelectorItemStrings: 0 is "1 Month" and 6 is "1 Second".
        /// </summary>
        public PSSModel( IDPService dpService, IConfigurationService configService, PSSService service )
        {
            _DPService = dpService;
            _ConfigService = configService;
            _pssService = service;
			
            _TimeRangeItems = new List<TimeRangeItem>();
            _TimeRangeItems.Add( new TimeRangeItem( "1 Month", TimeSpan.FromDays(30), TimeSpan.FromDays( 1 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "1 Day", TimeSpan.FromDays( 1 ), TimeSpan.FromHours( 1 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "1 Hour", TimeSpan.FromHours( 1 ), TimeSpan.FromMinutes( 10 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "10 Minutes", TimeSpan.FromMinutes( 10 ), TimeSpan.FromMinutes( 1 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "1 Minute", TimeSpan.FromMinutes( 1 ), TimeSpan.FromSeconds( 1 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "10 Seconds", TimeSpan.FromSeconds( 10 ), TimeSpan.FromSeconds( 1 ) ) );
            _TimeRangeItems.Add( new TimeRangeItem( "1 Second", TimeSpan.FromSeconds( 1 ), TimeSpan.FromMilliseconds( 100 ) ) );

            // init() sets the default index 3, which in this list is "10 Minutes", and clears the
            // provider so the first SubscribePSSCurve looks one up.
            init();
        }

        #region Helper classes
        private void init()
        {
			_PSSDataProvider = null;
			_Limit = 1.0;
			_RangeSelectorIndex = 3;
			_PSSResolution = 1000;
            long now = SiguardTimeConverter.Now;
            long right = now;
            // The string getters read locator values as DateTime ticks of 100 ns, so 6,000,000,000
            // ticks is 600 seconds, ten minutes before now.
            long tenMinAgo = now - 6000000000;
            long left = tenMinAgo;
            long middle = right;
            long leftsel = Convert.ToInt64( now - 300 );
            _locatorInfo = new LocatorInformation(left, tenMinAgo, leftsel, middle, right);
        }
        #endregion

        #region PSS Additional Content
        /// <summary>
        /// Does nothing unless both services are present. The provider is looked up by name on the
        /// first call that gets this far and is then cached. This object is registered as the
        /// callback before the channel id is added for it.
        /// </summary>
        public void SubscribePSSCurve()
        {
            if( _ConfigService != null && _DPService != null )
            {
                _PSSChannelId = _ConfigService.PSSConfig.ID;
				
                if( _PSSDataProvider == null )
                {
                    _PSSDataProvider = _DPService.GetChannelDataProvider("PSSProvider");
                }

                if( _PSSDataProvider != null )
                {
				    _PSSDataProvider.SubscribeCallBack( this );
					_PSSDataProvider.AddChannelId( this, _PSSChannelId ); 
                }
            }
        }

        /// <summary>
        /// Reverses SubscribePSSCurve: removes the channel id first, then the callback. If no
        /// provider was ever obtained it does nothing.
        /// </summary>
        public void UnsubscribePSSCurve()
        {
            if( _PSSDataProvider != null )
            {
                _PSSDataProvider.RemoveChannelId( this, _PSSChannelId );
                _PSSDataProvider.UnsubscribeCallBack( this );
            }
        }
        
        #region IxChannelDataCallback Members
        public void OnRequestMessage(long messagetype, long message)
        {
        }

        /// <summary>
        /// When the container reports an update for the PSS channel, only the last update's time
        /// slice is taken; otherwise the whole slice for the channel is used. A null or empty slice
        /// leaves the previous samples in place, but the service is notified in both cases.
        /// </summary>
        public void OnReceive(IxChannelDataContainer container)
        {
            IDictionary<double, IxChannelData> tempValues = null;
            if( container.ChannelUpdateRight(_PSSChannelId) )
            {
                _IsChannelUpdateRight = true;
                tempValues = container.LastUpdate().dTimeSlice( _PSSChannelId );
            }
            else
            {
                _IsChannelUpdateRight = false;
                tempValues = container.dTimeSlice( _PSSChannelId );
            }
            if( tempValues != null && 0 < tempValues.Count )
            {
                // SortedDictionary keeps the keys in ascending order, whatever order the provider
                // delivered them in.
                _PssValues = new SortedDictionary<double, IxChannelData>( tempValues );
            }

			_pssService.PSSModelChangeEvent(true);
        }

        /// <summary>
        /// Returns the current dictionary instance. OnReceive swaps in a new instance instead of
        /// changing this one, so a caller holding an earlier reference keeps the older samples.
        /// </summary>
        public IDictionary<double, IxChannelData> PssChartValues
        {
            get { return _PssValues; }
        }

        public bool IsChannelUpdateRight
        {
            get { return _IsChannelUpdateRight; }
        }
        #endregion
        #endregion

        /// <summary>
        /// Reads the limit from configuration on every get. Any exception, including one from a
        /// missing configuration service, gives 1.2 and is traced. Either way, the 1.0 set by
        /// init() is overwritten on the first read.
        /// </summary>
        public double PSSLimit
        {
            get
            {
                try
                {
                    _Limit = _ConfigService.PSSConfig.Limit;
                }
				catch(Exception ex)
                {
                    _Limit = 1.2;
	                SiguardExceptionTraceHelper.TraceEx("PssLimit", ex);
				}    
				return _Limit;
            }
        }

        /// <summary>
        /// Same pattern as PSSLimit, with the fallback name "PSS", but the exception is not traced.
        /// </summary>
        public string PSSName
        {
            get
            {
                try
                {
                    _Name = _ConfigService.PSSConfig.Name;
                }
                catch( Exception )
                {
                    _Name = "PSS";
                }
                return _Name;
            }
        }

        /// <summary>
        /// Stores a new LocatorInformation built from the argument rather than the argument itself.
        /// </summary>
        public void SetLocator(LocatorInformation locator)
        {
            _locatorInfo = new LocatorInformation(locator);
        }

        public LocatorInformation LocatorInfo
        {
            get { return _locatorInfo;  }
        }

        /// <summary>
        /// These getters read locator fields as DateTime ticks. new DateTime(long) has Unspecified
        /// kind, which ToLocalTime treats as UTC before converting, and the short formats follow
        /// the current culture.
        /// </summary>
        public string SelectionLeftTimeString
        {
            get { return (new DateTime( _locatorInfo.LeftLocator ).ToLocalTime()).ToShortTimeString(); }
        }
        public string SelectionLeftDateString
        {
            get { return (new DateTime(_locatorInfo.LeftLocator).ToLocalTime()).ToShortDateString(); }
        }
		
		public string SelectionRightTimeString
        {
            get { return (new DateTime(_locatorInfo.RightLocator).ToLocalTime()).ToShortTimeString(); }
        }
		public string SelectionRightDateString
        {
            get { return (new DateTime(_locatorInfo.RightLocator).ToLocalTime()).ToShortDateString(); }
        }

        public string SelectionCurrentTimeString
        {
            get { return (new DateTime(_locatorInfo.CurrentLocator).ToLocalTime()).ToShortTimeString(); }
        }
        public string SelectionCurrentDateString
        {
            get { return (new DateTime(_locatorInfo.CurrentLocator).ToLocalTime()).ToShortDateString(); }
        }

        public string LeftTimeString
        {
            get { return (new DateTime(_locatorInfo.Left).ToLocalTime()).ToShortTimeString(); }
        }
        public string LeftDateString
        {
            get { return (new DateTime(_locatorInfo.Left).ToLocalTime()).ToShortDateString(); }
        }
        public string RightTimeString
        {
            get { return (new DateTime(_locatorInfo.Right).ToLocalTime()).ToShortTimeString(); }
        }
        public string RightDateString
        {
            get { return (new DateTime(_locatorInfo.Right).ToLocalTime()).ToShortDateString(); }
        }

		/// <summary>
		/// Names are returned in list order, so position i here matches RangeSelectorIndex value i.
		/// </summary>
		public string[] RangeSelectorItemStrings
		{
			get
			{
				string[] strings = new string[_TimeRangeItems.Count];
				for (int idx = 0; idx < _TimeRangeItems.Count; ++idx)
				{
					strings[idx] = _TimeRangeItems[idx].Name;
				}
				return strings;
			}
		}

        /// <summary>
        /// There is no range check, so values outside the seven entries are stored as given.
        /// </summary>
        public int RangeSelectorIndex
        {
            get { return _RangeSelectorIndex; }
            set { _RangeSelectorIndex = value; }
        }

		/// <summary>
		/// The first assignment, from any caller, also subscribes the PSS curve; later assignments
		/// only store the value.
		/// </summary>
		public int PSSResolution
        {
            get { return _PSSResolution; }
			set 
			{
				_PSSResolution = value;
				if (_bfirst)
				{
					_bfirst = false;
					SubscribePSSCurve();
				}
			}
        }
    }
}
