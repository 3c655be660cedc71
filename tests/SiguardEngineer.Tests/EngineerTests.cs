/*
 * Each Fact starts a whole Engineer through its own EngineerHarness, drives the project service,
 * the shell's commands and its views on the UI thread through OnUi, and checks the files written
 * under the harness's Root and the events published. Commands that open a modal dialog are posted
 * with BeginInvoke, so the test thread stays free to find the dialog and close it, and message
 * boxes are answered through Answering. The nested TabController, View and Listener are added to
 * the root WorkItem, where the CompositeUI framework wires them to the workspaces and event
 * topics. Disposing the harness closes the shell and deletes the test's folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.Engineer.ProjectModule.Types;
using Xunit;

namespace SiguardEngineer.Tests
{
    /// <summary>
    /// xUnit runs the Facts of one class one after another, so the harnesses, which all write the
    /// same registry key, never run side by side here.
    /// </summary>
    public class EngineerTests
    {
        /// <summary>A module's controller, as the Engineer's modules write them.</summary>
        public class TabController : WorkItemController
        {
            /// <summary>
            /// Set by Run, so a test can compare it with the control that the tab workspace holds.
            /// </summary>
            public View Shown;

            public override void Run()
            {
                // The view is created and shown in the workspace registered as "MainTabWorkspace",
                // which makes a new tab for it.
                Shown = ShowViewInWorkspace<View>("MainTabWorkspace");
            }
        }

        [SmartPart]
        public class View : UserControl, ISmartPartInfoProvider
        {
            /// <summary>
            /// Returns the same info whatever type is asked for; the tab workspace takes its title,
            /// "PMU", from it.
            /// </summary>
            public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
            {
                return new SmartPartInfo("PMU", null);
            }
        }

        /// <summary>
        /// Once added to a WorkItem's Items, the event broker attaches its publication and
        /// subscriptions; Heard keeps what it received, in order.
        /// </summary>
        public class Listener
        {
            public readonly List<string> Heard = new List<string>();

            [EventPublication("ToggleValidation")]
            public event EventHandler<EventArgs<bool>> ToggleValidation;

            public void Toggle(bool show)
            {
                ToggleValidation(this, new EventArgs<bool>(show));
            }

            [EventSubscription("ProjectEventDataReady")]
            public void OnReady(object sender, EventArgs e)
            {
                // A data-ready event is recorded as "ready", so a test expecting an empty Heard
                // also proves nothing was loaded.
                Heard.Add("ready");
            }

            [EventSubscription("ProjectUpdate")]
            public void OnUpdate(object sender, DataEventArgs<sProjectUpdateData> e)
            {
                // Recorded by the reason's name: an edit saved by AddMeasurement gives "UserEdit",
                // an undo or redo gives "UndoRedo".
                Heard.Add(e.Data.Reason.ToString());
            }
        }

        internal static bool Create(EngineerHarness engineer, string name)
        {
            // Runs on the UI thread and returns whether the project was created.
            return engineer.OnUi(() => engineer.Project.CreateProject(name));
        }

        /// <summary>What the PMU configuration does: a PMU device whose PMU measures one voltage phasor.</summary>
        internal static uint AddMeasurement(EngineerHarness engineer, string name)
        {
            // The counts hold the index of the last entry: on a new project NoMeasurements is -1
            // (as UndoAndRedoAnEdit shows), so incrementing first stores the entry at index 0. The
            // device and the measurement share one id from GetUniqueId, which is 1000 on a new
            // project, so the list then shows "U1/1000".
            return engineer.OnUi(delegate
            {
                IConfigData cd = engineer.Project.PMUConfigData;
                uint id = engineer.Project.GetUniqueId();
                cd.NoPMUDevs++;
                cd.PMUDevs[cd.NoPMUDevs] = new PMUDev(id);
                cd.PMUDevs[cd.NoPMUDevs].name = "PMU " + name;
                cd.PMUDevs[cd.NoPMUDevs].PMUDevID = 1;
                cd.PMUDevs[cd.NoPMUDevs].IPAddr = IPAddress.Loopback;
                cd.NoMeasurements++;
                cd.Measurements[cd.NoMeasurements] = new Measurement(0, 0, id);
                cd.Measurements[cd.NoMeasurements].Name = name;
                cd.Measurements[cd.NoMeasurements].RefUnitTypeId = 2;
                // Saving the change publishes a ProjectUpdate, heard by a Listener as "UserEdit",
                // and makes it undoable.
                cd.SaveChanges(eProjectUpdateType.ePmu);
                return id;
            });
        }

        private static string[] MeasurementList(EngineerHarness engineer)
        {
            return engineer.OnUi(delegate
            {
                // The smart part's first control is the list of measurements, whose items carry
                // ListViewItemTagData in their tags.
                ListView list = (ListView)((Control)engineer.App.RootWorkItem.SmartParts["SmartPart_AvailiableMeasurementsForApp"]).Controls[0];
                // Each item reads "text/id", for example "U North/1001".
                return list.Items.Cast<ListViewItem>().Select(i => i.Text + "/" + ((ListViewItemTagData)i.Tag).MeasurementId).ToArray();
            });
        }

        [Fact]
        public void TheShellOpensWithItsTabsValidationPanelAndSites()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                engineer.OnUi(delegate
                {
                    WorkItem root = engineer.App.RootWorkItem;
                    TabWorkspace tabs = (TabWorkspace)root.Workspaces["MainTabWorkspace"];
                    // The workspace registered under that name is the shell's own tab control.
                    Assert.Same(engineer.App.Shell.MainTabWorkspace, tabs);
                    Assert.Same(engineer.App.Shell.ValidationWorkspace, root.Workspaces["ValidationWorkspace"]);
                    foreach (string site in new[] { "MainMenu", "MainToolbar", "MainStatus" })
                        Assert.True(root.UIExtensionSites.Contains(site), site);
                    Assert.NotNull(root.Services.Get<IShellService>());
                    foreach (string list in new[] { "ForApp", "ForGraph", "ForData" })
                        Assert.NotNull(root.SmartParts["SmartPart_AvailiableMeasurements" + list]);

                    // a module's view becomes a tab titled from its smart part info
                    TabController controller = root.WorkItems.AddNew<ControlledWorkItem<TabController>>().Controller;
                    controller.Run();
                    Assert.Equal("PMU", tabs.SelectedTab.Text);
                    Assert.Same(controller.Shown, tabs.SelectedTab.Controls[0]);

                    // the validation panel is collapsed and shown again through "ToggleValidation"
                    Listener listener = root.Items.AddNew<Listener>();
                    listener.Toggle(false);
                    // The height once collapsed is the baseline that showing again must exceed.
                    int collapsed = engineer.App.Shell.ValidationWorkspace.Height;
                    listener.Toggle(true);
                    Assert.True(engineer.App.Shell.ValidationWorkspace.Height > collapsed);
                });
            }
        }

        [Fact]
        public void FileNewCreatesTheProjectFromTheTemplate()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                // Posted, not invoked: the command shows a modal dialog, and Invoke would not
                // return until it closed.
                engineer.App.Shell.BeginInvoke((Action)(() => engineer.App.RootWorkItem.Commands["Project_New"].Execute()));
                Form ask = engineer.WaitForForm(f => f.Text == "New project");
                engineer.OnUi(delegate
                {
                    ask.Controls.OfType<TextBox>().Single().Text = "Station1";
                    // Setting DialogResult ends the dialog's modal loop, after which the project
                    // is created on the UI thread.
                    ask.DialogResult = DialogResult.OK;
                });
                // The creation completes after the dialog returns, so the test polls until the
                // name changes.
                EngineerHarness.WaitFor(() => engineer.OnUi(() => engineer.Project.ProjectName) == "Station1", 30000);

                string dir = engineer.ProjectDir("Station1");
                foreach (string file in new[] { "Station1.sef", "PDP_Config.xml", "PDP_Config.xsd", "GraphicConfig.xml", "GraphicConfig.xsd" })
                    Assert.True(File.Exists(Path.Combine(dir, file)), file);
                // The project's GraphicConfig.xml is the template's unchanged, including the port
                // element the harness added.
                Assert.Equal(File.ReadAllText(Path.Combine(engineer.TemplateDir, "GraphicConfig.xml")), File.ReadAllText(Path.Combine(dir, "GraphicConfig.xml")));
                Assert.Contains("\"Station1\"", engineer.OnUi(() => engineer.App.Shell.Text));
                Assert.Equal(9, engineer.OnUi(() => engineer.Project.PMUConfigData.NoUnitTypes));
            }
        }

        [Fact]
        public void OpenReadsTheProjectAndListsItsMeasurements()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                // One device with one PMU whose RefMObject points at the one phasor, id 1001.
                string sef = engineer.WriteProject("Grid",
                    "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\">" +
                    "<PMUDevices><PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4712\" pmuDeviceID=\"7\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"North\">" +
                    "<PMU pmuID=\"1\" name=\"N1\"><RefMObject index=\"1\" refID=\"1001\" /></PMU></PMUDevice></PMUDevices>" +
                    "<Measurements><Phasor archive=\"true\" id=\"1001\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" /></Measurements>" +
                    "</PDP_CONFIG>");

                engineer.OpenProject("Grid");

                Assert.Equal("Grid", engineer.OnUi(() => engineer.Project.ProjectName));
                Assert.Equal("North", engineer.OnUi(() => engineer.Project.PMUConfigData.PMUDevs[0].name));
                Assert.Equal(new[] { "U North/1001" }, MeasurementList(engineer));
                // The .sef was written empty by WriteProject; after the open it must hold the
                // measurement id followed by a comma.
                Assert.Contains("1001,", File.ReadAllText(sef));
            }
        }

        [Fact]
        public void SaveWritesPDPConfigThatReadsBackEqual()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Saved"));
                AddMeasurement(engineer, "U1");
                // The edit made by AddMeasurement leaves unsaved changes.
                Assert.True(engineer.OnUi(() => engineer.Project.CanSave()));

                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());

                string config = Path.Combine(engineer.ProjectDir("Saved"), "PDP_Config.xml");
                // The "Created by" comment line is dropped, so two saves can be compared without
                // it.
                string written = WithoutComment(config);
                Assert.Contains("name=\"U1\"", written);
                Assert.False(engineer.OnUi(() => engineer.Project.CanSave()));
                // an undo after the save can be saved
                engineer.OnUi(() => engineer.Project.UndoProject());
                Assert.True(engineer.OnUi(() => engineer.Project.CanSave()));

                // open what was written and write it again: the same file
                engineer.OpenProject("Saved");
                // Reopening what was written and saving it again must give the same lines.
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                Assert.Equal(written, WithoutComment(config));
            }
        }

        private static string WithoutComment(string file)
        {
            // Joined with "\n", so only the lines' contents are compared, not their line endings.
            return string.Join("\n", File.ReadAllLines(file).Where(l => !l.Contains("<!--Created by")));
        }

        [Fact]
        public void UndoAndRedoAnEdit()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Edits"));
                // Added on the UI thread and before the edit, so it hears the edit's update too.
                Listener listener = engineer.OnUi(() => engineer.App.RootWorkItem.Items.AddNew<Listener>());
                AddMeasurement(engineer, "U1");
                Assert.Equal(new[] { "U1/1000" }, MeasurementList(engineer));

                engineer.OnUi(() => engineer.Project.UndoProject());
                Assert.Empty(MeasurementList(engineer));
                // -1 is the count of an empty list, one below the index of a first entry.
                Assert.Equal(-1, engineer.OnUi(() => engineer.Project.PMUConfigData.NoMeasurements));

                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Redo"].Execute());
                Assert.Equal(new[] { "U1/1000" }, MeasurementList(engineer));
                // One update for the edit, then one each for the undo and the redo.
                Assert.Equal(new[] { "UserEdit", "UndoRedo", "UndoRedo" }, listener.Heard);
                Assert.False(engineer.OnUi(() => engineer.Project.CanRedo()));
            }
        }

        [Fact]
        public void CloseEmptiesTheProject()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Closed"));
                AddMeasurement(engineer, "U1");

                // Executed through Invoke: closing a project with unsaved changes must not ask, or
                // the call would block.
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Close"].Execute());

                Assert.Empty(MeasurementList(engineer));
                Assert.False(engineer.OnUi(() => engineer.Project.CanUndo()));
                // With no project, Validate returns exactly one message.
                Assert.Equal("Currently No Project Loaded", engineer.OnUi(() => engineer.Project.Validate().Single().Message));
            }
        }

        [Fact]
        public void ARefusedNewLeavesTheOpenProjectToBeSaved()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "ProjB"));
                // ProjB is created first, so ProjA is the open project when ProjB is asked for
                // again.
                Assert.True(Create(engineer, "ProjA"));
                AddMeasurement(engineer, "U1");
                string other = File.ReadAllText(Path.Combine(engineer.ProjectDir("ProjB"), "PDP_Config.xml"));

                string message;
                // The OK answer only dismisses the box; CreateProject returns false and ProjA
                // stays open.
                Assert.False(engineer.Answering(() => engineer.Project.CreateProject("ProjB"), DialogResult.OK, out message));
                Assert.Contains("cannot create the same project", message);
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());

                // ProjB's file is untouched: the save went to ProjA.
                Assert.Equal(other, File.ReadAllText(Path.Combine(engineer.ProjectDir("ProjB"), "PDP_Config.xml")));
                Assert.Contains("name=\"U1\"", File.ReadAllText(Path.Combine(engineer.ProjectDir("ProjA"), "PDP_Config.xml")));
            }
        }

        [Fact]
        public void ActivateCopiesTheProjectToRuntimeAndRestartsThePDP()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                // the PDP service, installed and running (service control stand-in, in a folder of this test)
                string services = Path.Combine(engineer.Root, "services");
                // The PDP service is described by this file with a state line and an arguments
                // line; the Engineer finds it through XDG_DATA_HOME, set below.
                string pdp = Path.Combine(services, "SIGUARD", "ServiceControl", "SIGUARD-PDP");
                Directory.CreateDirectory(Path.GetDirectoryName(pdp));
                File.WriteAllLines(pdp, new[] { "state=Running", "arguments=" });
                Assert.True(Create(engineer, "Live"));

                string message;
                string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                // The variable is process-wide, so it is restored in finally even when Answering
                // throws.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", services);
                try
                {
                    // Activate asks before restarting; Yes lets it go on.
                    engineer.Answering(() => { engineer.App.RootWorkItem.Commands["Project_Activate"].Execute(); return true; }, DialogResult.Yes, out message);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                }

                Assert.Contains("restart of the SIGUARD PDP Services", message);
                // Each of the four files in the runtime folder RT must equal the project's.
                foreach (string file in new[] { "PDP_Config.xml", "PDP_Config.xsd", "GraphicConfig.xml", "GraphicConfig.xsd" })
                    Assert.Equal(File.ReadAllText(Path.Combine(engineer.ProjectDir("Live"), file)), File.ReadAllText(Path.Combine(engineer.Root, "RT", file)));
                // The service file is rewritten after the answer, so the test waits for the new
                // arguments.
                EngineerHarness.WaitFor(() => File.ReadAllText(pdp).Contains("arguments=-xml:"), 30000);
                Assert.Contains("arguments=-xml:" + Path.Combine(engineer.ProjectDir("Live"), "PDP_Config.xml"), File.ReadAllText(pdp));
            }
        }

        [Fact]
        public void PrintPreparesAWrappedCopyAndPrintsItPageByPage()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Printed"));
                AddMeasurement(engineer, "U1");
                engineer.OnUi(() => engineer.Project.SaveProject());

                // PreparePrinting writes Print.xml into the project folder, its lines wrapped to
                // at most 90 characters.
                engineer.OnUi(() => engineer.Project.PreparePrinting());

                string[] lines = File.ReadAllLines(Path.Combine(engineer.ProjectDir("Printed"), "Print.xml"));
                Assert.All(lines, l => Assert.True(l.Length <= 90, l));
                Assert.Contains(lines, l => l.Contains("U1"));
                // pages of 400 points: more than one; printing again prints them all again
                int pages = PageCount(engineer);
                Assert.True(pages > 1);
                // A second count equal to the first shows that printing starts again from the
                // first page.
                Assert.Equal(pages, PageCount(engineer));

                // File > Print, OK on a machine without a printer: reported, and the Engineer goes on
                engineer.App.Shell.BeginInvoke((Action)(() => engineer.App.RootWorkItem.Commands["Project_Print"].Execute()));
                Form print = engineer.WaitForForm(f => f.Text == "Print");
                string message;
                // The OK click leads to a message box, so it runs inside Answering, which answers
                // that box.
                engineer.Answering(() => { EngineerHarness.All(print).OfType<Button>().Single(b => b.Text == "OK").PerformClick(); return true; }, DialogResult.OK, out message);
                Assert.Contains("No printers are installed", message);
                // The Engineer's thread has not ended after the failed print.
                Assert.False(engineer.Exited);
            }
        }

        private static int PageCount(EngineerHarness engineer)
        {
            return engineer.OnUi(delegate
            {
                int pages = 0;
                // One 200 by 400 bitmap stands for each page, so the page bounds are 400 points
                // high.
                using (Bitmap paper = new Bitmap(200, 400))
                using (Graphics g = Graphics.FromImage(paper))
                {
                    PrintPageEventArgs page;
                    do
                    {
                        // Fresh arguments each time, as HasMorePages is set by the call for that
                        // one page.
                        page = new PrintPageEventArgs(g, new Rectangle(0, 0, 200, 400), new Rectangle(0, 0, 200, 400), null);
                        // Called until it reports no more pages; the count includes the last page.
                        engineer.Project.printPage(null, page);
                        pages++;
                    } while (page.HasMorePages);
                }
                return pages;
            });
        }

        [Fact]
        public void UniqueIdsAreHandedOutAndFreedOnesAgain()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Ids"));
                uint[] ids = engineer.OnUi(() => Enumerable.Range(0, 4).Select(i => engineer.Project.GetUniqueId()).ToArray());
                // A new project hands out ids from 1000 upward, one at a time.
                Assert.Equal(new uint[] { 1000, 1001, 1002, 1003 }, ids);

                engineer.OnUi(() => engineer.Project.FreeUniqueId(1002));

                // The freed id is handed out first, then counting resumes after the highest, 1003.
                Assert.Equal(1002u, engineer.OnUi(() => engineer.Project.GetUniqueId()));
                Assert.Equal(1004u, engineer.OnUi(() => engineer.Project.GetUniqueId()));
            }
        }

        [Fact]
        public void OpeningAProjectNamedOtherThanItsFolderAsksFirst()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Folder"));
                // Closed so that the renamed file is opened afresh.
                engineer.OnUi(() => engineer.Project.CloseProject());
                string renamed = Path.Combine(engineer.ProjectDir("Folder"), "Other.sef");
                // The .sef now has a name other than its folder's.
                File.Move(Path.Combine(engineer.ProjectDir("Folder"), "Folder.sef"), renamed);
                Listener listener = engineer.OnUi(() => engineer.App.RootWorkItem.Items.AddNew<Listener>());

                string message;
                // Answering No refuses the open; OpenProject returns false.
                Assert.False(engineer.Answering(() => engineer.Project.OpenProject(renamed), DialogResult.No, out message));

                Assert.Contains("does not match the name of the directory", message);
                // Nothing was loaded, so neither data-ready nor update events were heard.
                Assert.Empty(listener.Heard);
            }
        }

        [Fact]
        public void AMalformedOrInvalidPDPConfigIsReportedAndNotLoaded()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Assert.True(Create(engineer, "Broken"));
                Assert.True(Create(engineer, "Invalid"));
                engineer.OnUi(() => engineer.Project.CloseProject());
                Listener listener = engineer.OnUi(() => engineer.App.RootWorkItem.Items.AddNew<Listener>());

                // The XML ends inside an open element, so it is not well formed.
                File.WriteAllText(Path.Combine(engineer.ProjectDir("Broken"), "PDP_Config.xml"), "<PDP_CONFIG productName=\"SIGUARD-PDP\" version=\"V2.00\"><Measurements>");
                string message;
                Assert.False(engineer.Answering(() => engineer.Project.OpenProject(Path.Combine(engineer.ProjectDir("Broken"), "Broken.sef")), DialogResult.OK, out message));
                // The message names the method that failed to read the file.
                Assert.Contains("OpenProjectFile", message);

                // well formed, but not what its schema allows
                File.WriteAllText(Path.Combine(engineer.ProjectDir("Invalid"), "PDP_Config.xml"), "<PDP_CONFIG productName=\"SIGUARD-PDP\"><Measurements /></PDP_CONFIG>");
                // Run through OnUi, not Answering: a message box here would leave Invoke waiting.
                Assert.False(engineer.OnUi(() => engineer.Project.OpenProject(Path.Combine(engineer.ProjectDir("Invalid"), "Invalid.sef"))));

                Assert.Empty(listener.Heard);
                // Neither failed open left measurements in the list.
                Assert.Empty(MeasurementList(engineer));
            }
        }
    }
}
