using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EARTHLib;
#if SIGUARD_UI
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    /// <summary>
    /// The map control of the geo service: embeds Google Earth's render window in a panel, moves the Google
    /// Earth camera (centre, zoom, north, views, the items of channels, panel points and rectangles) and keeps
    /// the channels selected on the map by channel, view, point or rectangle; each selection is published
    /// through the geo service (the UI's; the Engineer's keeps them).
    /// </summary>
    public class GeoMainWidgetCtrl : IxGeoMainWidgetCtrl, IxGeoSelectionCtrl
    {
        private const double Speed = 1.0;
        private const int PickRadius = 5;
        private readonly GeoConfig _config;
        private readonly GoogleEarthInstance _instance;
        private readonly List<long> _selection = new List<long>();
        private Panel _panel;
#if SIGUARD_UI
        private readonly GeoService _service;

        public GeoMainWidgetCtrl(GeoService service, GeoConfig config, GoogleEarthInstance instance)
            : this(config, instance)
        {
            _service = service;
        }
#endif

        public GeoMainWidgetCtrl(GeoConfig config, GoogleEarthInstance instance)
        {
            _config = config;
            _instance = instance;
        }

        public void Clear()
        {
            _selection.Clear();
            _panel = null;
        }

        #region IxGeoMainWidgetCtrl
        /// <summary>Embeds Google Earth's render window in the panel, filling it.</summary>
        public Panel SetWidgetInPanel(Panel ParentPanel)
        {
            Control render = Control.FromHandle(_instance.RenderWidget);
            if (render != null && render.Parent != ParentPanel)
            {
                render.Dock = DockStyle.Fill;
                ParentPanel.Controls.Add(render);
                render.Show();
            }
            _panel = ParentPanel;
            return _panel;
        }

#if !SIGUARD_UI
        void IxGeoMainWidgetCtrl.SetWidgetInPanel(Panel ParentPanel)
        {
            SetWidgetInPanel(ParentPanel);
        }
#endif

        /// <summary>Gives the render window back to Google Earth's main window, shown on its own.</summary>
        public void SetWidgetOutApp()
        {
            Rescue();
            Control main = Control.FromHandle(_instance.MainWidget);
            if (main != null)
            {
                main.Show();
            }
        }

        /// <summary>Takes the render window out of the panel (which is going away) back into Google Earth's main window.</summary>
        public void Rescue()
        {
            Control render = Control.FromHandle(_instance.RenderWidget);
            Control main = Control.FromHandle(_instance.MainWidget);
            if (render != null && main != null && render.Parent != main)
            {
                main.Controls.Add(render);
            }
            _panel = null;
        }

        public void Redraw()
        {
            Control render = Control.FromHandle(_instance.RenderWidget);
            if (render != null)
            {
                render.Invalidate();
            }
        }

        public void SetCamera(IEnumerable<long> ChannelIds)
        {
            LookAt(ItemsOf(ChannelIds).SelectMany(item => item.Coordinates), null);
        }

        public void CenterMap(IEnumerable<long> ChannelIds)
        {
            LookAt(ItemsOf(ChannelIds).SelectMany(item => item.Coordinates), Camera().Range);
        }

        public void SetCamera(IxGeoCameraData data)
        {
            if (data != null)
            {
                _instance.SetCameraPosition(new CameraInfoGEClass
                {
                    FocusPointLatitude = data.Lat, FocusPointLongitude = data.Lon, FocusPointAltitude = data.Alt,
                    FocusPointAltitudeMode = data.AltMode == "AbsoluteAltitudeGE" || data.AltMode == "absolute" ? AltitudeModeGE.AbsoluteAltitudeGE : AltitudeModeGE.RelativeToGroundAltitudeGE,
                    Range = data.Range, Tilt = data.Tilt, Azimuth = data.Head
                }, Speed);
            }
        }

        public void SetCamera(string ViewName)
        {
            IxGeoView view = _config.GetView(ViewName);
            if (view != null && view.Properties.CameraInfo != null)
            {
                IxGeoCameraData cam = view.Properties.CameraInfo;
                _instance.SetCameraPosition(cam.Lat, cam.Lon, cam.Alt, cam.Range, cam.Tilt, Speed);
            }
        }

        public void CenterMap(string ViewName)
        {
            IxGeoView view = _config.GetView(ViewName);
            if (view != null)
            {
                LookAt(view.childrenItems.SelectMany(item => item.Coordinates), Camera().Range);
            }
        }

        public void SetCameraToNorth()
        {
            ICameraInfoGE cam = Camera();
            cam.Azimuth = 0.0;
            _instance.SetCameraPosition(cam, Speed);
        }

        public void ResetCamera()
        {
            SetCamera(_config.RootView.Properties.Name);
        }

        public void CenterMap(int x, int y)
        {
            LookAt(new[] { PointAt(x, y) }, Camera().Range);
        }

        public void SetCamera(int x, int y)
        {
            CenterMap(x, y);
        }

        public void CenterMap(int x1, int y1, int x2, int y2)
        {
            LookAt(new[] { PointAt(x1, y1), PointAt(x2, y2) }, Camera().Range);
        }

        public void SetCamera(int x1, int y1, int x2, int y2)
        {
            LookAt(new[] { PointAt(x1, y1), PointAt(x2, y2) }, null);
        }

        public void ZoomAtPoint(int x, int y, double z)
        {
            GPSData point = PointAt(x, y);
            _instance.SetCameraPosition(point.Lat, point.Lon, point.Alt, Camera().Range * z, Camera().Tilt, Speed);
        }

        public void ZoomIn(double amount)
        {
            Zoom(1.0 / ZoomFactor(amount));
        }

        public void ZoomOut(double amount)
        {
            Zoom(ZoomFactor(amount));
        }

        /// <summary>Zoom amounts are fractions of the range (0.2: 20 %) or mouse wheel deltas (a notch halves or doubles it).</summary>
        private static double ZoomFactor(double amount)
        {
            double a = Math.Abs(amount);
            return 1.0 + (a >= 1.0 ? a / SystemInformation.MouseWheelScrollDelta : a);
        }

        public IxGeoCameraData GetCamera()
        {
            return new GeoCameraData(Camera());
        }

        /// <summary>Writes the camera of the map shown as smart part "id" (read back by the world map module).</summary>
        public void Serialize(XmlDocument xmlDoc, long id)
        {
            XmlElement widget = xmlDoc.CreateElement("WorldmapModule");
            widget.SetAttribute("id", id.ToString());
            widget.AppendChild(GetCamera().CreateLookAt(xmlDoc));
            xmlDoc.DocumentElement.AppendChild(widget);
        }

        public void Deserialize(XmlDocument xmlDoc)
        {
            foreach (XmlElement lookAt in xmlDoc.SelectNodes("//WorldmapModule/LookAt"))
            {
                GeoCameraData cam = new GeoCameraData(lookAt);
                _instance.SetCameraPosition(cam.Lat, cam.Lon, cam.Alt, cam.Range, cam.Tilt, Speed);
            }
        }
        #endregion

        #region IxGeoSelectionCtrl
        /// <summary>The channels of the items within a few pixels of the point.</summary>
        public IEnumerable<long> ChannelsOnPoint(int x, int y)
        {
            return ChannelsOnRect(x - PickRadius, y - PickRadius, x + PickRadius, y + PickRadius);
        }

        public IEnumerable<long> ChannelsOnRect(int x1, int y1, int x2, int y2)
        {
            List<GPSData> area = new List<GPSData>
            {
                PointAt(x1, y1), PointAt(x2, y1), PointAt(x2, y2), PointAt(x1, y2)
            };
            return ChannelsOf(_config.getGeoItemsOfArea(area));
        }

        public IEnumerable<long> GetSelectedChannelIds()
        {
            return new List<long>(_selection);
        }

        public void Select(IEnumerable<long> ChannelIds)
        {
            _selection.Clear();
            AddSelection(ChannelIds);
        }

        public void AddSelection(IEnumerable<long> ChannelIds)
        {
            _selection.AddRange(ChannelIds.Where(id => !_selection.Contains(id)).ToList());
            Publish();
        }

        public void RemoveSelection(IEnumerable<long> ChannelIds)
        {
            _selection.RemoveAll(id => ChannelIds.Contains(id));
            Publish();
        }

        public void Select(string ViewName)
        {
            Select(ChannelsOf(_config.GetItemsOfView(ViewName)));
        }

        public void AddSelection(string ViewName)
        {
            AddSelection(ChannelsOf(_config.GetItemsOfView(ViewName)));
        }

        public void RemoveSelection(string ViewName)
        {
            RemoveSelection(ChannelsOf(_config.GetItemsOfView(ViewName)));
        }

        public void Select(int x, int y)
        {
            Select(ChannelsOnPoint(x, y));
        }

        public void AddSelection(int x, int y)
        {
            AddSelection(ChannelsOnPoint(x, y));
        }

        public void RemoveSelection(int x, int y)
        {
            RemoveSelection(ChannelsOnPoint(x, y));
        }

        public void Select(int x1, int y1, int x2, int y2)
        {
            Select(ChannelsOnRect(x1, y1, x2, y2));
        }

        public void AddSelection(int x1, int y1, int x2, int y2)
        {
            AddSelection(ChannelsOnRect(x1, y1, x2, y2));
        }

        public void RemoveSelection(int x1, int y1, int x2, int y2)
        {
            RemoveSelection(ChannelsOnRect(x1, y1, x2, y2));
        }

        public void RemoveSelection()
        {
            RemoveSelection(GetSelectedChannelIds());
        }
        #endregion

        private void Publish()
        {
#if SIGUARD_UI
            _service.SelectChannels(GetSelectedChannelIds());
#endif
        }

        /// <summary>The items showing the channels.</summary>
        private IEnumerable<IxGeoItem> ItemsOf(IEnumerable<long> ChannelIds)
        {
#if SIGUARD_UI
            return _config.GetSubstationsFromChannels(ChannelIds);
#else
            return _config.GetGeoItemsWithMeasurementIds(ChannelIds);
#endif
        }

        public IxGpsData GetPointOnMap(int x, int y)
        {
            return PointAt(x, y);
        }

        /// <summary>Google Earth's own window stays hidden: its map is seen in the panel it is put in.</summary>
        public void HideMainWidget()
        {
            Control main = Control.FromHandle(_instance.MainWidget);
            if (main != null)
            {
                main.Hide();
            }
        }

        /// <summary>The point on the earth under a pixel of the map panel (Google Earth takes -1..1 across its render window, y upwards).</summary>
        private GPSData PointAt(int x, int y)
        {
            Size size = _panel != null ? _panel.ClientSize : Size.Empty;
            if (size.Width == 0 || size.Height == 0)
            {
                return _instance.GetPointOnTerrainFromScreenCoords(0.0, 0.0);
            }
            return _instance.GetPointOnTerrainFromScreenCoords(2.0 * x / size.Width - 1.0, 1.0 - 2.0 * y / size.Height);
        }

        private ICameraInfoGE Camera()
        {
            return _instance.GetCameraInfo();
        }

        private void Zoom(double factor)
        {
            ICameraInfoGE cam = Camera();
            cam.Range = cam.Range * factor;
            _instance.SetCameraPosition(cam, Speed);
        }

        /// <summary>Looks at the middle of the positions, from the given range or from one that shows them all.</summary>
        private void LookAt(IEnumerable<GPSData> positions, double? range)
        {
            List<GPSData> list = positions.ToList();
            if (list.Count == 0)
            {
                return;
            }
            double lat = list.Average(p => p.Lat);
            double lon = list.Average(p => p.Lon);
            double span = Math.Max(list.Max(p => p.Lat) - list.Min(p => p.Lat), list.Max(p => p.Lon) - list.Min(p => p.Lon));
            _instance.SetCameraPosition(lat, lon, 0.0, range ?? Math.Max(1000.0, span * 111000.0 * 1.5), Camera().Tilt, Speed);
        }

        private static IEnumerable<long> ChannelsOf(IEnumerable<IxGeoItem> items)
        {
            return items.SelectMany(item => item.Properties.ChannelIds).Distinct().ToList();
        }

    }
}
