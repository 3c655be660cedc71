using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SiguardUI.Tests
{
    public class TraceTests
    {
        private static ToolStripMenuItem traceMenu(UiHarness ui)
        {
            return ui.OnUi(() => ui.App.Shell.MainMenuStrip.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == "Trace"));
        }

        [Fact]
        public void TracemodeAddsTheTraceMenu()
        {
            using (UiHarness ui = new UiHarness("-tracemode"))
            {
                ToolStripMenuItem trace = traceMenu(ui);
                Assert.NotNull(trace);
                Assert.Equal(new[] { "Channels...", "ChannelDataProvider...", "CacheExplorer...", "Events...", "Commands..." },
                    ui.OnUi(() => trace.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            }
            using (UiHarness ui = new UiHarness())
                Assert.Null(traceMenu(ui));
        }
    }
}
