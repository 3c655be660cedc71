/*
 * A WinForms user control that stacks a calendar time-period strip above a single-signal chart,
 * with a two-label legend column beside the chart. The strip's chart is switched off, so it only
 * picks time ranges. Each range it reports is handled by `__Chart_TimeRangeChanged`, which resizes
 * the chart's X range, moves the three cursors and then calls `TimeRangeChangedHandler`.
 * `initCTSChart` sets up diagram 0 and its signal 0, and the limit, name, colour and data members
 * later address them by those indexes. The fields `__Limit`, `__SignalColor`, `__RangeLeft`,
 * `__RangeRight` and `__SelectorIndex` carry state between these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services;

using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;

namespace Siemens.Energy.Siguard.UI.Domain.PSSModule
{
  public class PSSChartControl : UserControl
  {
    /// <summary>
    /// Invoked with no null check: `SelectionChangingHandler` runs on every cursor move and
    /// `TimeRangeChangedHandler` at the end of every calendar range change, so both must be
    /// assigned before the chart raises events.
    /// </summary>
    public VoidHandler SelectionChangingHandler;
    public VoidHandler SelectionChangedHandler;
    public VoidHandler TimeRangeChangedHandler;

    #region Construction / Destruction

    /// <summary>
    /// Last range applied; `__RangeRight` is the base for the shift offset when the calendar moves
    /// the range without changing the period size.
    /// </summary>
    private double __RangeLeft;
    private double __RangeRight;
    private bool __LeftSelectorVisible;
    private bool __RightSelectorVisible;
    private bool __CurrentTimeSelectorVisible;
    /// <summary>
    /// Last known time-period selector index, compared with the calendar's current selection to
    /// tell a shifted range from a grown one.
    /// </summary>
    private int __SelectorIndex;
    /// <summary>
    /// Threshold shared by the limit line, violation colouring and `SetPSSColors`; it stays 0 until
    /// `SetPSSLimit` runs.
    /// </summary>
    private double __Limit;
    private SignalColor __SignalColor = new SignalColor();
    /// <summary>
    /// X positions of the calendar title bar: the start is fixed at 140 and the end follows the
    /// chart width plus 90.
    /// </summary>
    private int _calendarControlStartPos;
    private int _calendarControlEndPos;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel __ChartControlTableLayoutPanel;
    private AxCTSChartLib2_10_PQA.AxCTSChart __CalendarControl;
    private System.Windows.Forms.TableLayoutPanel __LegendTableLayoutPanel;
    private System.Windows.Forms.Label __CriticalLabel;
    private System.Windows.Forms.Label __OKLabel;
    private AxCTSChartLib2_10_PQA.AxCTSChart __Chart;

    /// <summary>
    /// Configures the calendar control as a picker only (chart off, zero diagrams and signals,
    /// period selector index 5) and routes its range events and the chart's cursor events to this
    /// control.
    /// </summary>
    public PSSChartControl()
    {
      InitializeComponent();

      __CalendarControl.BackColor = Color.FromArgb(239, 239, 239);
      __CalendarControl.ChartOff = true;
      __CalendarControl.ChartSelectionOff = true;
      __CalendarControl.EnableInternalContextMenu = false;
      __CalendarControl.ShowCalendarControl = true;
      __CalendarControl.ShowTimePeriodSelector = true;
      __CalendarControl.EnableTimeRangePickerControl = false;
      __CalendarControl.DeactiveWholeArchive();
      __CalendarControl.DisableCalendarControl = false;
      __CalendarControl.ShowYScrollbar = false;
      __CalendarControl.ShowXScrollbar = false;
      __CalendarControl.SetTimePeriodSelector(5);
      __CalendarControl.DeactiveUndefineAndYear();
      __CalendarControl.NumDiagrams = 0;
      __CalendarControl.NumSignals = 0;
      // The handler is attached to the calendar control's event, not the chart's, despite its
      // name.
      __CalendarControl.TimeRangeChanged += __Chart_TimeRangeChanged;

      __Chart.ShowYScrollbar = false;
      __Chart.ShowXScrollbar = false;
      __Chart.CursorPosOnTimeRangeChanged = true;
      __Chart.CursorMoved += __Chart_CursorMoved;
    }

    ~PSSChartControl()
    {
      __Chart.Dispose();
      __CalendarControl.Dispose();
    }

    /// <summary>
    /// Index 3 is the only background index that also switches the calendar text to light gray. The
    /// Y axis is fixed to 0–1.25 with no labels, and the legend column stands in for the scale.
    /// </summary>
    public void initCTSChart(short ctsCellBackColor)
    {
      short bgcolor_index = ctsCellBackColor;
      _calendarControlStartPos = 140;
      // Example: a chart width of 530 gives a title bar end of 620.
      _calendarControlEndPos = 90 + __Chart.Width;
      __CalendarControl.SetCalendarTitleBarXPos(_calendarControlStartPos, _calendarControlEndPos);
      if (3 == bgcolor_index)
      {
        __CalendarControl.CalendarForeGroundColor = Color.LightGray;
      }
      __Chart.AlwaysShowSelection = false;
      __Chart.CtlEditMode = false;
      __Chart.ShowSelection = false;
      __Chart.ShowXScrollbar = false;
      __Chart.ShowYScrollbar = false;
      __Chart.MaintainFontAspectRatio = true;
      __Chart.CellBackGround = bgcolor_index;
      __Chart.BackColor = Color.FromArgb(239, 239, 239);
      __Chart.Language = 1;
      __Chart.ShowCalendarControl = false;
      __Chart.ShowTimePeriodSelector = false;
      __Chart.EnableTimeRangePickerControl = false;
      __Chart.NumDiagrams = 1;
      __Chart.NumSignals = 2;
      __Chart.Caption = "";
      __Chart.XUnit = "";
      __Chart.XName = "";
      __Chart.ChartSelectionOff = true;
      __Chart.EnableInternalContextMenu = false;
      __Chart.Cursor1Enabled = true;
      __Chart.Cursor1Color = PSSChartColors.Cursor1Color;
      __Chart.Cursor1LineStyle = 0;
      __Chart.Cursor1LineWidth = 3;
      __Chart.Cursor1Interactive = true;
      __Chart.Cursor1Handle = 1;
      __Chart.Cursor2Enabled = true;
      __Chart.Cursor2Color = PSSChartColors.Cursor2Color;
      __Chart.Cursor2LineStyle = 0;
      __Chart.Cursor2LineWidth = 3;
      __Chart.Cursor2Interactive = true;
      __Chart.Cursor2Handle = 2;
      __Chart.Cursor3Enabled = true;
      __Chart.Cursor3Color = PSSChartColors.Cursor3Color;
      __Chart.Cursor3LineStyle = 0;
      __Chart.Cursor3LineWidth = 3;
      __Chart.Cursor3Handle = 3;
      TSDIAGRAM diagram = __Chart.Diagram(0);
      diagram.ShowName = false;
      diagram.EnableXAxis = true;
      diagram.Type = 1;
      diagram.XAxisType = 260;
      diagram.XAxis().ScaleUnit = false;
      diagram.GridZOrder = 0;
      diagram.NumYAxis = 1;
      diagram.YAxis(0).Begin = 0.0;
      diagram.YAxis(0).End = 1.25;
      diagram.YAxis(0).Min = 0.0;
      diagram.YAxis(0).Max = 1.25;
      diagram.YAxis(0).ShowGridLines = false;
      diagram.YAxis(0).ScaleUnit = false;
      diagram.YAxis(0).ShowTickLabels = false;
      diagram.YAxis(0).Divisions = 3;
      diagram.YAxis(0).Unit = "";
      diagram.YAxis(0).Name = "";
      diagram.DrawHorizontalLine(0, __Limit, 1, "", (uint)ColorTranslator.ToWin32(PSSChartColors.LimitLineColor));
      diagram.SetHorizontalLineZOrder(0);

      diagram.NumSignals = 1;
      TSSIGNAL pss = diagram.Signals(0);
      diagram.AddSignal(pss);
      pss.Type = 1;
      pss.ClearAll();
      pss.Name = "PSS";
      pss.XUnit = "";
      pss.YUnit = "";
      pss.Color = (uint)ColorTranslator.ToWin32(PSSChartColors.SignalColorNormalReal);
      pss.EnableFill = false;
      pss.LineStyle = 0;
      pss.LineWidth = 1;
      pss.Interactive = false;
    }

    #endregion

    #region public Things

    public void SetPSSLimit(double limit)
    {
      __Limit = limit;
      TSDIAGRAM diagram = __Chart.Diagram(0);
      diagram.RepresentSignalViolations(limit, 1, (uint)ColorTranslator.ToOle(__SignalColor.Critical), (uint)ColorTranslator.ToOle(PSSChartColors.BackgroundColorCritical));
      diagram.DrawHorizontalLine(0, limit, 1, "", (uint)ColorTranslator.ToWin32(PSSChartColors.LimitLineColor));
      diagram.SetHorizontalLineZOrder(0);
      __Chart.Refresh();
    }

    /// <summary>
    /// Renames signal 0 without refreshing, so the new name appears on the chart's next repaint.
    /// </summary>
    public void SetPSSName(string name)
    {
      TSDIAGRAM diagram = __Chart.Diagram(0);
      TSSIGNAL pss = diagram.Signals(0);
      pss.Name = name;
    }

    /// <summary>
    /// Copies the two colour values into the control's own instance instead of keeping the caller's
    /// object. It then reapplies the violation colouring at the stored limit.
    /// </summary>
    public void SetPSSColors(SignalColor sigColor)
    {
      __SignalColor.Normal = sigColor.Normal;
      __SignalColor.Critical = sigColor.Critical;
      TSDIAGRAM diagram = __Chart.Diagram(0);

      diagram.RepresentSignalViolations(__Limit, 1, (uint)ColorTranslator.ToOle(sigColor.Critical), (uint)ColorTranslator.ToOle(PSSChartColors.BackgroundColorCritical));
      TSSIGNAL pss = diagram.Signals(0);
      pss.Color = (uint)ColorTranslator.ToWin32(sigColor.Normal);
      __Chart.Refresh();
    }

    /// <summary>
    /// Asks `Resolution` for a value based on the visible X span and the chart's pixel width. It
    /// falls back to 300 when the width is zero or the span is not positive, such as when `XBegin`
    /// equals `XEnd`.
    /// </summary>
    public int GetResolution()
    {
      if (__Chart != null)
      {
        int chartPlotWidth = 0;
        Resolution res = new Resolution(__Chart);
        bool checkAllMonitors = false;
        if (checkAllMonitors )
        {
          chartPlotWidth = res.GetWidthOfAllMonitors;
        }
        else
        {
          chartPlotWidth = __Chart.Width;
        }
        if (0 < chartPlotWidth && 0.0 < (__Chart.XEnd - __Chart.XBegin))
        {
          int resolution = res.GetResolution(__Chart.XBegin, __Chart.XEnd, chartPlotWidth);
          return resolution;
        }
      }
      return 300;       // default
    }

    /// <summary>
    /// Write-only properties that forward to the setup and setter methods, so values can be
    /// assigned as properties.
    /// </summary>
    public short CreateCTSChart
    {
      set { initCTSChart(value); }
    }

    public double PSSLimit
    {
      set { SetPSSLimit(value); }
    }

    public string PSSName
    {
      set { SetPSSName(value); }
    }

    public int Resolution
    {
      get { return GetResolution(); }
    }

    /// <summary>
    /// The getter returns the cached flag, not the cursor's own enabled state, so the two stay in
    /// step only through this setter.
    /// </summary>
    public bool LeftSelectorVisible
    {
      get { return __LeftSelectorVisible; }
      set
      {
        __LeftSelectorVisible = value;
        __Chart.Cursor1Enabled = value;
        __Chart.Refresh();
      }
    }

    public bool RightSelectorVisible
    {
      get { return __RightSelectorVisible; }
      set
      {
        __RightSelectorVisible = value;
        __Chart.Cursor2Enabled = value;
        __Chart.Refresh();
      }
    }

    public bool CurrentTimeSelectorVisible
    {
      get { return __CurrentTimeSelectorVisible; }
      set
      {
        __CurrentTimeSelectorVisible = value;
        __Chart.Cursor3Enabled = value;
        __Chart.Refresh();
      }
    }

    /// <summary>
    /// One value drives the calendar begin and the chart's begin and minimum; the calendar's time
    /// range is then pushed again from its own bounds.
    /// </summary>
    public double RangeLeft
    {
      get { return __RangeLeft; }
      set
      {
        __RangeLeft = value;
        __CalendarControl.XBegin = __Chart.XBegin = __Chart.XMin = value;
        __CalendarControl.SetCalendarTimeRange(__CalendarControl.XBegin, __CalendarControl.XEnd);
      }
    }

    public double RangeRight
    {
      get { return __RangeRight; }
      set
      {
        __RangeRight = value;
        __Chart.XEnd = __Chart.XMax = value;
        // The calendar end is kept one unit below the chart end, and the range handler adds the 1
        // back. Example: `RangeRight` = 1000 gives chart `XEnd` 1000 and calendar `XEnd` 999, and
        // a reported end of 999 becomes 1000 again.
        __CalendarControl.XEnd = __Chart.XEnd - 1;
        __CalendarControl.SetCalendarTimeRange(__CalendarControl.XBegin, __CalendarControl.XEnd);
      }
    }

    public double LeftSelector
    {
      get { return __Chart.Cursor1XValue; }
      set
      {
        __Chart.Cursor1XValue = value;
        __Chart.Refresh();
      }
    }

    public double RightSelector
    {
      get { return __Chart.Cursor2XValue; }
      set
      {
        __Chart.Cursor2XValue = value;
        __Chart.Refresh();
      }
    }

    public double CurrentTimeSelector
    {
      get { return __Chart.Cursor3XValue; }
      set
      {
        // Keep the pointer between the left and right selectors
        value = Math.Min(value, __Chart.Cursor2XValue);
        // `Min` runs before `Max`, so if cursor 2 lies left of cursor 1, cursor 1 wins. Example:
        // with cursors at 10 and 20, 25 becomes 20 and 5 becomes 10.
        value = Math.Max(value, __Chart.Cursor1XValue);
        __Chart.Cursor3XValue = value;
        __Chart.Refresh();
      }
    }

    /// <summary>
    /// The stored index must follow the calendar, or the next range event would misread a size
    /// change.
    /// </summary>
    public int RangeSelector
    {
      get { return __SelectorIndex; }
      set
      {
        __SelectorIndex = value;
        __CalendarControl.SetTimePeriodSelector(value);
      }
    }

    public void ClearPSSCurve()
    {
      ClearPSSCurveData();
    }

    public List<IxChannelData> PSSCurveData
    {
      set { SetPSSCurveData(value); }
    }

    /// <summary>
    /// Call after the chart is resized so the calendar title bar spans the chart again.
    /// </summary>
    public void AdjustCalendarControl()
    {
      _calendarControlEndPos = 90 + __Chart.Width;
      __CalendarControl.SetCalendarTitleBarXPos(_calendarControlStartPos, _calendarControlEndPos);
    }

    /// <summary>
    /// Clamps the limit to the range 0 to ymax and splits legend rows 1 (Critical) and 2 (OK) in
    /// proportion. Example: ymax 1.25 and limit 1.0 give 20% and 80%. Nothing changes when ymax is
    /// not positive.
    /// </summary>
    public void AdjustLegend(double limit)
    {
      TSDIAGRAM diagram = __Chart.Diagram(0);
      double ymax = diagram.YAxis(0).Max;
      limit = Math.Max(limit, 0);
      limit = Math.Min(limit, ymax);
      if (0 < ymax)
      {
        __LegendTableLayoutPanel.RowStyles[1].Height = (float)(1 - limit / ymax) * 100;
        __LegendTableLayoutPanel.RowStyles[2].Height = (float)(limit / ymax) * 100;
      }
    }

    /// <summary>
    /// Each control is disposed in its own try block, so a failure on the calendar still lets the
    /// chart be disposed; errors only go to the trace.
    /// </summary>
    public void RemoveCTSChart()
    {
      try
      {
        __CalendarControl.Dispose();
      }
      catch ( Exception e)
      {
        Trace.WriteLine("Error on disposing PSS chart: " + e.Message + e.StackTrace);
      }
      try
      {
        __Chart.Dispose();
      }
      catch ( Exception e)
      {
        Trace.WriteLine("Error on disposing PSS chart: " + e.Message + e.StackTrace);
      }
    }

    private void __Chart_CursorMoved(object sender, EventArgs e)
    {
      AxCTSChart ctschart = (AxCTSChart)sender;

      SelectionChangingHandler();
    }

    #endregion

    #region private Things

    /// <summary>
    /// Adds 1 to the reported end to undo the one-unit offset set by `RangeRight`. The X range is
    /// widened first, so the cursor positions set below already lie within the chart's limits.
    /// </summary>
    private void __Chart_TimeRangeChanged(object sender, _DCTSChartEvents_TimeRangeChangedEvent e)
    {
      // Retrieve data
      double start = e.start;
      double end = e.end + 1;

      if (start < __Chart.XBegin)
      {
        __Chart.XBegin = __Chart.XMin = start;
      }
      if (end > __Chart.XEnd)
      {
        __Chart.XEnd = __Chart.XMax = end;
      }

      // Update data dependent things and inform parents
      int curSel = __CalendarControl.GetCalendarTimePeriodSelectorCurSel();
      // Same period size means the range slid. All three cursors move by the same offset, for
      // example an old right of 1000 and a new end of 1060 shift each by 60. The two outer cursors
      // move first so the clamp in `CurrentTimeSelector` works against their new positions.
      if (__SelectorIndex == curSel)
      {
        // Range size did not change
        double offset = end - __RangeRight;
        this.RightSelector += offset;
        this.LeftSelector += offset;
        this.CurrentTimeSelector += offset;
      }
      else if (__SelectorIndex <= curSel && __SelectorIndex < curSel)
      {
        // Range size grew
        this.RightSelector = end;
        this.LeftSelector = start;
        this.CurrentTimeSelector = (start + end) / 2;
      }
      // Records the new state, then sets the X range exactly to the reported span; this also
      // narrows it if the span shrank.
      __SelectorIndex = curSel;
      __RangeLeft = start;
      __RangeRight = end;
      __Chart.XBegin = __Chart.XMin = start;
      __Chart.XEnd = __Chart.XMax = end;

      __Chart.Refresh();
      __CalendarControl.Refresh();
      TimeRangeChangedHandler();
    }

    /// <summary>
    /// Clears the points and both kinds of invalid-X markers of signal 0; any exception is printed
    /// to the console and swallowed.
    /// </summary>
    private void ClearPSSCurveData()
    {
      try
      {
        TSDIAGRAM diagram = __Chart.Diagram(0);
        TSSIGNAL pss = diagram.Signals(0);
        pss.ClearAll();
        pss.RemoveAllInvalidX();
        pss.RemoveAllDrawInvalidX();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
    }
    /// <summary>
    /// Appends points to the existing signal without clearing it first. Each sample becomes either
    /// a min/max pair at one time or a single `Value` point, marked by its quality.
    /// </summary>
    private void SetPSSCurveData(List<IxChannelData> values)
    {

      short CHART_INTERVAL_DURATION = 1000;


      try
      {
        TSDIAGRAM diagram = __Chart.Diagram(0);
        TSSIGNAL pss = diagram.Signals(0);

        foreach (IxChannelData pssPoint in values)
        {
          // Example: min 0.2 and max 0.5 give two points, while min 0 with max 0.5, or equal min
          // and max, fall to the single-point branch.
          if (!(0 == pssPoint.MinValue) & !(0 == pssPoint.MaxValue) & (pssPoint.MaxValue != pssPoint.MinValue))
          {
            // Add both points
            switch (pssPoint.Quality)
            {
              case eChannelDataQualityEnum.NO_ERROR:
                {
                  pss.SetValue(pssPoint.dTime, pssPoint.MaxValue);
                  pss.SetValue(pssPoint.dTime, pssPoint.MinValue);
                  break;
                }
              // `InvalidY` is set to this point's value only while the point and its invalid-X
              // marker are added, then restored to `Double.MaxValue`.
              case eChannelDataQualityEnum.SYNC_ERROR:
                {
                  pss.InvalidY = pssPoint.MinValue;
                  pss.SetValue(pssPoint.dTime, pssPoint.MinValue);
                  pss.SetValue(pssPoint.dTime, pssPoint.MaxValue);
                  pss.AddInvalidX(pssPoint.dTime);
                  pss.InvalidY = Double.MaxValue;
                  break;
                }
              case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                {
                  pss.SetValue(pssPoint.dTime, pssPoint.MinValue);
                  pss.SetValue(pssPoint.dTime, pssPoint.MaxValue);
                  pss.AddInvalidX(pssPoint.dTime);
                  pss.DrawInvalidX(pssPoint.dTime);
                  break;
                }
              // PMU errors and any other quality add no point here; in the single-point branch,
              // qualities without a case are dropped the same way.
              case eChannelDataQualityEnum.PMU_ERROR:
              default:
                break;
            }
          }
          else
          {
            // Only add one point
            switch (pssPoint.Quality)
            {
              case eChannelDataQualityEnum.NO_ERROR:
                {
                  pss.SetValue(pssPoint.dTime, pssPoint.Value);
                }
                break;
              case eChannelDataQualityEnum.SYNC_ERROR:
                {
                  pss.InvalidY = pssPoint.Value;
                  pss.SetValue(pssPoint.dTime, pssPoint.Value);
                  pss.AddInvalidX(pssPoint.dTime);
                  pss.InvalidY = Double.MaxValue;
                }
                break;
              case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                {
                  pss.SetValue(pssPoint.dTime, pssPoint.Value);
                  pss.AddInvalidX(pssPoint.dTime);
                  pss.DrawInvalidX(pssPoint.dTime);
                }
                break;
            }
          }
        }
        __Chart.Refresh();

        // Trimming starts only at 11000 points. The first 1000 points are removed when the point
        // at index 1000 lies before the visible start, and the last 1000 when the point 1000 from
        // the end lies past the visible end.
        if (10000 + CHART_INTERVAL_DURATION <= pss.GetNumData())
        {
          if (__Chart.XBegin > pss.GetXData(CHART_INTERVAL_DURATION))
          {
            pss.RemoveDataBlock(0, CHART_INTERVAL_DURATION);
          }
          if (__Chart.XEnd < pss.GetXData((short)(pss.GetNumData() - CHART_INTERVAL_DURATION)))
          {
            pss.RemoveDataBlock(pss.GetNumData() - CHART_INTERVAL_DURATION, pss.GetNumData());
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }

    }

    /// <summary>
    /// Disposes the designer components container before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out an outer table with a 100-pixel legend column and a filling chart column. The
    /// calendar spans both columns in the 80-pixel first row. The legend table has a 10-pixel top
    /// row, two 50% rows for the Critical and OK labels that `AdjustLegend` resizes, and a 50-pixel
    /// bottom row.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PSSChartControl));
      this.__ChartControlTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.__CalendarControl = new AxCTSChartLib2_10_PQA.AxCTSChart();
      this.__LegendTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.__CriticalLabel = new System.Windows.Forms.Label();
      this.__OKLabel = new System.Windows.Forms.Label();
      this.__Chart = new AxCTSChartLib2_10_PQA.AxCTSChart();
      this.__ChartControlTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.__CalendarControl)).BeginInit();
      this.__LegendTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.__Chart)).BeginInit();
      this.SuspendLayout();
      // 
      // _chartControlTableLayoutPanel
      // 
      this.__ChartControlTableLayoutPanel.ColumnCount = 2;
      this.__ChartControlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
      this.__ChartControlTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.__ChartControlTableLayoutPanel.Controls.Add(this.__CalendarControl, 0, 0);
      this.__ChartControlTableLayoutPanel.Controls.Add(this.__LegendTableLayoutPanel, 0, 1);
      this.__ChartControlTableLayoutPanel.Controls.Add(this.__Chart, 1, 1);
      this.__ChartControlTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.__ChartControlTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.__ChartControlTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.__ChartControlTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 50);
      this.__ChartControlTableLayoutPanel.Name = "__ChartControlTableLayoutPanel";
      this.__ChartControlTableLayoutPanel.RowCount = 2;
      this.__ChartControlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
      this.__ChartControlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.__ChartControlTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.__ChartControlTableLayoutPanel.Size = new System.Drawing.Size(650, 285);
      this.__ChartControlTableLayoutPanel.TabIndex = 0;
      // 
      // _calendarControl
      // 
      this.__ChartControlTableLayoutPanel.SetColumnSpan(this.__CalendarControl, 2);
      this.__CalendarControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.__CalendarControl.Location = new System.Drawing.Point(0, 0);
      this.__CalendarControl.Margin = new System.Windows.Forms.Padding(0);
      this.__CalendarControl.Name = "__CalendarControl";
      this.__CalendarControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("__CalendarControl.OcxState")));
      this.__CalendarControl.Size = new System.Drawing.Size(650, 80);
      this.__CalendarControl.TabIndex = 5;
      this.__CalendarControl.TabStop = false;
      // 
      // _legendTableLayoutPanel
      // 
      this.__LegendTableLayoutPanel.ColumnCount = 1;
      this.__LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.__LegendTableLayoutPanel.Controls.Add(this.__CriticalLabel, 0, 1);
      this.__LegendTableLayoutPanel.Controls.Add(this.__OKLabel, 0, 2);
      this.__LegendTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.__LegendTableLayoutPanel.Location = new System.Drawing.Point(0, 80);
      this.__LegendTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.__LegendTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 180);
      this.__LegendTableLayoutPanel.Name = "__LegendTableLayoutPanel";
      this.__LegendTableLayoutPanel.RowCount = 4;
      this.__LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
      this.__LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.__LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.__LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
      this.__LegendTableLayoutPanel.Size = new System.Drawing.Size(100, 205);
      this.__LegendTableLayoutPanel.TabIndex = 1;
      // 
      // _criticalLabel
      // 
      this.__CriticalLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.__CriticalLabel.AutoSize = true;
      this.__CriticalLabel.Location = new System.Drawing.Point(62, 39);
      this.__CriticalLabel.Margin = new System.Windows.Forms.Padding(0);
      this.__CriticalLabel.MinimumSize = new System.Drawing.Size(0, 12);
      this.__CriticalLabel.Name = "__CriticalLabel";
      this.__CriticalLabel.Size = new System.Drawing.Size(38, 13);
      this.__CriticalLabel.TabIndex = 0;
      this.__CriticalLabel.Text = "Critical";
      // 
      // _okLabel
      // 
      this.__OKLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.__OKLabel.AutoSize = true;
      this.__OKLabel.Location = new System.Drawing.Point(78, 111);
      this.__OKLabel.Margin = new System.Windows.Forms.Padding(0);
      this.__OKLabel.MinimumSize = new System.Drawing.Size(0, 12);
      this.__OKLabel.Name = "__OKLabel";
      this.__OKLabel.Size = new System.Drawing.Size(22, 13);
      this.__OKLabel.TabIndex = 1;
      this.__OKLabel.Text = "OK";
      // 
      // _chart
      // 
      this.__Chart.Dock = System.Windows.Forms.DockStyle.Fill;
      this.__Chart.Location = new System.Drawing.Point(100, 80);
      this.__Chart.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
      this.__Chart.MinimumSize = new System.Drawing.Size(0, 50);
      this.__Chart.Name = "__Chart";
      this.__Chart.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("__Chart.OcxState")));
      this.__Chart.Size = new System.Drawing.Size(530, 205);
      this.__Chart.TabIndex = 6;
      this.__Chart.TabStop = false;
      // 
      // PSSChartControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.BackColor = System.Drawing.SystemColors.AppWorkspace;
      this.Controls.Add(this.__ChartControlTableLayoutPanel);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.MinimumSize = new System.Drawing.Size(400, 50);
      this.Name = "PSSChartControl";
      this.Size = new System.Drawing.Size(650, 285);
      this.__ChartControlTableLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.__CalendarControl)).EndInit();
      this.__LegendTableLayoutPanel.ResumeLayout(false);
      this.__LegendTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.__Chart)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
