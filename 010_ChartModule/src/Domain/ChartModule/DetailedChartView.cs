/*
 * Takes a batch of measurements for the signal registered under an id in signalList, draws them on
 * that signal's chart and then rescales the y axes. Analog and digital curves get each sample
 * appended, with its own way of marking bad-quality samples. The buffer is then trimmed, and a y
 * range is computed according to the curve's YAxisSetting. That range is shared with the other
 * curves of the same diagram and unit, and the results are stored back in each SignalTable so the
 * next call starts from them. Phasor curves instead show a single point, chosen either near the
 * time marker or as the newest sample, on a symmetric axis that only grows. For phasor curves the
 * limit lines listed in workspaceList are then redrawn. Shared state used here includes
 * signalList, _curveCount, _timeMarkerVisible, _currentTime, phasorTrailData and workspaceList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

using SCSFContrib.CompositeUI.WinForms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views;

using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView   {        
        #region Interface Implementation
        /// <summary>
        /// Writes the received measurement values of the channel with the given id to its curve,
        /// adjusts the y axes of the diagram and redraws the limit lines of phasor curves.
        /// </summary>
        public void UpdateCurve(long id, List<IxChannelData> measValues, double realtime, double phasorrate) {
            // Both catch blocks only print the message, so the caller never sees a failure. Points
            // already written before the exception stay in the signal, while the axis updates
            // after that point are skipped.
            try {
                // These locals are filled from the matching signal entry. They stay null if no
                // entry matches, in which case nothing is drawn.
                AxCTSChart chart = null;
                TSDIAGRAM diagram = null;
                TSAXIS yAxis = null;
                TSSIGNAL signal = null;
                // yMin and yMax start from the range stored on the previous call. Null means no
                // range has been computed yet; the MAXIMIZED modes can only widen the range once
                // both are set.
                double? yMin = null;
                double? yMax = null;
                // Block size used to trim the buffer. Trimming starts only once the signal holds
                // at least 10000 + 1000 = 11000 points.
                short XDataCount = 1000; 
                // Only the two aligned modes use this handler, to pass the zero-aligned range to
                // the other axes through signalList.
                Views.AxisDialogView.YAxisSettingHandler settingHandler = new Views.AxisDialogView.YAxisSettingHandler();

                // Every entry whose key equals the id is processed. All other entries are read
                // only when they share the diagram with the matching one.
                foreach (KeyValuePair<long, SignalTable> signalTable in signalList) {
                    if (signalTable.Key == id) {
                        chart = signalTable.Value.Chart;
                        diagram = signalTable.Value.Diagram;
                        yAxis = signalTable.Value.YAxis;
                        signal = signalTable.Value.Signal;
                        yMin = signalTable.Value.YMin;
                        yMax = signalTable.Value.YMax;

                        // This is only executed if there is data to be written to the chart.
                        if (((eChannelDataType.Digital == signalTable.Value.CurveType) || (eChannelDataType.Analog == signalTable.Value.CurveType))
                            && (0 < measValues.Count)
                        ) {
                            // Samples are appended in list order. The same code handles analog and
                            // digital curves; they differ only in how the axes are padded further
                            // down.
                            foreach (IxChannelData item in measValues) {
                                // A sample whose min and max are both non-zero and different is
                                // drawn as an envelope: both extremes are written at the same
                                // time, which gives a vertical stroke. Any other sample, including
                                // one with MinValue 0, uses the single Value. For example, Min 2
                                // and Max 5 gives two points at dTime, while Min 0 and Max 5 gives
                                // one point at Value.
                                if ((0 != item.MinValue) && (0 != item.MaxValue) && (item.MaxValue != item.MinValue)) {
                                    switch (item.Quality) {
                                        // A good envelope sample writes the max first and then the
                                        // min.
                                        case eChannelDataQualityEnum.NO_ERROR:
                                            signal.SetValue(item.dTime, item.MaxValue);
                                            signal.SetValue(item.dTime, item.MinValue);
                                            break;
                                        // For a sync error the points are written in the order min
                                        // then max. InvalidY is set to the sample's minimum only
                                        // while the points and the invalid x mark are added.
                                        case eChannelDataQualityEnum.SYNC_ERROR:
                                            signal.InvalidY = item.MinValue;
                                            signal.SetValue(item.dTime, item.MinValue);
                                            signal.SetValue(item.dTime, item.MaxValue);
                                            // The time is recorded as an invalid x, but unlike
                                            // DATA_INVALID_ERROR it is not drawn here.
                                            signal.AddInvalidX(item.dTime);
                                            // Reset the invalid y value to the default.
                                            signal.InvalidY = Double.MaxValue;
                                            break;     
                                        // Invalid data leaves InvalidY at its current value. It
                                        // records the invalid x and also draws it straight away.
                                        case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                                            signal.SetValue(item.dTime, item.MinValue);
                                            signal.SetValue(item.dTime, item.MaxValue);
                                            signal.AddInvalidX(item.dTime);
                                            signal.DrawInvalidX(item.dTime);   
                                            break;
                                        // Any other quality value drops the sample, so nothing is
                                        // written for it.
                                        default:
                                            break;
                                    }	
                                } else {
                                    switch (item.Quality) {
                                        case eChannelDataQualityEnum.NO_ERROR:
                                            // Single-value samples follow the same three quality
                                            // rules as the envelope case, with Value used for both
                                            // the point and InvalidY.
                                            signal.SetValue(item.dTime, item.Value);
                                            break;
                                        case eChannelDataQualityEnum.SYNC_ERROR:
                                            signal.InvalidY = item.Value;
                                            signal.SetValue(item.dTime, item.Value);
                                            signal.AddInvalidX(item.dTime);
                                            signal.InvalidY = Double.MaxValue;
                                            break;     
                                        case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                                            signal.SetValue(item.dTime, item.Value);
                                            signal.AddInvalidX(item.dTime);
                                            signal.DrawInvalidX(item.dTime);   
                                            break;
                                        default:
                                            break;
                                    }	
                                }
                            }

                            // Example: with 11000 points buffered, the leading block is removed if
                            // the chart's visible start lies after the x value at index 1000. The
                            // trailing block is removed if the visible end lies before the x value
                            // 1000 points from the end. Data inside the visible window is
                            // therefore kept.
                            if ((10000 + XDataCount) <= signal.GetNumData()) {
                                // Have the relevant time period left over on either ends to ensure only 10000 points
                                if (chart.XBegin > signal.GetXData(XDataCount)) {
                                    signal.RemoveDataBlock(0, XDataCount);
                                }
                                // GetNumData is read again here, so the tail check uses the buffer
                                // size after any head removal.
                                if (chart.XEnd < signal.GetXData((short)(signal.GetNumData() - XDataCount))) {
                                    signal.RemoveDataBlock((signal.GetNumData() - XDataCount), signal.GetNumData());
                                }
                            }
                            // This counts batches, not samples, because it is incremented once per
                            // call after all samples are written.
                            signalTable.Value.NumberOfReceivedDataPoints++;
                            // Only manipulate y axes when the curve is not used in a table and when the diagram is visible and there are measurements available.
                            if ((null != yAxis) && signal.Enable && (0 < signalTable.Value.NumberOfReceivedDataPoints)) {
                                // MANUAL mode copies the stored YAxisMin and YAxisMax onto the
                                // axis. It skips all range calculation and sharing below, so other
                                // curves are not touched.
                                if (YAxisSettingsEnum.MANUAL == signalTable.Value.YAxisSetting) {
                                    yAxis.Begin = signalTable.Value.YAxisMin;
                                    yAxis.End = signalTable.Value.YAxisMax;
                                } else {
                                    // MAXIMIZED only ever widens the range, by merging the
                                    // extremes of the visible window with the stored range. For
                                    // example, stored -3..4 and visible -1..6 gives -3..6. If no
                                    // range is stored yet, none of the aligned branches match
                                    // either, and the plain dynamic branch seeds the range.
                                    if ((yMin != null) && (yMax != null) && (YAxisSettingsEnum.MAXIMIZED == signalTable.Value.YAxisSetting)) {
                                        yMin = Math.Min(signal.GetMinYValue(chart.XBegin, chart.XEnd), (double) yMin);
                                        yMax = Math.Max(signal.GetMaxYValue(chart.XBegin, chart.XEnd), (double) yMax);
                                    // Align 0-axis for y-axis to 0.
                                    } else if ((yMin != null) && (yMax != null) && (YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting)) {
                                        // Same widening as MAXIMIZED. The range is then stretched
                                        // to include zero before it is handed to the alignment
                                        // handler; for example, 2..8 is passed as 0..8.
                                        yMin = Math.Min(signal.GetMinYValue(chart.XBegin, chart.XEnd), (double) yMin);
                                        yMax = Math.Max(signal.GetMaxYValue(chart.XBegin, chart.XEnd), (double) yMax);
                                        settingHandler.SetYaxisAlignment(signalList, signalTable.Value);
                                        settingHandler.SetYAxisAlignmentRange(signalList, signalTable.Value, Math.Min((double) yMin, 0), Math.Max((double) yMax, 0));
                                        // Without full-range alignment, zero is pulled into the
                                        // range (2..8 becomes 0..8). With it, the range is made
                                        // symmetric around the larger magnitude (-3..5 becomes
                                        // -5..5).
                                        if (!signalTable.Value.YAxisFullRangeAlignment) {
                                            yMax = Math.Max((double) yMax, 0);
                                            yMin = Math.Min((double) yMin, 0);
                                        } else {
                                            yMax = Math.Max(Math.Abs((double) yMax), Math.Abs((double) yMin));
                                            yMin = -yMax;
                                        }
                                    } else if ((yMin != null) && (YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting)) {
                                        yMin = signal.GetMinYValue(chart.XBegin, chart.XEnd);
                                        yMax = signal.GetMaxYValue(chart.XBegin, chart.XEnd);
                                        settingHandler.SetYaxisAlignment(signalList, signalTable.Value);
                                        settingHandler.SetYAxisAlignmentRange(signalList, signalTable.Value, Math.Min((double) yMin, 0), Math.Max((double) yMax, 0));
                                        if (!signalTable.Value.YAxisFullRangeAlignment) {
                                            yMax = Math.Max((double) yMax, 0);
                                            yMin = Math.Min((double) yMin, 0);
                                        } else {
                                            yMax = Math.Max(Math.Abs((double) yMax), Math.Abs((double) yMin));
                                            yMin = -yMax;
                                        }
                                    } else {
                                        // Simple dynamic y axes
                                        yMin = signal.GetMinYValue(chart.XBegin, chart.XEnd);
                                        yMax = signal.GetMaxYValue(chart.XBegin, chart.XEnd);
                                    }

                                    // Make sure the correct expansion takes place on the secondary axis as well, when the diagram has two curves.
                                    if (1 < (int)_curveCount[signalTable.Value.Row]) {
                                        // Include the other curves of this diagram in the y axis range.
                                        foreach (KeyValuePair<long, SignalTable> otherSignalTable in signalList) {
                                            // Only entries in the same diagram with a key greater
                                            // than -1 are considered. The first pass only
                                            // accumulates the merged range in yMin and yMax.
                                            if ((diagram == otherSignalTable.Value.Diagram) && (-1 < otherSignalTable.Key)) {
                                                // The "both y axes mode" is only enabled when the y axes are of the same unit.
                                                if ((yAxis.Unit == otherSignalTable.Value.YAxis.Unit) && (signal != otherSignalTable.Value.Signal) && otherSignalTable.Value.Signal.Enable && (0 < otherSignalTable.Value.NumberOfReceivedDataPoints)) {
                                                    // In the MAXIMIZED modes the other curve adds its
                                                    // stored range. Otherwise it adds the live extremes
                                                    // of its own chart's visible window.
                                                    if ((otherSignalTable.Value.YMin != null) && (otherSignalTable.Value.YMax != null) && ((YAxisSettingsEnum.MAXIMIZED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting))) {
                                                        yMin = Math.Min((double) otherSignalTable.Value.YMin, (double) yMin);
                                                        yMax = Math.Max((double) otherSignalTable.Value.YMax, (double) yMax);
                                                    } else {
                                                        yMin = Math.Min(otherSignalTable.Value.Signal.GetMinYValue(otherSignalTable.Value.Chart.XBegin, otherSignalTable.Value.Chart.XEnd), (double) yMin);
                                                        yMax = Math.Max(otherSignalTable.Value.Signal.GetMaxYValue(otherSignalTable.Value.Chart.XBegin, otherSignalTable.Value.Chart.XEnd), (double) yMax);
                                                    }
                                                }
                                                // In the aligned modes the handler is called for
                                                // every same-diagram entry visited, including ones
                                                // skipped by the unit check above. Each call passes
                                                // the range accumulated so far, so the last call
                                                // carries the widest one.
                                                if ((YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting)) {
                                                    // yMin and yMax will not be null at this point, since they're set in the prior section.
                                                    settingHandler.SetYAxisAlignmentRange(signalList, signalTable.Value, (double) yMin, (double) yMax);
                                                }
                                            }
                                        }

                                        // The second pass writes the merged range onto the axes of
                                        // the other curves in the same diagram with the same unit.
                                        // The padding depends on the other curve's type, not this
                                        // curve's.
                                        foreach (KeyValuePair<long, SignalTable> otherSignalTable in signalList) {
                                            if ((diagram == otherSignalTable.Value.Diagram) && (yAxis.Unit == otherSignalTable.Value.YAxis.Unit) && (-1 < otherSignalTable.Key) && (signal != otherSignalTable.Value.Signal)) {
                                                switch (otherSignalTable.Value.CurveType) {
                                                    case eChannelDataType.Analog:
                                                        if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting)) {
                                                            // In the aligned analog case, a zero end stays
                                                            // exactly at 0 and the other end is padded by 20 %
                                                            // of the span; for example, 0..10 becomes 0..12 and
                                                            // -10..0 becomes -12..0. If neither end is zero and
                                                            // full range is off, this branch leaves the other
                                                            // axis unchanged.
                                                            if ((0 == (double) yMin) && (!signalTable.Value.YAxisFullRangeAlignment)) {
                                                                otherSignalTable.Value.YAxis.Begin = 0;
                                                                otherSignalTable.Value.YAxis.End = (double) yMax + 0.2 * ((double) yMax - (double) yMin);
                                                            } else if ((0 == (double) yMax) && (!signalTable.Value.YAxisFullRangeAlignment)) {
                                                                otherSignalTable.Value.YAxis.End = 0;
                                                                otherSignalTable.Value.YAxis.Begin = (double) yMin - 0.2 * ((double) yMax - (double) yMin);
                                                            }
                                                            // Messing around on both sides if we choose to have a fully aligned axis
                                                            if (signalTable.Value.YAxisFullRangeAlignment) {
                                                                // This overwrites the shared locals, so this curve's
                                                                // own axis, set further down, also becomes
                                                                // symmetric. For example, -3..5 becomes -5..5, and
                                                                // the other axis end becomes 5 + 0.2 × 10 = 7.
                                                                yMax = Math.Max(Math.Abs((double) yMin), Math.Abs((double) yMax));
                                                                yMin = -yMax;
                                                                otherSignalTable.Value.YAxis.End = (double) yMax + 0.2 * ((double) yMax - (double) yMin);
                                                                otherSignalTable.Value.YAxis.Begin = -yAxis.End;
                                                            }
                                                        } else {
                                                            // A non-aligned analog axis is padded by 20 % of the
                                                            // span on each side. For example, 2..12 with span 10
                                                            // becomes 0..14.
                                                            otherSignalTable.Value.YAxis.Begin = (double) yMin - 0.2 * ((double) yMax - (double) yMin);
                                                            otherSignalTable.Value.YAxis.End = (double) yMax + 0.2 * ((double) yMax - (double) yMin);
                                                        }
                                                        break;
                                                    case eChannelDataType.Digital:
                                                        if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting)) {
                                                            // Digital axes are padded by a factor of 1.2 instead
                                                            // of a share of the span; for example, 0..1 becomes
                                                            // 0..1.2.
                                                            if ((0 == (double) yMin) && (!signalTable.Value.YAxisFullRangeAlignment)) {
                                                                otherSignalTable.Value.YAxis.Begin = 0;
                                                                otherSignalTable.Value.YAxis.End = (double) yMax * 1.2;
                                                            } else if ((0 == (double) yMax) && (!signalTable.Value.YAxisFullRangeAlignment)) {
                                                                otherSignalTable.Value.YAxis.Begin = (double) yMin * 1.2;
                                                                otherSignalTable.Value.YAxis.End = 0;
                                                            }
                                                            // Messing around on both sides if we choose to have a fully aligned axis
                                                            if (signalTable.Value.YAxisFullRangeAlignment) {
                                                                // Each end is first pushed outward by whichever of
                                                                // 1.2 or 0.8 moves it away from the data, and the
                                                                // axis is then mirrored around zero. For example,
                                                                // -2..5 gives -2.4..6, which then becomes -6..6.
                                                                otherSignalTable.Value.YAxis.End = Math.Max((double) yMax * 1.2, (double) yMax * 0.8);
                                                                otherSignalTable.Value.YAxis.Begin = Math.Min((double) yMin * 1.2, (double) yMin * 0.8);
                                                                otherSignalTable.Value.YAxis.End = Math.Max(Math.Abs(otherSignalTable.Value.YAxis.Begin), Math.Abs(otherSignalTable.Value.YAxis.End));
                                                                otherSignalTable.Value.YAxis.Begin = -otherSignalTable.Value.YAxis.End;
                                                            }
                                                        } else {
                                                            // Choosing between the 1.2 and 0.8 factors by min or
                                                            // max always moves the end outward, whatever its
                                                            // sign. A maximum of 5 gives 6 and a maximum of -5
                                                            // gives -4, while a minimum of 2 gives 1.6.
                                                            otherSignalTable.Value.YAxis.Begin = Math.Min((double) yMin * 1.2, (double) yMin * 0.8);
                                                            otherSignalTable.Value.YAxis.End = Math.Max((double) yMax * 1.2, (double) yMax * 0.8);
                                                            // Bugfix for when both minimum and maximum are zero - digital curves when the whole board is closed or open are 0-values.
                                                            if ((0 == otherSignalTable.Value.YAxis.Begin) && (0 == otherSignalTable.Value.YAxis.End)) {
                                                                // A fixed band of ±0.2 gives the axis a non-zero
                                                                // span when all values are zero.
                                                                otherSignalTable.Value.YAxis.Begin = -0.2;
                                                                otherSignalTable.Value.YAxis.End = 0.2;
                                                            }
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                // Set the curve's properties.
                                                otherSignalTable.Value.YMin = yMin;
                                                otherSignalTable.Value.YMax = yMax;
                                                // The other curve keeps the merged data range and
                                                // its new axis limits. On its next call in a
                                                // MAXIMIZED mode, it starts widening from this
                                                // shared range.
                                                otherSignalTable.Value.YAxisMin = otherSignalTable.Value.YAxis.Begin;
                                                otherSignalTable.Value.YAxisMax = otherSignalTable.Value.YAxis.End;
                                            }
                                        }
                                    } 

                                    // This curve's own axis uses yMin and yMax after they were
                                    // merged with the other curves.
                                    switch (signalTable.Value.CurveType) {
                                        case eChannelDataType.Analog:
                                            if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting)) {
                                                // In the aligned analog case, a zero end stays at 0
                                                // and the other end gets 20 % of the span as
                                                // padding. For example, 0..10 becomes 0..12, while
                                                // -4..6 (span 10) becomes -6..8.
                                                if ((0 == (double) yMin)) {
                                                    yAxis.Begin = 0;
                                                } else {
                                                    yAxis.Begin = (double) yMin - 0.2 * ((double) yMax - (double) yMin);
                                                }
                                                if ((0 == (double) yMax)) { 
                                                    yAxis.End = 0;
                                                } else {
                                                    yAxis.End = (double) yMax + 0.2 * ((double) yMax - (double) yMin);
                                                }
                                            } else {
                                                // Symmetric 20 % padding; for example, 2..12 becomes
                                                // 0..14.
                                                yAxis.Begin = (double) yMin - 0.2 * ((double) yMax - (double) yMin);
                                                yAxis.End = (double) yMax + 0.2 * ((double) yMax - (double) yMin);
                                            }
                                            // The stored YMin and YMax feed the widening on the
                                            // next call. YAxisMin and YAxisMax are the values that
                                            // MANUAL mode applies.
                                            signalTable.Value.YMin = yMin;
                                            signalTable.Value.YMax = yMax;
                                            signalTable.Value.YAxisMin = yAxis.Begin;
                                            signalTable.Value.YAxisMax = yAxis.End;
                                            break;
                                        case eChannelDataType.Digital:
                                            if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == signalTable.Value.YAxisSetting) || (YAxisSettingsEnum.DYNAMIC_ALIGNED == signalTable.Value.YAxisSetting)) {
                                                // The aligned digital cases keep any zero end at 0.
                                                // If both ends are zero the axis becomes 0..10;
                                                // otherwise each end is pushed outward by 1.2 or 0.8
                                                // as for the other curves.
                                                if ((0 == (double) yMin) && (0 != (double) yMax)) {
                                                    yAxis.Begin = 0;
                                                    yAxis.End = (double) yMax * 1.2;
                                                } else if ((0 != (double) yMin) && (0 == (double) yMax)) {
                                                    yAxis.Begin = (double) yMin * 1.2;
                                                    yAxis.End = 0;
                                                } else if ((0 == (double) yMin) && (0 == (double) yMax)) {
                                                    yAxis.Begin = 0;
                                                    yAxis.End = 10;
                                                } else {
                                                    yAxis.Begin = Math.Min((double) yMin * 1.2, (double) yMin * 0.8);
                                                    yAxis.End = Math.Max((double) yMax * 1.2, (double) yMax * 0.8);
                                                }
                                            } else {
                                                // The non-aligned digital axis uses the outward
                                                // factor on both ends, with the ±0.2 band below as
                                                // the fallback when everything is zero.
                                                yAxis.Begin = Math.Min((double) yMin * 1.2, (double) yMin * 0.8);
                                                yAxis.End = Math.Max((double) yMax * 1.2, (double) yMax * 0.8);
                                                // Bugfix for when both minimum and maximum are zero - digital curves when the whole board is closed or open are 0-values.
                                                if ((0 == yAxis.Begin) && (0 == yAxis.End)) {
                                                    yAxis.Begin = -0.2;
                                                    yAxis.End = 0.2;
                                                }
                                            }
                                            // These are stored for the next call, the same way as
                                            // for analog curves.
                                            signalTable.Value.YMin = yMin;
                                            signalTable.Value.YMax = yMax;
                                            signalTable.Value.YAxisMin = yAxis.Begin;
                                            signalTable.Value.YAxisMax = yAxis.End;
                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }
                        } else if (eChannelDataType.Phasor == signalTable.Value.CurveType) {
                            // When the time marker is visible, the sample shown is the one nearest
                            // the marker time, not the newest one.
                            if (_timeMarkerVisible) {
                                // Time marker point
                                int findex = GetClosestTimestampIndex(_currentTime, measValues);
                                IxChannelData item = measValues[findex];
                                // We need to make sure that we don't show a point that is older than a point that is already displayed
                                if (Math.Abs(_currentTime - item.dTime) <= (4 * (1 / phasorrate))) {
                                    if (null != yAxis) {
                                        if (signal.Enable) {
                                            // The axis only grows. It tracks the largest magnitude
                                            // seen so far and is set to a symmetric ±1.05 times
                                            // that value, so a magnitude of 100 gives -105..105.
                                            // Smaller values seen later do not shrink it.
                                            if (signalTable.Value.MaxValueInPhasorSignal < Math.Abs(item.Value)) {
                                                signalTable.Value.MaxValueInPhasorSignal = Math.Abs(item.Value);
                                                yAxis.End = signalTable.Value.MaxValueInPhasorSignal * 1.05;
                                                yAxis.Begin = -yAxis.End;
                                                signalTable.Value.YAxisMax = yAxis.End;
                                                signalTable.Value.YAxisMin = yAxis.Begin;
                                                // The chart's x range is set equal to the y range,
                                                // so that real and imaginary parts share one scale.
                                                if (1 == signalTable.Value.CurveInDiagram) { // Only execute this line when the curve is alone in the diagram
                                                    // Ensure that the circle is always outside the point marker
                                                    chart.XBegin = chart.XMin = yAxis.Begin; 
                                                    chart.XEnd = chart.XMax = yAxis.End; 
                                                }
                                                // Other enabled curves in the same diagram with the
                                                // same unit take over the same maximum and axis, so
                                                // their points can be compared on one scale.
                                                if (1 < (int)_curveCount[signalTable.Value.Row]) {
                                                    foreach (KeyValuePair<long, SignalTable> e in signalList) {
                                                        if ((diagram == e.Value.Diagram) && (-1 < e.Key) && (signal != e.Value.Signal) && e.Value.Signal.Enable && (yAxis.Unit == e.Value.YAxis.Unit)) {
                                                            e.Value.MaxValueInPhasorSignal = signalTable.Value.MaxValueInPhasorSignal;
                                                            e.Value.YAxis.End = yAxis.End;
                                                            e.Value.YAxis.Begin = -yAxis.End;
                                                            e.Value.YAxisMax = yAxis.End;
                                                            e.Value.YAxisMin = yAxis.Begin;
                                                            if (1 == e.Value.CurveInDiagram) { // Only execute this line when the curve is alone in the diagram
                                                                // Ensure that the circle is always outside the point marker
                                                                chart.XBegin = chart.XMin = yAxis.Begin; 
                                                                chart.XEnd = chart.XMax = yAxis.End; 
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } else {
                                            // A disabled signal is cleared, but the point below is
                                            // still drawn according to its quality.
                                            signal.ClearAll();
                                        }
                                    }
                                    // Draw the point
                                    double tempRealTime = (null != yAxis) ? (item.Real / yAxis.End) * chart.XEnd : item.Real;
                                    // A good sample shows the point with no trail. A sync error
                                    // leaves the signal empty. Invalid data shows the point and
                                    // marks its x as invalid.
                                    switch (item.Quality) {
                                        case eChannelDataQualityEnum.NO_ERROR:
                                            signal.ClearAll();
                                            signal.DrawPointerTrail(0);
                                            signal.SetData(1, tempRealTime, item.Imag);
                                            break;
                                        case eChannelDataQualityEnum.SYNC_ERROR:
                                            signal.ClearAll();
                                            break;     
                                        case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                                            signal.ClearAll();
                                            signal.DrawPointerTrail(0);
                                            signal.SetData(1, tempRealTime, item.Imag);
                                            signal.AddInvalidX(tempRealTime);
                                            signal.DrawInvalidX(tempRealTime);
                                            break;
                                        default:
                                            break;
                                    }	
                                }
                            } else {
                                // Without the time marker, the newest sample (the last in the
                                // list) is shown. An empty list makes the index -1, and the
                                // resulting exception is printed by the outer catch.
                                int measIndex = measValues.Count - 1;
                                IxChannelData item = measValues[measIndex];
                                // We need to make sure that we don't show a point that is older than a point that is already displayed
                                if ((Math.Abs(realtime - item.dTime) <= (4 * (1 / phasorrate)))
                                  && SendValueToChart(signal, item.Time)
                                ) {
                                    // Reached only when the sample is within four periods of the
                                    // given realtime and SendValueToChart accepts its time.
                                    // Otherwise the point and LastTimestamp stay as they were.
                                    if (null != yAxis) {
                                        if (signal.Enable) {
                                            // The axis grows the same way as in the time-marker
                                            // branch: a symmetric ±1.05 times the largest
                                            // magnitude seen.
                                            if (signalTable.Value.MaxValueInPhasorSignal < Math.Abs(item.Value)) {
                                                signalTable.Value.MaxValueInPhasorSignal = Math.Abs(item.Value);
                                                yAxis.End = signalTable.Value.MaxValueInPhasorSignal * 1.05;
                                                yAxis.Begin = -yAxis.End;
                                                signalTable.Value.YAxisMax = yAxis.End;
                                                signalTable.Value.YAxisMin = yAxis.Begin;
                                                if (1 == signalTable.Value.CurveInDiagram) { // Only execute this line when the curve is alone in the diagram
                                                    // Ensure that the circle is always outside the point marker
                                                    chart.XBegin = chart.XMin = yAxis.Begin; 
                                                    chart.XEnd = chart.XMax = yAxis.End; 
                                                }
                                                if (1 < (int)_curveCount[signalTable.Value.Row]) {
                                                    foreach (KeyValuePair<long, SignalTable> e in signalList) {
                                                        if ((diagram == e.Value.Diagram) && (yAxis.Unit == e.Value.YAxis.Unit) && (-1 < e.Key) && (signal != e.Value.Signal) && e.Value.Signal.Enable) {
                                                            e.Value.MaxValueInPhasorSignal = signalTable.Value.MaxValueInPhasorSignal;
                                                            e.Value.YAxis.End = yAxis.End;
                                                            e.Value.YAxis.Begin = -yAxis.End;
                                                            e.Value.YAxisMax = yAxis.End;
                                                            e.Value.YAxisMin = yAxis.Begin;
                                                            if (1 == signalTable.Value.CurveInDiagram) { // Only execute this line when the curve is alone in the diagram
                                                                // Ensure that the circle is always outside the point marker
                                                                chart.XBegin = chart.XMin = yAxis.Begin; 
                                                                chart.XEnd = chart.XMax = yAxis.End; 
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } else {
                                            signal.ClearAll();
                                        }
                                    }
                                    // Draw the point
                                    double tempRealTime = (null != yAxis) ? (item.Real / yAxis.End) * chart.XEnd : item.Real;
                                    switch (item.Quality) {
                                        case eChannelDataQualityEnum.NO_ERROR:
                                            signal.ClearAll();
                                            // With trails enabled, the trail length comes from
                                            // getTrailPointsNumber. It uses the configured seconds
                                            // and this sample's time together with the previous
                                            // drawn timestamp.
                                            if (phasorTrailData.Enabled) {
                                                signal.DrawPointerTrail(getTrailPointsNumber(phasorTrailData.Seconds, item.Time, signalTable.Value.LastTimestamp));
                                            } else {
                                                signal.DrawPointerTrail(0);
                                            }
                                            signal.SetData(1, tempRealTime, item.Imag);
                                            break;
                                        case eChannelDataQualityEnum.SYNC_ERROR:
                                            signal.ClearAll();
                                            break;     
                                        case eChannelDataQualityEnum.DATA_INVALID_ERROR:
                                            signal.ClearAll();
                                            if (phasorTrailData.Enabled) {
                                                signal.DrawPointerTrail(getTrailPointsNumber(phasorTrailData.Seconds, item.Time, signalTable.Value.LastTimestamp));
                                            } else {
                                                signal.DrawPointerTrail(0);
                                            }
                                            signal.SetData(1, tempRealTime, item.Imag);
                                            signal.AddInvalidX(tempRealTime);
                                            signal.DrawInvalidX(tempRealTime);
                                            break;
                                        default:
                                            break;
                                    }	
                                    // LastTimestamp is updated only for samples that passed the
                                    // check above, so the next trail length is measured from the
                                    // last point actually drawn.
                                    signalTable.Value.LastTimestamp = item.Time;
                                }
                            }
                            // Re-Draw the limit line (if there is one) because its length depends on the current values
                            foreach (KeyValuePair<int, LimitInfoViewData> e in workspaceList) {
                                // An entry must match both the id and this chart. The loop stops
                                // at the first match, so the limit line is redrawn at most once
                                // per call.
                                if ((id == e.Value.Id) && (chart == e.Value.Chart)) {
                                    ReDrawLimitLine(signalTable.Value);
                                    break;
                                }
                            }
                        }
                        // Every matched entry is refreshed, whatever its curve type, even when no
                        // sample was written.
                        chart.Refresh();
                    }
                    // End of foreach loop
                }
            } catch (AccessViolationException e) {
                // Access violations get their own handler but are handled the same way as every
                // other exception: the message is printed and the call returns normally.
                Console.WriteLine(e.Message);
            } catch (System.Exception e) {
                Console.WriteLine(e.Message);
            }
        }
        #endregion // Interface Implementation
    }
}
