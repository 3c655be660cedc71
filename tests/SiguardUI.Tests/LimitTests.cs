/*
 * Tests the measurement limit module against the simulator, each test in its own simulated UI,
 * with every control access marshalled through ui.OnUi. The first test opens a curve's limit view
 * from the chart's context menu, checks the limit line it adds to the chart, edits Max1 and
 * finishes, which removes both the view and the line. The other tests open the limit editor from
 * the chart's tool bar button through OpenLimitEditor. They then type into the A Frequency row and
 * check what reaches the limit service, the chart's cached data bits or the data processor's
 * dynamic limits. Cell positions come from the row and column constants, and Type drives a cell
 * the way a user's edit would.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AxCTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;
using LimitModule = Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.ModuleController;

namespace SiguardUI.Tests
{
    /// <summary>The measurement limit module (016) from the UI's start on the PDP simulator: curve limits beside a chart, the limit editor.</summary>
    public class LimitTests
    {
        /// <summary>
        /// Added to the root work item's items so that the event broker wires its subscription; it
        /// keeps the payload of the last CreateCurveLimitEvent it hears.
        /// </summary>
        public class LimitEditorListener
        {
            /// <summary>
            /// Stays null until the event has been raised at least once after the listener was
            /// added.
            /// </summary>
            public LimitInfoViewData Heard;

            /// <summary>
            /// The topic string must match the publisher's exactly, or the handler is never called.
            /// </summary>
            [EventSubscription("CreateCurveLimitEvent")]
            public void OnCreateCurveLimit(object sender, DataEventArgs<LimitInfoViewData> e)
            {
                Heard = e.Data;
            }
        }

        // rows of the curve limit view (Max3..Min3) and columns of the limit editor (Id, name, type, unit, Min3..Max3 check and value)
        private const int CurveMax1Row = 2;
        /// <summary>
        /// Each limit takes a check column followed by a value column, starting at column 4 with
        /// Min3: Min3 is at 4/5, Min2 at 6/7, Min1 at 8/9 and Max1 at 10/11, so Max1's check is at
        /// 11 - 1 and Max2's value at 11 + 2.
        /// </summary>
        private const int EditorMax1Column = 11;

        /// <summary>Types a text into a cell of a grid as its user does and ends the edit.</summary>
        private static void Type(DataGridView grid, int column, int row, string text)
        {
            // Making the cell current first is what lets BeginEdit open an editor on this cell
            // rather than on the previously selected one.
            grid.CurrentCell = grid[column, row];
            // Passing true selects all of the cell's text, so the typed text replaces the old
            // value instead of adding to it.
            grid.BeginEdit(true);
            // Writes into the live editing control, the same place keystrokes would land.
            grid.EditingControl.Text = text;
            // Committing the edit runs the grid's own validation and parsing, which is where an
            // input such as "49,x" can be refused and the old value kept.
            grid.EndEdit();
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants; Single throws when the name matches no control or more
            // than one.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Opens a chart of A Frequency (id 40; sample configuration: Max1 50.2 on, Min1 49.8 off) with live data.</summary>
        private static AxCTSChart FrequencyChart(UiHarness ui, out ChartView view)
        {
            // The view comes back through the out parameter because the tests need its tool strip
            // items and child controls as well as the chart.
            return ChartTests.NewChart(ui, "AllMeasurements", "A Frequency", true, out view);
        }

        /// <summary>Opens the limit editor with the button of a chart of A Frequency and returns its grid's row of A Frequency
        /// (editors of earlier UI runs of the test process stay open on the shared UI thread).</summary>
        private static DataGridViewRow OpenLimitEditor(UiHarness ui, out LimitEditor editor)
        {
            ChartView view;
            FrequencyChart(ui, out view);
            // Editors that are already open are recorded first, so the search after the click can
            // tell the new editor apart from them.
            LimitEditor[] before = ui.OnUi(() => Application.OpenForms.OfType<LimitEditor>().ToArray());
            LimitEditor opened = null;
            ChartTests.ClickLater(ui, view, "editLimitButton");
            // Polls for up to ten seconds, checking the open forms on the UI thread each time; the
            // assignment inside the lambda hands the found editor out of the wait.
            UiHarness.WaitFor(() => (opened = ui.OnUi(() => Application.OpenForms.OfType<LimitEditor>().Except(before).SingleOrDefault())) != null, 10000);
            editor = opened;
            // The Id cell must hold a boxed long 40, because 40L.Equals does not match an int 40;
            // Single throws if the grid has no such row or more than one.
            return ui.OnUi(() => Find<DataGridView>(opened, "limitEditorDataGridView").Rows.Cast<DataGridViewRow>().Single(r => 40L.Equals(r.Cells[0].Value)));
        }

        [Fact]
        public void CurveLimitIsShownBesideTheChartEditedAndFinished()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChartView view;
                AxCTSChart chart = FrequencyChart(ui, out view);
                // The limit service is read here so the test can check the limits it holds after
                // the edit and after finishing.
                ILimitService limits = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<ILimitService>());
                ToolStripItem finish = ui.OnUi(() => ChartTests.ToolItem(view, "finishLimitButton"));
                // AddNew builds the listener and registers it with the root work item, which is
                // what subscribes it to the event.
                LimitEditorListener listener = ui.OnUi(() => ui.App.RootWorkItem.Items.AddNew<LimitEditorListener>());
                CurveLimitView curve = ui.OnUi(delegate
                {
                    Point inDiagram = new Point(chart.Width / 2, chart.Height / 2);
                    // The right-button mouse-down is raised before the menu is shown, so the chart
                    // can fill its context menu for the point that was clicked.
                    UiHarness.Raise(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, inDiagram.X, inDiagram.Y, 0));
                    chart.ContextMenuStrip.Show(chart, inDiagram);
                    // Single asserts that the menu holds exactly one top-level entry.
                    ToolStripMenuItem editLimits = chart.ContextMenuStrip.Items.Cast<ToolStripMenuItem>().Single();
                    Assert.Equal("Edit limits", editLimits.Text);
                    // Clicking the curve's own entry is what raises CreateCurveLimitEvent with
                    // that curve's data.
                    editLimits.DropDownItems.Cast<ToolStripItem>().Single(i => "A Frequency" == i.Text).PerformClick();
                    chart.ContextMenuStrip.Close();

                    // the limit editor of the curve is asked for (CreateCurveLimitEvent)
                    Assert.Equal(40, listener.Heard.Id);
                    // The payload carries the chart itself, the curve's signal number and a
                    // workspace inside the chart view where the curve limit view is shown.
                    Assert.Same(chart, listener.Heard.Chart);
                    Assert.Equal(1, listener.Heard.SignalNumber);
                    Assert.Contains(listener.Heard.LimitViewWorkspace, UiHarness.All(view));
                    Assert.True(finish.Visible);
                    return UiHarness.All(view).OfType<CurveLimitView>().Single();
                });
                ui.OnUi(delegate
                {
                    DataGridView grid = Find<DataGridView>(curve, "curveLimitDataGridView");
                    // The curve limit view must be the active smart part of the deck workspace it
                    // sits in, not only present in it.
                    Assert.Same(curve, ((Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace)curve.Parent).ActiveSmartPart);
                    // The cells hold the name, the enabled flag and the value as a string, so the
                    // expected values are "50.2" and "49.8" rather than numbers.
                    Assert.Equal(new object[] { "Max1", true, "50.2" }, grid.Rows[CurveMax1Row].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                    Assert.Equal(new object[] { "Min1", false, "49.8" }, grid.Rows[CurveMax1Row + 1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                    // the enabled configured limit reaches the chart as a limit line (UpdateChartLimitEvent)
                    Assert.Equal(new[] { "A Frequency", "Max1" }, Enumerable.Range(0, chart.Diagram(0).NumSignals).Select(i => chart.Diagram(0).Signals((short)i).Name));
                    // Finish stays disabled until a limit has been changed.
                    Assert.False(finish.Enabled);

                    // Column 2 is the value column of the curve view's grid; 50.5 replaces Max1's
                    // 50.2.
                    Type(grid, 2, CurveMax1Row, "50.5");
                    // The orange back colour marks a value that differs from the configured one.
                    Assert.Equal(Color.Orange, grid[2, CurveMax1Row].Style.BackColor);
                    // The edit reaches the service at once as the HIGH_1 entry of the curve's new
                    // limits, with no save step in between.
                    Assert.Equal(50.5, limits.CurveLimitList.Single().NewLimits.Single(l => eLimitType.HIGH_1 == l.Type).Value);
                    Assert.True(finish.Enabled);
                    // Finishing ends the whole curve limit session, which the following assertions
                    // check piece by piece.
                    finish.PerformClick();

                    // The view is gone from the chart view, and its Max1 line has left the
                    // diagram, leaving only the curve's own signal.
                    Assert.Empty(UiHarness.All(view).OfType<CurveLimitView>());
                    Assert.Equal(1, chart.Diagram(0).NumSignals);
                    Assert.Empty(limits.CurveLimitList);
                    Assert.False(limits.CurveLimitViewEnabled);
                    // The view is also removed from the limit module's work item, not only hidden
                    // from the screen.
                    Assert.Empty(ui.App.RootWorkItem.WorkItems.FindByType<ControlledWorkItem<LimitModule>>().Single().Items.FindByType<CurveLimitView>());
                    // the chart takes a limit again
                    Assert.True(ChartTests.ToolItem(view, "editLimitButton").Enabled);
                });
            }
        }

        [Fact]
        public void LimitEditorSetsATableLimitOnTheChartsData()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                LimitEditor editor;
                DataGridViewRow frequency = OpenLimitEditor(ui, out editor);
                ui.OnUi(delegate
                {
                    // The row shows the name, Max1's check (column 10) and Max1's value (column
                    // 11) as configured.
                    Assert.Equal(new object[] { "A Frequency", true, "50.2" }, new[] { frequency.Cells[1].Value, frequency.Cells[EditorMax1Column - 1].Value, frequency.Cells[EditorMax1Column].Value });
                    // -1 is valid as a number and lies below any value the simulator sends, so
                    // Max1 becomes violated once the limit is applied.
                    Type(frequency.DataGridView, EditorMax1Column, frequency.Index, "-1");
                    // A changed value is marked orange and enables saving.
                    Assert.Equal(Color.Orange, frequency.Cells[EditorMax1Column].Style.BackColor);
                    Assert.True(Find<Button>(editor, "saveButton").Enabled);
                });
                // the simulator's values of A Frequency (0 once live) are above -1: Max1 is violated in the chart's data
                long high1 = (1L << (int)eChannelDataBits.LimitHigh1Active) | (1L << (int)eChannelDataBits.LimitHigh1Violated);
                // The chart's trace provider keeps a cache of channel samples, each with a State
                // bit field.
                IxTraceProvider cache = ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IDPService>().GetTraceProvider("CtsChartProvider"));
                UiHarness.WaitFor(delegate
                {
                    // A fresh copy of the cache is taken on every poll, so samples that arrived
                    // since the last poll are seen.
                    IxChannelDataContainer samples = cache.GetCacheCopy();
                    // Masking State with both bits and comparing with the mask requires both bits
                    // to be set; one of them alone does not pass.
                    return samples.TimeStamps().Select(t => samples.Values(t)).Any(v => v.ContainsKey(40) && high1 == (v[40].State & high1));
                }, 20000);
                ui.OnUi(delegate
                {
                    // The save button writes the changed limit and closes the editor.
                    Find<Button>(editor, "saveButton").PerformClick();
                    // once the editor is closed the chart opens it again
                    Assert.True(ChartTests.ToolItem(ui.App.Shell.DockWorkspace.SmartParts.OfType<ChartView>().Single(), "editLimitButton").Enabled);
                });
            }
        }

        [Fact]
        public void LimitEditorRefusesAValueThatIsNoNumber()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                LimitEditor editor;
                DataGridViewRow frequency = OpenLimitEditor(ui, out editor);
                ui.OnUi(delegate
                {
                    // "49,x" cannot be parsed as a number, so the grid keeps the old value.
                    Type(frequency.DataGridView, EditorMax1Column, frequency.Index, "49,x");
                    // The configured value stays in the cell as the string "50.2".
                    Assert.Equal("50.2", frequency.Cells[EditorMax1Column].Value);
                    Assert.NotEqual(Color.Orange, frequency.Cells[EditorMax1Column].Style.BackColor);
                    // The service reports the table's values as not valid after the refused input.
                    Assert.False(ui.App.RootWorkItem.Services.Get<ILimitService>().CheckTableLimitValues());
                    Assert.False(Find<Button>(editor, "saveButton").Enabled);
                    // The editor is closed here because it would otherwise stay open on the shared
                    // UI thread.
                    editor.Close();
                });
            }
        }

        [Fact]
        public void LimitEditorSetsAZeroIntoALimitWithoutValue()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                LimitEditor editor;
                DataGridViewRow frequency = OpenLimitEditor(ui, out editor);
                ui.OnUi(delegate
                {
                    // Max2 of A Frequency has no value in the sample configuration: the zero becomes its dynamic limit
                    Type(frequency.DataGridView, EditorMax1Column + 2, frequency.Index, "0");
                    // The provider is cast to its concrete class to reach its Processor, which
                    // holds the dynamic limits per channel.
                    IxChannelDataProvider provider = ui.App.RootWorkItem.Services.Get<IDPService>().GetChannelDataProvider("CtsChartProvider");
                    // A zero is a real value here: it must show up as a HIGH_2 limit with value 0
                    // for channel 40, not as an empty limit.
                    Assert.Contains(((ChannelDataProvider)provider).Processor.DynamicLimits(40), l => l.Type == eLimitType.HIGH_2 && l.Value == 0);
                    // Closing without saving still leaves the dynamic limit checked above in the
                    // processor.
                    editor.Close();
                });
            }
        }
    }
}
