/*
 * Exercises the world map end to end on the simulated UI. Each map test starts the UI through
 * MapUi, drives it through the toolbar, the geo service, the main event provider's callback and
 * mouse events raised on the transparent panel, then checks results in the chart service, the
 * camera or the served KML. Rendering is checked by drawing the map's render control into a
 * bitmap, mostly reading its centre pixel after pointing the camera at a channel's items. UI work
 * runs through Ui.OnUi, and effects that arrive later are polled with UiHarness.WaitFor under a
 * timeout. The tooltip and state-bound tests build their objects directly and open no map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.WorldmapModule;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;
using TransparentPanel = Siemens.Energy.Siguard.UI.Domain.WorldmapModule.TransparentPanel;

namespace SiguardUI.Tests
{
    /// <summary>The world map (039) on the geo service (027), from the UI start with the simulator and the sample configuration.</summary>
    public class WorldmapTests
    {
        /// <summary>
        /// Opaque RGB colours compared against Centre, which drops alpha; the KML test's "ff00ff00"
        /// is the same opaque green in KML's aabbggrr order.
        /// </summary>
        private static readonly Color Normal = Color.FromArgb(0, 255, 0);
        private static readonly Color Limit1 = Color.FromArgb(255, 255, 0);
        private static readonly Color CommFail = Color.FromArgb(255, 0, 255);

        /// <summary>The UI on a copy of the sample configuration whose geo web server listens on a port of its own.</summary>
        private sealed class MapUi : IDisposable
        {
            /// <summary>
            /// A fresh directory per instance keeps concurrent MapUi runs from sharing
            /// configuration files; Dispose deletes it recursively.
            /// </summary>
            private readonly string _dir = Path.Combine(Path.GetTempPath(), "siguard-map-" + Guid.NewGuid().ToString("N"));
            public readonly int Port;
            public readonly UiHarness Ui;

            public MapUi()
            {
                // Binding to port 0 makes the OS choose a free loopback port; the listener is
                // stopped at once so the geo web server can bind that port.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                Port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                Directory.CreateDirectory(_dir);
                // Both files go into the same directory because the UI reads GraphicConfig.xml
                // from beside the PDP configuration it is started with.
                string sample = Path.GetDirectoryName(UiHarness.SampleConfig);
                File.Copy(UiHarness.SampleConfig, Path.Combine(_dir, "PDP_config.xml"));
                // Only the literal attribute text Port="8090" is replaced, so the served KML
                // carries the chosen port instead.
                File.WriteAllText(Path.Combine(_dir, "GraphicConfig.xml"), File.ReadAllText(Path.Combine(sample, "GraphicConfig.xml")).Replace("Port=\"8090\"", "Port=\"" + Port + "\""));
                // The UI starts only after both files exist, since it loads them at start.
                Ui = UiHarness.Simulated(Path.Combine(_dir, "PDP_config.xml"));
            }

            public IGEService Geo
            {
                // Fetched from the root work item's services on every access rather than cached.
                get { return Ui.App.RootWorkItem.Services.Get<IGEService>(); }
            }

            public ToolStripItem OpenButton
            {
                // Single throws unless exactly one toolbar item has the text "OpenWorldMap", so a
                // missing or duplicated button fails the test here.
                get { return Ui.OnUi(() => Ui.App.Shell.MainToolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "OpenWorldMap")); }
            }

            /// <summary>Clicks "Open Map" and waits until Google Earth is in the map.</summary>
            public GeographicalView Open()
            {
                // The click and the workspace lookup both run on the UI thread; Single fails if
                // the click did not add exactly one GeographicalView.
                Ui.OnUi(() => OpenButton.PerformClick());
                GeographicalView view = Ui.OnUi(() => Ui.App.Shell.DockWorkspace.SmartParts.OfType<GeographicalView>().Single());
                // The view counts as open only once its parent panel holds exactly one child, the
                // render control, which LookAt and the tests later read as Controls[0].
                UiHarness.WaitFor(() => Ui.OnUi(() => view.GeParentPanel.Controls.Count == 1), 30000);
                return view;
            }

            /// <summary>
            /// DownloadString throws WebException on a non-success status, which the missing-file
            /// check relies on to read the 404.
            /// </summary>
            public string Get(string file)
            {
                using (WebClient client = new WebClient())
                    return client.DownloadString("http://127.0.0.1:" + Port + "/SiguardUI/" + file);
            }

            /// <summary>The map as Google Earth draws it, looking at the items of the channels.</summary>
            public Bitmap LookAt(GeographicalView view, params long[] channels)
            {
                // The camera is set off the UI thread before the capture; the bitmap matches the
                // render control's size and is left for the caller to use.
                Geo.GeWidget.SetCamera(channels);
                return Ui.OnUi(delegate
                {
                    Control render = view.GeParentPanel.Controls[0];
                    Bitmap image = new Bitmap(render.Width, render.Height);
                    render.DrawToBitmap(image, new Rectangle(0, 0, render.Width, render.Height));
                    return image;
                });
            }

            public void Announce(params EventData[] events)
            {
                // All events go into one container so they reach the provider in a single
                // OnReceiveEvent call, as one batch.
                EventDataContainer container = new EventDataContainer();
                foreach (EventData e in events)
                    container.AddEvent(e);
                ((IxThickEventDataCallback)Ui.App.RootWorkItem.Services.Get<IDPService>().GetEventDataProvider("MainEventProvider")).OnReceiveEvent(0, container);
            }

            public void Dispose()
            {
                // The UI is disposed first so it stops before its configuration directory is
                // removed.
                Ui.Dispose();
                Directory.Delete(_dir, true);
            }
        }

        /// <summary>
        /// Reads the middle pixel, e.g. (400, 300) on an 800x600 image, and rebuilds it from R, G
        /// and B alone so its alpha is 255 and it can equal the colour fields.
        /// </summary>
        private static Color Centre(Bitmap image)
        {
            Color c = image.GetPixel(image.Width / 2, image.Height / 2);
            return Color.FromArgb(c.R, c.G, c.B);
        }

        /// <summary>Raises the mouse events a user's drag makes on the map's transparent panel.</summary>
        private static void Drag(TransparentPanel panel, Point from, Point to)
        {
            // The order enter, down, move, move, up follows a real drag; the halfway move uses
            // integer division, so from (0, 0) to (101, 51) it passes (50, 25).
            UiHarness.Raise(panel, "OnMouseEnter", EventArgs.Empty);
            UiHarness.Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Point middle = new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2);
            UiHarness.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, middle.X, middle.Y, 0));
            UiHarness.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            UiHarness.Raise(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>
        /// Closing the view must dispose it and re-enable the button while the render control
        /// survives, and reopening must reuse that same control instance.
        /// </summary>
        [Fact]
        public void OpenMapShowsGoogleEarthInTheDockWorkspaceAndClosingKeepsIt()
        {
            using (MapUi map = new MapUi())
            {
                GeographicalView view = map.Open();
                // the service publishes GeoReady (the map takes the earth) before it notes itself ready
                UiHarness.WaitFor(() => map.Ui.OnUi(() => map.Geo.Ready()), 10000);
                map.Ui.OnUi(delegate
                {
                    Assert.False(map.OpenButton.Enabled);
                    // The panel's child must be the single shared render widget, compared by
                    // window handle.
                    Assert.Equal(GoogleEarthInstance.Instance.RenderWidget, view.GeParentPanel.Controls[0].Handle);
                });

                // Captured before Close so its state can still be checked after the view is
                // disposed.
                Control render = map.Ui.OnUi(() => view.GeParentPanel.Controls[0]);
                map.Ui.OnUi(() => view.Close());
                map.Ui.OnUi(delegate
                {
                    Assert.True(view.IsDisposed);
                    Assert.Empty(map.Ui.App.Shell.DockWorkspace.SmartParts.OfType<GeographicalView>());
                    Assert.True(map.OpenButton.Enabled);
                    Assert.False(render.IsDisposed);
                });

                GeographicalView again = map.Open();
                Assert.Same(render, map.Ui.OnUi(() => again.GeParentPanel.Controls[0]));
            }
        }

        /// <summary>
        /// Items keep the order of the sample GraphicConfig; items[2] is LineAB.
        /// </summary>
        [Fact]
        public void StartLoadsGraphicConfigBesideThePdpConfiguration()
        {
            using (MapUi map = new MapUi())
            {
                List<GeoControlData> items = map.Ui.OnUi(() => map.Geo.GeoControlData);
                // Read without opening the map, so the configuration is loaded when the UI starts.
                Assert.Equal(new[] { "StationA", "StationB", "LineAB" }, items.Select(i => i.Name));
                Assert.Equal(new long[] { 10, 20, 40, 50 }, items[0].MeasurementId);
                Assert.Equal(new long[] { 20, 35 }, items[2].MeasurementId);
            }
        }

        [Fact]
        public void LocalGeoWebServerServesTheKmlOfTheItems()
        {
            using (MapUi map = new MapUi())
            {
                XmlDocument root = new XmlDocument();
                root.LoadXml(map.Get("Siguard.kml"));
                // The root KML must point at Grid.kml through localhost and this test's own port,
                // proving the port rewrite reached the served content.
                Assert.Contains("http://localhost:" + map.Port + "/SiguardUI/Grid.kml", root.InnerXml);

                XmlDocument grid = new XmlDocument();
                grid.LoadXml(map.Get("Grid.kml"));
                // Placemarks are in the KML 2.2 namespace, so XPath needs the "k" prefix bound to
                // it.
                XmlNamespaceManager ns = new XmlNamespaceManager(grid.NameTable);
                ns.AddNamespace("k", "http://www.opengis.net/kml/2.2");
                Assert.Equal(new[] { "Station A", "Station B", "Line A-B" }, grid.SelectNodes("//k:Placemark/k:name", ns).Cast<XmlNode>().Select(n => n.InnerText));
                // KML coordinates run longitude, latitude, altitude.
                Assert.Equal("11,49.45,0.0", grid.SelectSingleNode("//k:Placemark[k:name='Station A']/k:Point/k:coordinates", ns).InnerText.Trim());
                Assert.Equal("ff00ff00", grid.SelectSingleNode("//k:Placemark[k:name='Station A']/k:Style/k:IconStyle/k:color", ns).InnerText);

                // Any file the server does not know must give 404 rather than an empty document.
                WebException missing = Assert.Throws<WebException>(() => map.Get("Other.kml"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
        }

        [Fact]
        public void EventsChangeTheItemStateAndSoItsStyleOnTheMap()
        {
            using (MapUi map = new MapUi())
            {
                GeographicalView view = map.Open();
                // Channel 40 belongs to StationA, whose measurement ids are 10, 20, 40 and 50, so
                // the camera centres on that station's drawing.
                Assert.Equal(Normal, Centre(map.LookAt(view, 40)));

                // a copy of the view, as the edit tree's Duplicate makes it, leaves its items drawing on the map
                IxGeoItemModel model = map.Geo.GeItemModel;
                // The Grid node is copied before the event so the test also covers items still
                // drawing on the map after a copy.
                map.Ui.OnUi(() => model.Copy(model.RootNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Grid")));
                map.Announce(new EventData { Time = DateTime.UtcNow.Ticks, ElementType = eEventElement.eChannel, ElementId = 10, Incidence = eEventIncidence.ePDPLimitHigh1Violated, Transition = eEventTransition.Appearing });
                // Channel 10 is another of StationA's ids, so its limit violation turns the item
                // viewed through channel 40 yellow.
                UiHarness.WaitFor(() => Centre(map.LookAt(view, 40)) == Limit1, 10000);

                // a failed PMU is worse than a violated limit
                map.Announce(new EventData { Time = DateTime.UtcNow.Ticks, ElementType = eEventElement.ePMUdevice, ElementId = 1, Incidence = eEventIncidence.eProtCommFail, Transition = eEventTransition.Appearing },
                             new EventData { Time = DateTime.UtcNow.Ticks, ElementType = eEventElement.eChannel, ElementId = 10, Incidence = eEventIncidence.ePDPLimitHigh1Violated, Transition = eEventTransition.Appearing });
                // With both a PMU comm failure and a limit violation active, the item must show
                // the comm-fail colour.
                UiHarness.WaitFor(() => Centre(map.LookAt(view, 40)) == CommFail, 10000);
                // Channel 31 is in the Grid but in neither StationA nor LineAB, so its item keeps
                // the normal colour.
                Assert.Equal(Normal, Centre(map.LookAt(view, 31)));
            }
        }

        [Fact]
        public void AStateTakesItsInclusiveBoundAndNotItsExclusiveOne()
        {
            // Both states span 0 to 10 with their two flags swapped; the expected array says minIn
            // holds 0 but not 10 and maxIn holds 10 but not 0.
            XmlElement style = new XmlDocument().CreateElement("State");
            GeoItemStyle_StateElement minIn = new GeoItemStyle_StateElement("low", 10, false, 0, true, style);
            GeoItemStyle_StateElement maxIn = new GeoItemStyle_StateElement("high", 10, true, 0, false, style);
            Assert.Equal(new[] { true, false, false, true }, new[] { minIn.hasValue(0), minIn.hasValue(10), maxIn.hasValue(0), maxIn.hasValue(10) });
        }

        [Fact]
        public void IsdNetworkSplitDrawsItsZoneOnTheMap()
        {
            using (MapUi map = new MapUi())
            {
                GeographicalView view = map.Open();
                // The view captured before the event is the baseline the later captures are
                // compared with.
                Bitmap before = map.LookAt(view, 20);

                // the zone of station A's channels spans the station and the line from it (an area, not the line's pixels)
                map.Announce(new EventData { Time = DateTime.UtcNow.Ticks, ElementType = eEventElement.eISD, Incidence = eEventIncidence.eISDActualNetworkSplit, Transition = eEventTransition.Appearing, Message = "ZONE id:10 id:20" });
                UiHarness.WaitFor(delegate
                {
                    Bitmap after = map.LookAt(view, 20);
                    // Index i maps to x = i % Width, y = i / Width (width 800, i = 1601 gives (1,
                    // 2)); more than 100 changed pixels are required, so a handful of differences
                    // does not pass.
                    return Enumerable.Range(0, after.Width * after.Height).Count(i => after.GetPixel(i % after.Width, i / after.Width) != before.GetPixel(i % after.Width, i / after.Width)) > 100;
                }, 10000);
            }
        }

        [Fact]
        public void SelectedItemsReachTheChartService()
        {
            using (MapUi map = new MapUi())
            {
                map.Open();
                IChartService charts = map.Ui.App.RootWorkItem.Services.Get<IChartService>();
                map.Ui.OnUi(delegate
                {
                    // GetAllMeasurement is called first, before the selection fills the chart
                    // service's measurements.
                    charts.GetAllMeasurement();
                    map.Geo.GeSelection.Select("Grid");
                    // Selecting "Grid" yields the union of its items' ids; sorting keeps the check
                    // independent of item order.
                    Assert.Equal(new long[] { 10, 20, 31, 35, 40, 50 }, charts.GetMeasurement(0).Select(m => m.ID).OrderBy(id => id));

                    // Removing 10, 40 and 50 leaves the rest of the union, 20, 31 and 35.
                    map.Geo.GeSelection.RemoveSelection(new long[] { 10, 40, 50 });
                    Assert.Equal(new long[] { 20, 31, 35 }, charts.GetMeasurement(0).Select(m => m.ID).OrderBy(id => id));
                });
            }
        }

        [Fact]
        public void RubberBandSelectsTheItemsInsideAndZoomsToIt()
        {
            using (MapUi map = new MapUi())
            {
                GeographicalView view = map.Open();
                IChartService charts = map.Ui.App.RootWorkItem.Services.Get<IChartService>();
                // Channel 20 is shared by StationA and LineAB, giving a known camera before the
                // rubber band is drawn.
                map.Geo.GeWidget.SetCamera(new long[] { 20 });
                map.Ui.OnUi(delegate
                {
                    charts.GetAllMeasurement();
                    // This menu item shows the transparent panel on which the drag is raised.
                    view.MenuItem3.PerformClick();
                    TransparentPanel panel = view.TransPanel;
                    Assert.True(panel.Visible);

                    // station B lies in the upper right quarter, station A in the left half
                    Drag(panel, new Point(panel.Width / 2, 0), new Point(panel.Width, panel.Height / 2));
                    Assert.Equal(new long[] { 20, 31, 35 }, charts.GetMeasurement(0).Select(m => m.ID).OrderBy(id => id));
                });

                // The camera before the zoom drag is the reference for the range and position
                // checks.
                IxGeoCameraData before = map.Geo.GeWidget.GetCamera();
                map.Ui.OnUi(delegate
                {
                    TransparentPanel panel = view.TransPanel;
                    // The "Zoom area" tool is picked from the view's single toolbar before the
                    // drag.
                    view.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Zoom area").PerformClick();
                    Drag(panel, new Point(0, 0), new Point(panel.Width / 2, panel.Height / 2));
                });
                IxGeoCameraData after = map.Geo.GeWidget.GetCamera();
                // Dragging over a quarter of the view must halve the camera range, within 0.49 to
                // 0.51.
                Assert.InRange(after.Range / before.Range, 0.49, 0.51);
                // The upper left quarter lies west and north of the centre, so longitude must fall
                // and latitude rise.
                Assert.True(after.Lon < before.Lon && after.Lat > before.Lat);

                // the mouse resting on the map (no button down) starts no zoom area, so the wheel still zooms
                map.Ui.OnUi(delegate
                {
                    UiHarness.Raise(view.TransPanel, "OnMouseHover", EventArgs.Empty);
                    // One wheel notch of 120 must halve the range again, measured against the
                    // range after the zoom area.
                    UiHarness.Raise(view.TransPanel, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120));
                });
                Assert.InRange(map.Geo.GeWidget.GetCamera().Range / after.Range, 0.49, 0.51);
            }
        }

        [Fact]
        public void MapToolTipShowsTheValuesAtTheLocator()
        {
            // A plain simulated UI is enough here because the tooltip only needs the configuration
            // service.
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    using (GeoToolTip tip = new GeoToolTip(ui.App.RootWorkItem.Services.Get<IConfigurationService>()))
                    {
                        tip.setMeasurementIds(new long[] { 40 });
                        ChannelDataContainer data = new ChannelDataContainer();
                        // Two samples for channel 40 at times 1000 and 2000 let the locator choose
                        // between them.
                        data.addChannelValue(new ChannelData(40, 1000, 48, 0, 0));
                        data.addChannelValue(new ChannelData(40, 2000, 52, 0, 0));
                        tip.OnReceive(data);

                        // Moving the locator to each time must show that time's value, so 2000
                        // gives 52 and 1000 gives 48.
                        tip.OnLocatorChange(2000);
                        Assert.Equal("A Frequency: 52 Hz\n", tip.Controls.OfType<Label>().Single().Text);
                        tip.OnLocatorChange(1000);
                        Assert.Equal("A Frequency: 48 Hz\n", tip.Controls.OfType<Label>().Single().Text);
                    }
                });
            }
        }

        [Fact]
        public void MapFavouriteRoundTripsTheOpenMapAndItsCamera()
        {
            using (MapUi map = new MapUi())
            {
                // A unique name keeps the saved favourite from clashing with others; the finally
                // block deletes it even when an assertion fails.
                string name = "worldmap-" + Guid.NewGuid().ToString("N");
                IxFavManager favourites = map.Ui.OnUi(() => map.Ui.App.RootWorkItem.Services.Get<IShellService>().FavoriteManager);
                try
                {
                    GeographicalView view = map.Open();
                    // The camera is set to a known place and read back as the value the favourite
                    // must restore.
                    map.Geo.GeWidget.SetCamera(new long[] { 31 });
                    IxGeoCameraData saved = map.Geo.GeWidget.GetCamera();
                    map.Ui.OnUi(() => favourites.SaveFavorite(name));

                    // Zooming out changes the camera, so a restored range shows the favourite's
                    // own camera was applied.
                    map.Geo.GeWidget.ZoomOut(0.5);
                    map.Ui.OnUi(() => view.Close());
                    // Loading the favourite must open the map again; the wait mirrors Open's wait
                    // for the render control.
                    map.Ui.OnUi(() => favourites.LoadFavorite(name));
                    GeographicalView shown = map.Ui.OnUi(() => map.Ui.App.Shell.DockWorkspace.SmartParts.OfType<GeographicalView>().Single());
                    UiHarness.WaitFor(() => map.Ui.OnUi(() => shown.GeParentPanel.Controls.Count == 1), 30000);
                    Assert.False(map.Ui.OnUi(() => map.OpenButton.Enabled));
                    // The range is compared to 3 decimal places and longitude to 6.
                    Assert.Equal(saved.Range, map.Geo.GeWidget.GetCamera().Range, 3);
                    Assert.Equal(saved.Lon, map.Geo.GeWidget.GetCamera().Lon, 6);

                    // a favourite without the map closes it
                    map.Ui.OnUi(() => shown.Close());
                    // Saved while no map is open, so loading it later with the map open must close
                    // the map.
                    map.Ui.OnUi(() => favourites.SaveFavorite(name));
                    map.Open();
                    map.Ui.OnUi(() => favourites.LoadFavorite(name));
                    map.Ui.OnUi(delegate
                    {
                        Assert.Empty(map.Ui.App.Shell.DockWorkspace.SmartParts.OfType<GeographicalView>());
                        Assert.True(map.OpenButton.Enabled);
                    });
                }
                finally
                {
                    map.Ui.OnUi(() => favourites.DeleteFavorite(name));
                }
            }
        }
    }
}
