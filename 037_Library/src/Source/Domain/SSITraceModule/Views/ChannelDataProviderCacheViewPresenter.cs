/*
 * Presenter for a cache explorer view: it lists the channel data providers, copies the chosen
 * provider's cache, and lists the cached channels it knows. Selecting a channel renders each
 * cached sample as a line of timestamp, decoded state flags and debug text. Known channels come
 * from the service's channel IDs plus a "PSS" entry with Id 0, both added when the service is
 * injected. Channel strings pass between view and presenter in the "[id] name" form built in
 * GetCache and parsed by getId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public class ChannelDataProviderCacheViewPresenter : Presenter<IChannelDataProviderCacheView>
    {
        /// <summary>
        /// The container calls this setter; besides storing the service it fills the lookup list
        /// used by findchannel, so channel names resolve only after injection.
        /// </summary>
        [ServiceDependency]
        public IDPService dpService
        {
            set
            {
                _dpservice = value;
                _channelInfos.AddRange(_dpservice.AllChannelIds);

                // add PSS as trace channel
                ChannelInfo _ent = new ChannelInfo();
                _ent.Name = "PSS";
                _ent.Id = 0;
                _channelInfos.Add(_ent);
            }
        }

        /// <summary>
        /// Searched linearly by findchannel; the first entry with a matching Id wins.
        /// </summary>
        private List<ChannelInfo> _channelInfos = new List<ChannelInfo>();

        IDPService _dpservice;
        IxTraceProvider _dprovider;
        IxChannelDataContainer _cache;

        public override void OnViewReady()
        {
            View.SetDataProviderList(_dpservice.ChannelDataProvider);

            base.OnViewReady();
        }

        /// <summary>
        /// Only the provider reference is dropped; the last cache copy stays in _cache.
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
            _dprovider = null;
        }

        public void SetDataProvider(string dataProvider)
        {
            // The provider is looked up by the name the view passes; if it is null, GetCache does
            // nothing and the previous channel list stays shown.
            _dprovider = _dpservice.GetTraceProvider(dataProvider);

            GetCache();
        }

        public void SelectChannel(string strChannelId)
        {
            long _ChannelId = getId(strChannelId);

            // Proceeds only for an ID present in the cached copy; a parse result of -1 or an
            // unknown ID leaves the view unchanged.
            if (_cache != null && _cache.ChannelIds().Contains(_ChannelId))
            {
                ChannelInfo _channel = findchannel(_ChannelId);

                if (_channel != null)
                {
                    string _strName = _channel.Name;
                    string _strClass = _channel.DataClass + ", " + _channel.DataType;
                    IDictionary<long, IxChannelData> _ret = _cache.TimeSlice(_ChannelId);

                    if (_ret != null && _ret.Count > 0)
                    {
                        // The smallest and largest keys give the earliest and latest sample times;
                        // the count is the number of samples in the slice.
                        View.ShowExtends(_ret.Count.ToString(), SiguardTimeConverter.DebugStringUtc(_ret.Keys.Min()), SiguardTimeConverter.DebugStringUtc(_ret.Keys.Max()));

                        IxChannelDataRaw _data = null;
                        List<string> _results = new List<string>();
                        string s;
                        foreach (KeyValuePair<long, IxChannelData> _datas in _ret)
                        {
                            // The cast requires every cached value to implement IxChannelDataRaw;
                            // any other value raises InvalidCastException.
                            _data = (IxChannelDataRaw)_datas.Value;
                            s = SiguardTimeConverter.DebugStringUtc(_datas.Key) + " ";
                            s += toMessage(_data.State) + " - ";
                            s += _data.DebugString();
                            _results.Add(s);
                            // Pumps the UI message loop between lines so the window stays
                            // responsive during long slices, which also lets other UI events run
                            // in the middle of this loop.
                            Application.DoEvents();
                        }

                        View.ShowChannel(_ChannelId, _strName, _strClass, _results);
                    }
                }
            }
        }

        /// <summary>
        /// Each call replaces _cache with a fresh copy. Cached channels missing from _channelInfos
        /// are left out of the list, e.g. a cached Id 0 appears as "[0] PSS".
        /// </summary>
        public void GetCache()
        {
            if (_dprovider != null)
            {
                _cache = _dprovider.GetCacheCopy();
            
                List<string> _channels = new List<string>();
                IEnumerable<long> _ret = _cache.ChannelIds();

                ChannelInfo _info;
            
                foreach (long _id in _ret)
                {
                    _info = findchannel(_id);
                    if (_info != null)
                        _channels.Add("[" +_info.Id + "] " + _info.Name);
                }

                View.SetChannels(_channels);
            }
        }

        /// <summary>
        /// Takes the text between the first '[' and the first ']', e.g. "[42] Voltage" gives
        /// pos1=0, pos2=3, Substring(1, 2) = "42", so 42. Non-numeric text yields -1; with neither
        /// bracket the length is -1 and Substring throws.
        /// </summary>
        private long getId(string Id)
        {
            int pos1 = Id.IndexOf('[');
            int pos2 = Id.IndexOf(']');
            string strId = Id.Substring(pos1 + 1, pos2 - pos1 - 1);

            long lId = 0;
            if (!long.TryParse(strId, out lId))
                lId = -1;

            return lId;
        }

        private ChannelInfo findchannel(long ChannelId)
        {
            foreach (ChannelInfo _ent in _channelInfos)
            {
                if (_ent.Id == ChannelId)
                    return _ent;
            }
            return null;
        }

        /// <summary>
        /// Bit number n becomes 2^n, e.g. bit 3 gives 8, and 0b1010 &amp; 8 == 8 is true; Math.Pow
        /// is exact for powers of two.
        /// </summary>
        private bool hasBit(long bitfield, eChannelDataBits bit)
        {
            int _bitNo = (int)bit;
            long _bit = (long)Math.Pow(2, _bitNo);

            if ((bitfield & _bit) == _bit)
                return true;

            return false;
        }

        /// <summary>
        /// Appends a short tag ending in ';' for each set flag, in this fixed order; returns an
        /// empty string when no listed flag is set.
        /// </summary>
        private string toMessage(long bitfield)
        {
            string s = "";

            if (hasBit(bitfield, eChannelDataBits.PMUCommunicationError))
                s += "PComErr;";

            if (hasBit(bitfield, eChannelDataBits.PMUNoSync))
                s += "PNoSync;";

            if (hasBit(bitfield, eChannelDataBits.PMUError))
                s += "PError;";

            if (hasBit(bitfield, eChannelDataBits.PMUDataInvalid))
                s += "PMUDataInv;";

            // A limit tag is added only when its Active and Violated bits are both set; a violated
            // but inactive limit is not shown.
            if (hasBit(bitfield, eChannelDataBits.LimitLow3Active) && hasBit(bitfield, eChannelDataBits.LimitLow3Violated))
                s += "L3;";

            if (hasBit(bitfield, eChannelDataBits.LimitHigh3Active) && hasBit(bitfield, eChannelDataBits.LimitHigh3Violated))
                s += "H3;";

            if (hasBit(bitfield, eChannelDataBits.LimitLow2Active) && hasBit(bitfield, eChannelDataBits.LimitLow2Violated))
                s += "L2;";

            if (hasBit(bitfield, eChannelDataBits.LimitHigh2Active) && hasBit(bitfield, eChannelDataBits.LimitHigh2Violated))
                s += "H2;";

            if (hasBit(bitfield, eChannelDataBits.LimitLow1Active) && hasBit(bitfield, eChannelDataBits.LimitLow1Violated))
                s += "L1;";

            if (hasBit(bitfield, eChannelDataBits.LimitHigh1Active) && hasBit(bitfield, eChannelDataBits.LimitHigh1Violated))
                s += "H1;";

            if (hasBit(bitfield, eChannelDataBits.PMUConfigChanged))
                s += "ConfChange;";

            if (hasBit(bitfield, eChannelDataBits.CollectorTimeOut))
                s += "CollTimeOut;";

            return s;
        }
    }
}
