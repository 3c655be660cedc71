/*
 * Exercises the PMU configuration tab through EngineerHarness, driving the real view as a user
 * would and checking that the tree, detail fields, measurement grid and the project's IConfigData
 * stay in step. Each test calls Open, which shows the tab and then writes and opens a project
 * "Grid" built from inline XML. All further view access goes through engineer.OnUi. The helpers
 * find controls by name across the whole view, walk the tree by slash-separated paths, and edit
 * grid cells through the grid's own edit cycle. The tests cover undo, redo and save, the device
 * and PMU limits, copy and paste, and duplicate-ID validation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.PMUConfigModule;
using Xunit;
using static SiguardEngineer.Tests.EngineerHarness;

namespace SiguardEngineer.Tests
{
    /// <summary>The PMU configuration tab (017, 018) from the Engineer's start, on an opened project.</summary>
    public class PMUConfigTests
    {
        /// <summary>
        /// Two devices: North (ID 7, port 4712) holds N1, which refers to 1001 and 1002, and N2,
        /// which refers to 1003. South (ID 8, port 4722) holds S1, which refers to 1004. The grid
        /// and reference assertions below depend on these refIDs and their order.
        /// </summary>
        private const string Devices =
            "<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4712\" pmuDeviceID=\"7\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"North\">" +
            "<PMU pmuID=\"1\" name=\"N1\"><RefMObject index=\"1\" refID=\"1001\" /><RefMObject index=\"1\" refID=\"1002\" /></PMU>" +
            "<PMU pmuID=\"2\" name=\"N2\"><RefMObject index=\"1\" refID=\"1003\" /></PMU></PMUDevice>" +
            "<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4722\" pmuDeviceID=\"8\" repRate=\"25\" timeout=\"3\" udpPort=\"0\" name=\"South\">" +
            "<PMU pmuID=\"3\" name=\"S1\"><RefMObject index=\"2\" refID=\"1004\" /></PMU></PMUDevice>";

        /// <summary>
        /// IDs 1001 to 1004 are the targets of the RefMObject refIDs above, listed out of ID order;
        /// 1002 is the only Analog. The grid test expects 1003 to be handed out as a unique ID
        /// again once "I North" is deleted.
        /// </summary>
        private const string Measurements =
            "<Phasor archive=\"true\" id=\"1001\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1003\" name=\"I North\" refUnitTypeID=\"1\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"false\" id=\"1004\" name=\"U South\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1002\" name=\"P North\" refUnitTypeID=\"3\" unitMultiplier=\"0\" />";

        /// <summary>
        /// Records every "ProjectUpdate" event. It is created through RootWorkItem.Items.AddNew so
        /// that the CAB event broker wires its EventSubscription; an instance made with plain new
        /// would hear nothing.
        /// </summary>
        public class Listener
        {
            /// <summary>
            /// Holds the events in arrival order; tests count them by Reason and UpdateType.
            /// </summary>
            public readonly List<sProjectUpdateData> Heard = new List<sProjectUpdateData>();

            [EventSubscription("ProjectUpdate")]
            public void OnUpdate(object sender, DataEventArgs<sProjectUpdateData> e)
            {
                Heard.Add(e.Data);
            }
        }

        /// <summary>Opens a project "Grid" with the given PMU devices and measurements; returns the PMU tab.</summary>
        private static PMUView Open(EngineerHarness engineer, string devices, string measurements)
        {
            // the tab shown, its view loaded (the X server maps it after the shell is shown)
            PMUView view = engineer.ShowTab<PMUView>("PMU");
            // An empty devices or measurements string gives empty PMUDevices or Measurements
            // elements; the unit types come from the harness's template.
            engineer.WriteProject("Grid", "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\"><PMUDevices>" + devices + "</PMUDevices>" +
                engineer.TemplateUnitTypes + "<Measurements>" + measurements + "</Measurements></PDP_CONFIG>");
            engineer.OpenProject("Grid");
            return view;
        }

        private static T Find<T>(PMUView view, string name) where T : Control
        {
            // Searches all descendants; Single throws if the name is missing or occurs twice, so a
            // renamed or duplicated control fails the test at once.
            return (T)view.Controls.Find(name, true).Single();
        }

        /// <summary>Types a value into a detail field and leaves it, as its user does.</summary>
        private static void Type(PMUView view, string field, string text)
        {
            Control box = Find<Control>(view, field);
            // Setting Text alone does not raise Validated. Raising OnValidated afterwards stands
            // in for focus leaving the field, and works for the combo boxes as well because the
            // lookup is typed as Control.
            box.Text = text;
            Raise(box, "OnValidated", EventArgs.Empty);
        }

        private static void Click(PMUView view, string button)
        {
            // Items[button] finds the ToolStrip item by its Name, and PerformClick runs its Click
            // handlers as a mouse click would.
            Find<ToolStrip>(view, "toolStrip1").Items[button].PerformClick();
        }

        private static TreeNode Node(PMUView view, string path)
        {
            // Starts at the root "All PMUs". Empty segments are dropped, so "" returns the root,
            // while "North/N1" goes root, then North, then N1. Single throws when two siblings
            // share a text, so a duplicated device can no longer be reached by name.
            TreeNode node = view.PmuTreeView.Nodes[0];
            foreach (string text in path.Split('/').Where(t => t.Length > 0))
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            return node;
        }

        private static void Select(PMUView view, string path)
        {
            // The tests rely on this selection alone to refill the detail fields and the grid.
            view.PmuTreeView.SelectedNode = Node(view, path);
        }

        /// <summary>The tree as text: "device(pmu,pmu) device(pmu)".</summary>
        private static string Tree(PMUView view)
        {
            // Renders only the two levels below the root and leaves out the root's own text; with
            // no devices the result is "".
            return string.Join(" ", view.PmuTreeView.Nodes[0].Nodes.Cast<TreeNode>()
                .Select(d => d.Text + "(" + string.Join(",", d.Nodes.Cast<TreeNode>().Select(p => p.Text)) + ")"));
        }

        private static string[] GridColumn(PMUView view, string column)
        {
            // Skips the grid's new-row placeholder, and Convert.ToString turns a null cell into
            // "", so empty cells compare as empty strings.
            return view.MeasurementGrid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        /// <summary>Edits a cell of the measurement grid as its user does (the new row included), left with the key given.</summary>
        private static void EditCell(PMUView view, int row, string column, object value, Keys leave = Keys.None)
        {
            DataGridView grid = view.MeasurementGrid;
            // Passing NewRowIndex here edits the placeholder row, so committing creates a new row.
            grid.CurrentCell = grid[column, row];
            // BeginEdit(false) opens the editor without selecting its text, and
            // NotifyCurrentCellDirty marks the cell changed so the commit below is not skipped.
            grid.BeginEdit(false);
            grid.NotifyCurrentCellDirty(true);
            // Text cells get an editing control whose Text is set. Check box cells have none, so
            // their value goes through IDataGridViewEditingCell instead.
            if (grid.EditingControl != null)
                grid.EditingControl.Text = Convert.ToString(value);
            else
                ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = value;
            // A leave key goes through OnKeyDown so the grid handles Tab or Enter as it does for
            // its user; without a key, EndEdit commits in place.
            if (leave != Keys.None)
                Raise(grid, "OnKeyDown", new KeyEventArgs(leave));
            else
                grid.EndEdit();
        }

        private static IConfigData Config(EngineerHarness engineer)
        {
            // Read inside engineer.OnUi like every other access to project data in these tests.
            return engineer.Project.PMUConfigData;
        }

        [Fact]
        public void TheTreeShowsTheProjectsPMUDevicesAndPMUs()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);

                engineer.OnUi(delegate
                {
                    Assert.Equal("All PMUs", view.PmuTreeView.Nodes[0].Text);
                    Assert.Equal("North(N1,N2) South(S1)", Tree(view));

                    Select(view, "North/N1");
                    Assert.Equal(new[] { "U North", "P North" }, GridColumn(view, "MmName"));
                    Assert.Equal("N1", Find<TextBox>(view, "tbPMUName").Text);
                    Select(view, "South");
                    Assert.Equal(new[] { "U South" }, GridColumn(view, "MmName"));
                    Assert.Equal("127.0.0.1", Find<TextBox>(view, "tbIPAddr").Text);
                    Assert.Equal("4722", Find<TextBox>(view, "tbPort").Text);
                });
            }
        }

        /// <summary>
        /// Eight fields are typed, and each is expected to be one UserEdit ePmu update and one undo
        /// step; the eight undos below return the device to the file's values.
        /// </summary>
        [Fact]
        public void EditingAPMUDeviceSavesItAsAnUndoStep()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                // Created after Open, so it counts only the edits below.
                Listener listener = engineer.OnUi(() => engineer.App.RootWorkItem.Items.AddNew<Listener>());

                engineer.OnUi(delegate
                {
                    Select(view, "North");
                    Type(view, "tbPMUDevName", "Northern");
                    Type(view, "tbPMUDevID", "17");
                    Type(view, "tbIPAddr", "127.0.0.2");
                    Type(view, "tbPort", "4800");
                    Type(view, "tbTimeout", "5");
                    Type(view, "cbRepRate", "25");
                    Type(view, "cbComType", "udp");
                    Type(view, "tbUDPPort", "4801");
                });

                // PMUDevs[0] is North, because devices keep the file's order.
                PMUDev dev = engineer.OnUi(() => Config(engineer).PMUDevs[0]);
                // The typed texts come back typed: the IDs, timeout and rate as short, and both
                // ports as ushort.
                Assert.Equal(new object[] { "Northern", (short)17, "127.0.0.2", (ushort)4800, (short)5, (short)25, "udp", (ushort)4801 },
                    new object[] { dev.name, dev.PMUDevID, dev.IPAddr.ToString(), dev.IPPort, dev.Timeout, dev.RepRate, dev.CommType, dev.UDPPort });
                Assert.Equal(8, listener.Heard.Count(d => d.Reason == eProjectUpdateReason.UserEdit && d.UpdateType == eProjectUpdateType.ePmu));
                Assert.Equal("Northern(N1,N2) South(S1)", engineer.OnUi(() => Tree(view)));
                // Same checks identity: the renamed node object is still the selected one, not a
                // rebuilt one.
                Assert.Same(Node(view, "Northern"), engineer.OnUi(() => view.PmuTreeView.SelectedNode));

                // each edit is one step back; the tree follows
                engineer.OnUi(() => engineer.Project.UndoProject());
                // The last edit, the UDP port 4801, is undone first, back to the file's 0.
                Assert.Equal((ushort)0, engineer.OnUi(() => Config(engineer).PMUDevs[0].UDPPort));
                for (int i = 0; i < 7; i++)
                    engineer.OnUi(() => engineer.Project.UndoProject());
                Assert.Equal("North", engineer.OnUi(() => Config(engineer).PMUDevs[0].name));
                Assert.Equal("North(N1,N2) South(S1)", engineer.OnUi(() => Tree(view)));
                engineer.OnUi(() => Select(view, "North"));
                Assert.Equal("7", engineer.OnUi(() => Find<TextBox>(view, "tbPMUDevID").Text));

                // and saved to the project's file
                engineer.OnUi(() => engineer.Project.RedoProject());
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                Assert.Contains("name=\"Northern\"", File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml")));
            }
        }
        /// <summary>
        /// Adds a measurement by typing in N2's empty row, sets its unit, nominal, limits and PSS
        /// factor through the grid, then deletes the other row with the Delete key.
        /// </summary>
        [Fact]
        public void TheMeasurementGridAddsEditsAndDeletesMeasurements()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                DataGridView grid = view.MeasurementGrid;

                engineer.OnUi(delegate
                {
                    Select(view, "North/N2");
                    // N2 starts with one row ("I North", 1003), so after this the new measurement
                    // is row 1.
                    EditCell(view, grid.NewRowIndex, "MmName", "U North 2", Keys.Tab);
                });
                engineer.OnUi(delegate
                {
                    EditCell(view, 0, "MmHigh2Val", "1.2", Keys.Enter);
                    // Unit "V" is expected to give RefUnitTypeId 2 and type Phasor, as in the
                    // assertion below.
                    EditCell(view, 1, "MmUnit", "V");
                    EditCell(view, 1, "MmNominalAct", true);
                    EditCell(view, 1, "MmNominalVal", "110");
                    EditCell(view, 1, "MmHigh1Act", true);
                    EditCell(view, 1, "MmHigh1Val", "1.1");
                    EditCell(view, 1, "MmLow3Act", true);
                    EditCell(view, 1, "MmLow3Val", "-0.5");
                    EditCell(view, 1, "PSSFactor", "0.25");
                });

                IConfigData cd = Config(engineer);
                // NoMeasurements works as the last valid index, so +1 is the count; the same holds
                // for NoRef, NoPMUs and NoPMUDevs below. Slots past it are never read.
                Measurement added = engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Single(m => m.Name == "U North 2"));
                // The asserts show where the limits live: MmHigh1 is Limit[3] and MmLow3 is
                // Limit[0].
                Assert.Equal(new object[] { Measurement.MTypes.Phasor, (short)2, true, 110.0, true, 1.1, true, -0.5 },
                    new object[] { added.Type, added.RefUnitTypeId, added.Nominal.isActive, added.Nominal.Value, added.Limit[3].isActive, added.Limit[3].Value, added.Limit[0].isActive, added.Limit[0].Value });
                double factor = 0;
                // The PSS factor is kept in cd.PSS, keyed by measurement ID, not on the
                // Measurement itself.
                Assert.True(engineer.OnUi(() => cd.PSS.GetFactor(added.ID, out factor)) && factor == 0.25);
                PMU n2 = engineer.OnUi(() => cd.PMUDevs[0].PMUs[1]);
                // The new measurement's ID is appended after N2's existing reference 1003.
                Assert.Equal(new uint[] { 1003, added.ID }, n2.Ref.Take(n2.NoRef + 1).Select(r => r.RefID).ToArray());
                Assert.Equal(new[] { "I North", "U North 2" }, engineer.OnUi(() => GridColumn(view, "MmName")));

                // the Delete key on the first row's header
                engineer.OnUi(delegate
                {
                    // Only whole-row selection with Delete is tested; the deleted row must leave
                    // the grid, the Measurements array and N2's references.
                    grid.Rows[0].Selected = true;
                    Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                });

                Assert.Equal(new[] { "U North 2" }, engineer.OnUi(() => GridColumn(view, "MmName")));
                Assert.DoesNotContain(engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Select(m => m.Name).ToArray()), n => n == "I North");
                Assert.Equal(new[] { added.ID }, engineer.OnUi(() => cd.PMUDevs[0].PMUs[1].Ref.Take(cd.PMUDevs[0].PMUs[1].NoRef + 1).Select(r => r.RefID).ToArray()));
                // The freed ID 1003 is expected to be handed out again.
                Assert.Equal(1003u, engineer.OnUi(() => engineer.Project.GetUniqueId()));
            }
        }
        /// <summary>
        /// After an edit makes the project savable, Project_Close must clear and disable the tab,
        /// write nothing to disk, and leave the project reopenable.
        /// </summary>
        [Fact]
        public void CloseEmptiesThePMUTab()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                // Captured before the rename, so the later comparison shows that closing did not
                // save it.
                string config = File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml"));
                engineer.OnUi(() => Select(view, "North/N1"));
                engineer.OnUi(() => Type(view, "tbPMUDevName", "Renamed"));
                Assert.True(engineer.OnUi(() => engineer.Project.CanSave()));

                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Close"].Execute());

                Assert.Equal("", engineer.OnUi(() => Tree(view)));
                Assert.Equal(0, engineer.OnUi(() => view.MeasurementGrid.RowCount));
                Assert.Equal("", engineer.OnUi(() => Find<TextBox>(view, "tbPMUName").Text));
                // as at start-up: nothing to edit, nothing to save
                Assert.False(engineer.OnUi(() => view.Enabled));
                Assert.False(engineer.OnUi(() => engineer.Project.CanSave()));
                Assert.Equal(config, File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml")));
                engineer.OpenProject("Grid");
                Assert.True(engineer.OnUi(() => view.Enabled));
                Assert.StartsWith("North(", engineer.OnUi(() => Tree(view)));
            }
        }

        /// <summary>
        /// The new device is listed first in the tree but appended as PMUDevs[2], with
        /// IPAddress.None as its address.
        /// </summary>
        [Fact]
        public void NewDuplicateAndDeletePMUDevicesAndPMUs()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                IConfigData cd = Config(engineer);

                // New on the root: a PMU device, on a device: a PMU in it
                engineer.OnUi(() => Select(view, ""));
                engineer.OnUi(() => Click(view, "toolStripNewButton"));
                Assert.Equal("[ 0 ]() North(N1,N2) South(S1)", engineer.OnUi(() => Tree(view)));
                Assert.Equal(IPAddress.None, engineer.OnUi(() => cd.PMUDevs[2].IPAddr));
                Assert.Same(Node(view, "[ 0 ]"), engineer.OnUi(() => view.PmuTreeView.SelectedNode));
                // New selects what it created, so this second click acts on the new device and
                // adds a PMU "[ 0 ]" inside it.
                engineer.OnUi(() => Click(view, "toolStripNewButton"));
                Assert.Equal("[ 0 ]([ 0 ]) North(N1,N2) South(S1)", engineer.OnUi(() => Tree(view)));

                // Duplicate a PMU and a device: their measurements with them, under new IDs
                engineer.OnUi(() => Select(view, "North/N1"));
                // The data appends the copy as PMUs[2], while the tree shows it next to the
                // original N1.
                engineer.OnUi(() => Click(view, "toolStripDuplicateButton"));
                engineer.OnUi(() => Select(view, "South"));
                engineer.OnUi(() => Click(view, "toolStripDuplicateButton"));
                Assert.Equal("[ 0 ]([ 0 ]) North(N1,N1,N2) South(S1) South(S1)", engineer.OnUi(() => Tree(view)));
                string[] names = engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Select(m => m.Name).OrderBy(n => n).ToArray());
                // Each duplicate copies its measurements: N1 brings a second "U North" and "P
                // North", and South a second "U South".
                Assert.Equal(new[] { "I North", "P North", "P North", "U North", "U North", "U South", "U South" }, names);
                uint[] ids = engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Select(m => m.ID).ToArray());
                Assert.Equal(ids.Length, ids.Distinct().Count());
                PMU copy = engineer.OnUi(() => cd.PMUDevs[0].PMUs[2]);
                Assert.Equal(2, copy.NoRef + 1);
                // The copy's references point at the new measurement IDs, not at N1's 1001 or
                // 1002.
                Assert.DoesNotContain(copy.Ref[0].RefID, new uint[] { 1001, 1002 });

                // Delete a PMU with its measurements, then a device
                engineer.OnUi(() => Select(view, "North/N2"));
                engineer.OnUi(() => Click(view, "toolStripDeleteButton"));
                engineer.OnUi(() => Select(view, "[ 0 ]"));
                engineer.OnUi(() => Click(view, "toolStripDeleteButton"));
                Assert.Equal("North(N1,N1) South(S1) South(S1)", engineer.OnUi(() => Tree(view)));
                Assert.DoesNotContain("I North", engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Select(m => m.Name).ToArray()));
                // North, South and the copy of South remain: three devices, so last index 2.
                Assert.Equal(2, engineer.OnUi(() => cd.NoPMUDevs));
            }
        }

        /// <summary>
        /// Builds D001 to D100 (format 000 pads, so 1 gives D001); D001 has 10 PMUs and the rest
        /// one each. The pmuIDs i*100+j never collide.
        /// </summary>
        [Fact]
        public void TheHundredFirstPMUDeviceAndTheEleventhPMUAreRefused()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                StringBuilder devices = new StringBuilder();
                for (int i = 1; i <= 100; i++)
                {
                    devices.AppendFormat("<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:{0}\" pmuDeviceID=\"{0}\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"D{0:000}\">", i);
                    for (int j = 1; j <= (i == 1 ? 10 : 1); j++)
                        devices.AppendFormat("<PMU pmuID=\"{0}\" name=\"P{0}\" />", i * 100 + j);
                    devices.Append("</PMUDevice>");
                }
                PMUView view = Open(engineer, devices.ToString(), "");
                IConfigData cd = Config(engineer);
                string message;

                engineer.OnUi(() => Select(view, ""));
                // Answering runs the click, answers the message box with OK and returns its text.
                engineer.Answering(() => { Click(view, "toolStripNewButton"); return true; }, DialogResult.OK, out message);
                Assert.Contains("not allowed to create another PMU", message);
                // 99 is the last index of the 100 loaded devices, so nothing was added.
                Assert.Equal(99, engineer.OnUi(() => cd.NoPMUDevs));

                engineer.OnUi(() => Select(view, "D001"));
                engineer.Answering(() => { Click(view, "toolStripNewButton"); return true; }, DialogResult.OK, out message);
                Assert.Contains("not allowed to create another PMU", message);
                // D001 still has 10 PMUs; the same message refuses both the device and the PMU.
                Assert.Equal(9, engineer.OnUi(() => cd.PMUDevs[0].NoPMUs));
            }
        }

        /// <summary>
        /// Copies two limit cells from "U North" (row 0) and pastes them with "P North"'s
        /// MmHigh1Val as current cell. The pair lands there in column order, High1 into Limit[3]
        /// and High2 into Limit[4].
        /// </summary>
        [Fact]
        public void CopiedGridCellsArePastedIntoOtherMeasurements()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                DataGridView grid = view.MeasurementGrid;
                IConfigData cd = Config(engineer);

                engineer.OnUi(delegate
                {
                    Select(view, "North/N1");
                    EditCell(view, 0, "MmHigh1Val", "1.05");
                    EditCell(view, 0, "MmHigh2Val", "1.1");
                });
                // (mono copies check boxes as empty cells, which paste leaves as they are)
                engineer.OnUi(delegate
                {
                    grid.ClearSelection();
                    grid["MmHigh1Val", 0].Selected = true;
                    grid["MmHigh2Val", 0].Selected = true;
                    grid.ContextMenuStrip.Items["copyCellsToolStripMenuItem"].PerformClick();
                    grid.CurrentCell = grid["MmHigh1Val", 1];
                    grid.ContextMenuStrip.Items["pasteCellsToolStripMenuItem"].PerformClick();
                });

                Measurement pasted = engineer.OnUi(() => cd.Measurements.Take(cd.NoMeasurements + 1).Single(m => m.Name == "P North"));
                Assert.Equal(new[] { 1.05, 1.1 }, new[] { pasted.Limit[3].Value, pasted.Limit[4].Value });
                // Only MmHigh1Val is read back from the grid: both rows now show 1.05.
                Assert.Equal(new[] { "1.05", "1.05" }, engineer.OnUi(() => GridColumn(view, "MmHigh1Val")));
                Assert.True(engineer.OnUi(() => engineer.Project.CanUndo()));
            }
        }

        /// <summary>
        /// Typing a clashing value colours the field at once, and StartValidation reports the clash
        /// and sets the tree images.
        /// </summary>
        [Fact]
        public void ADuplicatePMUIdOrAddressIsFlagged()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
                IValidationService validation = engineer.OnUi(() => engineer.App.RootWorkItem.Services.Get<IValidationService>());

                engineer.OnUi(delegate
                {
                    Select(view, "South/S1");
                    // N1 already has pmuID 1, so S1 clashes.
                    Type(view, "tbPMUID", "1");
                });
                Assert.NotEqual(SystemColors.Window, engineer.OnUi(() => Find<TextBox>(view, "tbPMUID").BackColor));
                engineer.OnUi(delegate
                {
                    Select(view, "South");
                    Type(view, "tbPort", "4712");
                });
                Assert.NotEqual(SystemColors.Window, engineer.OnUi(() => Find<TextBox>(view, "tbIPAddr").BackColor));
                Assert.NotEqual(SystemColors.Window, engineer.OnUi(() => Find<TextBox>(view, "tbPort").BackColor));

                engineer.OnUi(() => validation.StartValidation());
                string[] messages = engineer.OnUi(() => validation.GetValidationInfo().Select(v => v.Message).ToArray());
                Assert.Contains(messages, m => m.Contains("ID 1 of PMU S1 is not unique"));
                Assert.Contains(messages, m => m.Contains("IP Address / Port of PMU device South is not unique"));
                Assert.Equal(3, engineer.OnUi(() => Node(view, "South/S1").ImageIndex));
                // North, the other side of the address clash, also gets image index 3.
                Assert.Equal(3, engineer.OnUi(() => Node(view, "North").ImageIndex));
            }
        }
    }
}
