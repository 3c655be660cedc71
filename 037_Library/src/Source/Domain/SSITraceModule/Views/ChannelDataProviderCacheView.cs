/*
 * A passive view for browsing a channel data provider's cache. User actions go to the presenter:
 * choosing a provider calls SetDataProvider, the refresh button calls GetCache, and choosing a
 * channel calls SelectChannel. The presenter answers through the interface methods by filling the
 * provider and channel lists, the time extents and the selected channel's samples.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.Services.TraceModule;

namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    /// <summary>
    /// Explorer of a channel data provider's cache: its channels and, for the selected one, the
    /// cached samples with their quality bits.
    /// </summary>
    [SmartPart]
    public partial class ChannelDataProviderCacheView : UserControl, IChannelDataProviderCacheView
    {
        private ChannelDataProviderCacheViewPresenter _presenter;

        public ChannelDataProviderCacheView()
        {
            InitializeComponent();
        }

        [CreateNew]
        public ChannelDataProviderCacheViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void providerBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item is cast to string, which holds because SetDataProviderList fills
            // the box only with strings.
            _presenter.SetDataProvider((string)_providerBox.SelectedItem);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            _presenter.GetCache();
        }

        private void channelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing or refilling the channel list can leave nothing selected; that change is
            // ignored instead of passing null to the presenter.
            if (_channelList.SelectedItem != null)
                _presenter.SelectChannel((string)_channelList.SelectedItem);
        }

        #region IChannelDataProviderCacheView Members

        public void ShowChannel(long ChannelId, string ChannelName, string ChannelType, List<string> ChannelData)
        {
            // For example, id 42 with the name "U1" is shown as "[42] U1".
            _channelName.Text = "[" + ChannelId + "] " + ChannelName;
            _channelType.Text = ChannelType;
            // BeginUpdate and EndUpdate stop the list from redrawing once for every added sample,
            // which matters when the sample list is long.
            _samples.BeginUpdate();
            _samples.Items.Clear();
            _samples.Items.AddRange(ChannelData.ToArray());
            _samples.EndUpdate();
        }

        public void ShowExtends(string TimeStamps, string Min, string Max)
        {
            _timeStamps.Text = TimeStamps;
            _timeFrom.Text = Min;
            _timeTo.Text = Max;
        }

        public void SetChannels(List<string> channels)
        {
            // The whole list is replaced, so the previously selected channel is dropped.
            _channelList.Items.Clear();
            _channelList.Items.AddRange(channels.ToArray());
        }

        public void SetDataProviderList(List<string> dataProvider)
        {
            _providerBox.Items.Clear();
            _providerBox.Items.AddRange(dataProvider.ToArray());
        }

        #endregion
    }
}
