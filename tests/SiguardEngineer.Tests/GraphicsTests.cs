using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Energy.Siguard.Engineer.Domain.Services;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.GraphicsModule;
using Xunit;

namespace SiguardEngineer.Tests
{
    /// <summary>The graphics tab (014) and its geo service (015) from the Engineer's start, on an opened project.</summary>
    public class GraphicsTests
    {
        private const string Measurements =
            "<Phasor archive=\"true\" id=\"1001\" name=\"U North\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />" +
            "<Phasor archive=\"true\" id=\"1002\" name=\"U South\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />";

        /// <summary>Two item types, two stations in the view "Grid" and a line in the view "Lines"; the line names a channel the project lacks.</summary>
        private static string Graphics(int port)
        {
            return "<GeoConfiguration>" +
                "<EngineerConfiguration Port=\"" + port + "\" ServiceName=\"SiguardEngineer\" Binding=\"Local\" />" +
                "<GeoItemTypes>" +
                "<GeoItemType id=\"Substation\" name=\"Substation\" GeometryType=\"Placemark\"><StyleSets><Style id=\"SubstationStyle\"><IconStyle><color>ff00ff00</color></IconStyle></Style></StyleSets></GeoItemType>" +
                "<GeoItemType id=\"Line\" name=\"Line\" GeometryType=\"Line\"><StyleSets><Style id=\"LineStyle\"><LineStyle><color>ff0000ff</color></LineStyle></Style></StyleSets></GeoItemType>" +
                "</GeoItemTypes><GeoItems>" +
                "<GeoItem id=\"North\" name=\"North\" GeoItemType=\"Substation\"><coordinates>11.0,49.4,0</coordinates><ChannelReferences><Channel id=\"1001\" /></ChannelReferences></GeoItem>" +
                "<GeoItem id=\"South\" name=\"South\" GeoItemType=\"Substation\"><coordinates>11.0,49.0,0</coordinates><ChannelReferences><Channel id=\"1002\" /></ChannelReferences></GeoItem>" +
                "<GeoItem id=\"NS\" name=\"NS\" GeoItemType=\"Line\"><coordinates>11.0,49.4,0 11.0,49.0,0</coordinates><ChannelReferences><Channel id=\"1003\" /></ChannelReferences></GeoItem>" +
                "</GeoItems><GeoViews>" +
                "<GeoView id=\"Grid\" name=\"Grid\" NetworkLink=\"Grid.kml\" Pushing=\"true\" ShowChildren=\"true\" Selectable=\"true\">" +
                "<GeoItemReference id=\"North\" order=\"1\" /><GeoItemReference id=\"South\" order=\"2\" /></GeoView>" +
                "<GeoView id=\"Lines\" name=\"Lines\" NetworkLink=\"Lines.kml\" Pushing=\"true\" ShowChildren=\"true\" Selectable=\"true\">" +
                "<GeoItemReference id=\"NS\" order=\"1\" /></GeoView>" +
                "</GeoViews></GeoConfiguration>";
        }

        /// <summary>Opens a project "Grid" with the geo data above and shows the graphics tab.</summary>
        private static GraphicsView Open(EngineerHarness engineer)
        {
            GraphicsView view = engineer.OnUi(delegate
            {
                TabPage page = engineer.App.Shell.MainTabWorkspace.TabPages.Cast<TabPage>().Single(p => p.Text == "Graphics");
                engineer.App.Shell.MainTabWorkspace.SelectedTab = page;
                return page.Controls.OfType<GraphicsView>().Single();
            });
            EngineerHarness.WaitFor(() => engineer.OnUi(() => view.Created), 30000);

            string dir = engineer.NewProjectDir("Grid");
            File.WriteAllText(Path.Combine(dir, "GraphicConfig.xml"), Graphics(engineer.GeoPort));
            File.WriteAllText(Path.Combine(dir, "PDP_Config.xml"),
                "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\">" +
                XDocument.Load(Path.Combine(engineer.Root, "Engineer", "_Template", "PDP_Config.xml")).Root.Element("UnitTypes") +
                "<Measurements>" + Measurements + "</Measurements></PDP_CONFIG>");
            Assert.True(engineer.OnUi(() => engineer.Project.OpenProject(Path.Combine(dir, "Grid.sef"))));
            return view;
        }

        private static T Part<T>(GraphicsView view) where T : Control
        {
            return FindAll<T>(view).Single();
        }

        private static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in FindAll<T>(c))
                    yield return inner;
            }
        }

        private static TreeView Tree(Control view)
        {
            return FindAll<TreeView>(view).Single();
        }

        /// <summary>The tree as text: "node(child,child(grandchild))".</summary>
        private static string Text(TreeNode node)
        {
            return node.Text + (node.Nodes.Count == 0 ? "" : "(" + string.Join(",", node.Nodes.Cast<TreeNode>().Select(Text)) + ")");
        }

        private static TreeNode Node(TreeView tree, string path)
        {
            TreeNode node = tree.Nodes[0];
            foreach (string text in path.Split('/').Skip(1))
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            return node;
        }

        /// <summary>Selects the element as its user does and clicks a button of the element tree.</summary>
        private static void Click(GeoItemTreeView elements, string path, string button)
        {
            TreeView tree = Tree(elements);
            tree.SelectedNode = Node(tree, path);
            FindAll<ToolStrip>(elements).Single().Items[button].PerformClick();
        }

        /// <summary>Drops the data on the element at path, as a drag with the mouse ends there (Ctrl copies).</summary>
        private static void Drop(Control view, string path, object data, bool ctrl)
        {
            TreeView tree = Tree(view);
            Rectangle bounds = Node(tree, path).Bounds;
            Point at = tree.PointToScreen(new Point(bounds.X + 2, bounds.Y + bounds.Height / 2));
            DragEventArgs e = new DragEventArgs(new DataObject(data), ctrl ? 9 : 1, at.X, at.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
            Assert.NotEqual(DragDropEffects.None, e.Effect);
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { e });
        }

        /// <summary>Drags an element of the element tree onto another, as ItemDrag starts it.</summary>
        private static void Drag(EngineerHarness engineer, GeoItemTreeView elements, string from, string to, bool ctrl)
        {
            TreeNode node = Node(Tree(elements), from);
            elements.GetType().GetField("_draggedNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(elements, node);
            Drop(elements, to, engineer.App.RootWorkItem.Services.Get<IGEService>().GeItemModel.GetProperties(node), ctrl);
        }

        [Fact]
        public void GraphicConfigLoadsIntoTheElementTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                Assert.Equal("root(Grid(North,South),Lines(NS))", engineer.OnUi(() => Text(Tree(Part<GeoItemTreeView>(view)).Nodes[0])));
                Assert.Equal("root(Substation,Line)", engineer.OnUi(() => Text(Tree(Part<GeoItemTypeView>(view)).Nodes[0])));
            }
        }
    

        [Fact]
        public void ElementsAreCopiedCutPastedMovedDuplicatedAndDeleted()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GeoItemTreeView elements = Part<GeoItemTreeView>(Open(engineer));
                Func<string> tree = () => engineer.OnUi(() => Text(Tree(elements).Nodes[0]));

                engineer.OnUi(() => Click(elements, "root/Grid/North", "Copy"));
                engineer.OnUi(() => Click(elements, "root/Lines", "Paste"));
                Assert.Equal("root(Grid(North,South),Lines(NS,North))", tree());

                engineer.OnUi(() => Click(elements, "root/Grid/South", "Cut"));
                engineer.OnUi(() => Click(elements, "root/Lines", "Paste"));
                Assert.Equal("root(Grid(North),Lines(NS,North,South))", tree());

                // dragged onto another view the element moves there
                engineer.OnUi(() => Drag(engineer, elements, "root/Lines/South", "root/Grid", false));
                Assert.Equal("root(Grid(North,South),Lines(NS,North))", tree());

                engineer.OnUi(() => Click(elements, "root/Grid/North", "Duplicate"));
                Assert.Equal("root(Grid(North,South,North),Lines(NS,North))", tree());

                engineer.OnUi(() => Click(elements, "root/Lines/NS", "Delete"));
                Assert.Equal("root(Grid(North,South,North),Lines(North))", tree());
            }
        }

        [Fact]
        public void AnItemTypeDroppedOnTheTreeCreatesAnItem()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemTreeView elements = Part<GeoItemTreeView>(view);
                engineer.OnUi(delegate
                {
                    TreeView types = Tree(Part<GeoItemTypeView>(view));
                    types.SelectedNode = Node(types, "root/Line");
                    IGEService ge = engineer.App.RootWorkItem.Services.Get<IGEService>();
                    Drop(elements, "root/Lines", ge.GeTypeModel.GetCurrentProperties(), false);
                });
                Assert.Equal("root(Grid(North,South),Lines(NS,New Line))", engineer.OnUi(() => Text(Tree(elements).Nodes[0])));
            }
        }
    }
}
