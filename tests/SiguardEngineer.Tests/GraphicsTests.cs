/*
 * Drives the graphics tab of the Engineer through its own controls on an opened project. The tests
 * check the element tree, the type tree, the map layers, the saved graphic configuration, undo,
 * validation and a circle helper. Open writes a project that defines channels 1001 and 1002 and a
 * geo configuration from Graphics, then opens it. The helpers find controls by type or name, walk
 * tree nodes by slash paths, and imitate clicks, drops and mouse bands by raising the controls'
 * handlers. Most steps run inside engineer.OnUi, and trees are compared as the text that Text
 * builds.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.GraphicsModule;
using Xunit;
using static SiguardEngineer.Tests.EngineerHarness;

namespace SiguardEngineer.Tests
{
    /// <summary>The graphics tab (014) and its geo service (015) from the Engineer's start, on an opened project.</summary>
    public class GraphicsTests
    {
        /// <summary>
        /// Only channels 1001 and 1002 exist in the project. The geo items North and South
        /// reference them, while NS references 1003, which the validation test expects to be
        /// reported. The properties test picks "U South" (1002) from the measurement list by this
        /// name.
        /// </summary>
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
                "<GeoItem id=\"North\" name=\"North\" GeoItemType=\"Substation\"><coordinates>11.0,49.4,0</coordinates><ChannelReferences><Channel id=\"1001\" /></ChannelReferences>" +
                "<Region><LatLonAltBox><north>50</north><south>49</south><east>12</east><west>10</west></LatLonAltBox><Lod><minLodPixels>128</minLodPixels></Lod></Region></GeoItem>" +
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
            // The returned view is only read after OpenProject has run below, so its trees already
            // show the loaded project.
            GraphicsView view = engineer.ShowTab<GraphicsView>("Graphics");
            engineer.WriteProject("Grid", "<PDP_CONFIG productName=\"SIGUARD-PDP\" ProjectName=\"Grid\" version=\"V2.00\">" +
                engineer.TemplateUnitTypes + "<Measurements>" + Measurements + "</Measurements></PDP_CONFIG>");
            // GraphicConfig.xml has to sit in the project directory before OpenProject, so that
            // opening the project loads it together with the PDP configuration.
            File.WriteAllText(Path.Combine(engineer.ProjectDir("Grid"), "GraphicConfig.xml"), Graphics(engineer.GeoPort));
            engineer.OpenProject("Grid");
            return view;
        }

        /// <summary>
        /// Single throws when the tab holds no control of type T or more than one, so each part
        /// type has to appear exactly once under the view.
        /// </summary>
        private static T Part<T>(GraphicsView view) where T : Control
        {
            return All(view).OfType<T>().Single();
        }

        private static TreeView Tree(Control view)
        {
            // The same one-of-a-kind rule applies to the TreeView under the given control, for
            // example the element tree or the KML window's tree.
            return All(view).OfType<TreeView>().Single();
        }

        /// <summary>The tree as text: "node(child,child(grandchild))".</summary>
        private static string Text(TreeNode node)
        {
            // Builds the text recursively, and a leaf adds no parentheses. For example, root with
            // children Grid(North, South) and Lines(NS) gives "root(Grid(North,South),Lines(NS))".
            return node.Text + (node.Nodes.Count == 0 ? "" : "(" + string.Join(",", node.Nodes.Cast<TreeNode>().Select(Text)) + ")");
        }

        private static TreeNode Node(TreeView tree, string path)
        {
            // The walk starts at the first root node, and Skip(1) drops the first path segment
            // without checking it. "root/Grid/North" therefore looks up Grid and then North.
            // Single throws when a level has two children with that text, which is why the tests
            // avoid "root/Grid/North" once Duplicate has added a second North.
            TreeNode node = tree.Nodes[0];
            foreach (string text in path.Split('/').Skip(1))
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            return node;
        }

        /// <summary>Selects the element as its user does and clicks a button of the element tree.</summary>
        private static void Click(GeoItemTreeView elements, string path, string button)
        {
            // The node is selected first because the tool strip buttons act on the tree's selected
            // node.
            Select(elements, path);
            Click(elements, button);
        }

        /// <summary>Drops the data on the element at path, as a drag with the mouse ends there.</summary>
        private static void Drop(Control view, string path, object data, int keys = 1)
        {
            TreeView tree = Tree(view);
            // Bounds are in tree client coordinates. The drop point is 2 pixels in from the node's
            // left edge at half its height: bounds X=20, Y=36, Height=16 give (22, 44) before it
            // is converted to screen coordinates, which DragEventArgs expects.
            Rectangle bounds = Node(tree, path).Bounds;
            Point at = tree.PointToScreen(new Point(bounds.X + 2, bounds.Y + bounds.Height / 2));
            // Copy and Move are both allowed, and the effect starts as None so that the check
            // below can see whether OnDragOver accepted the data.
            DragEventArgs e = new DragEventArgs(new DataObject(data), keys, at.X, at.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            Raise(tree, "OnDragOver", e);
            // One event object is passed to both handlers, so OnDragDrop sees the effect that
            // OnDragOver chose. A None effect fails here, before any drop happens.
            Assert.NotEqual(DragDropEffects.None, e.Effect);
            Raise(tree, "OnDragDrop", e);
        }

        /// <summary>Drags an item type from the type tree (it becomes the current type) onto an element.</summary>
        private static void DropType(EngineerHarness engineer, GraphicsView view, string type, string to)
        {
            TreeView types = Tree(Part<GeoItemTypeView>(view));
            // Selecting the type node makes it the type model's current type. GetCurrentProperties
            // then yields the drag payload for that type.
            types.SelectedNode = Node(types, "root/" + type);
            Drop(Part<GeoItemTreeView>(view), to, Ge(engineer).GeTypeModel.GetCurrentProperties());
        }

        /// <summary>Drags an element of the element tree onto another, as ItemDrag starts it (keys 9: with Ctrl held, a copy).</summary>
        private static void Drag(EngineerHarness engineer, GeoItemTreeView elements, string from, string to, int keys = 1)
        {
            TreeNode node = Node(Tree(elements), from);
            // The private _draggedNode field is set by reflection, where ItemDrag would set it.
            // The default keys value of 1 is the left button only, and 9 adds the Ctrl bit (8),
            // which the drop treats as a copy.
            elements.GetType().GetField("_draggedNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(elements, node);
            Drop(elements, to, Ge(engineer).GeItemModel.GetProperties(node), keys);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search includes all nested children, and Single requires exactly one control
            // with that name anywhere below the parent.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Select(GeoItemTreeView elements, string path)
        {
            TreeView tree = Tree(elements);
            tree.SelectedNode = Node(tree, path);
        }

        /// <summary>Clicks a button of a tool strip in the control.</summary>
        private static void Click(Control parent, string button)
        {
            // Items[button] is null for strips that lack an item with that key. Single(i != null)
            // therefore needs exactly one tool strip under the parent that has the button.
            All(parent).OfType<ToolStrip>().Select(t => t.Items[button]).Single(i => i != null).PerformClick();
        }

        private static IGEService Ge(EngineerHarness engineer)
        {
            return engineer.App.RootWorkItem.Services.Get<IGEService>();
        }

        private static void Mouse(Control control, string method, int x, int y)
        {
            // A left-button event with one click at (x, y) and no wheel movement.
            Raise(control, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>Draws a rubber band with the mouse from one corner to the other.</summary>
        private static void Band(Control panel, int x1, int y1, int x2, int y2)
        {
            // Enter comes first, then the button goes down at the first corner, the mouse moves to
            // the second corner and the button comes up there. The same sequence is used for both
            // selection bands and zoom areas.
            Raise(panel, "OnMouseEnter", EventArgs.Empty);
            Mouse(panel, "OnMouseDown", x1, y1);
            Mouse(panel, "OnMouseMove", x2, y2);
            Mouse(panel, "OnMouseUp", x2, y2);
        }

        [Fact]
        public void GraphicConfigLoadsIntoTheElementTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                // The views keep their item references in the order the file gives them. The type
                // tree lists both item types under root.
                Assert.Equal("root(Grid(North,South),Lines(NS))", engineer.OnUi(() => Text(Tree(Part<GeoItemTreeView>(view)).Nodes[0])));
                Assert.Equal("root(Substation,Line)", engineer.OnUi(() => Text(Tree(Part<GeoItemTypeView>(view)).Nodes[0])));
                // Google Earth shows them, fetched from the geo web server at the port of the Engineer's own section
                Assert.StartsWith("http://localhost:" + engineer.GeoPort + "/", engineer.OnUi(() => ((GeoConfig)Ge(engineer).GeModel).GeoRootView.Href));
                // Layers are looked up by item id, so North is on the map once the project is
                // open.
                Assert.NotNull(engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("North")));
            }
        }

        [Fact]
        public void AProjectOpenedOrMadeAfterAnotherIsServedOnItsPort()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Open(engineer);
                // A second free port lets the test tell the second project's server apart from the
                // first one's on GeoPort.
                int port = FreePort();
                engineer.WriteProject("Other", File.ReadAllText(Path.Combine(engineer.ProjectDir("Grid"), "PDP_Config.xml")));
                // The copied project keeps Grid's measurements, but its item North becomes East,
                // so the map can show which project is loaded.
                File.WriteAllText(Path.Combine(engineer.ProjectDir("Other"), "GraphicConfig.xml"), Graphics(port).Replace("North", "East"));

                engineer.OpenProject("Other");

                string href = engineer.OnUi(() => ((GeoConfig)Ge(engineer).GeModel).GeoRootView.Href);
                Assert.StartsWith("http://localhost:" + port + "/", href);
                // Downloading the Href shows that a server really answers on the new port, with
                // content that names the root layer file.
                Assert.Contains("SiguardLayerroot.kml", new System.Net.WebClient().DownloadString(href));
                // the map shows the second project's elements, no longer the first's
                Assert.NotNull(engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("East")));
                // The first project's layer is gone, so opening a project replaces the map
                // contents rather than adding to them.
                Assert.Null(engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("North")));

                // File > New then takes the template's graphics and port, not the open project's
                Assert.True(EngineerTests.Create(engineer, "PC"));
                EngineerTests.AddMeasurement(engineer, "U1");
                // The project is saved through the same command the menu uses. This writes the new
                // project's GraphicConfig.xml that is read below.
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());

                href = engineer.OnUi(() => ((GeoConfig)Ge(engineer).GeModel).GeoRootView.Href);
                Assert.StartsWith("http://localhost:" + engineer.GeoPort + "/", href);
                Assert.Contains("SiguardLayerroot.kml", new System.Net.WebClient().DownloadString(href));
                Assert.Null(engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("East")));
                XDocument saved = XDocument.Load(Path.Combine(engineer.ProjectDir("PC"), "GraphicConfig.xml"));
                // The saved file keeps the template's port (GeoPort) and contains no items or item
                // types from the project opened before.
                Assert.Equal(engineer.GeoPort.ToString(), saved.Descendants("EngineerConfiguration").Single().Attribute("Port").Value);
                Assert.Empty(saved.Descendants("GeoItem"));
                Assert.Empty(saved.Descendants("GeoItemType"));
                // a graphic configuration that names no port (as the shipped template) is served on the default port
                string unnamed = Path.Combine(engineer.Root, "Unnamed.xml");
                File.WriteAllText(unnamed, "<GeoConfiguration />");
                // The configuration is loaded directly from a one-entry file list. The method name
                // is spelled as the code declares it.
                engineer.OnUi(() => ((GeoConfig)Ge(engineer).GeModel).LoadConfguration(new System.Collections.Generic.List<string> { unnamed }));
                Assert.StartsWith("http://localhost:8080/", engineer.OnUi(() => ((GeoConfig)Ge(engineer).GeModel).GeoRootView.Href));
            }
        }

        [Fact]
        public void ElementsAreCopiedCutPastedMovedDuplicatedAndDeleted()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GeoItemTreeView elements = Part<GeoItemTreeView>(Open(engineer));
                Func<string> tree = () => engineer.OnUi(() => Text(Tree(elements).Nodes[0]));

                // A copied element pasted onto a view is appended after that view's existing
                // elements, and the original stays in place.
                engineer.OnUi(() => Click(elements, "root/Grid/North", "Copy"));
                engineer.OnUi(() => Click(elements, "root/Lines", "Paste"));
                Assert.Equal("root(Grid(North,South),Lines(NS,North))", tree());

                // After a cut and paste, South appears only in Lines, after North.
                engineer.OnUi(() => Click(elements, "root/Grid/South", "Cut"));
                engineer.OnUi(() => Click(elements, "root/Lines", "Paste"));
                Assert.Equal("root(Grid(North),Lines(NS,North,South))", tree());

                // dragged onto another view the element moves there
                engineer.OnUi(() => Drag(engineer, elements, "root/Lines/South", "root/Grid"));
                Assert.Equal("root(Grid(North,South),Lines(NS,North))", tree());

                // Duplicate appends the copy at the end of the same view. From here on Grid holds
                // two North nodes, so no later path names "root/Grid/North".
                engineer.OnUi(() => Click(elements, "root/Grid/North", "Duplicate"));
                Assert.Equal("root(Grid(North,South,North),Lines(NS,North))", tree());

                // Deleting NS leaves Lines with only the pasted North.
                engineer.OnUi(() => Click(elements, "root/Lines/NS", "Delete"));
                Assert.Equal("root(Grid(North,South,North),Lines(North))", tree());

                // dragged with Ctrl onto an element of another view a copy lands in that view
                engineer.OnUi(() => Drag(engineer, elements, "root/Grid/South", "root/Lines/North", 9));
                // South stays in Grid, and its copy is appended at the end of Lines rather than
                // next to the North it was dropped on.
                Assert.Equal("root(Grid(North,South,North),Lines(North,South))", tree());
            }
        }

        [Fact]
        public void AnElementDeletedAfterItsViewIsCopiedLeavesTheMap()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemTreeView elements = Part<GeoItemTreeView>(view);
                // The whole Grid view is copied. Deleting North afterwards must still remove its
                // layer even though a copy of the view exists.
                engineer.OnUi(() => Click(elements, "root/Grid", "Copy"));
                Assert.NotNull(engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("North")));
                engineer.OnUi(() => Click(elements, "root/Grid/North", "Delete"));
                // The layer may disappear only after the click returns, so the test polls for up
                // to 5000 ms instead of checking once.
                WaitFor(() => engineer.OnUi(() => GoogleEarthInstance.Instance.GetLayer("North")) == null, 5000);
            }
        }

        [Fact]
        public void AnItemTypeDroppedOnTheTreeCreatesAnItem()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemTreeView elements = Part<GeoItemTreeView>(view);
                // Dropping the Line type on the Lines view adds an element named "New Line" at the
                // end of that view.
                engineer.OnUi(() => DropType(engineer, view, "Line", "root/Lines"));
                Assert.Equal("root(Grid(North,South),Lines(NS,New Line))", engineer.OnUi(() => Text(Tree(elements).Nodes[0])));
            }
        }

        [Fact]
        public void ItemPropertiesAreEditedAndSavedInGraphicConfig()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemPropertiesView props = Part<GeoItemPropertiesView>(view);
                GeoEditView map = Part<GeoEditView>(view);
                // North is selected in the element tree first, so the properties view edits North.
                engineer.OnUi(() => Select(Part<GeoItemTreeView>(view), "root/Grid/North"));
                IxGpsData picked = null;
                IxGeoCameraData camera = engineer.OnUi(delegate
                {
                    TabControl tabs = Find<TabControl>(props, "PropertiesTab");
                    TextBox name = Find<TextBox>(props, "_internalName");
                    name.Text = "Northern";
                    // The new name is committed when the text box is left, which OnLeave imitates.
                    Raise(name, "OnLeave", EventArgs.Empty);

                    // the camera where the map looks once zoomed in
                    Click(map, "Zoom in");
                    tabs.SelectedTab = Find<TabPage>(props, "GeoProps");
                    // The camera position is stored after zooming in. It is compared below with
                    // the range saved in LookAt.
                    Find<Button>(props, "SetCameraPosBtn").PerformClick();

                    // the first coordinate picked in the middle of the map
                    tabs.SelectedTab = Find<TabPage>(props, "GeoCoordinates");
                    // The first coordinate row is selected, and ChangeCoordinate shows the map's
                    // transparent panel so that the next map click picks the point.
                    Find<DataGridView>(props, "_ElementCoordinatesGridView").Rows[0].Selected = true;
                    Click(props, "ChangeCoordinate");
                    Assert.True(map.TransPanel.Visible);
                    Raise(map.TransPanel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 50, 0));
                    // The expected point is computed from the same pixel (100, 50) that was
                    // clicked on the panel.
                    picked = Ge(engineer).GeWidget.GetPointOnMap(100, 50);

                    // a measurement dropped from the measurement list
                    tabs.SelectedTab = Find<TabPage>(props, "MeasurementProps");
                    ListView list = All(view).OfType<ListView>().Single();
                    list.Items.Cast<ListViewItem>().Single(i => i.Text == "U South").Selected = true;
                    DataGridView channels = Find<DataGridView>(props, "_ElementMeasurementGridView");
                    // The selected list items are dropped as the data object, as a drag from the
                    // measurement list would carry them.
                    Raise(channels, "OnDragDrop", new DragEventArgs(new DataObject(list.SelectedItems), 1, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    // The camera is returned from the UI delegate so that its range can be
                    // compared after the save.
                    return Ge(engineer).GeWidget.GetCamera();
                });
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));

                // The saved file is reloaded and the element with id North is found. Its name has
                // changed but its id has not.
                XElement north = XDocument.Load(Path.Combine(engineer.ProjectDir("Grid"), "GraphicConfig.xml")).Descendants("GeoItem").Single(e => (string)e.Attribute("id") == "North");
                Assert.Equal("Northern", (string)north.Attribute("name"));
                Assert.Equal(camera.Range, (double)north.Element("LookAt").Element("range"), 3);
                // Coordinates are stored as "lon,lat,alt" with invariant-culture numbers, so index
                // 0 is compared with Lon and index 1 with Lat.
                double[] coordinate = ((string)north.Element("coordinates")).Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                Assert.Equal(picked.Lon, coordinate[0], 6);
                Assert.Equal(picked.Lat, coordinate[1], 6);
                // The channel that was already referenced (1001) stays, and the dropped one (1002)
                // follows it.
                Assert.Equal(new[] { "1001", "1002" }, north.Element("ChannelReferences").Elements("Channel").Select(c => (string)c.Attribute("id")));
                // The Region data that was not edited is written back unchanged.
                Assert.Equal("128", (string)north.Element("Region").Element("Lod").Element("minLodPixels"));
            }
        }

        [Fact]
        public void TheMapNavigatesSelectsDragsAndZooms()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GeoEditView map = Part<GeoEditView>(Open(engineer));
                IGEService ge = Ge(engineer);
                engineer.OnUi(delegate
                {
                    TransparentPanel panel = map.TransPanel;
                    // navigating, Google Earth takes the mouse; in the other modes the panel above it does
                    Assert.False(panel.Visible);

                    Click(map, "Select");
                    Assert.True(panel.Visible);
                    // The band covers the whole panel, from (0, 0) to (Width-1, Height-1), so
                    // every item is selected. The channel ids are sorted before the comparison
                    // because the selection order is not checked.
                    Band(panel, 0, 0, panel.Width - 1, panel.Height - 1);
                    Assert.Equal(new long[] { 1001, 1002, 1003 }, ge.GeSelection.GetSelectedChannelIds().OrderBy(id => id));

                    // a click in drag mode brings the point clicked into the middle
                    Click(map, "Drag");
                    // The target point is read before the click, because the click itself moves
                    // the camera.
                    IxGpsData target = ge.GeWidget.GetPointOnMap(30, 40);
                    Raise(panel, "OnMouseEnter", EventArgs.Empty);
                    Mouse(panel, "OnMouseDown", 30, 40);
                    Mouse(panel, "OnMouseUp", 30, 40);
                    Assert.Equal(target.Lat, ge.GeWidget.GetCamera().Lat, 6);
                    Assert.Equal(target.Lon, ge.GeWidget.GetCamera().Lon, 6);

                    // zooming to an area looks at its middle from nearer
                    Click(map, "Zoom area");
                    // The band corners are converted to map points before the zoom. For example,
                    // corner latitudes of 49.2 and 49.0 would put the camera at 49.1.
                    IxGpsData a = ge.GeWidget.GetPointOnMap(10, 10), b = ge.GeWidget.GetPointOnMap(110, 60);
                    double range = ge.GeWidget.GetCamera().Range;
                    Band(panel, 10, 10, 110, 60);
                    Assert.Equal((a.Lat + b.Lat) / 2, ge.GeWidget.GetCamera().Lat, 6);
                    Assert.True(ge.GeWidget.GetCamera().Range < range);

                    // Zoom in followed by Zoom out must restore the range to 3 decimals, so the
                    // two steps are exact inverses.
                    range = ge.GeWidget.GetCamera().Range;
                    Click(map, "Zoom in");
                    Assert.True(ge.GeWidget.GetCamera().Range < range);
                    Click(map, "Zoom out");
                    Assert.Equal(range, ge.GeWidget.GetCamera().Range, 3);

                    // the mouse rests on the map, no button held: the wheel still zooms
                    Raise(panel, "OnMouseHover", EventArgs.Empty);
                    // A delta of 120 is one wheel notch, and the test expects a positive delta to
                    // zoom in even with no button held.
                    Raise(panel, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 50, 50, 120));
                    Assert.True(ge.GeWidget.GetCamera().Range < range);

                    Click(map, "Navigate");
                    // Navigate hides the panel again, handing the mouse back to the map
                    // underneath.
                    Assert.False(panel.Visible);
                });
            }
        }

        [Fact]
        public void AKmlFileOpensInAWindowIsImportedAndClosed()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemTreeView elements = Part<GeoItemTreeView>(view);
                string file = Path.Combine(engineer.Root, "Stations.kml");
                // A KML file with a single Placemark, West, whose import the test checks.
                File.WriteAllText(file, "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><name>Stations</name>" +
                    "<Placemark><name>West</name><Point><coordinates>10.5,49.2,0</coordinates></Point></Placemark></Document></kml>");

                engineer.OnUi(() => Click(elements, "Open KML"));
                // The KML view opens in its own form, which the test waits for instead of
                // expecting it right after the click.
                Form window = engineer.WaitForForm(f => f.Controls.OfType<GeoKmlView>().Any());
                GeoKmlView kml = engineer.OnUi(() => window.Controls.OfType<GeoKmlView>().Single());
                engineer.OnUi(delegate
                {
                    // The path is typed into the FileName item of the view's only tool strip
                    // before Open reads it.
                    All(kml).OfType<ToolStrip>().Single().Items["FileName"].Text = file;
                    Click(kml, "Open");
                });
                Assert.Equal("root(name: Stations,Placemark: (name: West,coordinates))", engineer.OnUi(() => Text(Tree(kml).Nodes[0])));

                engineer.OnUi(delegate
                {
                    // Nodes[1] is the Placemark node, because index 0 holds the document's name.
                    Tree(kml).SelectedNode = Tree(kml).Nodes[0].Nodes[1];
                    Click(kml, "Import");
                });
                // The imported placemark becomes an element directly under root, after the
                // existing views.
                Assert.Equal("root(Grid(North,South),Lines(NS),West)", engineer.OnUi(() => Text(Tree(elements).Nodes[0])));

                engineer.OnUi(() => Click(kml, "Close"));
                // Closing disposes the window and the view only later, so the test polls for up to
                // 10 s. The KML model's root node is then cleared.
                EngineerHarness.WaitFor(() => engineer.OnUi(() => window.IsDisposed && kml.IsDisposed), 10000);
                Assert.Null(engineer.OnUi(() => Ge(engineer).KmlModel.RootNode));
            }
        }

        [Fact]
        public void AGeoEditIsUndoneAndRedone()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GeoItemTreeView elements = Part<GeoItemTreeView>(Open(engineer));
                Func<string> tree = () => engineer.OnUi(() => Text(Tree(elements).Nodes[0]));
                // renamed in the tree as its user edits the label
                engineer.OnUi(delegate
                {
                    TreeNode north = Node(Tree(elements), "root/Grid/North");
                    Tree(elements).SelectedNode = north;
                    // BeginEdit opens the label's edit text box, and EndEdit(false) commits the
                    // typed text instead of cancelling it.
                    north.BeginEdit();
                    Tree(elements).Controls.OfType<TextBox>().Single().Text = "Northern";
                    north.EndEdit(false);
                });
                Assert.Equal("root(Grid(Northern,South),Lines(NS))", tree());
                // The label edit is recorded as an undoable project change.
                Assert.True(engineer.OnUi(() => engineer.Project.CanUndo()));

                engineer.OnUi(() => engineer.Project.UndoProject());
                Assert.Equal("root(Grid(North,South),Lines(NS))", tree());
                engineer.OnUi(() => engineer.Project.RedoProject());
                Assert.Equal("root(Grid(Northern,South),Lines(NS))", tree());
            }
        }

        [Fact]
        public void GeoValidationFindsMissingChannelsAndCoordinatesAndRepeatedNames()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                GraphicsView view = Open(engineer);
                GeoItemTreeView elements = Part<GeoItemTreeView>(view);
                // two new substations: no coordinates yet, the same name
                engineer.OnUi(() => DropType(engineer, view, "Substation", "root/Grid"));
                // Two drops of the same type make two elements named "New Substation", with no
                // coordinates and a name that is not unique.
                engineer.OnUi(() => DropType(engineer, view, "Substation", "root/Grid"));

                IValidationService validation = engineer.App.RootWorkItem.Services.Get<IValidationService>();
                engineer.OnUi(() => validation.StartValidation());
                // Only graphics messages are kept, each written as "ValidationType: Message" to
                // match the expected texts.
                string[] messages = validation.GetValidationInfo().Where(i => i.Topic == eValidationTopic.eGraphics).Select(i => i.ValidationType + ": " + i.Message).ToArray();
                Assert.Contains("Warning: Graphics Element 'NS' has a non existent Channel: 1003 referenced.", messages);
                Assert.Contains("Warning: Graphic Element 'New Substation' has no coordinates", messages);
                Assert.Contains("Warning: Graphics Element 'New Substation' Name is not Unique", messages);
                // The complete elements North and South produce no message.
                Assert.DoesNotContain(messages, m => m.Contains("'North'") || m.Contains("'South'"));
                // the element tree marks the element it finds incomplete
                Assert.Equal("ErrorConfiguration", engineer.OnUi(() => Node(Tree(elements), "root/Grid").Nodes[2].ImageKey));
            }
        }

        [Fact]
        public void ACircleItemIsDrawnAsARing()
        {
            // A circle around latitude 48.0 and longitude 11.0 with radius 0.01 should reach 48.01
            // at its northern end and 47.99 at its southern end, compared to 3 decimals.
            GPSData[] ring = GPSData.convertKmlVector(GeoVectorFactory.drawCircle(new GPSData(48.0, 11.0, 0), 0.01, 1)).ToArray();
            Assert.Equal(48.01, ring.Max(p => p.Lat), 3);
            Assert.Equal(47.99, ring.Min(p => p.Lat), 3);
        }
    }
}
