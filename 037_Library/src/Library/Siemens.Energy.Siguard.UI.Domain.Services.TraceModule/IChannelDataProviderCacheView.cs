/*
 * View contract for a data provider's cache: it shows a channel's id, name, type and data lines,
 * shows a time extent as min and max strings, and fills the channel and provider lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public interface IChannelDataProviderCacheView
    {
        void ShowChannel(long ChannelId, string ChannelName, string ChannelType, List<string> ChannelData);
        void ShowExtends(string TimeStamps, string Min, string Max);
        void SetChannels(List<string> channels);
        void SetDataProviderList(List<string> dataProvider);
    }
}
