using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell;
using Xunit;

namespace SiguardUI.Tests
{
    public class ShellJobsTests
    {
        /// <summary>Points ApplicationData (where the favourites are kept) at a fresh folder.</summary>
        private static string FreshFavoritesFolder()
        {
            string config = Path.Combine(Path.GetTempPath(), "siguard-favs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            return Path.Combine(Path.Combine(config, "SIGUARD"), "Favorites");
        }

        private static ToolStripComboBox FavoriteList(UiHarness ui)
        {
            return (ToolStripComboBox)ui.App.Shell.MainToolBar.Items[2];
        }

        /// <summary>Fills in the favourite dialog the shell shows and presses its OK button.</summary>
        private static void AnswerFavoriteDialog(UiHarness ui, string name)
        {
            CreateFavoriteDialog dlg = ui.App.Shell.Windowworkspace.SmartParts.OfType<CreateFavoriteDialog>().Single();
            dlg.SetText(name);
            ((Button)dlg.Controls["btnOk"]).PerformClick();
        }

        [Fact]
        public void SavedFavoriteIsListedAndLoadingItRestoresTheLayout()
        {
            string folder = FreshFavoritesFolder();
            using (UiHarness ui = new UiHarness())
            {
                ui.OnUi(delegate
                {
                    ShellForm shell = ui.App.Shell;
                    shell.WindowState = FormWindowState.Normal;
                    shell.Width = 900;
                    shell.MainToolBar.Items[1].PerformClick();
                    AnswerFavoriteDialog(ui, "Layout A");
                    Assert.True(File.Exists(Path.Combine(folder, "Layout A.xml")));
                    Assert.Equal(new object[] { "Layout A" }, FavoriteList(ui).Items.Cast<object>());

                    shell.Width = 700;
                    FavoriteList(ui).SelectedIndex = -1;
                    FavoriteList(ui).SelectedIndex = 0;
                    Assert.Equal(900, shell.Width);
                });
            }
        }

        [Fact]
        public void FavoriteIsRenamedFromTheListsContextMenuAndDeleted()
        {
            string folder = FreshFavoritesFolder();
            using (UiHarness ui = new UiHarness())
            {
                ui.OnUi(delegate
                {
                    ToolStripComboBox list = FavoriteList(ui);
                    ui.App.Shell.MainToolBar.Items[1].PerformClick();
                    AnswerFavoriteDialog(ui, "Old");

                    list.ComboBox.ContextMenu.MenuItems[0].PerformClick();
                    AnswerFavoriteDialog(ui, "New");
                    Assert.Equal(new object[] { "New" }, list.Items.Cast<object>());
                    Assert.False(File.Exists(Path.Combine(folder, "Old.xml")));

                    ui.App.Shell.MainToolBar.Items[0].PerformClick();
                    Assert.Empty(list.Items);
                    Assert.Empty(Directory.GetFiles(folder));
                });
            }
        }

        [Fact]
        public void RestartWatchdogWaitsForTheOldUiAndStartsItAgainWithItsArguments()
        {
            string xml = "-xml:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_PDP_config.xml");
            // the old UI is not a child of the watchdog (it is the watchdog's parent)
            ProcessStartInfo shell = new ProcessStartInfo("sh", "-c 'sleep 2 >/dev/null & echo $!'") { UseShellExecute = false, RedirectStandardOutput = true };
            int oldUi = int.Parse(Process.Start(shell).StandardOutput.ReadLine());
            UiHarness.SetCommandLine(xml, "simu", "-restartui:" + oldUi + "=pid");
            typeof(ShellApplication).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.False(Directory.Exists("/proc/" + oldUi));

            string[] restarted = null;
            int restartedId = 0;
            UiHarness.WaitFor(delegate
            {
                foreach (string dir in Directory.GetDirectories("/proc"))
                {
                    string[] argv;
                    try { argv = File.ReadAllText(Path.Combine(dir, "cmdline")).TrimEnd('\0').Split('\0'); }
                    catch (IOException) { continue; }
                    catch (UnauthorizedAccessException) { continue; }
                    if (argv.Contains(xml))
                    {
                        restarted = argv;
                        restartedId = int.Parse(Path.GetFileName(dir));
                    }
                }
                return restarted != null;
            }, 10000);
            Process.GetProcessById(restartedId).Kill();
            Assert.Equal(new[] { typeof(ShellApplication).Assembly.Location, xml, "simu" }, restarted.Skip(1));
        }
    }
}
