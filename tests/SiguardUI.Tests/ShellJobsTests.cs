/*
 * Tests shell-level jobs against the simulated UI: favourites on the main tool bar, the restart
 * watchdog, the licence dialog and the Snapshot menu's dialogs. The CSV and snapshot tests swap
 * the data provider service's server command object for RecordingServer, through reflection,
 * before any dialog is opened. Its lists then show which commands the dialogs send. Favourite
 * tests point the application data folder at a new temporary folder before the UI starts, so each
 * test sees only its own favourites. The watchdog tests find processes by scanning /proc for their
 * command lines and kill what they find.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;

namespace SiguardUI.Tests
{
    /// <summary>
    /// Everything in the menus, tool bar and dialogs is reached by position or control name, so the
    /// tests depend on that layout.
    /// </summary>
    public class ShellJobsTests
    {
        /// <summary>The PDP's server commands as the simulator takes them, recording the CSV and
        /// snapshot commands and keeping the snapshots exported.</summary>
        public class RecordingServer : SsiSimCommandFacade, IxSsiCommandFacade
        {
            /// <summary>
            /// File names passed to SaveToCsv, in call order.
            /// </summary>
            public readonly List<string> Csv = new List<string>();
            /// <summary>
            /// The snapshots exported so far; GetTimeSliceInfo lists them and DeleteTimeSlice
            /// removes them by name.
            /// </summary>
            public readonly List<TimeSliceInfo> TimeSlices = new List<TimeSliceInfo>();

            /// <summary>
            /// Because the class lists IxSsiCommandFacade again, calls made through that interface
            /// reach these new methods, while calls through the base class type still reach the
            /// base's members.
            /// </summary>
            public new long SaveToCsv(string FileName, long TimeFrom, long TimeTo, int PermanentNumber)
            {
                Csv.Add(FileName);
                return 0;
            }

            public new long ExportTimeSlice(string TimeSliceName, long TimeFrom, long TimeTo, int PermanentNumber)
            {
                // Ids start at 7 and rise with each export: the first export gets Count 0 + 7 = 7,
                // which is the permanent number the import test expects.
                TimeSlices.Add(new TimeSliceInfo { Name = TimeSliceName, From = TimeFrom, To = TimeTo, Id = TimeSlices.Count + 7 });
                return 0;
            }

            public new long DeleteTimeSlice(string TimeSliceName)
            {
                // Removes every snapshot with that name, so duplicates go too; deleting an unknown
                // name changes nothing.
                TimeSlices.RemoveAll(t => t.Name == TimeSliceName);
                return 0;
            }

            public new IEnumerable<IxTimeSliceInfo> GetTimeSliceInfo()
            {
                // Returns a new list, so later exports or deletes do not change a result that has
                // already been handed out.
                return TimeSlices.ToList<IxTimeSliceInfo>();
            }
        }

        /// <summary>Lets the UI's data provider service talk to a recording server.</summary>
        private static RecordingServer RecordServer(UiHarness ui)
        {
            // Must run before the dialogs are used, so their commands reach the recorder instead
            // of the simulator.
            RecordingServer server = new RecordingServer();
            // The command object is a private field of DPService, so it is replaced through
            // reflection.
            typeof(DPService).GetField("_SSICommand", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DataProvider(ui), server);
            return server;
        }

        private static DPService DataProvider(UiHarness ui)
        {
            return (DPService)ui.App.RootWorkItem.Services.Get<IDPService>();
        }

        /// <summary>Chooses an item of the shell's Snapshot menu and returns the dialog it shows.</summary>
        private static TView OpenFromMenu<TView>(UiHarness ui, string item) where TView : Control
        {
            // The ampersand in "&Snapshot" is the menu text's mnemonic marker and has to be part
            // of the match.
            ToolStripMenuItem menu = ui.App.Shell.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "&Snapshot");
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            // The dialog appears as a smart part of the window workspace, and Single requires it
            // to be the only one there.
            return ui.App.Shell.Windowworkspace.SmartParts.OfType<TView>().Single();
        }

        private static Button Ok(Control dialog)
        {
            // Looks up a direct child by name; it does not search nested controls.
            return (Button)dialog.Controls["btnOk"];
        }

        private static void Choose(Control dialog, string timeSlice)
        {
            ((ListView)dialog.Controls["lvTimeSlices"]).Items.Cast<ListViewItem>().Single(i => i.Text == timeSlice).Selected = true;
        }

        /// <summary>Waits for the process started with the given argument and returns its arguments.</summary>
        private static string[] FindProcess(string argument, out int id)
        {
            // found stays null if no matching process appears within the wait.
            string[] found = null;
            int foundId = 0;
            UiHarness.WaitFor(delegate
            {
                foreach (string dir in Directory.GetDirectories("/proc"))
                {
                    string[] argv;
                    // Each cmdline holds the arguments separated by NUL characters, ending with
                    // one, which is trimmed so Split gives no empty last entry.
                    try { argv = File.ReadAllText(Path.Combine(dir, "cmdline")).TrimEnd('\0').Split('\0'); }
                    catch (IOException) { continue; }
                    catch (UnauthorizedAccessException) { continue; }
                    // Processes may end between listing and reading, and some may not be readable;
                    // both cases are skipped. Entries such as /proc/self fail the parse, and if
                    // several processes match, the last one scanned wins.
                    if (argv.Contains(argument) && int.TryParse(Path.GetFileName(dir), out foundId))
                        found = argv;
                }
                // The whole of /proc is scanned again on each poll until a match is found.
                return found != null;
            }, 10000);
            // The id is copied out only after the wait, since an out parameter cannot be used
            // inside the lambda.
            id = foundId;
            return found;
        }

        /// <summary>Points ApplicationData (where the favourites are kept) at a fresh folder.</summary>
        private static string FreshFavoritesFolder()
        {
            // On Unix, the application data folder is read from XDG_CONFIG_HOME, so a new random
            // folder gives the favourite manager an empty place. It must be set before the UI
            // starts.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "siguard-favs-" + Guid.NewGuid().ToString("N")));
            // The folder the manager now uses is returned, so files can be checked on disk.
            return FavoriteManager.FavoritesFolder;
        }

        private static ToolStripComboBox FavoriteList(UiHarness ui)
        {
            // The tests rely on the tool bar's order: item 0 deletes the selected favourite, item
            // 1 asks for a new one's name, and item 2 is this list.
            return (ToolStripComboBox)ui.App.Shell.MainToolBar.Items[2];
        }

        /// <summary>Fills in the favourite dialog the shell shows and presses its OK button.</summary>
        private static void AnswerFavoriteDialog(UiHarness ui, string name)
        {
            // Single requires exactly one open favourite dialog.
            CreateFavoriteDialog dlg = ui.App.Shell.Windowworkspace.SmartParts.OfType<CreateFavoriteDialog>().Single();
            dlg.SetText(name);
            ((Button)dlg.Controls["btnOk"]).PerformClick();
        }

        [Fact]
        public void SavedFavoriteIsListedAndLoadingItRestoresTheLayout()
        {
            string folder = FreshFavoritesFolder();
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    ShellForm shell = ui.App.Shell;
                    // The shell is set to the normal state so the widths set below take effect and
                    // are what the favourite records.
                    shell.WindowState = FormWindowState.Normal;
                    shell.Width = 900;
                    // Saving shows the favourite dialog, which is answered at once with the name.
                    shell.MainToolBar.Items[1].PerformClick();
                    AnswerFavoriteDialog(ui, "Layout A");
                    // Each favourite is kept as a file named after it with ".xml" added.
                    Assert.True(File.Exists(Path.Combine(folder, "Layout A.xml")));
                    Assert.Equal(new object[] { "Layout A" }, FavoriteList(ui).Items.Cast<object>());

                    shell.Width = 700;
                    shell.MainToolBar.Items[1].PerformClick();
                    AnswerFavoriteDialog(ui, "Layout B");
                    // A newly saved favourite becomes the list's current entry.
                    Assert.Equal("Layout B", FavoriteList(ui).Text);
                    // Selecting an entry in the list loads that favourite.
                    FavoriteList(ui).SelectedItem = "Layout A";
                    // Loading "Layout A" restores the width of 900 that was saved with it, undoing
                    // the later 700.
                    Assert.Equal(900, shell.Width);
                });
            }
        }

        [Fact]
        public void FavoriteIsRenamedFromTheListsContextMenuAndDeleted()
        {
            string folder = FreshFavoritesFolder();
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    ToolStripComboBox list = FavoriteList(ui);
                    ui.App.Shell.MainToolBar.Items[1].PerformClick();
                    AnswerFavoriteDialog(ui, "Old");

                    // The first entry of the list's context menu renames the current favourite
                    // through the same dialog.
                    list.ComboBox.ContextMenu.MenuItems[0].PerformClick();
                    AnswerFavoriteDialog(ui, "New");
                    // After the rename, only the new name is listed and the old file is gone from
                    // disk.
                    Assert.Equal(new object[] { "New" }, list.Items.Cast<object>());
                    Assert.False(File.Exists(Path.Combine(folder, "Old.xml")));

                    // Deleting the only favourite leaves both the list and the folder empty.
                    ui.App.Shell.MainToolBar.Items[0].PerformClick();
                    Assert.Empty(list.Items);
                    Assert.Empty(Directory.GetFiles(folder));
                });
            }
        }

        [Fact]
        public void RestartWatchdogWaitsForTheOldUiAndStartsItAgainWithItsArguments()
        {
            // A random file name in the argument lets FindProcess find just the process started by
            // this test.
            string xml = "-xml:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_PDP_config.xml");
            // the old UI is not a child of the watchdog (it is the watchdog's parent)
            ProcessStartInfo shell = new ProcessStartInfo("sh", "-c 'sleep 2 >/dev/null & echo $!'") { UseShellExecute = false, RedirectStandardOutput = true };
            // That pid is handed to the watchdog as the process it must wait for.
            int oldUi = int.Parse(Process.Start(shell).StandardOutput.ReadLine());
            // "-restartui:<pid>=pid" tells Main to act as the watchdog, with the other two
            // arguments to be passed on.
            UiHarness.SetCommandLine(xml, "simu", "-restartui:" + oldUi + "=pid");
            // Main is private and takes no parameters; it reads the command line set above and
            // returns only after starting the new UI.
            typeof(ShellApplication).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // By the time Main returns, the waited-for process has ended.
            Assert.False(Directory.Exists("/proc/" + oldUi));

            int restartedId;
            string[] restarted = FindProcess(xml, out restartedId);
            // The restarted UI is killed so it does not outlive the test.
            Process.GetProcessById(restartedId).Kill();
            // argv[0] is the host that runs the assembly. It is followed by the assembly and the
            // two arguments, in their old order and without the restart argument.
            Assert.Equal(new[] { typeof(ShellApplication).Assembly.Location, xml, "simu" }, restarted.Skip(1));
        }

        [Fact]
        public void RestartStateStartsTheWatchdogAndEndsTheUi()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ((IxSsiCommandClient)DataProvider(ui)).OnPdpMessage(ePdpState.Restart);
                // The restart state makes the UI end on its own.
                UiHarness.WaitFor(() => ui.Exited, 10000);
                int watchdogId;
                // The UI runs inside the test process, so the watchdog is found by the argument
                // that names this process's id.
                string[] watchdog = FindProcess("-restartui:" + Process.GetCurrentProcess().Id + "=pid", out watchdogId);
                Process.GetProcessById(watchdogId).Kill();
                // The watchdog's first three arguments after its host are the assembly, "simu" and
                // the sample configuration; any further arguments are not checked.
                Assert.Equal(new[] { typeof(ShellApplication).Assembly.Location, "simu", "-xml:" + UiHarness.SampleConfig }, watchdog.Skip(1).Take(3));
            }
        }

        [Fact]
        public void InvalidLicenceStateShowsTheLicenceDialog()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ServicesTests.Listener listener = ServicesTests.Listen(ui);
                // The licence flag starts out false, so the assertion at the end shows that the
                // message set it.
                Assert.False(ui.OnUi(() => DataProvider(ui).IsLicenseInvalid));
                ((IxSsiCommandClient)DataProvider(ui)).OnPdpMessage(ePdpState.NoLicense);
                ui.OnUi(delegate
                {
                    // the state reaches its topic
                    Assert.Equal(1, listener.LicenseInvalid);
                    // The licence dialog is shown in the window workspace; its form's title is
                    // checked next.
                    LicenseCheckDialog dlg = ui.App.Shell.Windowworkspace.SmartParts.OfType<LicenseCheckDialog>().Single();
                    Assert.Equal("SIGUARD PDP UI - License check failed", dlg.FindForm().Text);
                    ((Button)dlg.Controls["button1"]).PerformClick();
                    // The dialog's button closes it, leaving the window workspace empty while the
                    // flag stays set.
                    Assert.Empty(ui.App.Shell.Windowworkspace.SmartParts);
                    Assert.True(DataProvider(ui).IsLicenseInvalid);
                });
            }
        }

        [Fact]
        public void CsvDialogsFileNameReachesSaveToCsv()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                RecordingServer server = RecordServer(ui);
                ui.OnUi(delegate
                {
                    SaveToCsvDialog dlg = OpenFromMenu<SaveToCsvDialog>(ui, "Save to CSV...");
                    // The dialog proposes "SnapShot.Csv" as the default name.
                    Assert.Equal("SnapShot.Csv", dlg.CsvName);
                    dlg.CsvName = "a/b.csv";
                    // A name with a path separator leaves OK disabled.
                    Assert.False(Ok(dlg).Enabled);
                    dlg.CsvName = "Storm.csv";
                    Ok(dlg).PerformClick();
                    // The name reaches the server exactly as typed, and only once.
                    Assert.Equal(new[] { "Storm.csv" }, server.Csv);
                    Assert.Empty(ui.App.Shell.Windowworkspace.SmartParts);
                });
            }
        }

        [Fact]
        public void SnapShotIsExportedImportedAndDeleted()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                RecordingServer server = RecordServer(ui);
                ui.OnUi(delegate
                {
                    ExportSnapShotDialog export = OpenFromMenu<ExportSnapShotDialog>(ui, "Export Snapshot...");
                    // The export dialog proposes "TimeSlice_" as the name.
                    Assert.Equal("TimeSlice_", export.SnapShotName);
                    export.SnapShotName = "Storm";
                    Ok(export).PerformClick();
                    // The recorder holds a single export, named as typed.
                    Assert.Equal("Storm", server.TimeSlices.Single().Name);

                    export = OpenFromMenu<ExportSnapShotDialog>(ui, "Export Snapshot...");
                    export.SnapShotName = "Storm";
                    // A name that has already been exported leaves OK disabled.
                    Assert.False(Ok(export).Enabled);
                    // Closing this dialog matters, because OpenFromMenu's Single would fail with
                    // two dialogs open.
                    export.Close();

                    ImportSnapShotDialog import = OpenFromMenu<ImportSnapShotDialog>(ui, "Import Snapshot...");
                    // OK stays disabled until a snapshot is chosen in the list.
                    Assert.False(Ok(import).Enabled);
                    Choose(import, "Storm");
                    Ok(import).PerformClick();
                    // Importing "Storm" makes its Id, 7, the data provider's current permanent
                    // number.
                    Assert.Equal(7, DataProvider(ui).CurrentPermanentNumber());

                    DeleteSnapShotDialog delete = OpenFromMenu<DeleteSnapShotDialog>(ui, "Delete Snapshot...");
                    Choose(delete, "Storm");
                    Ok(delete).PerformClick();
                    // The delete dialog's choice reaches DeleteTimeSlice, which empties the
                    // recorder, and the dialog closes.
                    Assert.Empty(server.TimeSlices);
                    Assert.Empty(ui.App.Shell.Windowworkspace.SmartParts);
                });
            }
        }
    }
}
