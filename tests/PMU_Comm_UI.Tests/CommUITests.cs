/*
 * Tests the PMU communication monitor from end to end by running the program's real Main on the
 * test thread while a WinForms timer inspects its window. Each test first fills a stub
 * shared-memory segment with connection slots. RunProgram then polls the open CommUI every 100 ms
 * from inside the program's own message loop. When a step reports success, throws, or runs past
 * ten seconds, RunProgram closes the window, and Main returns. Rows and Texts read the
 * per-connection panels by control name. The segment is written before the program starts and is
 * disposed only after the window has closed, so the monitor can read it for as long as it is open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using PMU_Comm_UI_cs;
using Stubs.SharedMemory;
using Xunit;

namespace PMU_Comm_UI.Tests
{
    /// <summary>
    /// xUnit runs the tests of one class one after another, so at most one CommUI is open when a
    /// tick looks for it.
    /// </summary>
    public class CommUITests
    {
        // Runs the program's Main; step sees the open CommUI every 100 ms until it returns true, then the window closes.
        private static void RunProgram(Func<CommUI, bool> step)
        {
            // Both flags are set in the Tick handler and read after Main returns. A WinForms timer
            // raises Tick on the thread that runs the message loop, here this one, so no locking
            // is needed.
            Exception error = null;
            bool done = false;
            // The deadline is ten seconds from now. A step that keeps returning false is cut off
            // then, and the final Assert reports it.
            DateTime end = DateTime.Now.AddSeconds(10);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The window is looked up on every tick rather than captured once, because it
                // exists only after Main has created it. Until then ui is null and the tick does
                // nothing.
                CommUI ui = Application.OpenForms.OfType<CommUI>().FirstOrDefault();
                try
                {
                    // A step that throws, for example on a failed Assert, has its exception stored
                    // instead of escaping into the program's message loop.
                    done = ui != null && step(ui);
                }
                catch (Exception failure)
                {
                    error = failure;
                }
                // Closing needs a window, so a deadline that passes before the form exists keeps
                // the timer running until the form appears.
                if (ui != null && (done || error != null || DateTime.Now > end))
                {
                    timer.Stop();
                    // Closing the shown form ends the program's loop, which is what lets the
                    // Invoke below return.
                    ui.Close();
                }
            };
            timer.Start();
            // Main runs on this thread and blocks until the window closes. Passing null as the
            // argument list suits only a Main without parameters.
            typeof(CommUI).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();
            if (error != null)
            {
                // Rethrows the stored failure with its original stack trace, so xUnit reports the
                // Assert that failed inside the step.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            // This is reached only when no step threw. False here means the deadline passed before
            // the step ever returned true.
            Assert.True(done, "the monitor never showed it");
        }

        private static Panel[] Rows(CommUI ui, string name)
        {
            // Only direct children of the form are searched. Every row of one kind is a Panel with
            // the same name, returned in control-collection order.
            return ui.Controls.OfType<Panel>().Where(p => p.Name == name).ToArray();
        }

        private static string[] Texts(Panel row, params string[] boxes)
        {
            // Cuts trailing '\0' padding from each box, so a text taken from a fixed-length field
            // compares equal to the string that was written.
            return boxes.Select(b => row.Controls[b].Text.TrimEnd('\0')).ToArray();
        }

        [Fact]
        public void ShowsThePmuConnectionsOfThePdp()
        {
            // One timestamp serves two rows. The online row gets it unchanged, and the failing row
            // gets it 40 * 10000 ticks earlier. At 100 ns per tick that is 40 ms, which is why
            // that row expects "40" in its time box.
            long now = DateTime.UtcNow.Ticks;
            // Creates a PDP segment with three PMU slots. The using block keeps it alive until
            // RunProgram has returned.
            using (PdpSegment pdp = PdpSegment.Pdp(3))
            {
                pdp.WritePmu(0, 11, 4712, "127.0.0.1", "PMU North", 0, now, (short)eConnStat.eStatOnline);
                // This slot has 7 receive errors and a 40 ms old timestamp, so it expects "7" and
                // "40".
                pdp.WritePmu(1, 12, 4713, "127.0.0.1", "PMU South", 7, now - 40 * 10000, (short)eConnStat.eStatFail);
                // This slot is written with 3 errors and timestamp 0, yet the stopped row is
                // expected to show "0" in both counter boxes.
                pdp.WritePmu(2, 13, 4714, "127.0.0.1", "PMU East", 3, 0, (short)eConnStat.eStatStopped);

                RunProgram(ui =>
                {
                    Panel[] rows = Rows(ui, "panelPMU");
                    // Keeps polling until all three rows exist and the second one shows "failure",
                    // which means the monitor has read the segment.
                    if (rows.Length != 3 || rows[1].Controls["textPMUStatus"].Text != "failure")
                    {
                        return false;
                    }
                    // Box names in column order. Each expected array below follows the same order.
                    string[] boxes = { "textPMUName", "textPMUID", "textIPAddress", "textPort", "textPMUStatus", "buttonStartStop", "textTimeStamp", "textRcvErrCnt" };
                    // An online row with a current timestamp shows a delta of "0" and a button
                    // that offers Stop.
                    Assert.Equal(new[] { "PMU North", "11", "127.0.0.1", "4712", "online", "Stop", "0", "0" }, Texts(rows[0], boxes));
                    Assert.Equal(new[] { "PMU South", "12", "127.0.0.1", "4713", "failure", "Stop", "40", "7" }, Texts(rows[1], boxes));
                    // a stopped connection offers Start and keeps its counters
                    Assert.Equal(new[] { "PMU East", "13", "127.0.0.1", "4714", "stopped", "Start", "0", "0" }, Texts(rows[2], boxes));
                    Assert.Equal(Color.LightGreen, rows[0].Controls["textPMUStatus"].BackColor);
                    Assert.Equal(Color.Red, rows[1].Controls["textPMUStatus"].BackColor);
                    // each value stands under its header: a header sits where its box sits in the row
                    Assert.Equal(new[] { "lblStartStop", "lblRcvErrCnt", "DeltaRecTime" }.Select(h => ui.Controls[h].Left),
                        new[] { "buttonStartStop", "textRcvErrCnt", "textTimeStamp" }.Select(b => rows[0].Controls[b].Left));
                    return true;
                });
            }
        }

        [Fact]
        public void ShowsTheClientsOfThePdcServer()
        {
            // Creates a PDC server segment with three client slots, of which only slots 0 and 2
            // are written.
            using (PdpSegment pdcServer = PdpSegment.PdcServer(3))
            {
                // slot 1 stays free and is skipped
                pdcServer.WritePdc(0, 1, 4800, "127.0.0.1", "PDC A", 3, 1200, (short)eConnStatPDC.eStatOnline);
                // Written to slot 2, this client appears as the second row, so row indexes and
                // slot indexes differ once a slot is empty.
                pdcServer.WritePdc(2, 2, 4801, "127.0.0.1", "PDC B", 0, 50, (short)eConnStatPDC.eStatStopped);

                RunProgram(ui =>
                {
                    Panel[] rows = Rows(ui, "panelPDC");
                    // Waits until both rows exist and the later one shows "stopped".
                    if (rows.Length != 2 || rows[1].Controls["textPDCStatus"].Text != "stopped")
                    {
                        return false;
                    }
                    // PDC rows use their own box names. The last two boxes are the queued and sent
                    // frame counters written above (3 and 1200 for PDC A).
                    string[] boxes = { "textPDCName", "textPDCID", "textIPAddress", "textPort", "textPDCStatus", "textFramesQueued", "textFramesSent" };
                    Assert.Equal(new[] { "PDC A", "1", "127.0.0.1", "4800", "online", "3", "1200" }, Texts(rows[0], boxes));
                    Assert.Equal(new[] { "PDC B", "2", "127.0.0.1", "4801", "stopped", "0", "50" }, Texts(rows[1], boxes));
                    Assert.Equal(Color.LightGreen, rows[0].Controls["textPDCStatus"].BackColor);
                    return true;
                });
            }
        }

        [Fact]
        public void StartAndStopWriteTheActionCodeBack()
        {
            using (PdpSegment pdp = PdpSegment.Pdp(2))
            {
                pdp.WritePmu(0, 11, 4712, "127.0.0.1", "PMU North", 0, DateTime.UtcNow.Ticks, (short)eConnStat.eStatOnline);
                pdp.WritePmu(1, 12, 4713, "127.0.0.1", "PMU South", 0, 0, (short)eConnStat.eStatStopped);
                // clicked makes the two clicks happen only once. Later ticks only poll the segment
                // until both action codes are set.
                bool clicked = false;

                RunProgram(ui =>
                {
                    Panel[] rows = Rows(ui, "panelPMU");
                    if (!clicked)
                    {
                        // Waits for both rows and for the stopped row's button to offer Start.
                        // Clicking earlier would hit a button whose text is not yet final.
                        if (rows.Length != 2 || rows[1].Controls["buttonStartStop"].Text != "Start")
                        {
                            return false;
                        }
                        ((Button)rows[0].Controls["buttonStartStop"]).PerformClick();
                        ((Button)rows[1].Controls["buttonStartStop"]).PerformClick();
                        clicked = true;
                    }
                    // Zero means no action has been written yet. The loop ends once the program
                    // has written an action to both slots.
                    return pdp.ReadAction(0) != 0 && pdp.ReadAction(1) != 0;
                });
                // Stop on the online row writes eStop, and Start on the stopped row writes eStart,
                // each into its own slot.
                Assert.Equal((short)eConnStat.eStop, pdp.ReadAction(0));
                Assert.Equal((short)eConnStat.eStart, pdp.ReadAction(1));
            }
        }

        [Fact]
        public void ShowsOfflineWhenNeitherPdpNorPdcServerRuns()
        {
            // No segment is created in this test, so the monitor finds neither source.
            RunProgram(ui =>
            {
                StatusStrip status = (StatusStrip)ui.Controls["statusStrip"];
                // An empty first status item means the monitor has not set its state text yet.
                if (status.Items[0].Text == "")
                {
                    return false;
                }
                Assert.Equal("Offline - neither PMU communication interface nor a PDC server running", status.Items[0].Text);
                Assert.Equal(Color.Red, status.BackColor);
                return true;
            });
        }
    }
}
