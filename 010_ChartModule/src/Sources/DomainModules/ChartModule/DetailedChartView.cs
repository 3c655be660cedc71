/*
 * Drives a detailed chart view in which every chart, diagram, signal and axis is reached through
 * the entries of signalList, a list of measurement-id/SignalTable pairs that can repeat a key.
 * Analog and digital charts share one time range and one time-marker cursor, and the marker's
 * visibility and position are kept in _timeMarkerVisible and _currentTime so that SetTimeMarker
 * and UpdateTimeMarker can be called in either order. Phasor charts draw one pointer per
 * measurement on symmetric axes that only grow. Limit lines are extra diagram signals tracked in
 * each table's SignalLimitList, and they are drawn only for charts that have an entry in
 * workspaceList. The rest of the code tears down all charts, reports channel ids and lays out
 * rows.
 */
using System; 
using Microsoft.Practices.CompositeUI.SmartParts;
using Services = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Types = Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using DomainServInterface = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using System.ComponentModel.Design;
using System.Collections; 
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using System.Collections.Generic;
using CTSChartLib2_10_PQA;
using AxCTSChartLib2_10_PQA;
using System.Drawing;
using Siemens.Energy.Siguard.UI.Domain.ChartModule;
using System.Diagnostics;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {          
        /// <summary>
        /// Keeps the range in _chartTimeBegin/_chartTimeEnd and writes it only through entries
        /// whose DiagramInChart is 1 and CurveInDiagram is at most 1, so other curves that share
        /// that chart are not used to set it. Phasor and other curve types keep their own X range.
        /// </summary>
        public void UpdateXAxis(double XBegin, double XEnd)
        {
            _chartTimeBegin = XBegin;
            _chartTimeEnd = XEnd;
            
            foreach (KeyValuePair<long, Types.SignalTable> subItem in signalList)
            {
                if (eChannelDataType.Analog == subItem.Value.CurveType || eChannelDataType.Digital == subItem.Value.CurveType)
                {
                    if (1 == subItem.Value.DiagramInChart && subItem.Value.CurveInDiagram <= 1)
                    {
                        // The visible range and the XMin/XMax limits get the same values, so the
                        // chart shows exactly XBegin to XEnd.
                        subItem.Value.Chart.XBegin = XBegin;
                        subItem.Value.Chart.XEnd = XEnd;
                        subItem.Value.Chart.XMin = XBegin;
                        subItem.Value.Chart.XMax = XEnd;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike UpdateTimeMarker, this writes the cursor position even when the marker is being
        /// hidden. The position is the last time passed to UpdateTimeMarker, so showing the marker
        /// puts it at the current playback time at once.
        /// </summary>
        public void SetTimeMarker(bool timeMarkerVisible)
        {
            _timeMarkerVisible = timeMarkerVisible;

            foreach (KeyValuePair<long, Types.SignalTable> subItem in signalList)
            {
                if (eChannelDataType.Analog == subItem.Value.CurveType || eChannelDataType.Digital == subItem.Value.CurveType)
                {
                    if (1 == subItem.Value.DiagramInChart && subItem.Value.CurveInDiagram <= 1)
                    {
                        subItem.Value.Chart.Cursor1Enabled = _timeMarkerVisible;
                        subItem.Value.Chart.Cursor1XValue = _currentTime;
                    }
                }
            }
        }

        /// <summary>
        /// The time is stored even while the marker is hidden, so a later SetTimeMarker(true)
        /// places the cursor at the latest time and not at a stale one.
        /// </summary>
        public void UpdateTimeMarker(double currentTime)
        {
            _currentTime = currentTime;

            foreach (KeyValuePair<long, Types.SignalTable> subItem in signalList)
            {
                if (eChannelDataType.Analog == subItem.Value.CurveType || eChannelDataType.Digital == subItem.Value.CurveType)
                {
                    if (1 == subItem.Value.DiagramInChart && subItem.Value.CurveInDiagram <= 1)
                    {
                        subItem.Value.Chart.Cursor1Enabled = _timeMarkerVisible;

                        // The cursor is only moved while visible. A hidden cursor keeps its old X
                        // value until SetTimeMarker runs.
                        if (true == _timeMarkerVisible)
                        {
                            subItem.Value.Chart.Cursor1XValue = _currentTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates only the phasor entry whose key equals id, using the sample nearest to
        /// currentTime. measValues must not be null, because Count is read before anything else is
        /// checked.
        /// </summary>
        public void UpdateTimeMarker(double currentTime, long id, IList<IxChannelData> measValues, double phasorrate)
        {
            _currentTime = currentTime;

            foreach (KeyValuePair<long, Types.SignalTable> subItem in signalList)
            {
                if (eChannelDataType.Phasor == subItem.Value.CurveType)
                {
                    AxCTSChart workChart = null;
                    TSDIAGRAM workDiagram = null;
                    TSAXIS workAxis = null;
                    TSSIGNAL workSignal = null;

                    if (subItem.Key == id)
                    {
                        workChart = subItem.Value.Chart;
                        workDiagram = subItem.Value.Diagram;
                        workSignal = subItem.Value.Signal;
                        workAxis = subItem.Value.YAxis;
						
                        // With the marker hidden or no samples, the pointer is left as it was. The
                        // limit redraw and Refresh below still run.
                        if (true == _timeMarkerVisible && 0 < measValues.Count)
                        {
                            int index = GetClosestTimestampIndex(_currentTime, measValues);
                            IxChannelData measurement = measValues[index];

                            // A sample counts only if it lies within four phasor periods of the
                            // marker. For example, phasorrate 50 gives a tolerance of 0.08; a
                            // sample 0.1 away clears the pointer instead. With phasorrate 0 the
                            // bound is +Infinity, so any sample is accepted.
                            if (Math.Abs(measurement.dTime - _currentTime) <= 4d/phasorrate)
                            {
                                if (null != workAxis)
                                {
                                    if (((ITSSignal)workSignal).Enable)
                                    {
                                        // The scale only ever grows. It tracks the largest
                                        // magnitude seen so far, with 5 % headroom, symmetric
                                        // around zero. For example, a magnitude of 200 after a
                                        // previous maximum of 150 sets End to 210 and Begin to
                                        // -210. A smaller value leaves the axis unchanged.
                                        if (Math.Abs(measurement.Value) > subItem.Value.MaxValueInPhasorSignal)
                                        {
                                            subItem.Value.MaxValueInPhasorSignal = Math.Abs(measurement.Value);
                                            workAxis.End = subItem.Value.MaxValueInPhasorSignal * 1.05;
                                            workAxis.Begin = -workAxis.End;
                                            // For the first curve of the diagram the chart's
                                            // horizontal range is set to the same symmetric range
                                            // as the vertical axis. The real part is plotted
                                            // against this range.
                                            if (1 == subItem.Value.CurveInDiagram)
                                            {
                                                workChart.XBegin = workChart.XMin = workAxis.Begin;
                                                workChart.XEnd = workChart.XMax = workAxis.End;
                                            }

                                            // _curveCount is indexed by the table's Row. Only when
                                            // that row holds more than one curve are the other
                                            // curves rescaled to match.
                                            if (1 < (int)_curveCount[subItem.Value.Row])
                                            {
                                                foreach (KeyValuePair<long, Types.SignalTable> subItem2 in signalList)
                                                {
                                                    // Only enabled curves in the same diagram with the
                                                    // same unit and a non-negative key are brought to
                                                    // the new maximum, so all pointers of one unit in a
                                                    // diagram share one scale. Negative keys are skipped
                                                    // here as in ChannelIds.
                                                    if (workDiagram == subItem2.Value.Diagram
                                                        && workAxis.Unit == subItem2.Value.YAxis.Unit
                                                        && -1 < subItem2.Key
                                                        && workSignal != subItem2.Value.Signal
                                                        && ((ITSSignal)subItem2.Value.Signal).Enable)
                                                    {
                                                        subItem2.Value.MaxValueInPhasorSignal = subItem.Value.MaxValueInPhasorSignal;
                                                        subItem2.Value.YAxis.End = subItem.Value.MaxValueInPhasorSignal * 1.05;
                                                        // -workAxis.End equals -(maximum * 1.05), the same
                                                        // value as the new End negated.
                                                        subItem2.Value.YAxis.Begin = -workAxis.End;
                                                        subItem2.Value.YAxisMax = workAxis.End;
                                                        subItem2.Value.YAxisMin = workAxis.Begin;
                                                        if (1 == subItem2.Value.CurveInDiagram)
                                                        {
                                                            // workChart is the chart of the matched entry.
                                                            // Because the other entry shares its diagram, this
                                                            // is the chart that is updated.
                                                            workChart.XBegin = workChart.XMin = workAxis.Begin;
                                                            workChart.XEnd = workChart.XMax = workAxis.End;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ((ITSSignal)workSignal).ClearAll();
                                    }
                                }

                                if (null != workAxis)
                                {
                                // The real part is rescaled from the vertical axis to the chart's
                                // horizontal range. For example, Real 100, End 210 and XEnd 420
                                // give x = 200, while the imaginary part is plotted unscaled as y.
                                // ReDrawLimitLine and DrawLimitLine use the same factor, so
                                // pointers and limit circles line up.
                                double tmp = measurement.Real / workAxis.End * workChart.XEnd;
                                // A sync error still draws the pointer and then adds an invalid-X
                                // marker at the same x. Invalid data removes the pointer. Any
                                // other quality leaves the signal unchanged.
                                switch (measurement.Quality)
                                {
                                    case eChannelDataQualityEnum.NO_ERROR:
                                        ((ITSSignal)workSignal).DrawPointerTrail((short)0);
                                        ((ITSSignal)workSignal).SetData(1, tmp, measurement.Imag);
                                        break;
                                    case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                                        ((ITSSignal)workSignal).ClearAll();
                                        break;
                                    case eChannelDataQualityEnum.SYNC_ERROR:
                                        ((ITSSignal)workSignal).DrawPointerTrail((short)0);
                                        ((ITSSignal)workSignal).SetData(1, tmp, measurement.Imag);
                                        ((ITSSignal)workSignal).AddInvalidX(tmp);
                                        ((ITSSignal)workSignal).DrawInvalidX(tmp);
                                        break;
                                    default:
                                        break;
                                }
                                }
                            }
                            else
                            {
                                ((ITSSignal)workSignal).ClearAll();
                            }
                        }

                        // Phasor limit circles are scaled by YAxis.End and XEnd, which may have
                        // just grown. If a limit workspace is open for this id on this chart, its
                        // lines are redrawn from their stored values.
                        foreach (KeyValuePair<int, Types.LimitInfoViewData> workspaceItem in workspaceList)
                        {
                            if (id == workspaceItem.Value.Id && workChart == workspaceItem.Value.Chart)
                            {
                                ReDrawLimitLine(subItem.Value);
                                break;
                            }
                        }
                        // Refresh runs for the matched entry even when nothing above changed.
                        workChart.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the measurement's chart also appears in workspaceList. NewState true
        /// with ValueChanged false appends a new limit signal, ValueChanged true redraws an
        /// existing limit of the same type, and NewState false removes that limit and closes the
        /// gap.
        /// </summary>
        public void DrawLimitLine(NewLimitData limitData)
        {
            lock (this)
            {
                AxCTSChart workChart = null;
                TSDIAGRAM workDiagram = null;
                TSSIGNAL workSignal = null;

                foreach (KeyValuePair<long, Types.SignalTable> subItem in signalList)
                {
                    if (subItem.Key == limitData.MeasurementID)
                    {
                        foreach (KeyValuePair<int, Types.LimitInfoViewData> subItem2 in workspaceList)
                        {
                            if (subItem.Value.Chart == subItem2.Value.Chart)
                            {
                                workChart = subItem.Value.Chart;
                                workDiagram = subItem.Value.Diagram;

                                if (true == limitData.NewState)
                                {
                                    if (false == limitData.ValueChanged)
                                    {
                                        // NumSignals is raised first, so the new signal sits at
                                        // zero-based index NumSignals - 1. The limit table stores
                                        // its one-based number NumSignals, which every later
                                        // lookup turns back into an index by subtracting 1.
                                        workDiagram.NumSignals++;
                                        Types.SignalLimitTable limit =
                                            new Types.SignalLimitTable(workDiagram.NumSignals, limitData.LimitType);
                                        subItem.Value.SignalLimitList.Add(limit);
                                        limit.LimitValue = limitData.NewValue;

                                        workSignal = workDiagram.Signals((short)(workDiagram.NumSignals - 1));
                                        workSignal.ClearAll();
                                        workSignal.ShowName = false;
                                        workSignal.Type = 1;
                                        workSignal.Color = 0;
                                        workSignal.LineStyle = 1;
                                        workSignal.LineWidth = 1;
                                        workSignal.YUnit = subItem.Value.YAxis.Unit;
                                        // Limit types outside these six keep whatever name the new
                                        // signal already had.
                                        switch (limitData.LimitType)
                                        {
                                            case eLimitType.LOW_3:
                                                workSignal.Name = "Min3";
                                                break;
                                            case eLimitType.LOW_2:
                                                workSignal.Name = "Min2";
                                                break;
                                            case eLimitType.LOW_1:
                                                workSignal.Name = "Min1";
                                                break;
                                            case eLimitType.HIGH_1:
                                                workSignal.Name = "Max1";
                                                break;
                                            case eLimitType.HIGH_2:
                                                workSignal.Name = "Max2";
                                                break;
                                            case eLimitType.HIGH_3:
                                                workSignal.Name = "Max3";
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        foreach (Types.SignalLimitTable subItem3 in subItem.Value.SignalLimitList)
                                        {
                                            if (subItem3.LimitType == limitData.LimitType)
                                            {
                                                workSignal = workDiagram.Signals((short)(subItem3.DiagramSignalNumber - 1));
                                                workSignal.ClearAll();
                                                subItem3.LimitValue = limitData.NewValue;
                                                break;
                                            }
                                        }

                                    }

                                    // Analog and digital limits are horizontal lines from x = 0 to
                                    // 1e99 at the limit value, so they span any time range.
                                    if (eChannelDataType.Analog == subItem.Value.CurveType || eChannelDataType.Digital == subItem.Value.CurveType)
                                    {
                                        workSignal.SetValue(0, limitData.NewValue);
                                        workSignal.SetValue(1e99, limitData.NewValue);
                                    }
                                    else if (eChannelDataType.Phasor == subItem.Value.CurveType)
                                    {
                                        // Phasor limits are drawn as circles of radius NewValue.
                                        // They use 40 points 9° (π/20) apart, from 0° to 351°,
                                        // with x scaled like the pointer's real part. For example,
                                        // j = 10 gives 90°: x = NewValue / YAxis.End * XEnd and y
                                        // ≈ 0.
                                        for (int j = 0; j < 40; j++)
                                        {
                                            double tmp = limitData.NewValue * Math.Sin(((Math.PI / 2) / 10.0) * j) / subItem.Value.YAxis.End * workChart.XEnd;
                                            double tmp2 = limitData.NewValue * Math.Cos(((Math.PI / 2) / 10.0) * j);
                                            workSignal.SetValue(tmp, tmp2);
                                        }
                                    }
                                }
                                else
                                {
                                    // Removal clears the limit's signal, then shifts every later
                                    // signal down one slot, copying its line and name. After that
                                    // it renumbers the limit entries and drops the now-duplicated
                                    // last slot.
                                    foreach (Types.SignalLimitTable subItem3 in subItem.Value.SignalLimitList)
                                    {
                                        if (subItem3.LimitType == limitData.LimitType)
                                        {
                                            workDiagram.Signals((short)(subItem3.DiagramSignalNumber - 1)).ClearAll();
                                            // The list is changed inside its own foreach, so the
                                            // break after this branch is required. Continuing the
                                            // enumeration would throw InvalidOperationException.
                                            subItem.Value.SignalLimitList.Remove(subItem3);
                                            // j starts at the removed signal's one-based number,
                                            // which is the zero-based index of the next signal,
                                            // and copies index j into j - 1. For example, limits
                                            // at numbers 4, 5 and 6 with NumSignals 6 and number 4
                                            // removed: j = 4 and 5 shift the two later signals
                                            // down, and NumSignals becomes 5.
                                            for (int j = subItem3.DiagramSignalNumber; j < workDiagram.NumSignals; j++)
                                            {
                                                workDiagram.Signals((short)(j - 1)).ClearAll();
                                                if (eChannelDataType.Analog == subItem.Value.CurveType || eChannelDataType.Digital == subItem.Value.CurveType)
                                                {
                                                    // The moved line is rebuilt from the value
                                                    // GetValue(0) returns for the next signal, across
                                                    // the same 0 to 1e99 span.
                                                    workDiagram.Signals((short)(j - 1)).SetValue(0, workDiagram.Signals((short)j).GetValue(0));
                                                    workDiagram.Signals((short)(j - 1)).SetValue(1e99, workDiagram.Signals((short)j).GetValue(0));
                                                }
                                                else if (eChannelDataType.Phasor == subItem.Value.CurveType)
                                                {
                                                    for (int i = 0; i < 40; i++)
                                                    {
                                                        double tmp = ((ITSSignal)workDiagram.Signals((short)j)).GetValue(0.0) * Math.Sin(((Math.PI / 2) / 10.0) * i) / subItem.Value.YAxis.End * workChart.XEnd;
                                                        double tmp2 = ((ITSSignal)workDiagram.Signals((short)j)).GetValue(0.0) * Math.Cos(((Math.PI / 2) / 10.0) * i);
                                                        ((ITSSignal)workDiagram.Signals((short)(j - 1))).SetValue(tmp, tmp2);
                                                    }
                                                }
                                                workDiagram.Signals((short)(j - 1)).Name =
                                                    workDiagram.Signals((short)j).Name;
                                                // The entry that pointed at the moved signal (number
                                                // j + 1) now points at j, keeping
                                                // DiagramSignalNumber in step with the signal slots.
                                                foreach (Types.SignalLimitTable limitItem in subItem.Value.SignalLimitList)
                                                {
                                                    if (j + 1 == limitItem.DiagramSignalNumber)
                                                    {
                                                        limitItem.DiagramSignalNumber = j;
                                                        break;
                                                    }
                                                }
                                            }
                                            // After the shift the last slot is a copy of its
                                            // neighbour, so shrinking the count removes it.
                                            workDiagram.NumSignals--;
                                            break;
                                        }
                                    }
                                }
                                workChart.Refresh();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws every limit stored for one table from its LimitValue, with the same line and
        /// circle shapes DrawLimitLine uses. The phasor circles pick up the table's current
        /// YAxis.End and the chart's current XEnd. It takes the same lock as DrawLimitLine and does
        /// not call Refresh itself.
        /// </summary>
        private void ReDrawLimitLine(Types.SignalTable sigTable)
        {
            lock (this)
            {
                AxCTSChart workChart = null;
                TSDIAGRAM workDiagram = null;
                TSSIGNAL workSignal = null;

                workChart = sigTable.Chart;
                workDiagram = sigTable.Diagram;
                workSignal = null;

                foreach (Types.SignalLimitTable subItem3 in sigTable.SignalLimitList)
                {
                    workSignal = workDiagram.Signals((short)(subItem3.DiagramSignalNumber - 1));
                    workSignal.ClearAll();
                    if (eChannelDataType.Analog == sigTable.CurveType || eChannelDataType.Digital == sigTable.CurveType)
                    {
                        workSignal.SetValue(0, subItem3.LimitValue);
                        workSignal.SetValue(1e99, subItem3.LimitValue);
                    }
                    else if (eChannelDataType.Phasor == sigTable.CurveType)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            double tmp = subItem3.LimitValue * Math.Sin(((Math.PI / 2) / 10.0) * j) / sigTable.YAxis.End * workChart.XEnd;
                            double tmp2 = subItem3.LimitValue * Math.Cos(((Math.PI / 2) / 10.0) * j);
                            workSignal.SetValue(tmp, tmp2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the trail data. Nothing is redrawn here.
        /// </summary>
        public void SetPhasorTrailDots(PhasorTrailData trailData)
        {
            phasorTrailData = trailData;
        }

        /// <summary>
        /// Hides the table first so its controls are not redrawn while it is torn down. It then
        /// handles every row except the last, which is the empty row that
        /// createDummyChartButton_Click fills. For each handled row it closes its limit view,
        /// unsubscribes and disposes its chart, and removes its limit entries, and finally clears
        /// every list and the table.
        /// </summary>
        public void DeleteAllCharts()
        {
            _detailedChartTableLayoutPanel.Hide();
            int rowCount = _detailedChartTableLayoutPanel.RowCount;
            Panel panel = new Panel();

            for (int row = 0; row < rowCount - 1; row++)
            {
                // close the limit value workspace if it's open
                if (0 < workspaceList.Count)
                {
                    // workspaceList keys are one-based rows, so row r matches key r + 1. At most
                    // one workspace per row is closed.
                    foreach (KeyValuePair<int, Types.LimitInfoViewData> subItem in workspaceList)
                    {
                        if (row + 1 == subItem.Key)
                        {
                            DeckWorkspace currentWorkspace = subItem.Value.LimitViewWorkspace;
                            Control control = currentWorkspace.ActiveSmartPart;
                            if (null != CloseLimitViewEvent)
                            {
                                Types.CloseLimitViewData data = new Types.CloseLimitViewData(control, subItem.Value.Id, subItem.Value.Class, true, false);
                                CloseLimitViewEvent(this, new DataEventArgs<Types.CloseLimitViewData>(data));
                            }
                            break;
                        }
                    }
                }

                panel  = (Panel)_detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
                // Find(FindRow) takes no row argument, so searchRow is set to the current row
                // right before the call.
                searchRow = row;
                // Rows whose panel is named after the EMPTY panel type hold no chart and are
                // skipped.
                if (Types.ChartPanelTypeEnum.EMPTY.ToString() != panel.Name)
                {
                    UnsubscribeMeasurements(row);

                    KeyValuePair<long, Types.SignalTable> sigTable = signalList.Find(FindRow);
                    // Find returns a default pair whose Value is null when no entry matches, hence
                    // the check.
                    if (null != sigTable.Value && null != sigTable.Value.Chart)
                    {
                        // A failed Dispose is only traced, so the remaining rows are still torn
                        // down.
                        try
                        {
                            sigTable.Value.Chart.Dispose();
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("CTS Chart object deletion: " + e.Message);
                        }
                    }
                    RemoveElementsFromLimitList(row, false);
                }
            }
            chartList.Clear();
            formulaSignalList.Clear();
            signalList.Clear();
            _detailedChartTableLayoutPanel.Controls.Clear();
            _detailedChartTableLayoutPanel.RowCount = 0;
        }

        /// <summary>
        /// Returns each non-negative key once, in order of first appearance, leaving out nose
        /// curves. Deduplication is needed because signalList can hold the same key more than once,
        /// for example several curves of one measurement.
        /// </summary>
        public List<long> ChannelIds
        {
            get
            {
                List<long> Ids = new List<long>();
                foreach (KeyValuePair<long, Types.SignalTable> item in signalList)
                {
                    // FindItem takes no argument, so searchItem must be set to the current key
                    // before Exists runs.
                    searchItem = item.Key;
                    if (!Ids.Exists(FindItem) && -1 < searchItem
                        && item.Value.CurveType != eChannelDataType.Nose)
                    {
                        Ids.Add(item.Key);
                    }
                }
                return Ids;
            }
        }

        /// <summary>
        /// The same walk as ChannelIds, keeping only nose-curve keys. Together the two properties
        /// split the non-negative ids by curve type.
        /// </summary>
        public List<long> NoseCurveIds
        {
            get
            {
                List<long> Ids = new List<long>();
                foreach (KeyValuePair<long, Types.SignalTable> item in signalList)
                {
                    searchItem = item.Key;
                    if (!Ids.Exists(FindItem) && -1 < searchItem
                        && item.Value.CurveType == eChannelDataType.Nose)
                    {
                        Ids.Add(item.Key);
                    }
                }
                return Ids;
            }
        }

        /// <summary>
        /// Needs a parent control. Before the view is added to one, Parent is null and reading this
        /// property throws.
        /// </summary>
        public string WorkspaceName
        {
            get
            {
                return this.Parent.Name;
            }
        }
		
        public bool EditLimitButtonEnabled
        {
            set
            {
                editLimitButton.Enabled = value;
            }
        }

        public bool FinishLimitButtonEnabled
        {
            set
            {
                finishLimitButton.Enabled = value;
            }
        }

        /// <summary>
        /// Calls DrawPointerTrail(0) on the pointer of each phasor entry that is the first diagram
        /// of its chart. Entries with a null table or signal are skipped.
        /// </summary>
        public void ResetPhasorTrail()
        {
            foreach (KeyValuePair<long, Types.SignalTable> item in signalList)
            {
                if (null != item.Value &&
                    1 == item.Value.DiagramInChart &&
                    eChannelDataType.Phasor == item.Value.CurveType &&
                    null != item.Value.Signal)
                {
                    item.Value.Signal.DrawPointerTrail((short)0);
                }
            }
        }

        /// <summary>
        /// chartCreateBusy makes repeated clicks do nothing while set. This method only sets it.
        /// </summary>
        private void createDummyChartButton_Click(object sender, EventArgs e)
        {
            if (false == chartCreateBusy)
            {
                chartCreateBusy = true;
                // The last table row is the empty panel waiting to be filled. It becomes the new
                // chart's row, and createNewPanel appends a fresh empty row after it.
                int actualRow = _detailedChartTableLayoutPanel.RowCount - 1;

                // The placeholder item is named "default", is analog, has measurement id -1 and
                // class CLASS_C. Its tag is marked as loaded from favorites when the call comes
                // with a DetChartView as sender rather than from the button.
                ListViewItem item = new ListViewItem(
                    new string[] { "default", eChannelDataType.Analog.ToString(), "", "" });
                Types.ListViewItemTagData tmp = new Types.ListViewItemTagData();
                tmp.MeasurementId = -1;
                if (sender is DomainServInterface.Types.DetChartView)
                {
                    tmp.LoadedFromFavorites = true;
                }
                item.Tag = tmp;
                item.Name = eChannelDataClass.CLASS_C.ToString();
                // The explicit cast already throws for a control that is not a Panel, so the check
                // below only filters a null cell. In that case nothing is created and
                // chartCreateBusy stays set.
                Control control = (Panel)_detailedChartTableLayoutPanel.GetControlFromPosition(0, actualRow);
                if (control is Panel)
                {
                    Panel panel = (Panel)control;
                    preparePanel(panel, item);
                    createNewPanel();

                    List<ListViewItem> lstViewItems = new List<ListViewItem>();
                    lstViewItems.Add(item);
                    createChart(lstViewItems, actualRow, panel);
                }
            }
        }

        /// <summary>
        /// Shrinks every row by 50 pixels but never below 150. For example, 200 becomes 150, while
        /// 150 would become 100 and is put back unchanged.
        /// </summary>
        private void scaleDownChartButton_Click(object sender, EventArgs e)
        {
            _rowHeight -= 50;
            if (_rowHeight < 150)
            {
                _rowHeight += 50;
                return;
            }

            _detailedChartTableLayoutPanel.Visible = false;
            // AutoScrollPosition reads as negative offsets but is set with positive ones, so Y is
            // negated to restore the same place after the resize.
            Point scrollPosition = _detailedChartTableLayoutPanel.AutoScrollPosition;
            scrollPosition.Y = -scrollPosition.Y;
            _detailedChartTableLayoutPanel.AutoScroll = false;

            // Like DeleteAllCharts, this skips the last, empty row. Row heights shrink even for
            // rows without a chart.
            for (int row = 0; row < _detailedChartTableLayoutPanel.RowCount - 1; row++)
            {
                _detailedChartTableLayoutPanel.RowStyles[row].Height -= 50.0f;

                searchRow = row;
                KeyValuePair<long, Types.SignalTable> sigTable = signalList.Find(FindRow);
                if (null != sigTable.Value &&
                    1 == sigTable.Value.DiagramInChart)
                {
                    AxCTSChart chart = sigTable.Value.Chart;

                    if (eChannelDataType.Phasor == sigTable.Value.CurveType)
                    {
                        // Before a phasor chart is resized, every pointer in all its diagrams gets
                        // DrawPointerTrail(0).
                        for (short iDiag = 0; iDiag < chart.NumDiagrams; iDiag++)
                        {
                            for (short iSig = 0; iSig < chart.Diagram(iDiag).NumSignals; iSig++)
                            {
                                chart.Diagram(iDiag).Signals(iSig).DrawPointerTrail((short)0);
                            }
                        }
                    }

                    // _diagCount is indexed by the one-based ChartInTable, so a chart with two
                    // diagrams is set to twice the row height.
                    chart.Height = _rowHeight * (int)_diagCount[sigTable.Value.ChartInTable - 1];
                    Control panel = _detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
                    if (panel is Panel)
                    {
                        // The panel's Tag holds its table row and each control's Name holds its
                        // slot number. Both must parse as integers, or Convert.ToInt32 throws.
                        int tableRow = Convert.ToInt32(((Panel)panel).Tag);
                        foreach (Control control in ((Panel)panel).Controls)
                        {
                            if (control is Label)
                            {
                                Label label = (Label)control;
                                // Controls are stacked 30 pixels apart, starting 40 pixels above
                                // the middle of the row. For example, with _rowHeight 200,
                                // tableRow 1 and slot 2: 200 + 60 + 60 = 320.
                                label.Top = (tableRow * _rowHeight) + ((_rowHeight / 2) - 40)
                                    + (30 * Convert.ToInt32(label.Name));
                            }
                            if (control is TextBox)
                            {
                                TextBox textBox = (TextBox)control;
                                textBox.Top = (tableRow * _rowHeight) + ((_rowHeight / 2) - 40)
                                    + (30 * Convert.ToInt32(textBox.Name));
                            }
                            if (control is Button)
                            {
                                Button button = (Button)control;
                                button.Top = (tableRow * _rowHeight) + ((_rowHeight / 2) - 40)
                                    + (30 * Convert.ToInt32(button.Name));
                            }
                        }
                    }
                }
            }

            _detailedChartTableLayoutPanel.AutoScroll = true;
            _detailedChartTableLayoutPanel.AutoScrollPosition = scrollPosition;

            // When a vertical scroll bar shows after the resize, the table is widened by 50
            // pixels.
            if (_detailedChartTableLayoutPanel.VerticalScroll.Visible)
            {
                _detailedChartTableLayoutPanel.Width += 50;
            }

            _detailedChartTableLayoutPanel.Visible = true;

            // Buttons are repositioned only after the table is visible again at its new size.
            RepositionButtons();
        }
    }
}
