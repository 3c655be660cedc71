/*
 * Lets the user pick a channel data provider from a combo box, subscribes this presenter as that
 * provider's trace callback, and shows the trace data it sends back. OnViewReady fills the combo
 * box from the DP service and maps statistic keys to view textboxes. It must run before any
 * selection or callback, because the provider list and the textbox map are only filled there. Each
 * selection unsubscribes the previous provider before subscribing the new one, and closing the
 * view unsubscribes too.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public class ChannelDataProviderStatisticsPresenter : Presenter<IChannelDataProviderStatistics>, IxTraceCallback
    {
        /// <summary>
        /// The provider currently subscribed to; null until a selection yields a non-null provider.
        /// </summary>
        private IxTraceProvider _currentProvider;
        private IDPService _dpSerivce;

        private List<string> _dpNames;

        /// <summary>
        /// Maps trace statistic keys to their textboxes. Keys must match exactly what the provider
        /// sends, including case, such as the lowercase "busy". Add throws on a duplicate key, so
        /// filling the map a second time would fail.
        /// </summary>
        private Dictionary<string, TextBox> _textboxes = new Dictionary<string, TextBox>();

        /// <summary>
        /// Injected by CompositeUI and read in OnViewReady, so it must be set before the view is
        /// ready.
        /// </summary>
        [ServiceDependency]
        public IDPService dpService
        {
            set { _dpSerivce = value; }
        }


        public override void OnViewReady()
        {
            base.OnViewReady();
            _dpNames = _dpSerivce.ChannelDataProvider;

            // Add available Data Servers to the comboxbox
            foreach (string s in _dpNames)
            {
                View.DataProviderBox.Items.Add(s);
            }

            View.DataProviderBox.SelectedIndexChanged += ChannelDataProviderCB_SelectedIndexChanged;

            _textboxes.Add("Context", View.Context);
            _textboxes.Add("busy", View.Busy);
            _textboxes.Add("NewChannelSize", View.NewChannelSize);
            _textboxes.Add("NewChannelUpdate", View.NewChannelUpdate);
            _textboxes.Add("BufferChannels", View.BufferChannels);
            _textboxes.Add("BufferTimeStamps", View.BufferTimeStamps);
            _textboxes.Add("BufferTimeTo", View.BufferTimeTo);
            _textboxes.Add("BufferTimeFrom", View.BufferTimeFrom);

            _textboxes.Add("CacheUpdate", View.CacheUpdate);
            _textboxes.Add("CacheChannels", View.CacheChannels);
            _textboxes.Add("CacheTimeTo", View.CacheTimeTo);
            _textboxes.Add("CacheTimeFrom", View.CacheTimeFrom);
            _textboxes.Add("CacheTimeStamps", View.CacheTimeStamps);

            _textboxes.Add("CurrentRequestResolution", View.CurrentRequestRes);
            _textboxes.Add("CurrentRequestFrom", View.CurrentRequestFrom);
            _textboxes.Add("CurrentRequestTo", View.CurrentRequestTo);
            _textboxes.Add("CountRequests", View.CountRequests);

            _textboxes.Add("PerfNewContainer", View.PerfNewContainer);
            _textboxes.Add("PerfFormula", View.PerfFormula);
            _textboxes.Add("PerfProcess", View.PerfProcess);
            _textboxes.Add("PerfCache", View.PerfCache);
            _textboxes.Add("PerfDispatch", View.PerfDispatch);
            _textboxes.Add("PerfBuffer", View.PerfBuffer);

            _textboxes.Add("Left", View.LeftSide);
            _textboxes.Add("Right", View.RightSide);

            _textboxes.Add("LeftLocator", View.LeftLocator);
            _textboxes.Add("RightLocator", View.RightLocator);

            _textboxes.Add("OpenEvents", View.OpenEvents);
            _textboxes.Add("PerfLatency",View.PerfLatency);
            _textboxes.Add("PerfLastDispatch", View.PerfLastDispatch);
            _textboxes.Add("CurrentRequestPerm", View.CurrentRequestPerm);
        }

        public override void OnCloseView()
        {
            // Unsubscribe first so the provider stops calling back into a view that is closing.
            if (_currentProvider != null)
            {
                _currentProvider.UnsubscribeForTrace();
            }

            CloseView();
        }

        private void ChannelDataProviderCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            View.ClearMessage();

            string s = (string)View.DataProviderBox.Items[View.DataProviderBox.SelectedIndex];
            // Dropping the old subscription first ensures only one provider at a time feeds this
            // view.
            if (_currentProvider != null)
            {
                _currentProvider.UnsubscribeForTrace();
            }

            _currentProvider = _dpSerivce.GetTraceProvider(s);

            // A name with no trace provider leaves _currentProvider null, so nothing is subscribed
            // and closing skips the unsubscribe.
            if (_currentProvider != null)
            {
                _currentProvider.SubscribeForTrace(this);
            }
        }

        #region IxTraceCallback Members

        public void UpdateTrace(List<string> Messages)
        {
            // Each message callback replaces the whole list shown rather than appending to it.
            View.ClearMessage();
            foreach (string s in Messages)
            {
                View.AddMessage(s);
            }
        }

        public void UpdateTrace(Dictionary<string, string> dic)
        {
            foreach (KeyValuePair<string, string> p in dic)
            {
                // Keys with no mapped textbox are ignored.
                if (_textboxes.ContainsKey(p.Key))
                {
                    // When the callback arrives off the UI thread, the value is skipped, not
                    // marshalled. The textbox then keeps its old text until a later update arrives
                    // on the UI thread.
                    if (!_textboxes[p.Key].InvokeRequired)
                    {
                        _textboxes[p.Key].Text = p.Value;
                    }
                }
            }
        }
        #endregion
    }
}
