/*
 * Shows a small draggable, topmost window whose label lists live channel readings, one text line
 * per measurement id. The constructor or setMeasurementIds builds the map from id to
 * MeasurementLine using the chart measurement definitions in _chart. A channel data provider then
 * pushes containers to OnReceive, and OnLocatorChange re-reads the last stored container at a new
 * time. Both paths update the matching lines and rebuild the label text. Start, Stop, Show, Hide
 * and MoveTo are driven from outside through IxGeoControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    /// <summary>
    /// Formats one measurement as "name: value unit", adding " &lt; angle°" for phasors. Name, type
    /// and unit are fixed at construction, while value and angle change on each update.
    /// </summary>
    public class MeasurementLine
    {
        private String type = "Type";
        private String name = "Name";
        /// <summary>
        /// Until update runs, text() prints these literal placeholders for the value and, for
        /// phasors, the angle.
        /// </summary>
        private String value = "Value";
        private String unit = "unit";
        private String angle = "angle";

       
        public MeasurementLine(String Name, String Type, String Unit)
        {
            name = Name;
            type = Type;
            unit = Unit;
        }

        public string text()
        {
            String line;
            line = name + ": " + value + " " + unit;
            // Only the exact string "Phasor" adds an angle, and getProperties produces that string
            // for phasor channels. Example: name U1, value 12.3, unit kV and angle 30 give "U1:
            // 12.3 kV < 30°" followed by a newline.
            if (type == "Phasor")
            {
                line += " < " + angle + "°";
            }
            // The trailing newline lets GeoControl concatenate the lines straight into a
            // multi-line label.
            line += "\n";
            return line;
        }

        public void update(IxChannelData mvalue)
        {
            // The "##.#" pattern keeps one decimal, so 12.34 becomes "12.3". The angle is
            // formatted the same way even for non-phasor channels, where text() ignores it.
            value = mvalue.Value.ToString("##.#");
            angle = mvalue.Angle.ToString("##.#");
        }
    }

 /// <summary>
 /// Window that lists channel values; it implements IxChannelDataCallback so a channel data
 /// provider can deliver data to it.
 /// </summary>
 public class GeoControl : GeoControlForm, IxGeoControl, IxChannelDataCallback
    {
      
        /// <summary>
        /// Chart measurement definitions that getProperties searches by id. The list is empty
        /// unless a subclass assigns it, as GeoToolTip does.
        /// </summary>
        protected List<IChartMeasurement> _chart = new List<IChartMeasurement>();
        /// <summary>
        /// Pointer position, in window coordinates, recorded when a drag begins.
        /// </summary>
        private Point _p = new Point();
        private bool _drag = false;
        private bool _transparent = false;
        /// <summary>
        /// Channel ids this control shows; ChannelIds exposes them for subscription.
        /// </summary>
        protected List<long> _measurements = new List<long>();
        private long _currentTime = 0;
        /// <summary>
        /// One display line per id found in _chart; the dictionary keys reduce duplicate ids to a
        /// single line.
        /// </summary>
        private Dictionary<long, MeasurementLine> _lines = new Dictionary<long, MeasurementLine>();
        private string _geoPartnerId = "";
        private string _name = "";
        private Point _startPos = new Point(0, 0);
        private long _callBackHandle = -1;
        /// <summary>
        /// Last container received in OnReceive, kept so OnLocatorChange can re-read values at
        /// another time without new data.
        /// </summary>
        private IxChannelDataContainer _container = null;
        private Label _label = new Label();
        private bool _open = false;
        private bool _start = false;

         public System.Collections.Generic.IEnumerable<long> ChannelIds
        {
            get { return _measurements; }
        }

       
        /// <summary>
        /// Moves the window by the pointer's offset from the press point. Because e.Location is
        /// relative to the window, the pointer sits at _p again after the move, so _p need not
        /// change. Example: pressed at (10,10) with the pointer now at (15,12) gives dx=-5 and
        /// dy=-2, so the window moves 5 right and 2 down.
        /// </summary>
        private void xMouseMove(object sender, MouseEventArgs e)
        {
            if (_drag)
            {
                int dx = _p.X - e.Location.X;
                int dy = _p.Y - e.Location.Y;

                Point p = new Point(this.Location.X - dx, this.Location.Y - dy);
                this.MoveTo(p);
            }
        }

        private void xMouseUp(object sender, MouseEventArgs e)
        {
            if (_drag)
            {
                _drag = false;
            }
        }

        /// <summary>
        /// Starts a drag only if none is active, so a second press during a drag keeps the first
        /// anchor.
        /// </summary>
        private void xMouseDown(object sender, MouseEventArgs e)
        {
            if (!_drag)
            {
                _drag = true;
                _p = e.Location;
            }
        }


        /// <summary>
        /// The drag handlers are wired first. AddRange fills this control's own list, so later
        /// changes to the caller's list do not reach it.
        /// </summary>
        public GeoControl(string name, string GeoPartnerId, List<long> measurements, Point startPos)
        {
            this.MouseUp += new MouseEventHandler(xMouseUp);
            this.MouseDown += new MouseEventHandler(xMouseDown);
            this.MouseMove += new MouseEventHandler(xMouseMove);
            this._measurements.AddRange(measurements);
            this._startPos = startPos;
            this._geoPartnerId = GeoPartnerId;
            _lines.Clear();
            _label.Text = "";
            _label.AutoSize = true;
            _name = name;
            // With GrowAndShrink and AutoSize the window follows the label's size, but never
            // shrinks below the 120x35 minimum.
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.AutoSize = true;
            this.MinimumSize = new Size(120, 35);
            AddContent(_label);
            // Here _chart is still the empty list from its initializer, even for GeoToolTip, whose
            // constructor body runs later, so this call adds no lines.
            createLines();
            TopMost = true;
        }

        public bool IsOpen()
        {
            return _open;       
        }

        public bool IsRunning()
        {
            return _start;
        }

        public void Start()
        {
            _start = true;
        }

        public void Stop()
        {
            _start = false;
        }

        /// <summary>
        /// Switches TransparencyKey to LemonChiffon when on and to White when off; pixels in the
        /// key colour are drawn see-through. Setting the current value again changes nothing.
        /// </summary>
        public bool Transparent
        {
            get
            {
                return _transparent;
            }
            set
            {
                if (value != _transparent)
                {
                    _transparent = value;
                    if (_transparent)
                    {
                        TransparencyKey = Color.LemonChiffon;
                    }
                    else
                    {
                        TransparencyKey = Color.White;
                    }
                }
            }
        }

        public void MoveTo(System.Drawing.Point point)
        {
            this.Location = point;
        }

        public Point StartPos
        {
            get
            {
                return _startPos;
            }
        }

        public string GeoItemPartnerId
        {
            get
            {
                return _geoPartnerId;
            }
        }

        /// <summary>
        /// Empties the id list and the lines and resets the handle. The label keeps its text until
        /// updatelabel next runs.
        /// </summary>
        public void initCallbacks()
        {
            _measurements.Clear();
            _lines.Clear();
            _callBackHandle = -1;
        }

        public void OnRequestMessage(long MessageType, long Message)
        {

        }

        /// <summary>
        /// Takes a new time position from the provider. With no container yet it does nothing.
        /// Otherwise every channel in the stored container is read at NextBestTime for the new
        /// time, matching lines are updated and the label is redrawn. Channels without a line are
        /// skipped.
        /// </summary>
        public void OnLocatorChange(long currentLocator)
        {
            _currentTime = currentLocator;
            if (_container != null)
            {
                foreach (long id in _container.ChannelIds())
                {
                    IxChannelData value = _container.Value(id, _container.NextBestTime(_currentTime));
                    if (value != null)
                    {
                        foreach (var l in _lines)
                        {
                            if (l.Key == id)
                            {
                                l.Value.update(value);
                            }
                        }
                    }
                }
                updatelabel();
            }
        }

        /// <summary>
        /// Joins all line texts in dictionary order and sets the label height to 15 pixels per
        /// line, so 3 lines give 45. It then brings the window to the front and repaints it at
        /// once; like any WinForms control access, this belongs on the UI thread.
        /// </summary>
        private void updatelabel()
        {
            String Label = "";
            foreach (var m in _lines)
            {
                Label += m.Value.text();
            }
            _label.Height = _lines.Count * 15;
            _label.Text = Label;
            this.BringToFront();
            this.Refresh();
        }

        /// <summary>
        /// Stores a non-null container and applies its values at the current time, as
        /// OnLocatorChange does. The label is redrawn even for null, using the values already held.
        /// </summary>
        public void OnReceive(IxChannelDataContainer container)
        {
            if (container != null)
            {
                _container = container;
                foreach (long id in container.ChannelIds())
                {
                    IxChannelData value = container.Value(id, container.NextBestTime(_currentTime));
                    if (value != null)
                    {
                        foreach (var l in _lines)
                        {
                            if (l.Key == id)
                            {
                                l.Value.update(value);
                            }
                        }
                    }
                }
            }
            updatelabel();
        }

        public IEnumerable<long> Measurements
        {
            get
            { return _measurements; }
        }

        /// <summary>
        /// Rebuilds the lines from _measurements. Ids missing from _chart are skipped, and a
        /// repeated id keeps its first line. The label is cleared, sized 280 pixels wide with 15
        /// pixels per line, and redrawn, so new lines show their placeholder text until data
        /// arrives.
        /// </summary>
        protected void createLines()
        {
            _lines.Clear();
            foreach (long id in _measurements)
            {
                String name = "";
                String type = "";
                String unit = "";
                bool found = getProperties(id, out name, out type, out unit);
                if (found)
                {
                    MeasurementLine line = new MeasurementLine(name, type, unit);
                    if (!_lines.ContainsKey(id))
                    {
                        _lines.Add(id, line);
                    }
                }

            }
            _label.Text = "";
            _label.Size = new Size(280, _lines.Count * 15);
            updatelabel();
        }

        /// <summary>
        /// Searches _chart in order, and the first entry with a matching ID wins. CType maps to
        /// "Analog", "Phasor" or "Digital"; any other kind gives an empty type, and a null UType
        /// gives an empty unit. When no entry matches, all outputs are empty and the method returns
        /// false.
        /// </summary>
        private bool getProperties(long id, out String Name, out String Type, out String Unit)
        {
            bool found = false;
            foreach (var m in _chart)
            {
                if (m.ID == id)
                {
                    Type = "";
                    Name = m.Name;
                    if (m.CType == eChannelDataType.Analog)
                    {
                       Type = "Analog";

                    }

                    else if (m.CType == eChannelDataType.Phasor)
                    {
                      Type = "Phasor";
                    }
                    else if (m.CType == eChannelDataType.Digital)
                    {
                        Type = "Digital";
                    }
                    Unit = m.UType != null ? m.UType.Unit : "";
                    found = true;
                    return found;
                }
            }
            Name = "";
            Type = "";
            Unit = "";
            return false;
        }

        /// <summary>
        /// These explicit interface members forward to the form's own Show, Hide and Visible.
        /// </summary>
        void IxGeoControl.Show()
        {
            this.Show();
        }

        void IxGeoControl.Hide()
        {
            this.Hide();
        }

        bool IxGeoControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
    }

    /// <summary>
    /// Tooltip variant that starts with no ids and reads its measurement definitions from the
    /// configuration service.
    /// </summary>
    public class GeoToolTip : GeoControl
    {
        public GeoToolTip(IConfigurationService config)
            : base("GeoToolTip", "", new List<long>(), new System.Drawing.Point(0, 0))
        {
            // Assigned after the base constructor has run, so lines appear only once
            // setMeasurementIds is called.
            this._chart = config.ChartMeasurementList;
        }

        /// <summary>
        /// Replaces the id list and rebuilds the lines and the label. Values already shown are
        /// lost, and the placeholders return until data arrives.
        /// </summary>
        public void setMeasurementIds(System.Collections.Generic.IEnumerable<long> measurements)
        {
            _measurements.Clear();
            _measurements.AddRange(measurements);
            createLines();
        }
    }

 
}
