/*
 * Checks the data distribution tab: PDC servers, their PMU servers and those servers' channels.
 * Each test writes the Grid project through the harness, opens it and shows the tab, then selects
 * tree nodes by path, clicks named toolbar or context menu items and types into detail fields,
 * leaving each field afterwards. The results are read from the tree texts, from the PDCServer and
 * PMUServer model arrays, from the saved PDP_Config.xml or from validation. The model arrays keep
 * the index of their last entry in NoPDCServers, NoPMUServers and NoMeasurementChannels, so the
 * helpers take that number plus one. Controls and model are touched inside engineer.OnUi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.DataDistributionModule;
using Xunit;
using static SiguardEngineer.Tests.EngineerHarness;

namespace SiguardEngineer.Tests
{
    /// <summary>The data distribution tab: PDC servers, their PMU servers and the PMU servers' channels.</summary>
    public class DataDistributionTests
    {
        /// <summary>Two PDC servers; Control's PMU server North sends a voltage, a current and a frequency.</summary>
        private const string Grid =
            "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\">" +
            "<UnitTypes><UnitType name=\"Current\" unit=\"A\" unitTypeID=\"1\" /><UnitType name=\"Voltage\" unit=\"V\" unitTypeID=\"2\" />" +
            "<UnitType name=\"Frequency\" unit=\"Hz\" unitTypeID=\"7\" /></UnitTypes>" +
            "<Measurements><Phasor archive=\"true\" id=\"1001\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1002\" name=\"I North\" refUnitTypeID=\"1\" unitMultiplier=\"0\" />" +
            "<Analog archive=\"true\" id=\"1003\" name=\"f North\" refUnitTypeID=\"7\" unitMultiplier=\"0\" /></Measurements>" +
            "<PDCServers>" +
            "<PDCServer localPort=\"4712\" remotePort=\"4713\" localAddr=\"127.0.0.1\" pdcServerID=\"10\" name=\"ctl\" pdcServerName=\"Control\" internalPDCServerID=\"1\" remoteAddr=\"127.0.0.1\" commType=\"tcp\" repRate=\"50\">" +
            "<PMUServer stationName=\"North\" pmuServerID=\"1\" fnom=\"50\">" +
            "<Analog refID=\"1001\" channelName=\"UN\" type=\"PHASOR_POLAR_VOLTAGE\" /><Analog refID=\"1002\" channelName=\"IN\" type=\"PHASOR_POLAR_CURRENT\" /><Freq refID=\"1003\" />" +
            "</PMUServer><PMUServer stationName=\"South\" pmuServerID=\"2\" fnom=\"50\" /></PDCServer>" +
            "<PDCServer localPort=\"4714\" localAddr=\"127.0.0.1\" pdcServerID=\"11\" name=\"wam\" pdcServerName=\"WAMS\" internalPDCServerID=\"2\" remoteAddr=\"127.0.0.2\" commType=\"udp\" repRate=\"25\" />" +
            "</PDCServers></PDP_CONFIG>";

        /// <summary>Starts the Engineer and opens the Grid project.</summary>
        private static EngineerHarness OpenGrid()
        {
            // The caller owns the returned harness and disposes of it; the tests wrap it in using.
            EngineerHarness engineer = new EngineerHarness();
            engineer.WriteProject("Grid", Grid);
            engineer.OpenProject("Grid");
            engineer.ShowTab<DataDistributionView>("Data distribution");
            return engineer;
        }

        private static DataDistributionTreeView Trees(EngineerHarness engineer)
        {
            // Searches the whole shell, not just the tab's view, and takes the first data
            // distribution tree found.
            return All(engineer.App.Shell).OfType<DataDistributionTreeView>().FirstOrDefault();
        }

        private static TreeView Tree(EngineerHarness engineer)
        {
            return Field<TreeView>(Trees(engineer), "treeViewDD");
        }

        private static DataDistributionDetail Detail(EngineerHarness engineer)
        {
            return All(engineer.App.Shell).OfType<DataDistributionDetail>().FirstOrDefault();
        }

        /// <summary>The tree's nodes below its root, as "PDC server/PMU server".</summary>
        private static string[] Nodes(EngineerHarness engineer)
        {
            // Two levels, PDC servers each followed by their PMU servers; for Grid this gives
            // {"Control", "Control/North", "Control/South", "WAMS"}.
            return engineer.OnUi(() => Tree(engineer).Nodes[0].Nodes.Cast<TreeNode>()
                .SelectMany(pdc => new[] { pdc.Text }.Concat(pdc.Nodes.Cast<TreeNode>().Select(pmu => pdc.Text + "/" + pmu.Text))).ToArray());
        }

        /// <summary>Selects the node of the given path ("" the root, "PDC server" or "PDC server/PMU server") as a click does.</summary>
        private static TreeNode Select(EngineerHarness engineer, string path)
        {
            return engineer.OnUi(delegate
            {
                TreeNode node = Tree(engineer).Nodes[0];
                // RemoveEmptyEntries turns "" into no names, so an empty path selects the root;
                // First takes the earliest node when two share a name.
                foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
                Tree(engineer).SelectedNode = node;
                return node;
            });
        }

        /// <summary>Clicks a button or menu item of the tree's toolbar or context menu.</summary>
        private static void Click(EngineerHarness engineer, string item)
        {
            // The item is looked up by field name on the tree control, so buttons and context menu
            // items are clicked the same way.
            engineer.OnUi(() => Field<ToolStripItem>(Trees(engineer), item).PerformClick());
        }

        /// <summary>Types a value into a field of the details and leaves it.</summary>
        private static Control Type(EngineerHarness engineer, string field, string text)
        {
            return engineer.OnUi(delegate
            {
                Control box = Field<Control>(Detail(engineer), field);
                // The detail takes the typed value when the field is left, so OnLeave is raised
                // after the text is set; the box is returned so its colour can be checked.
                box.Text = text;
                Raise(box, "OnLeave", EventArgs.Empty);
                return box;
            });
        }

        private static PDCServer[] Servers(EngineerHarness engineer)
        {
            return engineer.OnUi(() => engineer.Project.DataDistributionData.PDCServers.Take(engineer.Project.DataDistributionData.NoPDCServers + 1).ToArray());
        }

        private static string[] Stations(PDCServer server)
        {
            // Take(NoPMUServers + 1) yields every PMU server; each is reported by its station
            // name.
            return server.PMUServers.Take(server.NoPMUServers + 1).Select(p => p.stationName).ToArray();
        }

        [Fact]
        public void TheTreeShowsThePDCServersAndTheirPMUServersOfTheProject()
        {
            using (EngineerHarness engineer = OpenGrid())
            {
                Assert.Equal(new[] { "Control", "Control/North", "Control/South", "WAMS" }, Nodes(engineer));

                // a PMU server selected: its channels in the details, the PDC server's settings shown read-only
                Select(engineer, "Control/North");
                engineer.OnUi(delegate
                {
                    DataGridView channels = Field<DataGridView>(Detail(engineer), "dgvChannels");
                    Assert.True(Detail(engineer).Visible);
                    // Column 1 holds the channel name; the frequency channel has none in Grid and
                    // shows as "". The grid's new-row line is skipped.
                    Assert.Equal(new[] { "UN", "IN", "" }, channels.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells[1].Value));
                    // Column 2 shows the name of the measurement the channel refers to: refID 1001
                    // is "U North".
                    Assert.Equal("U North", channels.Rows[0].Cells[2].Value);
                    Assert.Equal("North", Field<TextBox>(Detail(engineer), "tbStationName").Text);
                    Assert.Equal("Control", Field<TextBox>(Detail(engineer), "tbPDCServerName").Text);
                    // With a PMU server selected, the PDC server's settings are shown but cannot
                    // be edited.
                    Assert.False(Field<TextBox>(Detail(engineer), "tbPDCServerName").Enabled);
                });
            }
        }

        [Fact]
        public void EditedPDCServerAndPMUServerSettingsAreSaved()
        {
            using (EngineerHarness engineer = OpenGrid())
            {
                Select(engineer, "Control");
                Type(engineer, "tbPDCServerName", "Central");
                // Renaming the PDC server renames its tree node at once, so the next path has to
                // use "Central".
                Assert.Equal("Central", engineer.OnUi(() => Tree(engineer).SelectedNode.Text));
                Type(engineer, "tblocalIPAddress", "127.0.0.5");
                Type(engineer, "tbLocalPort", "4800");
                // The rate combo box is set through its Text, like the text boxes.
                Type(engineer, "cbRepRate", "25");
                Select(engineer, "Central/North");
                Type(engineer, "tbStationName", "Nord");
                Type(engineer, "tbPMUServerID", "7");
                Type(engineer, "tbFNom", "60");

                Assert.Equal(new[] { "Central", "Central/Nord", "Central/South", "WAMS" }, Nodes(engineer));
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());

                string written = File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml"));
                // The PDC server's other attributes, such as remotePort and name, are written back
                // as read.
                Assert.Contains("localPort=\"4800\" remotePort=\"4713\" localAddr=\"127.0.0.5\" pdcServerID=\"10\" name=\"ctl\" pdcServerName=\"Central\"", written);
                // Line breaks and pairs of spaces are removed so the end of the PDC server's start
                // tag and the PMU server's start tag can be matched across the file's indentation.
                Assert.Contains("repRate=\"25\"><PMUServer stationName=\"Nord\" pmuServerID=\"7\" fnom=\"60\">", written.Replace("\n", "").Replace("\r", "").Replace("  ", ""));
                // the channels as read, their types under the names the PDP reads
                Assert.Contains("<Analog refID=\"1001\" channelName=\"UN\" type=\"PHASOR_POLAR_VOLTAGE\" />", written);
            }
        }

        [Fact]
        public void PDCServersAndPMUServersAreAddedDuplicatedAndDeleted()
        {
            using (EngineerHarness engineer = OpenGrid())
            {
                Select(engineer, "");
                // With the root selected, New adds a PDC server with an empty name at the end.
                Click(engineer, "toolStripButton_New");
                Select(engineer, "Control");
                // The duplicate of Control is added after the existing servers, with a new
                // internal ID and the same PMU servers.
                Click(engineer, "toolStripMenuItem_Duplicate");
                Select(engineer, "WAMS");
                Click(engineer, "toolStripButton_Delete");

                PDCServer[] servers = Servers(engineer);
                // After WAMS is deleted the model holds Control, the new unnamed server and the
                // copy of Control.
                Assert.Equal(new[] { "Control", "", "Control" }, servers.Select(s => s.PDCServerName));
                Assert.Equal(3, servers.Select(s => s.internalPDCServerID).Distinct().Count());
                Assert.Equal(Stations(servers[0]), Stations(servers[2]));

                // PMU servers: a new one in the selected PDC server, a copy of North, South deleted
                Select(engineer, "Control");
                Click(engineer, "toolStripMenuItem_New");
                Select(engineer, "Control/North");
                Click(engineer, "toolStripButton_Duplicate");
                Select(engineer, "Control/South");
                Click(engineer, "toolStripMenuItem_Delete");

                // New adds a PMU server without a station name, Duplicate appends a second North,
                // and South is deleted.
                Assert.Equal(new[] { "North", "", "North" }, Stations(Servers(engineer)[0]));
                // The nodes without a name appear as "[1]"; the copy of Control still has South,
                // since it was copied before South was deleted from the original.
                Assert.Equal(new[] { "Control", "Control/North", "Control/[1]", "Control/North", "[1]", "Control", "Control/North", "Control/South" }, Nodes(engineer));
            }
        }

        [Fact]
        public void ChannelsAreMovedUpAndDownAndDeleted()
        {
            using (EngineerHarness engineer = OpenGrid())
            {
                Select(engineer, "Control/North");

                // Starting from 1001, 1002, 1003: row 0 down gives 1002, 1001, 1003; row 2 up then
                // gives 1002, 1003, 1001; deleting row 0 leaves 1003, 1001.
                OnChannel(engineer, 0, "downToolStripMenuItem");
                Assert.Equal(new uint[] { 1002, 1001, 1003 }, Channels(engineer));
                OnChannel(engineer, 2, "upToolStripMenuItem");
                Assert.Equal(new uint[] { 1002, 1003, 1001 }, Channels(engineer));
                OnChannel(engineer, 0, "deleteToolStripMenuItem");
                Assert.Equal(new uint[] { 1003, 1001 }, Channels(engineer));

                // the first cannot go up, the last not down
                OnChannel(engineer, 0, "upToolStripMenuItem");
                OnChannel(engineer, 1, "downToolStripMenuItem");
                Assert.Equal(new uint[] { 1003, 1001 }, Channels(engineer));
                // Names follow the moved channels: 1003 has no channel name, 1001 is UN.
                Assert.Equal(new[] { "", "UN" }, engineer.OnUi(() => Field<DataGridView>(Detail(engineer), "dgvChannels").Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow).Select(r => (string)r.Cells[1].Value).ToArray()));
            }
        }

        /// <summary>Right-clicks a channel's row and clicks an item of the context menu.</summary>
        private static void OnChannel(EngineerHarness engineer, int row, string item)
        {
            engineer.OnUi(delegate
            {
                DataDistributionDetail detail = Detail(engineer);
                DataGridView channels = Field<DataGridView>(detail, "dgvChannels");
                // The centre of the row's name cell is where the right click lands.
                System.Drawing.Rectangle cell = channels.GetCellDisplayRectangle(1, row, false);
                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                // A right mouse down on the grid at the row's cell, followed by the menu item
                // named by the key.
                Raise(channels, "OnMouseDown", right);
                ContextMenuStrip menu = Field<ContextMenuStrip>(detail, "contextMenuStrip1");
                menu.Items[item].PerformClick();
                // The menu is closed so the next call starts with a fresh right click.
                menu.Close();
            });
        }

        private static uint[] Channels(EngineerHarness engineer)
        {
            // Always the first PMU server of the first PDC server, North in Grid; the channels are
            // reported by the measurement IDs they refer to.
            PMUServer north = Servers(engineer)[0].PMUServers[0];
            return north.PMUServerMCs.Take(north.NoMeasurementChannels + 1).Select(c => c.refID).ToArray();
        }

        [Fact]
        public void ADuplicatePDCServerIDAndIdenticalAddressesAreFlagged()
        {
            using (EngineerHarness engineer = OpenGrid())
            {
                Select(engineer, "WAMS");
                // 10 is already Control's server ID, so WAMS's ID field is coloured as an error as
                // soon as it is left.
                Control id = Type(engineer, "tbServerID", "10");
                Assert.Equal(EColors.error, engineer.OnUi(() => id.BackColor));
                Type(engineer, "tbRemoteIPAddress", "127.0.0.1");

                TreeNode[] servers = engineer.OnUi(() => Tree(engineer).Nodes[0].Nodes.Cast<TreeNode>().ToArray());
                // The duplicate ID marks both servers, the holder of 10 and the one typed in, with
                // the error icon and the message in the tooltip.
                foreach (TreeNode server in servers)
                {
                    Assert.Equal((int)tvIcons.tiValidateError, engineer.OnUi(() => server.ImageIndex));
                    Assert.Contains("ID of PDCServer is duplicate: 10", engineer.OnUi(() => server.ToolTipText));
                }
                // Only WAMS is reported for identical addresses, and Control's tooltip carries no
                // such text.
                Assert.Contains("Remote and Local Address are identical: WAMS", engineer.OnUi(() => servers[1].ToolTipText));
                Assert.DoesNotContain("Remote and Local", engineer.OnUi(() => servers[0].ToolTipText));

                // a PMU server ID used twice in one PDC server: a warning of the data distribution service
                Select(engineer, "Control/South");
                Type(engineer, "tbPMUServerID", "1");
                // The duplicate PMU server ID only shows up from the service's Validate, and the
                // message names the PDC server and North, whose ID 1 South now repeats.
                IEnumerable<ValidationInfo> found = engineer.OnUi(() => engineer.App.RootWorkItem.Services.Get<IDataDistributionService>().Validate().ToArray());
                Assert.Contains(found, v => v.Message.Contains("Dupliate PMUServerID PDC-Server: Control Stationname: North"));
            }
        }
    }
}
