/*
 * A live trace of raw channel data, in which the control itself is the callback a channel data
 * provider calls with data containers. Choosing a provider drops the old subscription and rows and
 * then subscribes to the new provider. Each received container updates one row per channel with
 * the latest time, that sample's value and a running count. Channel names come from the configured
 * chart measurements and are looked up by id when a row is first created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    /// <summary>
    /// Trace of the values a channel data provider receives: one row per incoming channel with
    /// the time and value last received and the number of values received.
    /// </summary>
    public partial class ChannelDataTrace : UserControl, IxChannelDataCallback
    {
        private IDPService _dpService;
        private IxChannelDataProvider _provider;
        private Dictionary<long, string> _names = new Dictionary<long, string>();
        private Dictionary<long, ListViewItem> _rows = new Dictionary<long, ListViewItem>();

        public ChannelDataTrace(IDPService dpService, IConfigurationService configService)
        {
            InitializeComponent();
            _dpService = dpService;

            // If two measurements share an ID, the later name overwrites the earlier one.
            foreach (IChartMeasurement m in configService.ChartMeasurementList)
                _names[m.ID] = m.Name;

            foreach (string s in _dpService.ChannelDataProvider)
                _providerBox.Items.Add(s);
        }

        private void providerBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The old provider is unsubscribed first so that it stops calling OnReceive with rows
            // that are about to be cleared.
            unsubscribe();
            _rows.Clear();
            _channelList.Items.Clear();

            // If the service gives null for the chosen name, nothing is subscribed and the list
            // stays empty until another provider is chosen.
            _provider = _dpService.GetChannelDataProvider((string)_providerBox.SelectedItem);
            if (_provider != null)
                _provider.SubscribeRawCallBack(this);
        }

        private void unsubscribe()
        {
            if (_provider != null)
                _provider.UnsubscribeCallBack(this);
            _provider = null;
        }

        #region IxChannelDataCallback Members

        public void OnReceive(IxChannelDataContainer container)
        {
            foreach (long id in container.ChannelIds())
            {
                IDictionary<long, IxChannelData> values = container.TimeSlice(id);
                // A channel with no samples in this container gets no row and no change to its
                // count.
                if (values == null || values.Count == 0)
                    continue;

                ListViewItem row;
                if (!_rows.TryGetValue(id, out row))
                {
                    string name;
                    // An id with no configured measurement leaves name null in the new row.
                    _names.TryGetValue(id, out name);
                    row = new ListViewItem(new string[] { id.ToString(), name, "", "", "0" });
                    _rows.Add(id, row);
                    _channelList.Items.Add(row);
                }

                // The sample with the newest timestamp is shown; for example, with keys 100, 250
                // and 180, the row shows the time and value at 250.
                long time = values.Keys.Max();
                row.SubItems[2].Text = SiguardTimeConverter.DebugStringUtc(time);
                row.SubItems[3].Text = ((IxChannelDataRaw)values[time]).DebugString();
                // The count column starts at "0" and grows by the number of samples in each
                // container; containers of 3 and then 2 samples show 5.
                row.SubItems[4].Text = (long.Parse(row.SubItems[4].Text) + values.Count).ToString();
            }
        }

        public void OnRequestMessage(long MessageType, long Message)
        {
        }

        #endregion
    }
}
