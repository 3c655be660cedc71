using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.PMUConfigModule;
using Xunit;

namespace SiguardEngineer.Tests
{
    /// <summary>The PMU configuration tab (017, 018) from the Engineer's start, on an opened project.</summary>
    public class PMUConfigTests
    {
        private const string Devices =
            "<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4712\" pmuDeviceID=\"7\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"North\">" +
            "<PMU pmuID=\"1\" name=\"N1\"><RefMObject index=\"1\" refID=\"1001\" /><RefMObject index=\"1\" refID=\"1002\" /></PMU>" +
            "<PMU pmuID=\"2\" name=\"N2\"><RefMObject index=\"1\" refID=\"1003\" /></PMU></PMUDevice>" +
            "<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:4722\" pmuDeviceID=\"8\" repRate=\"25\" timeout=\"3\" udpPort=\"0\" name=\"South\">" +
            "<PMU pmuID=\"3\" name=\"S1\"><RefMObject index=\"2\" refID=\"1004\" /></PMU></PMUDevice>";

        private const string Measurements =
            "<Phasor archive=\"true\" id=\"1001\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1003\" name=\"I North\" refUnitTypeID=\"1\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"false\" id=\"1004\" name=\"U South\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1002\" name=\"P North\" refUnitTypeID=\"3\" unitMultiplier=\"0\" />";

        public class Listener
        {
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
            PMUView view = engineer.OnUi(delegate
            {
                TabPage page = engineer.App.Shell.MainTabWorkspace.TabPages.Cast<TabPage>().Single(p => p.Text == "PMU");
                engineer.App.Shell.MainTabWorkspace.SelectedTab = page;
                return page.Controls.OfType<PMUView>().Single();
            });
            EngineerHarness.WaitFor(() => engineer.OnUi(() => view.Created), 30000);

            string dir = engineer.ProjectDir("Grid");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Grid.sef"), "");
            File.Copy(Path.Combine(engineer.Root, "Engineer", "_Template", "PDP_Config.xsd"), Path.Combine(dir, "PDP_Config.xsd"));
            File.WriteAllText(Path.Combine(dir, "PDP_Config.xml"),
                "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\"><PMUDevices>" + devices + "</PMUDevices>" +
                "<UnitTypes><UnitType name=\"Undefined\" unit=\"?\" unitTypeID=\"0\" /><UnitType name=\"Current\" unit=\"A\" unitTypeID=\"1\" />" +
                "<UnitType name=\"Voltage\" unit=\"V\" unitTypeID=\"2\" /><UnitType name=\"Active power\" unit=\"W\" unitTypeID=\"3\" /></UnitTypes>" +
                "<Measurements>" + measurements + "</Measurements></PDP_CONFIG>");
            Assert.True(engineer.OnUi(() => engineer.Project.OpenProject(Path.Combine(dir, "Grid.sef"))));
            return view;
        }

        private static T Find<T>(PMUView view, string name) where T : Control
        {
            return (T)view.Controls.Find(name, true).Single();
        }

        /// <summary>Types a value into a detail field and leaves it, as its user does.</summary>
        private static void Type(PMUView view, string field, string text)
        {
            Control box = Find<Control>(view, field);
            box.Text = text;
            typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        private static void Click(PMUView view, string button)
        {
            Find<ToolStrip>(view, "toolStrip1").Items[button].PerformClick();
        }

        private static TreeNode Node(PMUView view, string path)
        {
            TreeNode node = view.PmuTreeView.Nodes[0];
            foreach (string text in path.Split('/').Where(t => t.Length > 0))
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            return node;
        }

        private static void Select(PMUView view, string path)
        {
            view.PmuTreeView.SelectedNode = Node(view, path);
        }

        /// <summary>The tree as text: "device(pmu,pmu) device(pmu)".</summary>
        private static string Tree(PMUView view)
        {
            return string.Join(" ", view.PmuTreeView.Nodes[0].Nodes.Cast<TreeNode>()
                .Select(d => d.Text + "(" + string.Join(",", d.Nodes.Cast<TreeNode>().Select(p => p.Text)) + ")"));
        }

        private static string[] GridColumn(PMUView view, string column)
        {
            return view.MeasurementGrid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        /// <summary>Edits a cell of the measurement grid as its user does (the new row included).</summary>
        private static void EditCell(PMUView view, int row, string column, object value)
        {
            DataGridView grid = view.MeasurementGrid;
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(false);
            if (grid.EditingControl != null)
                grid.EditingControl.Text = Convert.ToString(value);
            else
                grid.CurrentCell.Value = value;
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
        }

        private static IConfigData Config(EngineerHarness engineer)
        {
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

        [Fact]
        public void EditingAPMUDeviceSavesItAsAnUndoStep()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                PMUView view = Open(engineer, Devices, Measurements);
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

                PMUDev dev = engineer.OnUi(() => Config(engineer).PMUDevs[0]);
                Assert.Equal(new object[] { "Northern", (short)17, "127.0.0.2", (ushort)4800, (short)5, (short)25, "udp", (ushort)4801 },
                    new object[] { dev.name, dev.PMUDevID, dev.IPAddr.ToString(), dev.IPPort, dev.Timeout, dev.RepRate, dev.CommType, dev.UDPPort });
                Assert.Equal(8, listener.Heard.Count(d => d.Reason == eProjectUpdateReason.UserEdit && d.UpdateType == eProjectUpdateType.ePmu));
                Assert.Equal("Northern(N1,N2) South(S1)", engineer.OnUi(() => Tree(view)));
                Assert.Same(Node(view, "Northern"), engineer.OnUi(() => view.PmuTreeView.SelectedNode));

                // each edit is one step back; the tree follows
                engineer.OnUi(() => engineer.Project.UndoProject());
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
    }
}
