/*
 * A passive view of channel data provider statistics. The container creates its presenter, the
 * Presenter setter links the two, and loading the control lets the presenter fill it. The
 * presenter writes into the provider selector and the value text boxes directly through the
 * interface properties. Messages go through AddMessage and ClearMessage instead, and these two can
 * be called from any thread.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.Services.TraceModule;

namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    /// <summary>
    /// Statistics of a channel data provider: its trace values (buffer, cache, requests,
    /// performance, locator) and its messages.
    /// </summary>
    [SmartPart]
    public partial class ChannelDataProviderStatistics : UserControl, IChannelDataProviderStatistics
    {
        /// <summary>
        /// Set only through the Presenter property; the view keeps it so that OnLoad can start it.
        /// </summary>
        private ChannelDataProviderStatisticsPresenter _presenter;

        public ChannelDataProviderStatistics()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This must be injected before the control loads, because OnLoad calls _presenter without
        /// checking it.
        /// </summary>
        [CreateNew]
        public ChannelDataProviderStatisticsPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter fills the view before the base OnLoad raises the Load event to other
            // handlers.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        #region IChannelDataProviderStatistics Members

        /// <summary>
        /// These properties return the designer's controls themselves, so the presenter sets their
        /// contents directly. Unlike the message methods, nothing here moves those writes onto the
        /// UI thread.
        /// </summary>
        public ToolStripComboBox DataProviderBox { get { return _dataProviderBox; } }

        public TextBox Context { get { return _context; } }
        public TextBox Busy { get { return _busy; } }
        public TextBox NewChannelSize { get { return _newChannelSize; } }
        public TextBox NewChannelUpdate { get { return _newChannelUpdate; } }
        public TextBox BufferChannels { get { return _bufferChannels; } }
        public TextBox BufferTimeStamps { get { return _bufferTimeStamps; } }
        public TextBox BufferTimeTo { get { return _bufferTimeTo; } }
        public TextBox BufferTimeFrom { get { return _bufferTimeFrom; } }
        public TextBox CacheUpdate { get { return _cacheUpdate; } }
        public TextBox CacheChannels { get { return _cacheChannels; } }
        public TextBox CacheTimeStamps { get { return _cacheTimeStamps; } }
        public TextBox CacheTimeTo { get { return _cacheTimeTo; } }
        public TextBox CacheTimeFrom { get { return _cacheTimeFrom; } }
        public TextBox CurrentRequestFrom { get { return _currentRequestFrom; } }
        public TextBox CurrentRequestTo { get { return _currentRequestTo; } }
        public TextBox CurrentRequestRes { get { return _currentRequestRes; } }
        public TextBox CurrentRequestPerm { get { return _currentRequestPerm; } }
        public TextBox CountRequests { get { return _countRequests; } }
        public TextBox PerfNewContainer { get { return _perfNewContainer; } }
        public TextBox PerfProcess { get { return _perfProcess; } }
        public TextBox PerfFormula { get { return _perfFormula; } }
        public TextBox PerfBuffer { get { return _perfBuffer; } }
        public TextBox PerfCache { get { return _perfCache; } }
        public TextBox PerfDispatch { get { return _perfDispatch; } }
        public TextBox PerfLatency { get { return _perfLatency; } }
        public TextBox PerfLastDispatch { get { return _perfLastDispatch; } }
        public TextBox LeftSide { get { return _leftSide; } }
        public TextBox LeftLocator { get { return _leftLocator; } }
        public TextBox RightSide { get { return _rightSide; } }
        public TextBox RightLocator { get { return _rightLocator; } }
        public TextBox OpenEvents { get { return _openEvents; } }

        /// <summary>
        /// When called from a thread other than the UI thread, the method queues itself with
        /// BeginInvoke and returns at once. The message is added later, when the UI thread runs the
        /// queued call.
        /// </summary>
        public void AddMessage(String Message)
        {
            if (InvokeRequired)
                BeginInvoke((Action<String>)AddMessage, Message);
            else
                _messages.Items.Add(Message);
        }

        /// <summary>
        /// Uses the same marshalling as AddMessage, so a clear requested from a worker thread may
        /// not have happened yet when this returns.
        /// </summary>
        public void ClearMessage()
        {
            if (InvokeRequired)
                BeginInvoke((Action)ClearMessage);
            else
                _messages.Items.Clear();
        }

        #endregion
    }
}
