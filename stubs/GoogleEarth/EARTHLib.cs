// Stand-in for EARTHLib, the COM interop library of Google Earth (its out-of-process server
// googleearth.exe), which does not exist on this machine. This plain earth holds what it is given: the
// camera, the KML it is made to load (files and http URLs; it follows network links as Google Earth does
// and applies the NetworkLinkControl updates they bring), the features of that KML (Temporary Places) and
// their visibility. Its render window draws the loaded points, lines and polygons in their style colours
// on a latitude/longitude grid, seen straight down from the camera. Screen coordinates are Google Earth's:
// -1..1 across the render window, (0,0) its centre, y upwards. It has no layer databases, no saved places,
// no connection to Google's servers and no login. Its windows are made on the thread that first asks for
// their handles (the UI thread, where the map widgets embed them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace EARTHLib
{
    public enum AppTypeGE
    {
        UnknownAppGE = 0,
        FreeAppGE,
        ProAppGE,
        PlusAppGE,
        EnterpriseClientAppGE
    }

    public enum AltitudeModeGE
    {
        RelativeToGroundAltitudeGE = 1,
        AbsoluteAltitudeGE = 2
    }

    public interface IFeatureCollectionGE : IEnumerable
    {
        int Count { get; }
    }

    public interface IFeatureGE
    {
        string Name { get; }
        int Visibility { get; set; }
        IFeatureCollectionGE GetChildren();
    }

    public interface FeatureGE : IFeatureGE
    {
    }

    public class FeatureCollectionGEClass : IFeatureCollectionGE
    {
        private readonly List<IFeatureGE> _features = new List<IFeatureGE>();

        public int Count
        {
            get { return _features.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _features.GetEnumerator();
        }

        internal void Add(IFeatureGE feature)
        {
            _features.Add(feature);
        }
    }

    public class FeatureGEClass : FeatureGE
    {
        private readonly FeatureCollectionGEClass _children = new FeatureCollectionGEClass();

        public string Name { get; set; }

        public int Visibility { get; set; }

        public IFeatureCollectionGE GetChildren()
        {
            return _children;
        }

        internal FeatureCollectionGEClass Children
        {
            get { return _children; }
        }
    }

    public interface ICameraInfoGE
    {
        double FocusPointLatitude { get; set; }
        double FocusPointLongitude { get; set; }
        double FocusPointAltitude { get; set; }
        AltitudeModeGE FocusPointAltitudeMode { get; set; }
        double Range { get; set; }
        double Tilt { get; set; }
        double Azimuth { get; set; }
    }

    public interface CameraInfoGE : ICameraInfoGE
    {
    }

    public class CameraInfoGEClass : CameraInfoGE
    {
        public double FocusPointLatitude { get; set; }
        public double FocusPointLongitude { get; set; }
        public double FocusPointAltitude { get; set; }
        public AltitudeModeGE FocusPointAltitudeMode { get; set; }
        public double Range { get; set; }
        public double Tilt { get; set; }
        public double Azimuth { get; set; }

        internal CameraInfoGEClass Copy()
        {
            return (CameraInfoGEClass)MemberwiseClone();
        }
    }

    public interface PointOnTerrainGE
    {
        double Latitude { get; }
        double Longitude { get; }
        double Altitude { get; }
        int ProjectedOntoGlobe { get; }
    }

    public class PointOnTerrainGEClass : PointOnTerrainGE
    {
        public double Latitude { get; internal set; }
        public double Longitude { get; internal set; }
        public double Altitude { get; internal set; }
        public int ProjectedOntoGlobe { get; internal set; }
    }

    /// <summary>A feature of the loaded KML (Document, Folder, Placemark, NetworkLink, overlay).</summary>
    internal class KmlFeatureGE : FeatureGE
    {
        internal static readonly string[] Kinds = { "Document", "Folder", "Placemark", "NetworkLink", "GroundOverlay", "ScreenOverlay", "PhotoOverlay" };

        private readonly ApplicationGEClass _earth;
        internal readonly XmlElement Element;

        internal KmlFeatureGE(ApplicationGEClass earth, XmlElement element)
        {
            _earth = earth;
            Element = element;
        }

        public string Name
        {
            get { return ApplicationGEClass.Text(Element, "name") ?? string.Empty; }
        }

        public int Visibility
        {
            get { return ApplicationGEClass.Text(Element, "visibility") == "0" ? 0 : 1; }
            set
            {
                lock (_earth.Lock)
                {
                    XmlElement visibility = ApplicationGEClass.Child(Element, "visibility") ?? (XmlElement)Element.AppendChild(Element.OwnerDocument.CreateElement("visibility", Element.NamespaceURI));
                    visibility.InnerText = value == 0 ? "0" : "1";
                }
                _earth.Redraw();
            }
        }

        public IFeatureCollectionGE GetChildren()
        {
            FeatureCollectionGEClass children = new FeatureCollectionGEClass();
            lock (_earth.Lock)
            {
                if (Element.LocalName == "NetworkLink")
                {
                    XmlDocument linked = _earth.Linked(ApplicationGEClass.LinkOf(Element));
                    if (linked != null)
                        foreach (XmlElement top in ApplicationGEClass.Features(linked.DocumentElement))
                            children.Add(new KmlFeatureGE(_earth, top));
                }
                else
                {
                    foreach (XmlElement child in ApplicationGEClass.Features(Element))
                        children.Add(new KmlFeatureGE(_earth, child));
                }
            }
            return children;
        }
    }

    /// <summary>Google Earth's application object.</summary>
    public class ApplicationGEClass
    {
        private const double HalfFieldOfView = Math.PI / 6;
        private const double MetresPerDegree = 111320.0;

        internal readonly object Lock = new object();
        private readonly List<XmlDocument> _loaded = new List<XmlDocument>();
        private readonly Dictionary<string, XmlDocument> _linked = new Dictionary<string, XmlDocument>();
        private readonly FeatureGEClass _myPlaces = new FeatureGEClass { Name = "My Places", Visibility = 1 };
        private CameraInfoGEClass _camera = new CameraInfoGEClass { Range = 1.0e7, FocusPointAltitudeMode = AltitudeModeGE.RelativeToGroundAltitudeGE };
        private Form _mainWindow;
        private RenderWindow _renderWindow;
        private FeatureGE _balloon;

        public ApplicationGEClass()
        {
            ElevationExaggeration = 1.0;
            AutoPilotSpeed = 1.0;
        }

        /// <summary>The free edition: nothing to log in to.</summary>
        public AppTypeGE VersionAppType { get { return AppTypeGE.FreeAppGE; } }
        /// <summary>
        /// This value is only stored and is never read, because the camera here never flies. In
        /// Google Earth it sets how fast the camera moves to a new view.
        /// </summary>
        public double AutoPilotSpeed { get; set; }
        /// <summary>Everything it shows is loaded when it is given.</summary>
        public double StreamingProgressPercentage { get { return 100.0; } }
        /// <summary>
        /// This value is only stored, because no terrain is drawn here. Google Earth scales terrain
        /// heights by this factor.
        /// </summary>
        public double ElevationExaggeration { get; set; }

        /// <summary>No connection to Google's servers.</summary>
        public int IsOnline() { return 0; }
        /// <summary>
        /// This always returns 1, so a caller never waits. Google Earth reports 0 until its
        /// start-up is done.
        /// </summary>
        public int IsInitialized() { return 1; }
        public void Login() { }

        /// <summary>Nothing is highlighted: the plain render window has no hover.</summary>
        public FeatureGE GetHighlightedFeature() { return null; }

        /// <summary>No layer databases (borders, roads, terrain ...).</summary>
        public IFeatureCollectionGE GetLayersDatabases() { return new FeatureCollectionGEClass(); }

        public FeatureGE GetMyPlaces() { return _myPlaces; }

        /// <summary>The KML loaded by OpenKmlFile and LoadKmlData.</summary>
        public FeatureGE GetTemporaryPlaces()
        {
            FeatureGEClass places = new FeatureGEClass { Name = "Temporary Places", Visibility = 1 };
            lock (Lock)
                foreach (XmlDocument doc in _loaded)
                    foreach (XmlElement top in Features(doc.DocumentElement))
                        places.Children.Add(new KmlFeatureGE(this, top));
            return places;
        }

        public void LoadKmlData(ref string kmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(kmlData);
            Load(doc, null);
        }

        /// <summary>
        /// suppressMessages is ignored, and a file that fails to load is only written to Trace.
        /// Google Earth shows an error message unless told to suppress it.
        /// </summary>
        public void OpenKmlFile(string fileName, int suppressMessages)
        {
            XmlDocument doc = Fetch(fileName);
            if (doc != null)
                Load(doc, fileName);
        }

        /// <summary>
        /// Only the feature's name is drawn, in the render window's top-left corner. Google Earth
        /// opens a balloon with the feature's description at its place on the globe.
        /// </summary>
        public void ShowDescriptionBalloon(FeatureGE feature) { _balloon = feature; }
        public void HideDescriptionBalloons() { _balloon = null; }

        public void SetCamera(CameraInfoGE camera, double speed)
        {
            SetCameraParams(camera.FocusPointLatitude, camera.FocusPointLongitude, camera.FocusPointAltitude, camera.FocusPointAltitudeMode, camera.Range, camera.Tilt, camera.Azimuth, speed);
        }

        /// <summary>
        /// considerTerrain is ignored, and the stored camera comes back exactly as it was last set,
        /// with no terrain to adjust the focus point against.
        /// </summary>
        public CameraInfoGE GetCamera(int considerTerrain)
        {
            lock (Lock)
                return _camera.Copy();
        }

        /// <summary>
        /// speed is ignored, and the camera jumps to the new view at once. Google Earth flies there
        /// at a pace set by this value and AutoPilotSpeed.
        /// </summary>
        public void SetCameraParams(double lat, double lon, double alt, AltitudeModeGE altMode, double range, double tilt, double azimuth, double speed)
        {
            lock (Lock)
                _camera = new CameraInfoGEClass { FocusPointLatitude = lat, FocusPointLongitude = lon, FocusPointAltitude = alt, FocusPointAltitudeMode = altMode, Range = range, Tilt = tilt, Azimuth = azimuth };
            Redraw();
        }

        /// <summary>
        /// Altitude is always left at 0 here because there is no terrain. Google Earth gives the
        /// height of the terrain at the point.
        /// </summary>
        public PointOnTerrainGE GetPointOnTerrainFromScreenCoords(double screenX, double screenY)
        {
            double halfLat, halfLon;
            CameraInfoGEClass camera = HalfExtent(out halfLat, out halfLon);
            double lat = camera.FocusPointLatitude + screenY * halfLat;
            double lon = camera.FocusPointLongitude + screenX * halfLon;
            return new PointOnTerrainGEClass
            {
                Latitude = Math.Max(-90.0, Math.Min(90.0, lat)),
                Longitude = lon - 360.0 * Math.Floor((lon + 180.0) / 360.0),
                ProjectedOntoGlobe = Math.Abs(lat) > 90.0 ? 1 : 0
            };
        }

        public FeatureGE GetFeatureByHref(string href)
        {
            lock (Lock)
            {
                XmlDocument doc = Linked(href);
                XmlElement top = doc == null ? null : Features(doc.DocumentElement).FirstOrDefault();
                return top == null ? null : new KmlFeatureGE(this, top);
            }
        }

        public FeatureGE GetFeatureByName(string name)
        {
            return Find(name, GetTemporaryPlaces());
        }

        /// <summary>
        /// quality is ignored. The image is this stub's own Draw output, and Bitmap.Save writes a
        /// new in-memory bitmap as PNG, not as the JPEG of the given quality that Google Earth
        /// saves.
        /// </summary>
        public void SaveScreenShot(string fileName, int quality)
        {
            Size size = _renderWindow != null && _renderWindow.ClientSize.Width > 0 ? _renderWindow.ClientSize : new Size(640, 480);
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Draw(g, size);
                bitmap.Save(fileName);
            }
        }

        public int GetMainHwnd()
        {
            MakeWindows();
            return _mainWindow.Handle.ToInt32();
        }

        public int GetRenderHwnd()
        {
            MakeWindows();
            return _renderWindow.Handle.ToInt32();
        }

        /// <summary>
        /// The main form is made but never shown here; it only holds the render window. Google
        /// Earth's main window is its visible application window.
        /// </summary>
        private void MakeWindows()
        {
            if (_mainWindow != null)
                return;
            _mainWindow = new Form { Text = "Google Earth", ShowInTaskbar = false };
            _renderWindow = new RenderWindow(this) { Dock = DockStyle.Fill };
            _mainWindow.Controls.Add(_renderWindow);
        }

        internal void Redraw()
        {
            RenderWindow window = _renderWindow;
            if (window != null && window.IsHandleCreated && !window.IsDisposed)
                window.BeginInvoke((MethodInvoker)delegate
                {
                    window.Invalidate();
                    // and what lies above it, through which it is seen (transparent windows)
                    for (Control c = window; c.Parent != null; c = c.Parent)
                        foreach (Control above in c.Parent.Controls)
                        {
                            if (above == c)
                                break;
                            if (above.Visible && above.Bounds.IntersectsWith(c.Bounds))
                                above.Invalidate();
                        }
                });
        }

        #region KML

        /// <summary>Takes a loaded document: an update is applied; otherwise it is held (with the documents
        /// its network links bring) unless it only linked to updates.</summary>
        private void Load(XmlDocument doc, string href)
        {
            if (Take(doc, href))
                lock (Lock)
                {
                    _loaded.Add(doc);
                    if (href != null)
                        _linked[href] = doc;
                }
            Redraw();
        }

        private bool Take(XmlDocument doc, string href)
        {
            XmlElement update = doc.GetElementsByTagName("Update").OfType<XmlElement>().FirstOrDefault();
            if (update != null && doc.GetElementsByTagName("NetworkLinkControl").Count > 0)
            {
                lock (Lock)
                    Apply(update);
                return false;
            }
            bool holds = Features(doc.DocumentElement).Any(f => f.LocalName != "NetworkLink");
            foreach (XmlElement link in doc.GetElementsByTagName("NetworkLink").OfType<XmlElement>().ToList())
            {
                string target = LinkOf(link);
                XmlDocument linked = target == null ? null : Fetch(target);
                if (linked == null || Take(linked, target))
                {
                    holds = true;
                    if (linked != null)
                        lock (Lock)
                            _linked[target] = linked;
                }
            }
            return holds;
        }

        /// <summary>Applies a KML Update: Change replaces the given fields of the target, Create adds to the
        /// target container, Delete removes the target.</summary>
        private void Apply(XmlElement update)
        {
            foreach (XmlElement operation in update.ChildNodes.OfType<XmlElement>())
            {
                foreach (XmlElement given in operation.ChildNodes.OfType<XmlElement>())
                {
                    XmlElement target = ById(given.GetAttribute("targetId"));
                    if (target == null)
                        continue;
                    switch (operation.LocalName)
                    {
                        case "Change":
                            // the features a changed container is given replace those it held
                            bool features = Features(given).Any();
                            foreach (XmlElement held in Features(target).Where(f => features).ToList())
                                target.RemoveChild(held);
                            foreach (XmlElement field in given.ChildNodes.OfType<XmlElement>())
                            {
                                XmlNode imported = target.OwnerDocument.ImportNode(field, true);
                                XmlElement old = KmlFeatureGE.Kinds.Contains(field.LocalName) ? null : Child(target, field.LocalName);
                                if (old != null)
                                    target.ReplaceChild(imported, old);
                                else
                                    target.AppendChild(imported);
                            }
                            break;
                        case "Create":
                            foreach (XmlElement feature in given.ChildNodes.OfType<XmlElement>())
                                target.AppendChild(target.OwnerDocument.ImportNode(feature, true));
                            break;
                        case "Delete":
                            target.ParentNode.RemoveChild(target);
                            break;
                    }
                }
            }
        }

        private XmlElement ById(string id)
        {
            foreach (XmlDocument doc in _loaded.Concat(_linked.Values))
                foreach (XmlElement element in doc.GetElementsByTagName("*"))
                    if (element.GetAttribute("id") == id)
                        return element;
            return null;
        }

        private static XmlDocument Fetch(string href)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (href.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                    using (WebClient client = new WebClient())
                        doc.Load(new MemoryStream(client.DownloadData(href)));
                else
                    doc.Load(href);
                return doc;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Google Earth could not load " + href + ": " + ex.Message);
                return null;
            }
        }

        internal XmlDocument Linked(string href)
        {
            XmlDocument doc;
            return href != null && _linked.TryGetValue(href, out doc) ? doc : null;
        }

        internal static string LinkOf(XmlElement networkLink)
        {
            XmlElement link = Child(networkLink, "Link") ?? Child(networkLink, "Url");
            return link == null ? null : Text(link, "href");
        }

        internal static IEnumerable<XmlElement> Features(XmlElement parent)
        {
            return parent.ChildNodes.OfType<XmlElement>().Where(e => KmlFeatureGE.Kinds.Contains(e.LocalName));
        }

        internal static XmlElement Child(XmlElement parent, string name)
        {
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name);
        }

        internal static string Text(XmlElement parent, string name)
        {
            XmlElement child = Child(parent, name);
            return child == null ? null : child.InnerText.Trim();
        }

        private static FeatureGE Find(string name, IFeatureGE node)
        {
            if (node.Name == name)
                return node as FeatureGE;
            foreach (IFeatureGE child in node.GetChildren())
            {
                FeatureGE found = Find(name, child);
                if (found != null)
                    return found;
            }
            return null;
        }

        #endregion

        #region drawing

        /// <summary>The camera and the half height and width the render window shows, in degrees.</summary>
        private CameraInfoGEClass HalfExtent(out double halfLat, out double halfLon)
        {
            CameraInfoGEClass camera;
            lock (Lock)
                camera = _camera.Copy();
            Size size = _renderWindow != null && _renderWindow.ClientSize.Height > 0 ? _renderWindow.ClientSize : new Size(640, 480);
            halfLat = camera.Range * Math.Tan(HalfFieldOfView) / MetresPerDegree;
            halfLon = halfLat * size.Width / size.Height / Math.Max(0.01, Math.Cos(camera.FocusPointLatitude * Math.PI / 180.0));
            return camera;
        }

        internal void Draw(Graphics g, Size size)
        {
            double halfLat, halfLon;
            CameraInfoGEClass camera = HalfExtent(out halfLat, out halfLon);
            Func<double, double, PointF> screen = (lat, lon) => new PointF(
                (float)((lon - camera.FocusPointLongitude) / halfLon * size.Width / 2 + size.Width / 2.0),
                (float)(size.Height / 2.0 - (lat - camera.FocusPointLatitude) / halfLat * size.Height / 2));
            g.Clear(Color.FromArgb(170, 200, 225));

            double step = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(halfLat, 1e-6))));
            using (Pen grid = new Pen(Color.FromArgb(140, 170, 200)))
            {
                for (double lat = Math.Ceiling((camera.FocusPointLatitude - halfLat) / step) * step; lat < camera.FocusPointLatitude + halfLat; lat += step)
                    g.DrawLine(grid, 0, screen(lat, 0).Y, size.Width, screen(lat, 0).Y);
                double lonStep = step * Math.Max(1, Math.Round(halfLon / halfLat));
                for (double lon = Math.Ceiling((camera.FocusPointLongitude - halfLon) / lonStep) * lonStep; lon < camera.FocusPointLongitude + halfLon; lon += lonStep)
                    g.DrawLine(grid, screen(0, lon).X, 0, screen(0, lon).X, size.Height);
            }

            // areas, then lines, then points on top
            List<Action>[] passes = { new List<Action>(), new List<Action>(), new List<Action>() };
            lock (Lock)
            {
                foreach (XmlDocument doc in _loaded)
                    foreach (XmlElement top in Features(doc.DocumentElement))
                        Draw(g, top, screen, passes);
                foreach (List<Action> pass in passes)
                    foreach (Action draw in pass)
                        draw();
            }
            FeatureGE balloon = _balloon;
            if (balloon != null)
                g.DrawString(balloon.Name, SystemFonts.DefaultFont, Brushes.Black, 4, 4);
        }

        /// <summary>Adds the drawing of the feature's geometries to their passes.</summary>
        private void Draw(Graphics g, XmlElement feature, Func<double, double, PointF> screen, List<Action>[] passes)
        {
            if (Text(feature, "visibility") == "0")
                return;
            if (feature.LocalName == "NetworkLink")
            {
                XmlDocument linked = Linked(LinkOf(feature));
                if (linked != null)
                    foreach (XmlElement top in Features(linked.DocumentElement))
                        Draw(g, top, screen, passes);
                return;
            }
            foreach (XmlElement child in Features(feature))
                Draw(g, child, screen, passes);
            if (feature.LocalName != "Placemark")
                return;

            XmlElement style = Child(feature, "Style");
            foreach (XmlElement geometry in feature.GetElementsByTagName("*").OfType<XmlElement>().Where(e => e.LocalName == "coordinates"))
            {
                PointF[] points = geometry.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => v.Split(',')).Where(v => v.Length >= 2)
                    .Select(v => screen(double.Parse(v[1], CultureInfo.InvariantCulture), double.Parse(v[0], CultureInfo.InvariantCulture))).ToArray();
                string kind = ((XmlElement)geometry.ParentNode).LocalName;
                passes[points.Length == 1 ? 2 : kind == "LinearRing" ? 0 : 1].Add(delegate
                {
                    if (points.Length == 1)
                    {
                        using (Brush brush = new SolidBrush(ColorOf(style, "IconStyle", Color.White)))
                            g.FillEllipse(brush, points[0].X - 5, points[0].Y - 5, 10, 10);
                        g.DrawString(Text(feature, "name") ?? string.Empty, SystemFonts.DefaultFont, Brushes.Black, points[0].X + 7, points[0].Y - 7);
                    }
                    else if (kind == "LinearRing" && points.Length > 2)
                    {
                        using (Brush brush = new SolidBrush(ColorOf(style, "PolyStyle", Color.FromArgb(128, Color.White))))
                            g.FillPolygon(brush, points);
                    }
                    else if (points.Length > 1)
                    {
                        using (Pen pen = new Pen(ColorOf(style, "LineStyle", Color.White), 2))
                            g.DrawLines(pen, points);
                    }
                });
            }
        }

        /// <summary>The colour of a KML sub style (aabbggrr).</summary>
        private static Color ColorOf(XmlElement style, string subStyle, Color otherwise)
        {
            XmlElement sub = style == null ? null : Child(style, subStyle);
            string text = sub == null ? null : Text(sub, "color");
            uint abgr;
            if (text == null || !uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out abgr))
                return otherwise;
            return Color.FromArgb((int)(abgr >> 24), (int)(abgr & 0xff), (int)((abgr >> 8) & 0xff), (int)((abgr >> 16) & 0xff));
        }

        private class RenderWindow : Control
        {
            private readonly ApplicationGEClass _earth;

            public RenderWindow(ApplicationGEClass earth)
            {
                _earth = earth;
                Text = "Google Earth render window";
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                _earth.Draw(e.Graphics, ClientSize);
            }
        }

        #endregion
    }
}
