/*
 * Holds everything tied to one plotted signal: its measurement id and class, and its position by
 * row, chart, diagram and curve. It also keeps the chart control objects it draws into, Y-axis
 * range and mode settings, unit text, data-point and timestamp tracking, context menu ids and a
 * list of limits. Every property is a plain field pass-through with no checks, so keeping related
 * values consistent is up to the caller. With no constructor, references and the limit list start
 * as null and numbers as zero.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    /// <summary>
    ///  Note: Signal and diagram value are related. 
    ///  In other word, if we put a newer value into diagram, we should also put a newer value into signal.
    ///  Otherwise, the screen would show wrong values.
    /// </summary>
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CTSChartLib2_10_PQA;
    using SSIManagedLibrary;

    public class SignalTable
    {
        private string _detailedChartWorkspaceName;
        private long _measId;
        private int _row;
        private eChannelDataType _curveType;
        private eChannelDataClass _measClass;
        /// <summary>
        /// These three indexes locate the curve by position: the chart within the table, the
        /// diagram within that chart and the curve within that diagram. Nothing here ties them to
        /// the Chart, Diagram or Signal references, so both must be updated together.
        /// </summary>
        private int _chartInTable;
        private int _diagramInChart;
        private int _curveInDiagram;
        /// <summary>
        /// References to the chart control and its diagram, axis and signal objects are only stored
        /// here, not created or released, so their lifetime belongs to whoever assigned them.
        /// </summary>
        private AxCTSChartLib2_10_PQA.AxCTSChart _chart;
        private TSDIAGRAM _diagram;
        private TSAXIS _yAxis;
        /// <summary>
        /// Nullable so that "no value" and 0 can be told apart; they start as null, unlike YAxisMin
        /// and YAxisMax below, which are plain doubles and read as 0 until set.
        /// </summary>
        private double? _yMin = null;
        private double? _yMax = null;
        private bool _yAxisEnabled;
        private YAxisSettingsEnum _setting;
        private bool _yAxisFullRangeAlignment;
        private double _yAxisMin;
        private double _yAxisMax;
        private string _unit;
        private TSSIGNAL _signal;
        /// <summary>
        /// Starts at 0 and changes only when a caller uses the setter; nothing here counts points
        /// automatically.
        /// </summary>
        private long _numberOfReceivedDataPoints;
        private double _maxValueInPhasorSignal;
        /// <summary>
        /// The two timestamps differ in type. Assigning LastTimestamp to NewestTimestamp converts
        /// long to double implicitly and loses precision above 2^53, while the reverse needs an
        /// explicit cast that drops any fraction.
        /// </summary>
        private long _lastTimestamp;
        private double _newestTimestamp;
        /// <summary>
        /// The handler is stored by reference, and the menu and submenu ids beside it are plain
        /// shorts kept independently of it.
        /// </summary>
        private ContextMenuHandler _contextMenu;
        private short _menuId;
        private short _subMenuId;
        /// <summary>
        /// Null until a list is assigned; each entry names a diagram signal number, a limit type
        /// and a value. The getter returns the stored list itself, so additions made through it are
        /// shared.
        /// </summary>
        private List<SignalLimitTable> _signalLimitList;

        public string DetailedChartWorkspaceName
        {
            get { return _detailedChartWorkspaceName; }
            set { _detailedChartWorkspaceName = value; }
        }

        public long MeasurementId
        {
            get { return _measId; }
            set { _measId = value; }
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public eChannelDataType CurveType
        {
            get { return _curveType; }
            set { _curveType = value; }
        }

        public eChannelDataClass MeasurementClass
        {
            get { return _measClass; }
            set { _measClass = value;}
        }

        public int ChartInTable
        {
            get { return _chartInTable; }
            set { _chartInTable = value; }
        }

        public int DiagramInChart
        {
            get { return _diagramInChart; }
            set { _diagramInChart = value; }
        }

        public int CurveInDiagram
        {
            get { return _curveInDiagram; }
            set { _curveInDiagram = value; }
        }


        public AxCTSChartLib2_10_PQA.AxCTSChart Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        public TSDIAGRAM Diagram
        {
            get { return _diagram; }
            set { _diagram = value; }
        }


        public TSAXIS YAxis
        {
            get { return _yAxis; }
            set { _yAxis = value;}
        }

        public double? YMin
        {
            get { return _yMin; }
            set { _yMin = value; }
        }

        public double? YMax
        {
            get { return _yMax; }
            set { _yMax = value; }
        }

        public bool YAxisEnabled
        {
            get { return _yAxisEnabled; }
            set { _yAxisEnabled = value; }
        }

        public YAxisSettingsEnum YAxisSetting
        {
            get { return _setting; }
            set { _setting = value; }
        }

        public bool YAxisFullRangeAlignment
        {
            get { return _yAxisFullRangeAlignment; }
            set { _yAxisFullRangeAlignment = value; }
        }

        public double YAxisMin
        {
            get { return _yAxisMin; }
            set { _yAxisMin = value; }
        }

        public double YAxisMax
        {
            get { return _yAxisMax; }
            set { _yAxisMax = value; }
        }

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public TSSIGNAL Signal
        {
            get { return _signal; }
            set { _signal = value; }
        }

        /// <summary>
        /// Used by phasor measurement for searching max phi value
        /// </summary>
        public double MaxValueInPhasorSignal
        {
            get { return _maxValueInPhasorSignal; }
            set { _maxValueInPhasorSignal = value; }
        }

        public long NumberOfReceivedDataPoints
        {
            get { return _numberOfReceivedDataPoints; }
            set { _numberOfReceivedDataPoints = value; }
        }

        public long LastTimestamp
        {
            get { return _lastTimestamp; }
            set { _lastTimestamp = value; }
        }

        public double NewestTimestamp
        {
            get { return _newestTimestamp; }
            set { _newestTimestamp = value; }
        }

        public ContextMenuHandler ContextMenu
        {
            get { return _contextMenu; }
            set { _contextMenu = value; }
        }

        public short MenuId
        {
            get { return _menuId; }
            set { _menuId = value; }
        }

        public short SubMenuId
        {
            get { return _subMenuId; }
            set { _subMenuId = value; }
        }
        
        public List<SignalLimitTable> SignalLimitList
        {
            get { return _signalLimitList; }
            set { _signalLimitList = value; }
        }
    }
}
