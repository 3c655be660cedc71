/*
 * Tests the power system status view in the shell's top workspace against the simulated data
 * provider. PssView finds the view and its two charts once per test, telling the calendar from the
 * PSS chart by ShowCalendarControl. It also offers helpers for clicking buttons or tool items,
 * picking a range and reading the curve's X values, all run on the UI thread. The tests drive the
 * range selector, a cursor drag, the online toggle, play, rewind and pause, PDP state messages and
 * favourites. They then check the locator in the data provider service, the chart's axis and
 * cursors, and the topics a shared listener records. Chart X values are UTC seconds as doubles;
 * the locator holds UTC ticks, and Ticks converts between the two.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Siemens.Energy.Siguard.UI.Domain.PSSModule;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;
using static SiguardUI.Tests.UiHarness;

namespace SiguardUI.Tests
{
    /// <summary>The power system status view (021) in the shell's top workspace, from the UI start on the PDP simulator.</summary>
    public class PowerSystemStatusTests
    {
        /// <summary>The PSS view as the module shows it, with its calendar (range selector) and its PSS chart.</summary>
        internal sealed class PssView
        {
            /// <summary>
            /// The harness is kept so every helper can marshal its work onto the UI thread.
            /// </summary>
            public readonly UiHarness Ui;
            public readonly PowerSystemStatusView View;
            public readonly AxCTSChart Calendar;
            /// <summary>
            /// Both charts must be found exactly once, or the constructor throws.
            /// </summary>
            public readonly AxCTSChart Chart;

            /// <summary>
            /// The view must already be in the top workspace when this runs, since the lookup is
            /// not retried.
            /// </summary>
            public PssView(UiHarness ui)
            {
                Ui = ui;
                // Single requires exactly one PSS view among the top workspace's smart parts.
                View = ui.OnUi(() => ui.App.Shell.TopWorkspace.SmartParts.OfType<PowerSystemStatusView>().Single());
                AxCTSChart[] charts = ui.OnUi(() => All(View).OfType<AxCTSChart>().ToArray());
                // Exactly one chart shows the calendar control; the other is the PSS chart.
                Calendar = charts.Single(c => c.ShowCalendarControl);
                Chart = charts.Single(c => !c.ShowCalendarControl);
            }

            /// <summary>
            /// Does not switch threads itself; callers that touch UI state wrap it in OnUi, as
            /// DataProviderLocator does.
            /// </summary>
            public T Service<T>()
            {
                return Ui.App.RootWorkItem.Services.Get<T>();
            }

            public LocatorInformation DataProviderLocator
            {
                // Reads the locator on the UI thread each time, so every call returns the current
                // value rather than a stored one.
                get { return Ui.OnUi(() => Service<IDPService>().CurrentLocator); }
            }

            public void Click(string text)
            {
                Ui.OnUi(delegate
                {
                    // A plain button with the text wins; only when there is none are the tool
                    // strip items searched, and Single there throws if the text is missing.
                    Control button = All(View).FirstOrDefault(c => c is Button && c.Text == text);
                    if (button != null)
                        ((Button)button).PerformClick();
                    else
                        All(View).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == text).PerformClick();
                });
            }

            /// <summary>Picks a range in the calendar's time period selector as its user would.</summary>
            public void SelectRange(string period)
            {
                Ui.OnUi(delegate
                {
                    ComboBox selector = All(Calendar).OfType<ComboBox>().Single();
                    // If the period is not in the list, IndexOf gives -1 and the combo box is left
                    // with no selection.
                    selector.SelectedIndex = selector.Items.IndexOf(period);
                });
            }

            /// <summary>The PSS curve's points in the chart.</summary>
            public double[] CurveTimes()
            {
                return Ui.OnUi(delegate
                {
                    // The PSS curve is signal 0 of diagram 0.
                    TSSIGNAL pss = Chart.Diagram(0).Signals(0);
                    // Returns one X value, in UTC seconds, for each data point the curve holds.
                    return Enumerable.Range(0, pss.GetNumData()).Select(i => pss.GetXData(i)).ToArray();
                });
            }
        }

        private static long Ticks(double utcSeconds)
        {
            // Turns a chart X value in UTC seconds into the UTC ticks the locator uses, so the two
            // can be compared.
            return SiguardTimeConverter.UtcTickFromUtcDouble(utcSeconds);
        }

        [Fact]
        public void PssViewShowsThePssCurveOfThePssModelWithItsNameAndLimit()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                IPSSService service = ui.OnUi(() => pss.Service<IPSSService>());
                // the view starts offline on the last ten minutes; the PSS model's archive values reach the chart
                UiHarness.WaitFor(() => ui.OnUi(() => 0 < service.PSSChartValues.Count && pss.CurveTimes().LastOrDefault() == service.PSSChartValues.Values.Last().dTime), 20000);
                ui.OnUi(delegate
                {
                    // Ten minutes is 600 seconds of X range.
                    Assert.Equal(600, pss.Chart.XEnd - pss.Chart.XBegin);
                    Assert.All(pss.CurveTimes(), x => Assert.InRange(x, pss.Chart.XBegin, pss.Chart.XEnd));
                    Assert.Equal("PSS", pss.View.PSSName);
                    Assert.Equal("PSS", pss.Chart.Diagram(0).Signals(0).Name);
                    // The limit is drawn as the diagram's first horizontal line, keyed by the
                    // limit value.
                    Assert.Equal(service.PSSLimitValue, ((TSDiagramData)pss.Chart.Diagram(0)).HorizontalLines[0].Key);
                });
            }
        }

        [Fact]
        public void RangeSelectorAndLocatorChangesReachTheDataProvider()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                ServicesTests.Listener listener = ServicesTests.Listen(ui);
                // The right edge is recorded before the change, to check that switching range
                // keeps it fixed.
                long right = pss.DataProviderLocator.Right;

                pss.SelectRange("1 Hour");
                LocatorInformation hour = pss.DataProviderLocator;
                // Switching range moves only the left edge: the right edge stays at its old
                // position.
                Assert.Equal(right, hour.Right);
                // Example: for "1 Hour", Right - Left is TimeSpan.TicksPerHour, 36,000,000,000
                // ticks.
                Assert.Equal(TimeSpan.TicksPerHour, hour.Right - hour.Left);
                // "1 Hour" is the entry at index 2 of the selector.
                Assert.Equal(2, ui.OnUi(() => pss.Service<IPSSService>().RangeSelectorIndex));
                // The range change publishes exactly one resolution, equal to the one the view now
                // shows.
                Assert.Equal(new[] { ui.OnUi(() => pss.View.Resolution) }, ui.OnUi(() => listener.Resolutions.ToArray()));

                // the user drags the left selector of the PSS chart to a quarter of the range
                double target = ui.OnUi(delegate
                {
                    AxCTSChart chart = pss.Chart;
                    int left = 0, top = 0, plotRight = 0, bottom = 0;
                    // Gets the plot area's pixel bounds, used for the y position and the pixel
                    // width below.
                    chart.GetCTSDiagramsWindowRect(0, ref left, ref top, ref plotRight, ref bottom);
                    int y = (top + bottom) / 2;
                    // Pixel of the point a quarter of the way along the X range, where the left
                    // cursor is dragged to.
                    int to = ChartTests.PixelOf(chart, chart.XBegin + (chart.XEnd - chart.XBegin) / 4);
                    // The drag starts on the left cursor's current pixel, so the chart picks up
                    // that cursor.
                    Raise(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, ChartTests.PixelOf(chart, chart.Cursor1XValue), y, 0));
                    Raise(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to, y, 0));
                    Raise(chart, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to, y, 0));
                    // pixelWidth is the X range per plot pixel; for example, 3600 s across 900
                    // pixels gives 4 s per pixel.
                    double quarter = chart.XBegin + (chart.XEnd - chart.XBegin) / 4, pixelWidth = (chart.XEnd - chart.XBegin) / (plotRight - left);
                    // The cursor lands within one pixel of the quarter point, since pixel rounding
                    // stops it from hitting the exact value.
                    Assert.InRange(chart.Cursor1XValue, quarter - pixelWidth, quarter + pixelWidth);
                    return chart.Cursor1XValue;
                });
                // The new left edge differs from the old one, so the equality checked later can
                // only come from the drag.
                Assert.NotEqual(hour.LeftLocator, Ticks(target));
                // The locator is set asynchronously; its MouseUp flag shows that the drag's end
                // has reached the data provider service.
                UiHarness.WaitFor(() => pss.DataProviderLocator.MouseUp, 10000);
                Assert.Equal(Ticks(target), pss.DataProviderLocator.LeftLocator);
            }
        }

        [Fact]
        public void OnlineOfflineToggleFollowsThePresentWithLiveData()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                IPSSService service = ui.OnUi(() => pss.Service<IPSSService>());
                Assert.False(ui.OnUi(() => service.IsOnline));

                // The present is taken before switching online, as the lower bound for the chart's
                // new right edge.
                double now = SiguardTimeConverter.UtcDoubleFromUtcTicks(DateTime.UtcNow.Ticks);
                pss.Click("Go online");
                UiHarness.WaitFor(() => ui.OnUi(() => service.IsOnline), 10000);
                ui.OnUi(delegate
                {
                    Assert.True(pss.Service<IChartService>().Online);
                    Assert.NotNull(All(pss.View).FirstOrDefault(c => c.Text == "Go offline"));
                    // Going online moves the chart's right edge to within a minute after the time
                    // taken above.
                    Assert.InRange(pss.Chart.XEnd, now, now + 60);
                    // Cursor 2 follows the right edge while online.
                    Assert.Equal(pss.Chart.XEnd, pss.Chart.Cursor2XValue);
                });
                // after the archive up to the switch, live PSS values (one each 0.64 s at this resolution) reach the chart
                UiHarness.WaitFor(() => pss.CurveTimes().Any(x => x > now + 10), 30000);

                pss.Click("Go offline");
                UiHarness.WaitFor(() => ui.OnUi(() => !service.IsOnline), 10000);
                Assert.NotNull(ui.OnUi(() => All(pss.View).FirstOrDefault(c => c.Text == "Go online")));
            }
        }

        [Fact]
        public void PlayAndRewindStepTheLocatorThroughTimeServiceTicks()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                LocatorInformation start = pss.DataProviderLocator;
                // The test needs the current locator to differ from the left edge at the start, so
                // rewinding visibly moves it.
                Assert.NotEqual(start.LeftLocator, start.CurrentLocator);

                pss.Click("Rewind");
                // Rewind puts cursor 3 on the left edge; the comparison is in ticks, after
                // converting the cursor's seconds.
                UiHarness.WaitFor(() => ui.OnUi(() => Ticks(pss.Chart.Cursor3XValue)) == start.LeftLocator, 10000);
                Assert.Equal(start.LeftLocator, pss.DataProviderLocator.CurrentLocator);

                pss.Click("Play");
                // IsPlaying is read on the concrete service class, not through IPSSService.
                Assert.True(ui.OnUi(() => ((PSSService)pss.Service<IPSSService>()).IsPlaying));
                // the time service ticks each second: the locator and the view's current time move on by a second each
                UiHarness.WaitFor(() => pss.DataProviderLocator.CurrentLocator >= start.LeftLocator + 2 * TimeSpan.TicksPerSecond, 10000);
                pss.Click("Pause");
                long stopped = pss.DataProviderLocator.CurrentLocator;
                // Each step is a whole second, so the distance from the left edge is a multiple of
                // TicksPerSecond.
                Assert.Equal(0, (stopped - start.LeftLocator) % TimeSpan.TicksPerSecond);
                Assert.Equal(stopped, ui.OnUi(() => Ticks(pss.Chart.Cursor3XValue)));
                Assert.False(ui.OnUi(() => ((PSSService)pss.Service<IPSSService>()).IsPlaying));
                // After pausing, the tool strip offers "Play" again.
                Assert.NotNull(ui.OnUi(() => All(pss.View).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).SingleOrDefault(i => i.Text == "Play")));
            }
        }

        [Fact]
        public void PdpServerStateColoursTheTitleBar()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                // Waits for the simulator to report the server up, so the messages injected below
                // change the state from a known start.
                UiHarness.WaitFor(() => ui.OnUi(() => pss.Service<IDPService>().IsPdpStateUp), 10000);
                Label title = ui.OnUi(() => All(pss.View).OfType<Label>().Single(l => l.Text == "PSS"));
                // The data provider service also takes the server's state messages, so the test
                // injects them directly through that interface.
                IxSsiCommandClient pdp = ui.OnUi(() => (IxSsiCommandClient)pss.Service<IDPService>());
                // The listener starts after the wait, so the first state it records is the one
                // injected below.
                ServicesTests.Listener listener = ServicesTests.Listen(ui);

                ui.OnUi(() => pdp.OnPdpMessage(ePdpState.Down));
                // A Down message gives the title bar this colour, and Up gives it LightGray.
                Assert.Equal(Color.FromArgb(255, 20, 147), ui.OnUi(() => title.BackColor));
                Assert.False(ui.OnUi(() => pss.Service<IPSSService>().IsServerUp));
                ui.OnUi(() => pdp.OnPdpMessage(ePdpState.Up));
                Assert.Equal(Color.LightGray, ui.OnUi(() => title.BackColor));
                Assert.True(ui.OnUi(() => pss.Service<IPSSService>().IsServerUp));
                // the state reaches its topic
                Assert.Equal(new[] { false, true }, ui.OnUi(() => listener.PdpStates.ToArray()));
            }
        }

        [Fact]
        public void PssFavouriteRoundTripsTheRangeSelection()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                PssView pss = new PssView(ui);
                // A random name keeps this favourite apart from any others already in the
                // favourites folder.
                string name = "pss-" + Guid.NewGuid().ToString("N");
                IxFavManager favourites = ui.OnUi(() => pss.Service<IShellService>().FavoriteManager);
                try
                {
                    pss.SelectRange("1 Hour");
                    // The favourite is saved while "1 Hour" is selected; the one-minute range
                    // chosen next must be undone by loading it.
                    ui.OnUi(() => favourites.SaveFavorite(name));
                    pss.SelectRange("1 Minute");
                    // One minute is TimeSpan.TicksPerMinute between the locator's edges.
                    Assert.Equal(TimeSpan.TicksPerMinute, pss.DataProviderLocator.Right - pss.DataProviderLocator.Left);

                    ui.OnUi(() => favourites.LoadFavorite(name));
                    ui.OnUi(delegate
                    {
                        // Loading restores the selector's index as well as the text the calendar
                        // shows, and leaves the view offline.
                        Assert.Equal(2, pss.View.SelectorIndex);
                        Assert.Equal("1 Hour", All(pss.Calendar).OfType<ComboBox>().Single().Text);
                        Assert.False(pss.Service<IPSSService>().IsOnline);
                    });
                    LocatorInformation locator = pss.DataProviderLocator;
                    Assert.Equal(TimeSpan.TicksPerHour, locator.Right - locator.Left);
                }
                finally
                {
                    // The favourite is deleted even when an assertion fails.
                    ui.OnUi(() => favourites.DeleteFavorite(name));
                }
            }
        }
    }
}
