/*
 * View contract for a data provider statistics screen that hands its controls straight to callers.
 * It exposes a tool strip combo box for choosing the provider and one text box per figure. The
 * text boxes are grouped by name prefix into buffer, cache, current request, performance and
 * locator values. Callers write into these Windows Forms controls directly, so updates belong on
 * the thread that owns them.
 */
using System;
using System.Windows.Forms;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public interface IChannelDataProviderStatistics
    {
        ToolStripComboBox DataProviderBox { get; }

        TextBox Context { get; }
        TextBox Busy { get; }
        TextBox NewChannelSize { get; }
        TextBox NewChannelUpdate { get; }
        TextBox BufferChannels { get; }
        TextBox BufferTimeStamps { get; }
        TextBox BufferTimeTo { get; }
        TextBox BufferTimeFrom { get; }
        TextBox CacheUpdate { get; }
        TextBox CacheChannels { get; }
        TextBox CacheTimeStamps { get; }
        TextBox CacheTimeTo { get; }
        TextBox CacheTimeFrom { get; }
        TextBox CurrentRequestFrom { get; }
        TextBox CurrentRequestTo { get; }
        TextBox CurrentRequestRes { get; }
        TextBox CurrentRequestPerm { get; }
        TextBox CountRequests { get; }
        TextBox PerfNewContainer { get; }
        TextBox PerfProcess { get; }
        TextBox PerfFormula { get; }
        TextBox PerfBuffer { get; }
        TextBox PerfCache { get; }
        TextBox PerfDispatch { get; }
        TextBox PerfLatency { get; }
        TextBox PerfLastDispatch { get; }
        TextBox LeftSide { get; }
        TextBox LeftLocator { get; }
        TextBox RightSide { get; }
        TextBox RightLocator { get; }
        TextBox OpenEvents { get; }

        /// <summary>
        /// Appends to the screen's message log, which ClearMessage empties.
        /// </summary>
        void AddMessage(String Message);
        void ClearMessage();
    }
}
