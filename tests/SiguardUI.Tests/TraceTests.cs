/*
 * Tests the Trace menu, which appears only when the UI is started with "-tracemode". Each test
 * starts a harness, opens one trace view through the menu and shows channels 10 and 20 of the
 * chart provider online. It then waits, for up to 20 s, until the view reflects the incoming data.
 * The helpers find controls by name inside a view, so the tests depend on the views' control
 * names.
 */
using System.Linq;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.TraceModule.Views;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;

namespace SiguardUI.Tests
{
    /// <summary>The Trace menu (037) of the UI started with -tracemode on the PDP simulator.</summary>
    public class TraceTests
    {
        private static UiHarness start()
        {
            return new UiHarness("simu", "-tracemode", "-xml:" + UiHarness.SampleConfig);
        }

        private static ToolStripMenuItem traceMenu(UiHarness ui)
        {
            // FirstOrDefault returns null when there is no "Trace" item, which the menu test
            // relies on for a UI started without trace mode.
            return ui.OnUi(() => ui.App.Shell.MainMenuStrip.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == "Trace"));
        }

        /// <summary>Clicks an entry of the Trace menu and returns the view it shows in the dock workspace.</summary>
        private static T open<T>(UiHarness ui, string entry)
        {
            // The menu is fetched first, because traceMenu makes its own OnUi call.
            ToolStripMenuItem trace = traceMenu(ui);
            return ui.OnUi(delegate
            {
                // Single throws if the entry is missing or duplicated. After the click, exactly
                // one view of type T must be in the dock workspace.
                trace.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == entry).PerformClick();
                return ui.App.Shell.DockWorkspace.SmartParts.OfType<T>().Single();
            });
        }

        private static T find<T>(Control view, string name) where T : Control
        {
            // The search covers nested controls, and Single requires exactly one control with that
            // name.
            return (T)view.Controls.Find(name, true).Single();
        }

        private static ToolStripComboBox providerBox(Control view)
        {
            // A ToolStripComboBox is a ToolStrip item, not a Control, so Controls.Find cannot
            // reach it. It is looked up by name in the "_toolStrip" items instead.
            return (ToolStripComboBox)find<ToolStrip>(view, "_toolStrip").Items["_providerBox"];
        }

        /// <summary>As a chart does: shows channels 10 and 20 of the chart provider online.</summary>
        private static void showChart(UiHarness ui)
        {
            // Runs on the UI thread, using the current time as the start of the online chart.
            ui.OnUi(() => ServicesTests.ChartOnline(ui, new ServicesTests.ChannelClient(), SiguardTimeConverter.Now, 10, 20));
        }

        [Fact]
        public void TracemodeAddsTheTraceMenu()
        {
            using (UiHarness ui = start())
            {
                ToolStripMenuItem trace = traceMenu(ui);
                Assert.NotNull(trace);
                // The entries and their order must match exactly.
                Assert.Equal(new[] { "Channels...", "ChannelDataProvider...", "CacheExplorer...", "Events...", "Commands..." },
                    ui.OnUi(() => trace.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            }
            // A UI started without "-tracemode" must have no Trace menu.
            using (UiHarness ui = UiHarness.Simulated())
                Assert.Null(traceMenu(ui));
        }

        [Fact]
        public void ChannelTraceShowsTheIncomingValues()
        {
            using (UiHarness ui = start())
            {
                ChannelDataTrace view = open<ChannelDataTrace>(ui, "Channels...");
                ListView rows = find<ListView>(view, "_channelList");
                // The provider is selected before the chart starts, so the trace is attached
                // before any values arrive.
                ui.OnUi(() => providerBox(view).SelectedItem = "CtsChartProvider");
                showChart(ui);

                // One row is expected for each shown channel, 10 and 20.
                UiHarness.WaitFor(() => ui.OnUi(() => rows.Items.Count == 2), 20000);
                int received = ui.OnUi(() => int.Parse(rows.Items[0].SubItems[4].Text));
                // Column 4 holds a received count. Waiting for it to rise past the first reading
                // proves that values keep arriving, not just a single snapshot.
                UiHarness.WaitFor(() => ui.OnUi(() => int.Parse(rows.Items[0].SubItems[4].Text) > received), 20000);
                ui.OnUi(delegate
                {
                    Assert.Equal(new[] { "10", "A Voltage L1" }, new[] { rows.Items[0].Text, rows.Items[0].SubItems[1].Text });
                    Assert.StartsWith("Quality: NO_ERROR Value: ", rows.Items[0].SubItems[3].Text);
                });
            }
        }

        [Fact]
        public void ProviderStatisticsListsTheProvidersAndUpdatesTheirCounters()
        {
            using (UiHarness ui = start())
            {
                ChannelDataProviderStatistics view = open<ChannelDataProviderStatistics>(ui, "ChannelDataProvider...");
                Assert.Equal(new[] { "CtsChartProvider", "PSSProvider", "GeoChannelProvider" },
                    ui.OnUi(() => view.DataProviderBox.Items.Cast<string>().ToArray()));
                ui.OnUi(() => view.DataProviderBox.SelectedItem = "CtsChartProvider");
                // Before any chart, the chart provider is expected to show Context "False" and 0
                // cached timestamps.
                Assert.Equal(new[] { "False", "0" }, ui.OnUi(() => new[] { view.Context.Text, view.CacheTimeStamps.Text }));

                showChart(ui);
                // Once the chart is online, the cache holds the two channels and some timestamps,
                // and Context turns "True".
                UiHarness.WaitFor(() => ui.OnUi(() => view.CacheChannels.Text == "2" && view.CacheTimeStamps.Text != "0"), 20000);
                Assert.Equal("True", ui.OnUi(() => view.Context.Text));
            }
        }

        [Fact]
        public void CacheExplorerShowsAChannelsCachedSamplesWithTheirQualityBits()
        {
            using (UiHarness ui = start())
            {
                LimitData low2 = new LimitData(eLimitType.LOW_2) { Value = 1000, Enabled = true };
                // Sets a LOW_2 limit of 1000 on channel 10 before the chart starts. The " L2;"
                // fragment asserted on the first sample below depends on this.
                ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IDPService>().UpdateDynamicLimit(10, low2));
                showChart(ui);
                IxTraceProvider cache = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IDPService>().GetTraceProvider("CtsChartProvider"));
                // Waits on a copy of the provider's cache, so the explorer has samples to list
                // when it opens.
                UiHarness.WaitFor(() => cache.GetCacheCopy().TimeStamps().Any(), 20000);

                ChannelDataProviderCacheView view = open<ChannelDataProviderCacheView>(ui, "CacheExplorer...");
                ListBox channels = find<ListBox>(view, "_channelList");
                ListBox samples = find<ListBox>(view, "_samples");
                ui.OnUi(delegate
                {
                    providerBox(view).SelectedItem = "CtsChartProvider";
                    Assert.Equal(new[] { "[10] A Voltage L1", "[20] A Current L1" }, channels.Items.Cast<string>());
                    channels.SelectedIndex = 0;
                    // The "_timeStamps" box must match the number of samples listed for the
                    // selected channel.
                    Assert.Equal(samples.Items.Count.ToString(), find<TextBox>(view, "_timeStamps").Text);
                    Assert.Contains(" L2; - Quality: NO_ERROR Value: ", (string)samples.Items[0]);
                });
            }
        }

        [Fact]
        public void EventTraceShowsTheEvents()
        {
            using (UiHarness ui = start())
            {
                EventDataTrace view = open<EventDataTrace>(ui, "Events...");
                ListView values = find<ListView>(view, "_values");
                showChart(ui);
                // The "EventCount" row may not exist yet, so its null check comes before its value
                // must turn non-zero.
                UiHarness.WaitFor(() => ui.OnUi(() => values.Items["EventCount"] != null && values.Items["EventCount"].SubItems[1].Text != "0"), 20000);
            }
        }
    }
}
