// Stand-in for the CTSChart ActiveX type library (CTSChartLib2_10_PQA): the diagrams, signals and axes
// of a chart. They hold what the callers set; AxCTSChart (AxCTSChart.cs) draws them.
using System;
using System.Collections.Generic;

namespace CTSChartLib2_10_PQA
{
    public interface ITSAxis
    {
        double Begin { get; set; }
        double End { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        bool AutoScaling { get; set; }
        bool Enable { get; set; }
        string Name { get; set; }
        short PolarGridAngle { get; set; }
        bool ScaleUnit { get; set; }
        string Separator { get; set; }
        bool ShowGridLines { get; set; }
        bool ShowPolarGrid { get; set; }
        bool ShowTickLabels { get; set; }
        short Divisions { get; set; }
        short Type { get; set; }
        string Unit { get; set; }
    }

    public interface TSAXIS : ITSAxis
    {
    }

    public interface ITSSignal
    {
        uint Color { get; set; }
        bool Enable { get; set; }
        bool EnableFill { get; set; }
        bool Interactive { get; set; }
        double InvalidY { get; set; }
        short LineStyle { get; set; }
        short LineWidth { get; set; }
        bool Multicoloured { get; set; }
        string Name { get; set; }
        bool ShowName { get; set; }
        bool Silhouette { get; set; }
        short Style { get; set; }
        short Type { get; set; }
        bool VisibleInGraph { get; set; }
        bool VisibleInLegend { get; set; }
        string XUnit { get; set; }
        string YUnit { get; set; }

        void SetValue(double x, double y);
        void SetData(int index, double x, double y);
        void SetValueArray(int index, double[,] values);
        double GetValue(double x);
        double GetXData(int index);
        int GetNumData();
        void RemoveDataBlock(int from, int to);
        void ClearAll();
        double GetMinYValue(double xFrom, double xTo);
        double GetMaxYValue(double xFrom, double xTo);
        void AddInvalidX(double x);
        void DrawInvalidX(double x);
        void RemoveAllInvalidX();
        void RemoveAllDrawInvalidX();
        void DrawPointerTrail(short points);
    }

    public interface TSSIGNAL : ITSSignal
    {
    }

    public interface ITSDiagram
    {
        bool AutoScale { get; set; }
        bool EnableXAxis { get; set; }
        short GridZOrder { get; set; }
        bool Legend { get; set; }
        short MinimumHeight { get; set; }
        short RelativeSize { get; set; }
        bool ShowName { get; set; }
        bool ShowXGridLines { get; set; }
        short Type { get; set; }
        short XAxisType { get; set; }
        short NumSignals { get; set; }
        short NumYAxis { get; set; }

        TSSIGNAL Signals(short index);
        TSAXIS YAxis(short index);
        TSAXIS XAxis();
        void AddSignal(TSSIGNAL signal);
        void RemoveSignal(TSSIGNAL signal);
        void AddContextMenuStrings(short id, string text);
        void AddContextSubMenuStrings(short id, short parent, string text);
        void ModifyContextMenuStrings(short id, string text);
        void DeleteContextMenuStrings(short id);
        void DrawHorizontalLine(short index, double y, short width, string text, uint color);
        void SetHorizontalLineZOrder(short order);
        void RepresentSignalViolations(double limit, short direction, uint signalColor, uint backColor);
    }

    public interface TSDIAGRAM : ITSDiagram
    {
    }

    /// <summary>An entry of a diagram's own context menu; Parent is the index of its main entry, -1 for a main entry.</summary>
    public class ContextMenuEntry
    {
        public short Id;
        public short Parent;
        public string Text;
    }

    public class TSAxisData : TSAXIS
    {
        public double Begin { get; set; }
        public double End { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool AutoScaling { get; set; }
        public bool Enable { get; set; }
        public string Name { get; set; }
        public short PolarGridAngle { get; set; }
        public bool ScaleUnit { get; set; }
        public string Separator { get; set; }
        public bool ShowGridLines { get; set; }
        public bool ShowPolarGrid { get; set; }
        public bool ShowTickLabels { get; set; }
        public short Divisions { get; set; }
        public short Type { get; set; }
        public string Unit { get; set; }

        public TSAxisData()
        {
            End = 100;
            Max = 100;
            Enable = true;
            ShowTickLabels = true;
            Unit = "";
        }
    }

    public class TSSignalData : TSSIGNAL
    {
        private readonly List<KeyValuePair<double, double>> _points = new List<KeyValuePair<double, double>>();
        private readonly List<KeyValuePair<double, double>> _trail = new List<KeyValuePair<double, double>>();
        private readonly List<double> _drawInvalidX = new List<double>();
        private short _trailPoints;

        public uint Color { get; set; }
        public bool Enable { get; set; }
        public bool EnableFill { get; set; }
        public bool Interactive { get; set; }
        public double InvalidY { get; set; }
        public short LineStyle { get; set; }
        public short LineWidth { get; set; }
        public bool Multicoloured { get; set; }
        public string Name { get; set; }
        public bool ShowName { get; set; }
        public bool Silhouette { get; set; }
        public short Style { get; set; }
        public short Type { get; set; }
        public bool VisibleInGraph { get; set; }
        public bool VisibleInLegend { get; set; }
        public string XUnit { get; set; }
        public string YUnit { get; set; }

        public TSSignalData()
        {
            Enable = true;
            LineWidth = 1;
            ShowName = true;
            VisibleInGraph = true;
            VisibleInLegend = true;
            InvalidY = double.MaxValue;
            Name = "";
            YUnit = "";
        }

        public void SetValue(double x, double y)
        {
            lock (_points)
                _points.Add(new KeyValuePair<double, double>(x, y));
        }

        public void SetData(int index, double x, double y)
        {
            lock (_points)
            {
                while (_points.Count <= index)
                    _points.Add(new KeyValuePair<double, double>(0, 0));
                _points[index] = new KeyValuePair<double, double>(x, y);
                // a phasor's pointer (from the origin at index 0) leaves its tips as a trail
                if (0 < index && 0 < _trailPoints)
                {
                    _trail.Add(_points[index]);
                    if (_trail.Count > _trailPoints)
                        _trail.RemoveRange(0, _trail.Count - _trailPoints);
                }
            }
        }

        public void SetValueArray(int index, double[,] values)
        {
            for (int i = 0; i < values.GetLength(0); i++)
                SetData(index + i, values[i, 0], values[i, 1]);
        }

        /// <summary>The y value in force at x: that of the last point at or before x (the first point's before it).</summary>
        public double GetValue(double x)
        {
            lock (_points)
            {
                double y = 0;
                for (int i = 0; i < _points.Count; i++)
                {
                    if (0 == i || _points[i].Key <= x)
                        y = _points[i].Value;
                }
                return y;
            }
        }

        public double GetXData(int index)
        {
            lock (_points)
                return _points[index].Key;
        }

        public int GetNumData()
        {
            lock (_points)
                return _points.Count;
        }

        public void RemoveDataBlock(int from, int to)
        {
            lock (_points)
            {
                from = Math.Max(0, from);
                to = Math.Min(_points.Count, to);
                if (to > from)
                    _points.RemoveRange(from, to - from);
            }
        }

        public void ClearAll()
        {
            lock (_points)
                _points.Clear();
        }

        public double GetMinYValue(double xFrom, double xTo)
        {
            return Extreme(xFrom, xTo, -1);
        }

        public double GetMaxYValue(double xFrom, double xTo)
        {
            return Extreme(xFrom, xTo, 1);
        }

        private double Extreme(double xFrom, double xTo, int sign)
        {
            lock (_points)
            {
                double result = 0;
                bool found = false;
                foreach (KeyValuePair<double, double> p in _points)
                {
                    if (p.Key >= xFrom && p.Key <= xTo && (!found || sign * (p.Value - result) > 0))
                    {
                        result = p.Value;
                        found = true;
                    }
                }
                return result;
            }
        }

        /// <summary>Only the invalid x values given to DrawInvalidX are marked.</summary>
        public void AddInvalidX(double x)
        {
        }

        public void DrawInvalidX(double x)
        {
            lock (_points)
                _drawInvalidX.Add(x);
        }

        public void RemoveAllInvalidX()
        {
        }

        public void RemoveAllDrawInvalidX()
        {
            lock (_points)
                _drawInvalidX.Clear();
        }

        /// <summary>Shows the last given number of pointer tips as a trail; 0 switches the trail off.</summary>
        public void DrawPointerTrail(short points)
        {
            lock (_points)
            {
                _trailPoints = points;
                if (_trail.Count > points)
                    _trail.RemoveRange(0, _trail.Count - points);
            }
        }

        /// <summary>Copies of the points, the trail and the marked invalid x values, for drawing.</summary>
        public void Snapshot(out KeyValuePair<double, double>[] points, out KeyValuePair<double, double>[] trail, out double[] invalidX)
        {
            lock (_points)
            {
                points = _points.ToArray();
                trail = _trail.ToArray();
                invalidX = _drawInvalidX.ToArray();
            }
        }
    }

    public class TSDiagramData : TSDIAGRAM
    {
        private readonly List<TSSIGNAL> _signals = new List<TSSIGNAL>();
        private readonly List<TSAXIS> _yAxes = new List<TSAXIS>();
        private readonly TSAXIS _xAxis = new TSAxisData();
        private readonly List<ContextMenuEntry> _menu = new List<ContextMenuEntry>();
        private readonly List<KeyValuePair<double, uint>> _horizontalLines = new List<KeyValuePair<double, uint>>();

        public bool AutoScale { get; set; }
        public bool EnableXAxis { get; set; }
        public short GridZOrder { get; set; }
        public bool Legend { get; set; }
        public short MinimumHeight { get; set; }
        public short RelativeSize { get; set; }
        public bool ShowName { get; set; }
        public bool ShowXGridLines { get; set; }
        public short Type { get; set; }
        public short XAxisType { get; set; }

        public TSDiagramData()
        {
            RelativeSize = 1;
            NumYAxis = 1;
        }

        public short NumSignals
        {
            get { lock (_signals) return (short)_signals.Count; }
            set
            {
                lock (_signals)
                    Resize(_signals, Math.Max((short)0, value), () => new TSSignalData());
            }
        }

        public short NumYAxis
        {
            get { return (short)_yAxes.Count; }
            set { Resize(_yAxes, value, () => new TSAxisData()); }
        }

        /// <summary>Adds new items up to count or cuts the list to count; a negative count leaves it as it is.</summary>
        internal static void Resize<T>(List<T> list, int count, Func<T> create)
        {
            while (list.Count < count)
                list.Add(create());
            if (0 <= count && list.Count > count)
                list.RemoveRange(count, list.Count - count);
        }

        public TSSIGNAL Signals(short index)
        {
            lock (_signals) return _signals[index];
        }

        public TSAXIS YAxis(short index)
        {
            return _yAxes[index];
        }

        public TSAXIS XAxis()
        {
            return _xAxis;
        }

        /// <summary>Shows a signal in this diagram (the signals of NumSignals are shown already).</summary>
        public void AddSignal(TSSIGNAL signal)
        {
            lock (_signals)
            {
                if (!_signals.Contains(signal))
                    _signals.Add(signal);
            }
        }

        public void RemoveSignal(TSSIGNAL signal)
        {
            lock (_signals) _signals.Remove(signal);
        }

        public void AddContextMenuStrings(short id, string text)
        {
            lock (_menu) _menu.Add(new ContextMenuEntry { Id = id, Parent = -1, Text = text });
        }

        public void AddContextSubMenuStrings(short id, short parent, string text)
        {
            lock (_menu) _menu.Add(new ContextMenuEntry { Id = id, Parent = parent, Text = text });
        }

        public void ModifyContextMenuStrings(short id, string text)
        {
            lock (_menu)
            {
                foreach (ContextMenuEntry e in _menu)
                    if (e.Id == id)
                        e.Text = text;
            }
        }

        public void DeleteContextMenuStrings(short id)
        {
            lock (_menu) _menu.RemoveAll(e => e.Id == id);
        }

        public void DrawHorizontalLine(short index, double y, short width, string text, uint color)
        {
            lock (_horizontalLines)
            {
                while (_horizontalLines.Count <= index)
                    _horizontalLines.Add(new KeyValuePair<double, uint>(0, 0));
                _horizontalLines[index] = new KeyValuePair<double, uint>(y, color);
            }
        }

        public void SetHorizontalLineZOrder(short order)
        {
            GridZOrder = order;
        }

        /// <summary>Draws the parts of the signals beyond the limit in the given colour.</summary>
        public void RepresentSignalViolations(double limit, short direction, uint signalColor, uint backColor)
        {
            ViolationLimit = limit;
            ViolationColor = signalColor;
        }

        public double? ViolationLimit { get; private set; }

        public uint ViolationColor { get; private set; }

        public TSSIGNAL[] SignalList
        {
            get { lock (_signals) return _signals.ToArray(); }
        }

        public TSAXIS[] YAxisList
        {
            get { return _yAxes.ToArray(); }
        }

        public ContextMenuEntry[] Menu
        {
            get { lock (_menu) return _menu.ToArray(); }
        }

        public KeyValuePair<double, uint>[] HorizontalLines
        {
            get { lock (_horizontalLines) return _horizontalLines.ToArray(); }
        }
    }
}
