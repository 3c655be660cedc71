/*
 * Drives the engineering program's application tab through its real controls. Each test starts an
 * EngineerHarness, writes and opens project "Grid" from Config, and then acts as a user would. It
 * clicks tree nodes and tool buttons, types into detail-view fields, and drags measurements onto
 * views. Results are checked in the trees, in the project model, or in the saved PDP_Config.xml.
 * Every control access goes through engineer.OnUi so it runs on the UI thread. Private controls
 * are reached by field name through the harness's Field, and input is simulated by raising the
 * protected On... handlers through Raise instead of sending real mouse or keyboard events.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.Engineer.ApplicationModule;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Xunit;
using static SiguardEngineer.Tests.EngineerHarness;

namespace SiguardEngineer.Tests
{
    /// <summary>The application tab (ISDs, nose curves, PSRs) on a project opened in the Engineer.</summary>
    public class ApplicationTests
    {
        // f, df/dt, voltage and current measurements; ISD "Island North" with two complete sites, "Island South"
        // with one; a 1-PMU curve on a line and a 2-PMU curve lacking its outputs; a PSR with one job
        private const string Config =
            "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\"><UnitTypes>" +
            "<UnitType name=\"Undefined\" unit=\"?\" unitTypeID=\"0\" /><UnitType name=\"Current\" unit=\"A\" unitTypeID=\"1\" />" +
            "<UnitType name=\"Voltage\" unit=\"V\" unitTypeID=\"2\" /><UnitType name=\"Active power\" unit=\"W\" unitTypeID=\"3\" />" +
            "<UnitType name=\"Reactive power\" unit=\"var\" unitTypeID=\"4\" /><UnitType name=\"Apparent power\" unit=\"VA\" unitTypeID=\"5\" />" +
            "<UnitType name=\"Angle\" unit=\"deg\" unitTypeID=\"6\" /><UnitType name=\"Frequency\" unit=\"Hz\" unitTypeID=\"7\" />" +
            "<UnitType name=\"Frequency change\" unit=\"Hz/s\" unitTypeID=\"8\" /></UnitTypes>" +
            "<PMUDevices><PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4712\" pmuDeviceID=\"7\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"North\">" +
            "<PMU pmuID=\"1\" name=\"N1\"><RefMObject index=\"1\" refID=\"1001\" /><RefMObject index=\"2\" refID=\"1002\" /><RefMObject index=\"3\" refID=\"1003\" />" +
            "<RefMObject index=\"4\" refID=\"1004\" /><RefMObject index=\"5\" refID=\"1005\" /><RefMObject index=\"6\" refID=\"1006\" />" +
            "<RefMObject index=\"7\" refID=\"1007\" /><RefMObject index=\"8\" refID=\"1008\" /></PMU></PMUDevice></PMUDevices><Measurements>" +
            "<Analog archive=\"true\" id=\"1001\" name=\"f North\" refUnitTypeID=\"7\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1002\" name=\"dfdt North\" refUnitTypeID=\"8\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1003\" name=\"f South\" refUnitTypeID=\"7\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1004\" name=\"dfdt South\" refUnitTypeID=\"8\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1005\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1006\" name=\"I North\" refUnitTypeID=\"1\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1007\" name=\"f East\" refUnitTypeID=\"7\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1008\" name=\"dfdt East\" refUnitTypeID=\"8\" unitMultiplier=\"0\" /></Measurements>" +
            "<NoseCurves><NoseCurve1PMU id=\"1\" name=\"Line North\" maxP=\"500\" maxV=\"420\"><VoltageIN refID=\"1005\" /><CurrentIN refID=\"1006\" />" +
            "<Line rOhm=\"1.5\" xOhm=\"20\" bMicroSiemens=\"100\" gMicroSiemens=\"0\" /></NoseCurve1PMU>" +
            "<NoseCurve2PMU id=\"2\" name=\"Bus South\" maxP=\"300\" maxV=\"220\"><VoltageIN refID=\"1005\" /><CurrentIN refID=\"1006\" />" +
            "<VoltageOUT refID=\"0\" /><CurrentOUT refID=\"0\" /></NoseCurve2PMU></NoseCurves>" +
            "<Applications><ISDs name=\"Islanding\" isdID=\"0\">" +
            Isd + "1\" name=\"Island North\"><Sites><Site siteID=\"1\" isActive=\"true\" /><Site siteID=\"2\" isActive=\"true\" /></Sites><Jobs>" +
            "<Job type=\"Static\" isActive=\"true\"><Inputs><Input refSiteID=\"1\" refID=\"1001\" /><Input refSiteID=\"2\" refID=\"1003\" /></Inputs>" + StaticLimits +
            "<Job type=\"Dynamic\" isActive=\"true\"><Inputs><Input refSiteID=\"1\" refID=\"1002\" /><Input refSiteID=\"2\" refID=\"1004\" /></Inputs>" + DynamicLimits +
            Isd + "2\" name=\"Island South\"><Sites><Site siteID=\"3\" isActive=\"true\" /></Sites><Jobs>" +
            "<Job type=\"Static\" isActive=\"true\"><Inputs><Input refSiteID=\"3\" refID=\"1003\" /></Inputs>" + StaticLimits +
            "<Job type=\"Dynamic\" isActive=\"true\"><Inputs><Input refSiteID=\"3\" refID=\"1004\" /></Inputs>" + DynamicLimits +
            "</ISDs><PSRs name=\"Swings\" psrID=\"10\" minResTimePSM=\"1\" maxResTimePSM=\"5\">" +
            "<PSR name=\"Swing North\" psrID=\"11\" timeoutInMs=\"100\" isEnabledISD=\"false\" isActive=\"true\"><Jobs>" +
            "<Job name=\"Job A\" psrID=\"12\" isUsingISD=\"false\" isActive=\"true\" jobMode=\"PhaseAngle\" noOfSamples=\"10\" repRate=\"50\"><PSModes /></Job>" +
            "</Jobs></PSR></PSRs></Applications></PDP_CONFIG>";

        /// <summary>
        /// Opens an ISD element up to its isdID value. For example, Isd + "1\" name=\"Island
        /// North\"&gt;" gives an ISD element with isActive true, timeout 2000 and isdID "1", named
        /// Island North.
        /// </summary>
        private const string Isd = "<ISD isActive=\"true\" timeout=\"2000\" isdID=\"";
        /// <summary>
        /// Ends a static job: a 1 s filter with High2 at 0.5 and High1 at 0.2, then &lt;/Job&gt;.
        /// </summary>
        private const string StaticLimits = "<Filter timeConstant=\"1\" /><Limits><High2 isActive=\"true\" value=\"0.5\" /><High1 isActive=\"true\" value=\"0.2\" /></Limits></Job>";
        /// <summary>
        /// Ends the dynamic job and also closes Jobs and ISD, so each ISD in Config ends with
        /// DynamicLimits.
        /// </summary>
        private const string DynamicLimits = "<Filter timeConstant=\"0.2\" /><Limits><High1 isActive=\"true\" value=\"0.1\" /></Limits></Job></Jobs></ISD>";

        /// <summary>Opens the project "Grid" from Config as the File > Open dialog does.</summary>
        private static void Open(EngineerHarness engineer)
        {
            // Writes Config as project "Grid" into the harness's projects folder before opening
            // it.
            engineer.WriteProject("Grid", Config);
            engineer.OpenProject("Grid");
            // the user shows the Application tab (later modules add tabs after it)
            engineer.ShowTab<ApplicationView>("Application");
        }

        private static WorkItem Module(EngineerHarness engineer)
        {
            // Single() requires exactly one module work item and throws if there are none or
            // several.
            return engineer.App.RootWorkItem.WorkItems.FindByType<ControlledWorkItem<ModuleController>>().Single();
        }

        private static ApplicationTreeView Trees(EngineerHarness engineer)
        {
            return (ApplicationTreeView)Module(engineer).SmartParts["AppTreeView"];
        }

        /// <summary>The texts of the nodes under the root of a tree ("PSR/job" for nodes below them).</summary>
        private static string[] Nodes(EngineerHarness engineer, string tree)
        {
            // before a project is loaded the tree has no root yet
            return engineer.OnUi(() => Field<TreeView>(Trees(engineer), tree).Nodes.Cast<TreeNode>().Take(1).SelectMany(root => root.Nodes.Cast<TreeNode>())
                .SelectMany(n => new[] { n.Text }.Concat(n.Nodes.Cast<TreeNode>().Select(c => n.Text + "/" + c.Text))).ToArray());
        }

        private static TreeNode Node(EngineerHarness engineer, string tree, string text)
        {
            // Searches only the root's direct children. With duplicate names the first match wins,
            // and a missing name throws.
            return Field<TreeView>(Trees(engineer), tree).Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == text);
        }

        /// <summary>Shows the tab of a tree and clicks one of its nodes.</summary>
        private static void Click(EngineerHarness engineer, string tab, string tree, string text)
        {
            engineer.OnUi(delegate
            {
                Field<TabControl>(Trees(engineer), "tabControl1").SelectedTab = Field<TabPage>(Trees(engineer), tab);
                TreeView view = Field<TreeView>(Trees(engineer), tree);
                // The click point is 2 pixels into the node and halfway down it. A node with
                // bounds (19, 0, 70, 16) is hit at (21, 8).
                Rectangle bounds = Node(engineer, tree, text).Bounds;
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + bounds.Height / 2, 0);
                // Down and up are raised with the same arguments, so a handler on either event
                // sees a complete left click at that point.
                Raise(view, "OnMouseDown", e);
                Raise(view, "OnMouseUp", e);
            });
        }

        private static void ToolButton(EngineerHarness engineer, string button)
        {
            // The tool button is found by its field name and clicked as the toolbar would click
            // it.
            engineer.OnUi(() => Field<ToolStripButton>(Trees(engineer), button).PerformClick());
        }

        /// <summary>The detail view shown in the application detail workspace.</summary>
        private static T Details<T>(EngineerHarness engineer) where T : Control
        {
            return engineer.OnUi(delegate
            {
                // ActiveSmartPart is whichever detail view the last node click put into this
                // workspace.
                IWorkspace details = engineer.App.RootWorkItem.Workspaces["ApplicationDetailWorkspace"];
                // A different view fails here with a type mismatch instead of an invalid-cast
                // exception.
                Assert.IsType<T>(details.ActiveSmartPart);
                return (T)details.ActiveSmartPart;
            });
        }

        /// <summary>Types a text into a field of a view and leaves the field.</summary>
        private static void Type(EngineerHarness engineer, Control view, string field, string text)
        {
            engineer.OnUi(delegate
            {
                Control control = Field<Control>(view, field);
                // Setting Text in code does not run the view's leave logic, so OnLeave is raised
                // next to commit the value as a user leaving the field would.
                control.Text = text;
                Raise(control, "OnLeave", EventArgs.Empty);
            });
        }

        /// <summary>Drags a measurement from the measurement list and drops it on a control at a point of it.</summary>
        private static void Drop(EngineerHarness engineer, Control target, string measurement, Point at)
        {
            engineer.OnUi(delegate
            {
                // The measurement list is the first child control of the registered smart part.
                ListView list = (ListView)((Control)engineer.App.RootWorkItem.SmartParts["SmartPart_AvailiableMeasurementsForApp"]).Controls[0];
                // Clearing the selection first means exactly the one named measurement is dragged.
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().First(i => i.Text == measurement).Selected = true;
                // DragEventArgs carries screen coordinates, so the control-relative point is
                // converted here. A handler that maps back with PointToClient sees the given
                // point.
                Point screen = target.PointToScreen(at);
                // The drag data is the list's SelectedItems collection, with Copy both allowed and
                // chosen.
                Raise(target, "OnDragDrop", new DragEventArgs(new DataObject(list.SelectedItems), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            });
        }

        /// <summary>Saves the project (File > Save) and returns its PDP_Config.xml without the spaces between elements.</summary>
        private static string SavedConfig(EngineerHarness engineer)
        {
            // Runs the registered Project_Save command, as File > Save does.
            engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());
            // Whitespace between tags is collapsed, so ">\n    <" becomes "><". Asserts can then
            // match whole runs of elements regardless of indentation.
            return Regex.Replace(File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml")), @">\s+<", "><");
        }

        [Fact]
        public void TheISDNoseCurveAndPSRTreesFillFromTheOpenedProject()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);

                // Open leaves the Application tab selected.
                Assert.Equal("Application", engineer.OnUi(() => engineer.App.Shell.MainTabWorkspace.SelectedTab.Text));
                Assert.Equal(new[] { "Island North", "Island South" }, Nodes(engineer, "treeViewISDs"));
                // Nose curves are expected in name order, Bus South before Line North, not in the
                // order Config lists them.
                Assert.Equal(new[] { "Bus South", "Line North" }, Nodes(engineer, "treeViewNoseCurves"));
                Assert.Equal(new[] { "Swing North", "Swing North/Job A" }, Nodes(engineer, "treeViewPSRs"));
            }
        }

        [Fact]
        public void FileOpenAsksForTheProjectInTheProjectsFolder()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                string sef = engineer.WriteProject("Grid", Config);
                // BeginInvoke queues the command so the modal dialog runs on the UI thread while
                // the test thread goes on to find it by its title.
                engineer.App.Shell.BeginInvoke((Action)(() => engineer.App.RootWorkItem.Commands["Project_Open"].Execute()));
                Form dialog = engineer.WaitForForm(f => f.Text == "Open");

                engineer.OnUi(delegate
                {
                    // The dialog's controls, as the harness's All returns them.
                    Control[] controls = All(dialog).ToArray();
                    Assert.Contains(controls, c => c.Text == "Projects");
                    // The editable combo box is the file name field. The path that WriteProject
                    // returned is typed into it.
                    controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sef;
                    controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                });

                // The project loads after the dialog closes, so the test polls up to 30 s until
                // both ISD nodes appear.
                EngineerHarness.WaitFor(() => Nodes(engineer, "treeViewISDs").Length == 2, 30000);
                Assert.Equal("Grid", engineer.OnUi(() => engineer.Project.ProjectName));
            }
        }

        [Fact]
        public void AnISDIsEditedAndSaved()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island North");
                ApplicationDetails4ISDs isd = Details<ApplicationDetails4ISDs>(engineer);
                Assert.Equal("Island North", engineer.OnUi(() => Field<TextBox>(isd, "tbName").Text));

                Type(engineer, isd, "tbName", "Island Nord");
                // Unticking cbMain is saved as isActive="false" on the ISD.
                engineer.OnUi(() => Field<CheckBox>(isd, "cbMain").Checked = false);
                // The values map into the saved jobs. 0.3 becomes the static High1 and 0.6 the
                // static High2. 0.15 becomes the dynamic High1. Hold time 2 becomes the static
                // filter constant and 0.5 the dynamic one.
                Type(engineer, isd, "tbFWarning", "0.3");
                Type(engineer, isd, "tbFError", "0.6");
                Type(engineer, isd, "tbDfDtWarning", "0.15");
                Type(engineer, isd, "tbFHoldTime", "2");
                Type(engineer, isd, "tbDfDtHoldTime", "0.5");
                // a new site (IDs are unique over all ISDs) by dropping f below the sites, then its df/dt on its row; a voltage is refused
                DataGridView sites = engineer.OnUi(() => Field<DataGridView>(isd, "dgvSites"));
                // A drop 5 pixels above the grid's bottom edge lands below the last row and adds a
                // site. Sites 1 and 2 belong to Island North and site 3 to Island South, so the
                // new site gets ID 4.
                Drop(engineer, sites, "f East", new Point(10, engineer.OnUi(() => sites.Height) - 5));
                // Row index 2 is the new row. Its df/dt is dropped at the row's center.
                Drop(engineer, sites, "dfdt East", engineer.OnUi(() => Center(sites.GetRowDisplayRectangle(2, false))));
                // A voltage dropped on the same row must leave it unchanged; the row check below
                // still expects "dfdt East".
                Drop(engineer, sites, "U North", engineer.OnUi(() => Center(sites.GetRowDisplayRectangle(2, false))));

                Assert.Equal(new[] { "Island Nord", "Island South" }, Nodes(engineer, "treeViewISDs"));
                // Cells 0, 2 and 3 hold the site ID, the f measurement and the df/dt measurement.
                Assert.Equal(new[] { "1 f North dfdt North", "2 f South dfdt South", "4 f East dfdt East" }, engineer.OnUi(() =>
                    sites.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[2].Value + " " + r.Cells[3].Value).ToArray()));
                string saved = SavedConfig(engineer);
                // The saved ISD puts name before isdID, unlike Config.
                Assert.Contains("<ISD name=\"Island Nord\" isdID=\"1\" isActive=\"false\"", saved);
                // Site 4's f (refID 1007) is appended to the static job's inputs.
                Assert.Contains("<Job type=\"Static\" isActive=\"true\"><Inputs><Input refSiteID=\"1\" refID=\"1001\" /><Input refSiteID=\"2\" refID=\"1003\" /><Input refSiteID=\"4\" refID=\"1007\" /></Inputs><Filter timeConstant=\"2\" /><Limits><High2 isActive=\"true\" value=\"0.6\" /><High1 isActive=\"true\" value=\"0.3\" />", saved);
                // Site 4's df/dt (refID 1008) is appended to the dynamic job's inputs.
                Assert.Contains("<Input refSiteID=\"4\" refID=\"1008\" /></Inputs><Filter timeConstant=\"0.5\" /><Limits><High1 isActive=\"true\" value=\"0.15\" />", saved);
            }
        }

        [Fact]
        public void ANewISDIsNamedAfterItsFCheckboxIsTicked()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island South");
                // New adds an unnamed ISD, shown by its list place in brackets. Two ISDs already
                // fill places 0 and 1, so it shows as "[2]".
                ToolButton(engineer, "toolStripButton_New");
                Click(engineer, "tabPageISDs", "treeViewISDs", "[2]");
                ApplicationDetails4ISDs isd = Details<ApplicationDetails4ISDs>(engineer);
                // a new ISD's limits are on while its jobs are off: ticking f changes no limit
                engineer.OnUi(() => Field<CheckBox>(isd, "cbF").Checked = true);
                // The typed name replaces "[2]" in the tree once the field is left.
                Type(engineer, isd, "tbName", "Island West");

                Assert.Equal(new[] { "Island North", "Island South", "Island West" }, Nodes(engineer, "treeViewISDs"));
            }
        }

        [Fact]
        public void TestAfterAClickOnEmptyTreeSpaceDoesNothing()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                foreach (string[] tree in new[] { new[] { "tabPageISDs", "treeViewISDs", "Island North" }, new[] { "tabPageNoseCurves", "treeViewNoseCurves", "Line North" } })
                {
                    // A real node is selected first, so a selection exists before the empty-space
                    // click.
                    Click(engineer, tree[0], tree[1], tree[2]);
                    engineer.OnUi(delegate
                    {
                        TreeView view = Field<TreeView>(Trees(engineer), tree[1]);
                        // A mouse-up 2 pixels from the left and 2 above the bottom edge, where no
                        // node lies.
                        Raise(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 2, view.Height - 2, 0));
                    });
                    // Test must then neither throw nor change the tree, which the final Assert
                    // checks.
                    ToolButton(engineer, "toolStripButton_Test");
                }
                Assert.Equal(new[] { "Island North", "Island South" }, Nodes(engineer, "treeViewISDs"));
            }
        }

        [Fact]
        public void ISDsAreCreatedDuplicatedAndDeletedFromTheTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island South");

                // Duplicate adds a copy of the selected ISD under the same name.
                ToolButton(engineer, "toolStripButton_Duplicate");
                Assert.Equal(new[] { "Island North", "Island South", "Island South" }, Nodes(engineer, "treeViewISDs"));
                ToolButton(engineer, "toolStripButton_New");
                // Three ISDs fill places 0 to 2, so the new one shows as "[3]".
                Assert.Equal(new[] { "[3]", "Island North", "Island South", "Island South" }, Nodes(engineer, "treeViewISDs"));
                // the new ISD has no name yet; it is deleted, then "Island North"
                Click(engineer, "tabPageISDs", "treeViewISDs", "[3]");
                // The new ISD's name field starts empty.
                Assert.Equal("", engineer.OnUi(() => Field<TextBox>(Details<ApplicationDetails4ISDs>(engineer), "tbName").Text));
                ToolButton(engineer, "toolStripButton_Delete");
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island North");
                ToolButton(engineer, "toolStripButton_Delete");

                Assert.Equal(new[] { "Island South", "Island South" }, Nodes(engineer, "treeViewISDs"));
                Assert.Equal(1, engineer.OnUi(() => engineer.Project.ApplicationConfigData.NoISDs));
            }
        }

        [Fact]
        public void NoseCurvesAreCreatedDuplicatedAndDeletedFromTheTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageNoseCurves", "treeViewNoseCurves", "Line North");

                // The copy keeps the name of the selected curve.
                ToolButton(engineer, "toolStripButton_Duplicate");
                Assert.Equal(new[] { "Bus South", "Line North", "Line North" }, Nodes(engineer, "treeViewNoseCurves"));
                ToolButton(engineer, "toolStripButton_New");
                Assert.Equal(new[] { "[3]", "Bus South", "Line North", "Line North" }, Nodes(engineer, "treeViewNoseCurves"));
                Click(engineer, "tabPageNoseCurves", "treeViewNoseCurves", "Bus South");
                // Removing Bus South moves the unnamed curve from place 3 to place 2, so it shows
                // as "[2]" afterwards.
                ToolButton(engineer, "toolStripButton_Delete");

                // a curve without a name shows its place in the list
                Assert.Equal(new[] { "[2]", "Line North", "Line North" }, Nodes(engineer, "treeViewNoseCurves"));
                Assert.Equal(2, engineer.OnUi(() => engineer.Project.ApplicationConfigData.NoNoseCurves));
            }
        }

        [Fact]
        public void ANoseCurveIsEditedWithMeasurementsOfItsUnits()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageNoseCurves", "treeViewNoseCurves", "Line North");
                ApplicationDetails4NoseCurves nc = Details<ApplicationDetails4NoseCurves>(engineer);
                // Read back from Config's 1-PMU curve: maxP 500, the in voltage and current
                // measurement names, and xOhm 20.
                Assert.Equal(new[] { "Line North", "500", "U North", "I North", "20" }, engineer.OnUi(() =>
                    new[] { "tbName", "tbPmax", "tbVI", "tbCI", "tbX" }.Select(f => Field<TextBox>(nc, f).Text).ToArray()));

                // a bus curve: its voltage and current out are dropped; a frequency is no current
                engineer.OnUi(() => Field<RadioButton>(nc, "radioBtn2PMU").Checked = true);
                Type(engineer, nc, "tbPmax", "450");
                // Each drop lands at (5, 5) inside the text box.
                Drop(engineer, engineer.OnUi(() => Field<TextBox>(nc, "tbVO")), "U North", new Point(5, 5));
                // A frequency dropped on current out is refused, so the current dropped next is
                // the one that is saved.
                Drop(engineer, engineer.OnUi(() => Field<TextBox>(nc, "tbCO")), "f North", new Point(5, 5));
                Drop(engineer, engineer.OnUi(() => Field<TextBox>(nc, "tbCO")), "I North", new Point(5, 5));

                Assert.Contains("<NoseCurve2PMU id=\"1\" name=\"Line North\" maxP=\"450\" maxV=\"420\"><VoltageIN refID=\"1005\" /><CurrentIN refID=\"1006\" /><VoltageOUT refID=\"1005\" /><CurrentOUT refID=\"1006\" />", SavedConfig(engineer));
            }
        }

        [Fact]
        public void PSRsAreDuplicatedAndDeletedFromTheTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                // the PSR tree is not on a tab page; a click on its node makes it the current one
                engineer.OnUi(delegate
                {
                    Trees(engineer).treetypecurrent = TreeTypes.PSR;
                    Trees(engineer).treenodecurrent_psr = Node(engineer, "treeViewPSRs", "Swing North");
                });

                // The copy brings its job along, as the tree shows.
                ToolButton(engineer, "toolStripButton_Duplicate");
                Assert.Equal(new[] { "Swing North", "Swing North/Job A", "Swing North", "Swing North/Job A" }, Nodes(engineer, "treeViewPSRs"));
                // PSRs[1] is the copy, and it must get a PsrID other than Config's 11.
                uint copy = engineer.OnUi(() => engineer.Project.ApplicationConfigData.PSRs[1].PsrID);
                Assert.NotEqual(11u, copy);
                // The first "Swing North" node is the original at PSRs[0]. Deleting it leaves the
                // copy, whose ID then sits at PSRs[0].
                engineer.OnUi(() => Trees(engineer).treenodecurrent_psr = Node(engineer, "treeViewPSRs", "Swing North"));
                ToolButton(engineer, "toolStripButton_Delete");

                Assert.Equal(new[] { "Swing North", "Swing North/Job A" }, Nodes(engineer, "treeViewPSRs"));
                Assert.Equal(copy, engineer.OnUi(() => engineer.Project.ApplicationConfigData.PSRs[0].PsrID));
            }
        }

        [Fact]
        public void ANameThatAnotherISDOrNoseCurveHasIsRefused()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island South");
                ApplicationDetails4ISDs isd = Details<ApplicationDetails4ISDs>(engineer);
                Type(engineer, isd, "tbName", "Island North");
                // The field is marked with EColors.error, and the tree keeps the old name.
                Assert.Equal(EColors.error, engineer.OnUi(() => Field<TextBox>(isd, "tbName").BackColor));

                Click(engineer, "tabPageNoseCurves", "treeViewNoseCurves", "Bus South");
                ApplicationDetails4NoseCurves nc = Details<ApplicationDetails4NoseCurves>(engineer);
                Type(engineer, nc, "tbName", "Line North");
                Assert.Equal(EColors.error, engineer.OnUi(() => Field<TextBox>(nc, "tbName").BackColor));

                Assert.Equal(new[] { "Island North", "Island South" }, Nodes(engineer, "treeViewISDs"));
                Assert.Equal(new[] { "Bus South", "Line North" }, Nodes(engineer, "treeViewNoseCurves"));
                // The project cannot be saved while a duplicate name stands.
                Assert.False(engineer.OnUi(() => engineer.Project.CanSave()));
            }
        }

        [Fact]
        public void TreeNodesShowTheirValidationErrorsByIconAndTooltip()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);

                engineer.OnUi(delegate
                {
                    TreeNode valid = Node(engineer, "treeViewISDs", "Island North");
                    TreeNode oneSite = Node(engineer, "treeViewISDs", "Island South");
                    TreeNode noOutputs = Node(engineer, "treeViewNoseCurves", "Bus South");
                    // Island North has two sites and gets the no-critical icon. Island South has
                    // only one site and Bus South has no out references, so both get the critical
                    // icon.
                    Assert.Equal(new[] { NodeTree.NO_CRITICAL_EDIT_INDEX, NodeTree.CRITICAL_EDIT_INDEX, NodeTree.CRITICAL_EDIT_INDEX },
                        new[] { valid.ImageIndex, oneSite.ImageIndex, noOutputs.ImageIndex });
                    Assert.Equal("", valid.ToolTipText);
                    // Trim lets the message match even with whitespace around it.
                    Assert.StartsWith("1.) You should define at least 2 sites", oneSite.ToolTipText.Trim());
                    Assert.Contains("1.) The element Iout must not be empty.", noOutputs.ToolTipText);
                    Assert.Contains("2.) The Element Vout must not be empty.", noOutputs.ToolTipText);
                });
            }
        }

        [Fact]
        public void EditUndoTakesBackAnISDEdit()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                Click(engineer, "tabPageISDs", "treeViewISDs", "Island North");
                ApplicationDetails4ISDs isd = Details<ApplicationDetails4ISDs>(engineer);
                Type(engineer, isd, "tbName", "Island Nord");
                Assert.Equal(new[] { "Island Nord", "Island South" }, Nodes(engineer, "treeViewISDs"));

                // Undo runs the registered command and must restore the model, the tree and the
                // open detail view's field.
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Undo"].Execute());

                Assert.Equal(new[] { "Island North", "Island South" }, Nodes(engineer, "treeViewISDs"));
                Assert.Equal("Island North", engineer.OnUi(() => Field<TextBox>(isd, "tbName").Text));
            }
        }

        /// <summary>
        /// Integer midpoint of a rectangle. (0, 44, 200, 22) gives (100, 55).
        /// </summary>
        private static Point Center(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }
    }
}
