/*
 * Drives the alarm and event list views of a simulated UI and checks what their grids show. Each
 * test starts a harness and finds the single view of its type among the dock workspace's smart
 * parts. It then moves the locator through the PSS service to select the last hour, and polls the
 * row count until the simulator's rows arrive before asserting on the grid. Row 0 of each grid is
 * a filter row, so every count and row scan leaves it out. Every control access goes through OnUi,
 * because the grids belong to the UI thread while the polling runs on the test thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.AlarmEventModule;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace SiguardUI.Tests
{
    /// <summary>The alarm and event lists (005) on the simulated PDP, as the UI start shows them.</summary>
    public class AlarmEventListTests
    {
        /// <summary>
        /// Single throws if the workspace holds no view of that type or more than one, so a test
        /// fails at once when the shell's layout differs from what it expects.
        /// </summary>
        private static T View<T>(UiHarness ui) where T : Control
        {
            return ui.OnUi(() => ui.App.Shell.DockWorkspace.SmartParts.OfType<T>().Single());
        }

        private static AlarmEventList Grid(Control view)
        {
            // Find searches child controls recursively; indexing the first match throws if no
            // control named eventList exists anywhere under the view.
            return (AlarmEventList)view.Controls.Find("eventList", true)[0];
        }

        /// <summary>Moves the locator as the power system status view does: the selection from
        /// <paramref name="left"/> to now, the current locator at now.</summary>
        private static long MoveLocator(UiHarness ui, long left)
        {
            long now = DateTime.UtcNow.Ticks;
            // With T as now, the arguments are left, left, T, T, T; the test reads the
            // third-to-last as the current locator, which it checks row times against later.
            LocatorInformation locator = new LocatorInformation(left, left, now, now, now);
            locator.MouseUp = true;
            ui.OnUi(() => ui.App.RootWorkItem.Services.Get<IPSSService>().LocatorChange(locator));
            // Returning now lets callers compare row times against the current locator that was
            // just set.
            return now;
        }

        private static int Rows(UiHarness ui, Control view)
        {
            // RowCount includes the filter row at index 0, so one is subtracted to count event
            // rows; an empty list gives 0.
            return ui.OnUi(() => Grid(view).RowCount - 1);
        }

        [Fact]
        public void TheEventListFillsWithTheSimulatorsEventsInTheSelection()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                EventListView events = View<EventListView>(ui);
                // The event list is expected to be docked at the bottom of the shell.
                Assert.Equal(DockState.DockBottom, ui.OnUi(() => ui.App.Shell.DockWorkspace.DockStateOf(events)));
                // Ticks are 100 ns, so TicksPerHour is 36,000,000,000 and left lies one hour
                // before the current UTC tick count.
                long left = DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour;
                long now = MoveLocator(ui, left);
                // The simulator delivers rows asynchronously after the locator change, so the test
                // polls up to 30 s for more than ten of them.
                UiHarness.WaitFor(() => Rows(ui, events) > 10, 30000);
                ui.OnUi(delegate
                {
                    // Rows[1] is the first event row, just below the filter row.
                    DataGridViewRow row = Grid(events).Rows[1];
                    // The Time cell holds raw ticks, which must lie between the selection start
                    // and the moment of the check.
                    Assert.InRange((long)row.Cells["Time"].Value, left, DateTime.UtcNow.Ticks);
                    Assert.Equal("Channel", row.Cells["Event element"].Value);
                    Assert.Contains(row.Cells["Transition"].Value, new[] { "Appearing", "Disappearing" });
                    // the filter row offers the names shown; choosing one shows only its rows, the empty item all
                    DataGridViewCell filter = Grid(events).Rows[0].Cells["Name"];
                    Assert.Contains(row.Cells["Name"].Value, ((ComboBoxCellFilter)filter).Items.Cast<object>());
                    // Setting the filter cell's value applies the filter at once: afterwards each
                    // row is visible exactly when its Name equals the chosen value.
                    filter.Value = row.Cells["Name"].Value;
                    // Skip(1) keeps the filter row out of the visibility check.
                    DataGridViewRow[] rows = Grid(events).Rows.Cast<DataGridViewRow>().Skip(1).ToArray();
                    Assert.All(rows, r => Assert.Equal(r.Cells["Name"].Value.Equals(filter.Value), r.Visible));
                    // At least one row must be hidden, so the check fails if every event in the
                    // hour shares a single name.
                    Assert.Contains(rows, r => !r.Visible);
                    filter.Value = "";
                    Assert.All(rows, r => Assert.True(r.Visible));
                });
            }
        }

        [Fact]
        public void ClickingTheTimeHeaderSortsTheRowsUpThenDownUnderTheFilterRow()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                EventListView events = View<EventListView>(ui);
                MoveLocator(ui, DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour);
                UiHarness.WaitFor(() => Rows(ui, events) > 10, 30000);
                // Each pass clicks the header once, so the sort state accumulates: the first click
                // must give ascending order and the second descending, and the array's order must
                // match that.
                foreach (SortOrder order in new[] { SortOrder.Ascending, SortOrder.Descending })
                    ui.OnUi(delegate
                    {
                        // Row index -1 addresses the header of column 0; the click lands 5 pixels
                        // inside it.
                        Rectangle header = Grid(events).GetCellDisplayRectangle(0, -1, false);
                        // Raise hands the click to the grid's OnMouseClick by name, as no real
                        // mouse input is involved.
                        UiHarness.Raise(Grid(events), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0));
                        long[] times = Grid(events).Rows.Cast<DataGridViewRow>().Skip(1).Select(r => (long)r.Cells["Time"].Value).ToArray();
                        // The times are compared with a sorted copy of themselves, so runs of
                        // equal times in any order still pass.
                        Assert.Equal(SortOrder.Ascending == order ? times.OrderBy(t => t) : times.OrderByDescending(t => t), times);
                        // After sorting, the filter row must still be at index 0 with its combo
                        // filter cell, rather than being sorted among the events.
                        Assert.IsType<ComboBoxCellFilter>(Grid(events).Rows[0].Cells["Name"]);
                        Assert.Equal(order, Grid(events).Columns["Time"].HeaderCell.SortGlyphDirection);
                    });
            }
        }

        [Fact]
        public void AnEventAddedToTheAscendingListTakesItsPlaceByTime()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                EventListView events = View<EventListView>(ui);
                MoveLocator(ui, DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour);
                UiHarness.WaitFor(() => Rows(ui, events) > 10, 30000);
                ui.OnUi(delegate
                {
                    Rectangle header = Grid(events).GetCellDisplayRectangle(0, -1, false);
                    // One header click leaves the list sorted ascending by time.
                    UiHarness.Raise(Grid(events), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0));
                    // an event between the last two rows
                    DataGridViewRowCollection rows = Grid(events).Rows;
                    object[] values = rows[rows.Count - 2].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray();
                    // The new time is the integer mean of the last two rows' times, for example
                    // 100 and 110 give 105, so it belongs between them. Cell 0 is read as the
                    // time.
                    values[0] = ((long)rows[rows.Count - 2].Cells[0].Value + (long)rows[rows.Count - 1].Cells[0].Value) / 2;
                    // The other values are copied from the second-to-last row, so only the time
                    // differs; AddRow takes the array by ref.
                    events.AddRow(ref values);
                    long[] times = rows.Cast<DataGridViewRow>().Skip(1).Select(r => (long)r.Cells["Time"].Value).ToArray();
                    // The live collection is read again after AddRow, which shows whether the row
                    // was inserted in time order rather than appended at the end.
                    Assert.Equal(times.OrderBy(t => t), times);
                });
            }
        }

        [Fact]
        public void TheAlarmListFillsWithTheSimulatorsAlarms()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                AlarmListView alarms = View<AlarmListView>(ui);
                // Unlike the event list, the alarm list is docked as a document.
                Assert.Equal(DockState.Document, ui.OnUi(() => ui.App.Shell.DockWorkspace.DockStateOf(alarms)));
                MoveLocator(ui, DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour);
                // A single alarm row is enough here, unlike the more than ten rows the event tests
                // wait for.
                UiHarness.WaitFor(() => Rows(ui, alarms) > 0, 30000);
                ui.OnUi(delegate
                {
                    DataGridViewRow row = Grid(alarms).Rows[1];
                    Assert.Equal("Channel", row.Cells["Event element"].Value);
                    // The alarm grid keeps a Transition column but hides it.
                    Assert.False(Grid(alarms).Columns["Transition"].Visible);
                });
            }
        }

        [Fact]
        public void MovingTheSelectionDropsTheRowsBeforeItAndScrollingHoldsTheListStill()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                EventListView events = View<EventListView>(ui);
                long left = DateTime.UtcNow.Ticks - TimeSpan.TicksPerHour;
                MoveLocator(ui, left);
                // the simulator's live events come every 10 s up to now: the power system status view's last ten minutes hold some 60
                UiHarness.WaitFor(() => Rows(ui, events) > 50, 30000);

                // cut is half an hour after left, so the earlier half of the loaded hour falls
                // before the new selection.
                long cut = left + TimeSpan.TicksPerHour / 2;
                long current = MoveLocator(ui, cut);
                // The wait ends only when no event row is older than cut, that is, when the rows
                // before it have been removed rather than just outnumbered by new ones.
                UiHarness.WaitFor(() => ui.OnUi(() => Grid(events).Rows.Cast<DataGridViewRow>().Skip(1).All(r => (long)r.Cells["Time"].Value >= cut)), 30000);
                ui.OnUi(delegate
                {
                    // rows after the current locator are shown disabled
                    foreach (AlarmEventListRow row in Grid(events).Rows.Cast<DataGridViewRow>().Skip(1))
                        Assert.Equal((long)row.Cells["Time"].Value <= current, row.Enabled);
                });

                // scrolling the list makes its client busy: no rows come until the scroll ends
                MethodInfo onScroll = typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
                // The grid's vertical scroll bar is one of its child controls; Single requires
                // exactly one.
                ScrollBar scrollBar = ui.OnUi(() => Grid(events).Controls.OfType<VScrollBar>().Single());
                // OnScroll is protected, so it is invoked through reflection; a ThumbTrack event
                // starts a scroll without ending it.
                ui.OnUi(() => onScroll.Invoke(scrollBar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbTrack, 0) }));
                int rows = Rows(ui, events);
                System.Threading.Thread.Sleep(2000);
                // While the scroll is in progress, the row count must not change over the two
                // seconds.
                Assert.Equal(rows, Rows(ui, events));
                // EndScroll finishes the scroll, after which rows must grow past the sampled count
                // within 30 s.
                ui.OnUi(() => onScroll.Invoke(scrollBar, new object[] { new ScrollEventArgs(ScrollEventType.EndScroll, 0) }));
                UiHarness.WaitFor(() => Rows(ui, events) > rows, 30000);
            }
        }
    }
}
