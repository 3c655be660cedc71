/*
 * Exercises the chart area of a simulated UI end to end: it opens areas from the main toolbar,
 * drags property-list items onto chart panels and reads the chart control's diagrams and signals.
 * It also covers the axis and phasor trail dialogs, formula panels, and saving and reloading
 * favourites. The helpers fix the order most tests need: open an area, set the time context
 * through the status view and PSS service, drop an item, then wait until the charts are visible.
 * Control work runs through OnUi on the UI thread, while polling runs on the test thread. Clicks
 * that open modal dialogs are posted with BeginInvoke so the test thread is not held while the
 * dialog is up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Siemens.Energy.Siguard.UI.Domain.ChartModule;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.AxisDialogForm;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.PhasorTrailDialogForm;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;
using static SiguardUI.Tests.UiHarness;
using Point = System.Drawing.Point;

namespace SiguardUI.Tests
{
    /// <summary>The chart module (010) from the UI's start on the PDP simulator: chart area, property list, charts.</summary>
    public class ChartTests
    {
        #region Helpers
        /// <summary>Opens a chart area with the toolbar button.</summary>
        private static ChartView OpenChartArea(UiHarness ui)
        {
            // The area just opened is taken to be the last ChartView among the smart parts.
            return ui.OnUi(delegate
            {
                // The button is found by its tooltip text; Single throws if it is missing or
                // duplicated.
                ui.App.Shell.MainToolBar.Items.Cast<ToolStripItem>().Single(i => "Open new chart area" == i.ToolTipText).PerformClick();
                return ui.App.Shell.DockWorkspace.SmartParts.OfType<ChartView>().Last();
            });
        }

        /// <summary>Sets the time context as the power system status view (021) does: its range selector on one minute
        /// (the resolution of a minute), then the last minute through its PSS service, online or not.</summary>
        private static void SetTimeContext(UiHarness ui, bool online)
        {
            // The range is chosen in the status view before the locator is moved below.
            new PowerSystemStatusTests.PssView(ui).SelectRange("1 Minute");
            ui.OnUi(delegate
            {
                IPSSService pss = ui.App.RootWorkItem.Services.Get<IPSSService>();
                // The context is toggled once, only when online is requested; otherwise it is left
                // as it is.
                if (online)
                    pss.ToggleSiguardContext();
                long now = DateTime.UtcNow.Ticks;
                // Both left values lie one minute back, the third one second back, and the last
                // two at now.
                LocatorInformation locator = new LocatorInformation(now - TimeSpan.TicksPerMinute, now - TimeSpan.TicksPerMinute, now - TimeSpan.TicksPerSecond, now, now);
                locator.MouseUp = true;
                pss.LocatorChange(locator);
            });
        }

        /// <summary>Drags an item of the property list onto a panel of the detailed charts (the last, empty one if none given).</summary>
        private static DragEventArgs Drop(UiHarness ui, ChartView view, string list, string item, Control target = null)
        {
            return ui.OnUi(delegate
            {
                // Lists are matched by Name and items by Text; Single throws if there are none or
                // duplicates.
                ListView listView = All(view).OfType<ListView>().Single(l => l.Name == list);
                // The selection is cleared first, so the dragged data holds just the one item.
                listView.SelectedItems.Clear();
                listView.Items.Cast<ListViewItem>().Single(i => i.Text == item).Selected = true;
                // Without a target, the last panel named EMPTY is used, which is the free slot of
                // the detailed charts.
                target = target ?? All(view).OfType<Panel>().Last(p => ChartPanelTypeEnum.EMPTY.ToString() == p.Name);
                // The drop point lies 5 px inside the target and is converted to screen
                // coordinates, as DragEventArgs carries them.
                Point at = target.PointToScreen(new Point(5, 5));
                // Copy is passed as the allowed effect and None as the current effect, so the
                // target's DragEnter has to set Copy itself.
                DragEventArgs e = new DragEventArgs(new DataObject(listView.SelectedItems), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.None);
                Raise(target, "OnDragEnter", e);
                // The drop is raised only if DragEnter accepted it; otherwise the returned e keeps
                // the refused effect, which callers check.
                if (DragDropEffects.Copy == e.Effect)
                    Raise(target, "OnDragDrop", e);
                return e;
            });
        }

        /// <summary>The charts of a chart area once all are shown.</summary>
        private static AxCTSChart[] Charts(UiHarness ui, ChartView view, int count)
        {
            AxCTSChart[] charts = null;
            // The lambda keeps assigning charts, so the last poll's array is the one returned. The
            // wait needs exactly count charts, all of them visible, within 10 s.
            UiHarness.WaitFor(() => ui.OnUi(() => (charts = All(view).OfType<AxCTSChart>().ToArray()).Length == count && charts.All(c => c.Visible)), 10000);
            return charts;
        }

        /// <summary>Opens a chart area, sets the time context and drags an item of the property list into it: the new chart.</summary>
        internal static AxCTSChart NewChart(UiHarness ui, string list, string item, bool online, out ChartView view)
        {
            view = OpenChartArea(ui);
            // The time context is set after the area opens and before the drop, so the chart is
            // created under that context.
            SetTimeContext(ui, online);
            Drop(ui, view, list, item);
            return Charts(ui, view, 1)[0];
        }

        private static TSSIGNAL Signal(UiHarness ui, AxCTSChart chart, short diagram, short signal)
        {
            // The chart is an ActiveX control owned by the UI thread, so its diagram and signal
            // are fetched there.
            return ui.OnUi(() => chart.Diagram(diagram).Signals(signal));
        }

        /// <summary>Clicks a tool button of the detailed charts, or of a diagram's own tool bar, without waiting for the dialog it opens.</summary>
        internal static void ClickLater(UiHarness ui, ChartView view, string button)
        {
            // The item is looked up on the UI thread, but PerformClick is posted with BeginInvoke,
            // so a modal dialog opened by the click does not block the caller.
            ToolStripItem item = ui.OnUi(() => ToolItem(view, button));
            ui.App.Shell.BeginInvoke((Action)item.PerformClick);
        }

        /// <summary>The item of that name on the tool bars of a chart area.</summary>
        internal static ToolStripItem ToolItem(ChartView view, string name)
        {
            // Every tool strip under the view is searched, so the name must be unique across all
            // of them.
            return All(view).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == name);
        }

        /// <summary>A dialog shown over the shell.</summary>
        private static T OpenForm<T>(UiHarness ui) where T : Form
        {
            T form = null;
            // Polls up to 10 s for the first visible form of type T that is not the shell itself.
            UiHarness.WaitFor(() => (form = ui.OnUi(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f != ui.App.Shell))) != null, 10000);
            return form;
        }

        /// <summary>The x pixel of a time in a chart's first diagram.</summary>
        internal static int PixelOf(AxCTSChart chart, double x)
        {
            int left = 0, top = 0, right = 0, bottom = 0;
            chart.GetCTSDiagramsWindowRect(0, ref left, ref top, ref right, ref bottom);
            // Maps x linearly from XBegin to XEnd onto the diagrams' pixel span. For example, with
            // XBegin 0, XEnd 60, left 100 and right 700, x = 15 gives 100 + 0.25 × 600 = 250.
            return left + (int)Math.Round((x - chart.XBegin) / (chart.XEnd - chart.XBegin) * (right - left));
        }
        #endregion

        [Fact]
        public void OpenChartAreaShowsDetailedChartsBesideTheMeasurementList()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view = OpenChartArea(ui);
                ui.OnUi(delegate
                {
                    // Areas are named with an index in opening order; the second area opened below
                    // becomes ChartView1.
                    Assert.Equal("ChartView0", view.Name);
                    Assert.IsType<DetailedChartView>(view.DetailedChartWorkspace.ActiveSmartPart);
                    Assert.Equal("DetailedChartWorkspace0", ((DetailedChartView)view.DetailedChartWorkspace.ActiveSmartPart).WorkspaceName);
                    PropertyListView list = Assert.IsType<PropertyListView>(view.PropertyWorkspace.ActiveSmartPart);
                    ListViewItem frequency = All(list).OfType<ListView>().Single(l => l.Name == "AllMeasurements").Items.Cast<ListViewItem>().Single(i => i.Text == "A Frequency");
                    // The sub-items are name, type and unit, plus a fourth column that is empty
                    // here; the reference phasor test later reads an x mark in that column.
                    Assert.Equal(new[] { "A Frequency", "Analog", "Hz", "" }, frequency.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                    Assert.Equal("CLASS_A", frequency.Name);
                    Assert.Equal(40, ((ListViewItemTagData)frequency.Tag).MeasurementId);
                    Assert.Contains("Sum of two values", All(list).OfType<ListView>().Single(l => l.Name == "Formulas").Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.Contains("Line A 1 PMU", All(list).OfType<ListView>().Single(l => l.Name == "NoseCurves").Items.Cast<ListViewItem>().Select(i => i.Text));
                });
                // Opening a second area after the first checks that the index counts up.
                Assert.Equal("ChartView1", OpenChartArea(ui).Name);
            }
        }

        [Fact]
        public void MeasurementsDraggedFromThePropertyListBecomeCurvesOfAChart()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Frequency", false, out view);
                // The chart's parent panel becomes the drop target for the second measurement, so
                // it joins the same chart instead of taking the empty slot.
                Panel chartPanel = ui.OnUi(() => (Panel)chart.Parent);
                Drop(ui, view, "AllMeasurements", "A Active Power", chartPanel);
                ui.OnUi(delegate
                {
                    DetailedChartView charts = All(view).OfType<DetailedChartView>().Single();
                    // ChannelIds lists both measurements in drop order.
                    Assert.Equal(new long[] { 40, 101 }, charts.ChannelIds);
                    Assert.Equal(ChartPanelTypeEnum.ANALOG.ToString(), chartPanel.Name);
                    Assert.Equal(new[] { "A Frequency", "A Active Power" }, new[] { chart.Diagram(0).Signals(0).Name, chart.Diagram(0).Signals(1).Name });
                    // The second signal gets its own Y axis at index 1, carrying that
                    // measurement's unit.
                    Assert.Equal("MW", chart.Diagram(0).YAxis(1).Unit);
                });
            }
        }

        [Fact]
        public void LiveDataOfTheSimulatorIsDrawnAsCurves()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Frequency", false, out view);
                TSSIGNAL signal = Signal(ui, chart, 0, 0);
                // Waits up to 20 s for more than ten samples on the first signal.
                UiHarness.WaitFor(() => 10 < signal.GetNumData(), 20000);
                LocatorInformation locator = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IDPService>().CurrentLocator);
                ui.OnUi(delegate
                {
                    // Chart x values are UTC doubles, and the chart's span must match the
                    // locator's left and right to 3 decimal places.
                    Assert.Equal(SiguardTimeConverter.UtcDoubleFromUtcTicks(locator.LeftLocator), chart.XBegin, 3);
                    Assert.Equal(SiguardTimeConverter.UtcDoubleFromUtcTicks(locator.RightLocator), chart.XEnd, 3);
                    // The first sample may lie up to one x unit before XBegin.
                    Assert.InRange(signal.GetXData(0), chart.XBegin - 1, chart.XEnd);
                    TSAXIS axis = chart.Diagram(0).YAxis(0);
                    // The Y axis must enclose the signal's largest value within the visible span.
                    Assert.InRange(signal.GetMaxYValue(chart.XBegin, chart.XEnd), axis.Begin, axis.End);
                });
            }
        }

        [Fact]
        public void DraggingTheChartCursorMovesTheLocator()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Frequency", false, out view);
                double target = ui.OnUi(delegate
                {
                    Assert.True(chart.Cursor1Enabled);
                    // The target time lies one quarter of the way into the visible span.
                    double time = chart.XBegin + (chart.XEnd - chart.XBegin) / 4;
                    int y = chart.Height / 2;
                    // The drag starts on the cursor's current pixel so that it grabs the cursor,
                    // then moves and releases at the target's pixel.
                    Raise(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, PixelOf(chart, chart.Cursor1XValue), y, 0));
                    Raise(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, PixelOf(chart, time), y, 0));
                    Raise(chart, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, PixelOf(chart, time), y, 0));
                    return time;
                });
                // PixelOf rounds to whole pixels, so one pixel's width in x units is the tolerance
                // for the checks below.
                double pixel = ui.OnUi(() => (chart.XEnd - chart.XBegin) / chart.Width);
                ui.OnUi(delegate
                {
                    LocatorInformation locator = ui.App.RootWorkItem.Services.Get<IDPService>().CurrentLocator;
                    // The locator, the chart service's time marker and the chart cursor must all
                    // land on the target.
                    Assert.Equal(target, SiguardTimeConverter.UtcDoubleFromUtcTicks(locator.CurrentLocator), pixel);
                    Assert.Equal(target, ui.App.RootWorkItem.Services.Get<IChartService>().TimemarkerPosition, pixel);
                    Assert.Equal(target, chart.Cursor1XValue, pixel);
                });
            }
        }

        [Fact]
        public void AxisDialogScalesTheCurvesOfADiagram()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Frequency", false, out view);
                // The button opens a modal dialog, so it is clicked later and the dialog is then
                // waited for.
                ClickLater(ui, view, "setYaxisButton");
                AxisDialogForm dialog = OpenForm<AxisDialogForm>(ui);
                int row = 0;
                ui.OnUi(delegate
                {
                    ComboBox mode = All(dialog).OfType<ComboBox>().Single();
                    Assert.Equal("Maximized", mode.Text);
                    // The mode box's row in its table layout is saved here and checked once the
                    // dialog has closed.
                    row = ((TableLayoutPanel)mode.Parent).GetRow(mode);
                    // The enum value is cast to a list index, so the combo's items must follow the
                    // enum's order.
                    mode.SelectedIndex = (int)YAxisSettingsEnum.MANUAL;
                    // The first two text boxes are filled in as the axis begin and end.
                    TextBox[] range = All(dialog).OfType<TextBox>().ToArray();
                    range[0].Text = "40";
                    range[1].Text = "60";
                    All(dialog).OfType<Button>().Single(b => "OK" == b.Text).PerformClick();
                });
                TSAXIS axis = ui.OnUi(() => chart.Diagram(0).YAxis(0));
                // The new scale reaches the axis asynchronously, so the test polls up to 20 s for
                // exactly 40 and 60.
                UiHarness.WaitFor(() => 40 == axis.Begin && 60 == axis.End, 20000);
                Assert.False(ui.OnUi(() => dialog.Visible));
                Assert.Equal(1, row);
            }
        }

        [Fact]
        public void PhasorDiagramShowsThePointerWithItsTrail()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Voltage L1", true, out view);
                TSSIGNAL pointer = Signal(ui, chart, 0, 0);
                Assert.Equal(ChartPanelTypeEnum.PHASOR.ToString(), ui.OnUi(() => chart.Parent.Name));
                Assert.Equal(9, pointer.Type);
                ClickLater(ui, view, "setPhasorTrailButton");
                PhasorTrailDialogForm dialog = OpenForm<PhasorTrailDialogForm>(ui);
                ui.OnUi(delegate
                {
                    All(dialog).OfType<CheckBox>().Single().Checked = true;
                    // The trail is switched on with a length of 3.
                    All(dialog).OfType<NumericUpDown>().Single().Value = 3;
                    All(dialog).OfType<Button>().Single(b => "OK" == b.Text).PerformClick();
                });
                KeyValuePair<double, double>[] points = null, trail = null;
                double[] invalid;
                UiHarness.WaitFor(delegate
                {
                    ((TSSignalData)pointer).Snapshot(out points, out trail, out invalid);
                    // Waits until the trail holds at least the three points chosen in the dialog.
                    return 3 <= trail.Length;
                }, 20000);
                Assert.Equal(2, points.Length);
                // The pointer has two points, and its second point equals the newest trail entry.
                Assert.Equal(points[1], trail.Last());
            }
        }

        [Fact]
        public void PhasorChosenInThePropertyListBecomesTheReferencePhasor()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "AllMeasurements", "A Voltage L1", true, out view);
                IChartService charts = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IChartService>());
                ListView list = ui.OnUi(() => All(view).OfType<ListView>().Single(l => l.Name == "AllMeasurements"));
                Func<string, ListViewItem> choose = name => ui.OnUi(delegate
                {
                    list.FocusedItem = list.Items.Cast<ListViewItem>().Single(i => i.Text == name);
                    // A list item is chosen by focusing it and raising OnItemActivate; choosing A
                    // Frequency leaves the reference at -1.
                    Raise(list, "OnItemActivate", EventArgs.Empty);
                    return list.FocusedItem;
                });
                choose("A Frequency");
                Assert.Equal(-1, charts.ReferencePhasor);
                // The fourth column marks the reference phasor with x.
                Assert.Equal("x", choose("A Voltage L1").SubItems[3].Text);
                Assert.Equal(10, charts.ReferencePhasor);
                // its own pointer turns to 0 degrees
                KeyValuePair<double, double>[] points = null, trail;
                double[] invalid;
                UiHarness.WaitFor(delegate
                {
                    ((TSSignalData)Signal(ui, chart, 0, 0)).Snapshot(out points, out trail, out invalid);
                    // The pointer's end has a positive Key and a Value below a millionth of it, so
                    // it lies at an angle of 0.
                    return 2 == points.Length && 0 < points[1].Key && Math.Abs(points[1].Value) < 1e-6 * points[1].Key;
                }, 20000);
                // Choosing the same phasor again clears the mark and resets the reference to -1.
                Assert.Equal("", choose("A Voltage L1").SubItems[3].Text);
                Assert.Equal(-1, charts.ReferencePhasor);
            }
        }

        [Fact]
        public void NoseCurveChartShowsTheCurveAndTheOperationPoint()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = NewChart(ui, "NoseCurves", "Line A 1 PMU", false, out view);
                // Signal 0 is the curve and signal 1 the operation point.
                TSSIGNAL curve = Signal(ui, chart, 0, 0), operationPoint = Signal(ui, chart, 0, 1);
                ui.OnUi(delegate
                {
                    Assert.Equal(ChartPanelTypeEnum.VOLTAGE_STABILITY.ToString(), chart.Parent.Name);
                    Assert.Equal(new[] { "Line A 1 PMU", "Operation Point" }, new[] { curve.Name, operationPoint.Name });
                    Assert.Equal(new long[] { 200 }, All(view).OfType<DetailedChartView>().Single().NoseCurveIds);
                });
                // The curve needs some data, and the operation point exactly five points.
                UiHarness.WaitFor(() => 0 < curve.GetNumData() && 5 == operationPoint.GetNumData(), 20000);
            }
        }

        [Fact]
        public void FormulaEditorTakesDraggedMeasurementsAndDrawsTheFormulasCurve()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view = OpenChartArea(ui);
                Drop(ui, view, "Formulas", "Sum of two values");
                // Dropping a formula creates a panel named ANALOG_FORMULA rather than a chart.
                Panel formula = ui.OnUi(() => All(view).OfType<Panel>().Single(p => ChartPanelTypeEnum.ANALOG_FORMULA.ToString() == p.Name));
                ui.OnUi(delegate
                {
                    Assert.Equal("  Formula : Sum of two values", formula.Controls.OfType<Label>().Single(l => "-1" == l.Name).Text);
                    // The label named -1 is the title. Labels named by a parameter number with no
                    // Tag are captions, and those with a Tag are the drop targets used below.
                    Assert.Equal("  Measurement 1  [ Analog, ? ] : ", formula.Controls.OfType<Label>().Single(l => "1" == l.Name && null == l.Tag).Text);
                    foreach (TextBox box in formula.Controls.OfType<TextBox>())
                    {
                        // Enter and Leave are raised around each edit, as focus would be on a real
                        // edit. Box 0 gets the curve name and the others get 1.
                        Raise(box, "OnEnter", EventArgs.Empty);
                        box.Text = "0" == box.Name ? "Double frequency" : "1";
                        Raise(box, "OnLeave", EventArgs.Empty);
                    }
                });
                Label first = ui.OnUi(() => formula.Controls.OfType<Label>().Single(l => "1" == l.Name && null != l.Tag));
                Label second = ui.OnUi(() => formula.Controls.OfType<Label>().Single(l => "2" == l.Name && null != l.Tag));
                Drop(ui, view, "AllMeasurements", "A Frequency", first);
                Assert.Equal("A Frequency", ui.OnUi(() => first.Text));
                // A voltage dropped on the second parameter is refused, so Drop returns with
                // Effect None.
                Assert.Equal(DragDropEffects.None, Drop(ui, view, "AllMeasurements", "A Voltage L1", second).Effect);

                // the last parameter completes the formula: its curve, on a class C channel of its own, is drawn
                ui.App.Shell.BeginInvoke((Action)delegate { Drop(ui, view, "AllMeasurements", "A Frequency", second); });
                TSSIGNAL curve = Signal(ui, Charts(ui, view, 1)[0], 0, 0);
                UiHarness.WaitFor(() => 0 < curve.GetNumData(), 20000);
                Assert.Equal("Double frequency", ui.OnUi(() => curve.Name));
                // The formula's curve sits on one channel, whose id differs from the 40 of A
                // Frequency itself.
                Assert.NotEqual(40, ui.OnUi(() => All(view).OfType<DetailedChartView>().Single().ChannelIds.Single()));
                // closing its diagram takes the formula's limit entries with it
                ui.OnUi(() => ToolItem(view, "closeDiagramButton").PerformClick());
                Assert.Empty(ui.OnUi(() => All(view).OfType<DetailedChartView>().Single().ChannelIds));
            }
        }

        [Fact]
        public void ChartsAreSavedInAFavouriteAndRebuiltFromIt()
        {
            // A GUID suffix gives each run its own favourite name and file.
            string name = "ChartTests" + Guid.NewGuid().ToString("N");
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view = OpenChartArea(ui);
                Drop(ui, view, "AllMeasurements", "A Frequency");
                Drop(ui, view, "AllMeasurements", "A Voltage L1");
                Charts(ui, view, 2);
                IxFavManager favourites = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IShellService>().FavoriteManager);
                try
                {
                    ui.OnUi(() => favourites.SaveFavorite(name));
                    XmlDocument saved = new XmlDocument();
                    // The favourite is stored as an XML file named after it in the favourites
                    // folder.
                    saved.Load(Path.Combine(FavoriteManager.FavoritesFolder, name + ".xml"));
                    // The signal ids are saved in drop order.
                    Assert.Equal(new[] { "40", "10" }, saved.SelectNodes("//ChartView/DetailedChartView/Chart/Diagram/Signal/@id").Cast<XmlNode>().Select(n => n.Value));

                    ui.OnUi(() => favourites.LoadFavorite(name));
                    // the chart area open before is closed: the favourite's one is the only one
                    ChartView rebuilt = ui.OnUi(() => ui.App.Shell.DockWorkspace.SmartParts.OfType<ChartView>().Single());
                    Assert.NotSame(view, rebuilt);
                    AxCTSChart[] charts = Charts(ui, rebuilt, 2);
                    // Saving the rebuilt area again must give the same two signals.
                    ui.OnUi(() => favourites.SaveFavorite(name));
                    saved.Load(Path.Combine(FavoriteManager.FavoritesFolder, name + ".xml"));
                    Assert.Equal(2, saved.SelectNodes("//ChartView/DetailedChartView/Chart/Diagram/Signal").Count);
                    ui.OnUi(delegate
                    {
                        Assert.Equal(new long[] { 40, 10 }, All(rebuilt).OfType<DetailedChartView>().Single().ChannelIds);
                        Assert.Equal(new[] { "A Frequency", "A Voltage L1" }, charts.Select(c => c.Diagram(0).Signals(0).Name));
                        // The old area no longer holds any chart.
                        Assert.Empty(All(view).OfType<AxCTSChart>());
                    });
                }
                finally
                {
                    // Deleting in finally removes the favourite even when an assertion fails.
                    ui.OnUi(() => favourites.DeleteFavorite(name));
                }
            }
        }
    }
}
