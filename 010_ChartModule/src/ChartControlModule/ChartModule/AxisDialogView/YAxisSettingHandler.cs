/*
 * Works out and applies y-axis ranges for chart signals held as key/SignalTable pairs.
 * ReadDataFromYAxisList and WriteDataToYAxisList keep per-key axis settings in a side list and
 * restore them later. SetYAxis copies each signal's y-axis mode from a new list into the working
 * list. It then makes two passes: the first reads each signal's data range over the chart's
 * visible x span, and the second turns those ranges into padded or zero-aligned axis bounds. The
 * second pass also pushes the result to other signals that share the diagram and unit. The
 * alignment helpers decide, from those ranges, whether an axis is made symmetric around zero, so
 * they rely on YMin and YMax being filled by the first pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using CTSChartLib2_10_PQA;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView
{
    /// <summary>
    /// Reads and writes the SignalTable objects it is given in place, so every change to axis
    /// bounds, settings and flags is seen by the caller's lists and by the chart axes those tables
    /// hold.
    /// </summary>
    public class YAxisSettingHandler
    {
        /// <summary>
        /// Holds the key being looked up; ReadDataFromYAxisList sets it just before FindLast so
        /// that the FindKey predicate, which has no other way to receive the key, can compare
        /// against it.
        /// </summary>
        private Int64 searchKey;
        public YAxisSettingHandler() { }

        #region MethodImpl
        /// <summary>
        /// Restores the axis bounds and mode saved for kvp.Key into kvp.Value, which is a class
        /// instance, so the caller's table changes too. If several entries share the key, FindLast
        /// picks the most recently appended one. If none match, FindLast returns a default pair
        /// whose Value is null and nothing happens.
        /// </summary>
        internal void ReadDataFromYAxisList(List<KeyValuePair<Int64, SignalTable>> yAxisList, KeyValuePair<Int64, SignalTable> kvp)
        {
            searchKey = kvp.Key;
            // FindKey reads searchKey, so the assignment above must come first.
            KeyValuePair<Int64, SignalTable> setting = yAxisList.FindLast(FindKey);
            if (setting.Value != null)
            {
                kvp.Value.YAxisMin = setting.Value.YAxisMin;
                kvp.Value.YAxisMax = setting.Value.YAxisMax;
                kvp.Value.YAxisSetting = setting.Value.YAxisSetting;
                // Removing the entry once it is applied means each saved setting is restored only
                // once; an older entry with the same key, if any, becomes the one found next time.
                yAxisList.Remove(setting);
            }
        }
        /// <summary>
        /// Appends without checking for an existing key, so duplicates can pile up;
        /// ReadDataFromYAxisList then takes the last one.
        /// </summary>
        internal void WriteDataToYAxisList(List<KeyValuePair<Int64, SignalTable>> yAxisList, KeyValuePair<Int64, SignalTable> kvp)
        {
            yAxisList.Add(kvp);
        }

        /// <summary>
        /// Applies y-axis settings from newSigList to the matching entries of signalList and
        /// rescales their axes. Entries are matched when their Signal values compare equal with ==.
        /// curves is indexed by each table's Row and converted with Convert.ToInt32. A value of 1
        /// takes the single-curve path; a value greater than 1 also updates other same-diagram,
        /// same-unit signals. All work is done inside one try block, so a failure stops the
        /// remaining entries but keeps every change already made.
        /// </summary>
        internal void SetYAxis(List<KeyValuePair<Int64, SignalTable>> signalList, List<KeyValuePair<Int64, SignalTable>> newSigList, ArrayList curves)
        {
            #region "Try Catch"

            try
            {
                #region "Local variable declaration"

                AxCTSChartLib2_10_PQA.AxCTSChart chart = null;
                TSDIAGRAM dia = null;
                TSAXIS yAxis = null;
                TSSIGNAL signal = null;

                #endregion

                #region "Read min and max values"

                // First pass: only records data ranges and modes. It must finish for all signals
                // before the second pass, because the alignment check in the second pass reads
                // YMin and YMax of other signals.
                foreach (KeyValuePair<Int64, SignalTable> kvp1 in signalList)
                {
                    // Keys of -1 or less are skipped here and in every later loop; such entries
                    // never get their axes changed or take part in range merging.
                    if (-1 < kvp1.Key)
                    {
                        foreach (KeyValuePair<Int64, SignalTable> kvp2 in newSigList)
                        {
                            // Nested scan compares every working entry with every new entry, so a
                            // signal that appears twice in newSigList is processed twice and the
                            // last match wins.
                            if (kvp1.Value.Signal == kvp2.Value.Signal)
                            {
                                chart = kvp1.Value.Chart;
                                signal = kvp1.Value.Signal;
                                yAxis = kvp1.Value.YAxis;

                                // The mode always comes from the new list; bounds are copied only
                                // in the manual case below.
                                kvp1.Value.YAxisSetting = kvp2.Value.YAxisSetting;
                                #region "Dynamic y-axis setting"
                                // NONE is handled the same way as DYNAMIC, so both get automatic
                                // scaling from the data.
                                if ((YAxisSettingsEnum.DYNAMIC == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.NONE == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting)


                                    )
                                {
                                    // Curve types other than Digital and Analog keep their mode
                                    // but get no range computed.
                                    if ((eChannelDataType.Digital == kvp1.Value.CurveType) ||
                                        (eChannelDataType.Analog == kvp1.Value.CurveType))
                                    {
                                        // Without received points there is no data range to read,
                                        // so YMin and YMax keep their previous values.
                                        if ((null != yAxis) &&
                                            (0 < kvp1.Value.NumberOfReceivedDataPoints))
                                        {
                                            // The range covers only the visible x span
                                            // chart.XBegin to chart.XEnd, so scrolling or zooming
                                            // changes the result.
                                            kvp1.Value.YMin = signal.GetMinYValue(chart.XBegin, chart.XEnd);
                                            kvp1.Value.YMax = signal.GetMaxYValue(chart.XBegin, chart.XEnd);

                                            // Aligned modes stretch the range to include zero, for
                                            // example data 3..8 becomes YMin 0, YMax 8, and data
                                            // -4..-1 becomes -4..0.
                                            if ((YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp2.Value.YAxisSetting) ||
                                                (YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp2.Value.YAxisSetting))
                                            {
                                                kvp1.Value.YMin = Math.Min((double)kvp1.Value.YMin, 0.0);
                                                kvp1.Value.YMax = Math.Max((double)kvp1.Value.YMax, 0.0);
                                            }
                                        }
                                    }
                                }
                                #endregion
                                #region "Manual y-axis setting"
                                else if (YAxisSettingsEnum.MANUAL == kvp1.Value.YAxisSetting)
                                {
                                    // Manual mode takes the user-entered axis bounds as they are;
                                    // they are applied to the axis in the second pass.
                                    kvp1.Value.YAxisMin = kvp2.Value.YAxisMin;
                                    kvp1.Value.YAxisMax = kvp2.Value.YAxisMax;
                                }
                                #endregion
                            }
                        }
                    }
                }

                #endregion

                #region "Search for y-axis alignment"

                // Second pass: turns the ranges from the first pass into axis Begin and End
                // values, sharing them across signals of one diagram and unit when the row holds
                // more than one curve.
                foreach (KeyValuePair<Int64, SignalTable> kvp1 in signalList)
                {
                    if (-1 < kvp1.Key)
                    {
                        foreach (KeyValuePair<Int64, SignalTable> kvp2 in newSigList)
                        {
                            if (kvp1.Value.Signal == kvp2.Value.Signal)
                            {
                                chart = kvp1.Value.Chart;
                                dia = kvp1.Value.Diagram;
                                yAxis = kvp1.Value.YAxis;
                                signal = kvp1.Value.Signal;

                                // min and max start from this signal's own range and may be
                                // widened or made symmetric below; the final values are written
                                // back to YMin and YMax.
                                double? min = kvp1.Value.YMin;
                                double? max = kvp1.Value.YMax;

                                #region "Dynamic y-axis setting"

                                if ((YAxisSettingsEnum.DYNAMIC == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.NONE == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting) ||
                                    (YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting))
                                {
                                    if ((eChannelDataType.Digital == kvp1.Value.CurveType) ||
                                        (eChannelDataType.Analog == kvp1.Value.CurveType))
                                    {
                                        if ((null != yAxis) &&
                                            (0 < kvp1.Value.NumberOfReceivedDataPoints))
                                        {
                                            // With one curve in the row, full-range alignment is
                                            // switched on unless one bound is exactly zero. For
                                            // example, a range of -3..5 turns it on, while 0..5
                                            // turns it off.
                                            if (1 == Convert.ToInt32(curves[kvp1.Value.Row]))
                                            {
                                                if ((0.0 == min) || (0.0 == max))
                                                {
                                                    kvp1.Value.YAxisFullRangeAlignment = false;
                                                }
                                                else
                                                {
                                                    kvp1.Value.YAxisFullRangeAlignment = true;
                                                }
                                            }
                                            // With several curves in the row, the range is merged
                                            // over every enabled, same-unit signal in the same
                                            // diagram that has data, and the merged bounds are
                                            // then applied to each of them.
                                            if (1 < Convert.ToInt32(curves[kvp1.Value.Row]))
                                            {
                                                // Each enabled peer with data widens min and max.
                                                // For example, own 0..4 and peer -2..3 give -2..4.
                                                foreach (KeyValuePair<Int64, SignalTable> kvp3 in signalList)
                                                {
                                                    #region "Set min and max values"

                                                    // Entries in the same diagram reach this block even
                                                    // if their unit differs; only the widening step
                                                    // below checks the unit.
                                                    if ((dia == kvp3.Value.Diagram) &&
                                                        (-1 < kvp3.Key))
                                                    {
                                                        // Signals with a different unit keep separate axes,
                                                        // so they do not contribute to the shared range.
                                                        if (yAxis.Unit == kvp3.Value.YAxis.Unit)
                                                        {
                                                            if (signal != kvp3.Value.Signal)
                                                            {
                                                                if (kvp3.Value.Signal.Enable)
                                                                {
                                                                    if (0 < kvp3.Value.NumberOfReceivedDataPoints)
                                                                    {
                                                                        // Each peer's range is read live over its own
                                                                        // chart's visible x span, not from the YMin/YMax
                                                                        // stored in the first pass, and the aligned zero
                                                                        // clamp is not applied to it.
                                                                        min = Math.Min(kvp3.Value.Signal.GetMinYValue(kvp3.Value.Chart.XBegin, kvp3.Value.Chart.XEnd), (double)min);
                                                                        max = Math.Max(kvp3.Value.Signal.GetMaxYValue(kvp3.Value.Chart.XBegin, kvp3.Value.Chart.XEnd), (double)max);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Called once per same-diagram entry with the range
                                                        // merged so far, so the full-range flag reflects the
                                                        // last call. With a -2..4 range, for example, it
                                                        // ends up true.
                                                        if (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting ||
                                                            YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting)
                                                        {
                                                            SetYAxisAlignmentRange(signalList, kvp1.Value, (double)min, (double)max);
                                                        }
                                                    }
                                                    #endregion
                                                }

                                                // Applies the merged range to every other
                                                // same-diagram, same-unit signal; kvp1 itself is
                                                // handled afterward in the single-diagram block.
                                                foreach (KeyValuePair<Int64, SignalTable> kvp4 in signalList)
                                                {
                                                    #region "set variable Y axis"
                                                    // Unlike the merge loop above, this loop does not
                                                    // check Enable or received points, so disabled peers
                                                    // and peers without data are rescaled too.
                                                    if ((dia == kvp4.Value.Diagram) &&
                                                        (yAxis.Unit == kvp4.Value.YAxis.Unit))
                                                    {
                                                        if (-1 < kvp4.Key)
                                                        {
                                                            if (signal != kvp4.Value.Signal)
                                                            {

                                                                // Analog axes get padding of 20% of the span;
                                                                // digital axes are scaled by factors of 0.8 and 1.2.
                                                                switch (kvp4.Value.CurveType)
                                                                {
                                                                    case eChannelDataType.Analog:
                                                                        if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting) ||
                                                                            (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting))
                                                                        {
                                                                            // For aligned modes without full range, a zero bound
                                                                            // stays pinned and only the other side is padded.
                                                                            // For example, 0..10 gives 0..12, and -5..0 gives
                                                                            // -6..0. If neither bound is zero and full-range
                                                                            // alignment is off, Begin and End are left
                                                                            // unchanged.
                                                                            if ((0.0 == (double)min) && (false == (kvp1.Value.YAxisFullRangeAlignment)))
                                                                            {
                                                                                kvp4.Value.YAxis.Begin = 0.0;
                                                                                kvp4.Value.YAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                                            }
                                                                            else if ((0.0 == (double)max) && (false == (kvp1.Value.YAxisFullRangeAlignment)))
                                                                            {
                                                                                kvp4.Value.YAxis.End = 0.0;
                                                                                kvp4.Value.YAxis.Begin = (((double)min) - ((0.2) * (((double)max) - ((double)min))));
                                                                            }
                                                                            // Full range makes the axis symmetric and rewrites
                                                                            // min and max themselves. For example, -3..5 becomes
                                                                            // -5..5, and the axis becomes -7..7, since 5 + 0.2 ×
                                                                            // 10 = 7. Applying this again to the symmetric
                                                                            // values gives the same result, so later peers and
                                                                            // kvp1 see the same bounds.
                                                                            if (kvp1.Value.YAxisFullRangeAlignment)
                                                                            {
                                                                                max = Math.Max(Math.Abs((double)min), Math.Abs((double)max));
                                                                                min = -max;
                                                                                kvp4.Value.YAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                                                kvp4.Value.YAxis.Begin = -kvp4.Value.YAxis.End;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // DYNAMIC and NONE pad both ends by 20% of the span.
                                                                            // For example, 2..12 gives 0..14, and a flat 5..5
                                                                            // gives 5..5.
                                                                            kvp4.Value.YAxis.Begin = (((double)min) - ((0.2) * (((double)max) - ((double)min))));
                                                                            kvp4.Value.YAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                                        }
                                                                        break;

                                                                    case eChannelDataType.Digital:
                                                                        if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting) ||
                                                                            (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting))
                                                                        {
                                                                            // For aligned digital axes, a zero bound stays fixed
                                                                            // and the other bound is scaled by 1.2. For example,
                                                                            // 0..1 gives 0..1.2.
                                                                            if ((0.0 == (double)min) && (false == kvp1.Value.YAxisFullRangeAlignment))
                                                                            {
                                                                                kvp4.Value.YAxis.Begin = 0;
                                                                                kvp4.Value.YAxis.End = ((double)max) * (1.2);
                                                                            }
                                                                            else if ((0.0 == (double)max) && (false == kvp1.Value.YAxisFullRangeAlignment))
                                                                            {
                                                                                kvp4.Value.YAxis.Begin = ((double)min) * (1.2);
                                                                                kvp4.Value.YAxis.End = 0;
                                                                            }
                                                                            if (kvp1.Value.YAxisFullRangeAlignment)
                                                                            {
                                                                                // Taking the max or min of the 1.2 and 0.8 scalings
                                                                                // always moves the bound outward, whatever its sign.
                                                                                // For example, -1..2 gives -1.2..2.4, which is then
                                                                                // made symmetric as -2.4..2.4. Unlike the analog
                                                                                // case, min and max are not rewritten.
                                                                                kvp4.Value.YAxis.End = Math.Max(((double)max) * (1.2), ((double)max) * (0.8));
                                                                                kvp4.Value.YAxis.Begin = Math.Min(((double)min) * (1.2), ((double)min) * (0.8));
                                                                                kvp4.Value.YAxis.End = Math.Max(Math.Abs(kvp4.Value.YAxis.Begin), Math.Abs(kvp4.Value.YAxis.End));
                                                                                kvp4.Value.YAxis.Begin = -kvp4.Value.YAxis.End;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // The choice between 0.8 and 1.2 pushes each bound
                                                                            // away from the data. For example, 1..3 gives
                                                                            // 0.8..3.6, and -2..-1 gives -2.4..-0.8.
                                                                            kvp4.Value.YAxis.Begin = Math.Min(((double)min) * (1.2), ((double)min) * (0.8));
                                                                            kvp4.Value.YAxis.End = Math.Max(((double)max) * (1.2), ((double)max) * (0.8));
                                                                            // A digital range of 0..0 would scale to an empty
                                                                            // axis, so a fixed -0.2..0.2 window is used instead.
                                                                            if ((0 == kvp4.Value.YAxis.Begin) && (0 == kvp4.Value.YAxis.End))
                                                                            {
                                                                                kvp4.Value.YAxis.Begin = -0.2;
                                                                                kvp4.Value.YAxis.End = 0.2;
                                                                            }
                                                                        }
                                                                        break;
                                                                }
                                                                // Each peer stores the shared data range and the
                                                                // axis bounds actually applied, so a later run
                                                                // starts from these values.
                                                                kvp4.Value.YMin = (double)min;
                                                                kvp4.Value.YMax = (double)max;
                                                                kvp4.Value.YAxisMin = kvp4.Value.YAxis.Begin;
                                                                kvp4.Value.YAxisMax = kvp4.Value.YAxis.End;
                                                            }
                                                        }
                                                    }

                                                    #endregion
                                                }
                                            }
                                            #region "Set the in single diagram"

                                            // Applies the same rules to this signal's own axis.
                                            // This runs for a single curve too, where min and max
                                            // are just its own range.
                                            switch (kvp1.Value.CurveType)
                                            {
                                                case eChannelDataType.Analog:
                                                    if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting) ||
                                                        (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting))
                                                    {
                                                        if ((0.0 == (double)min) && (false == (kvp1.Value.YAxisFullRangeAlignment)))
                                                        {
                                                            yAxis.Begin = 0.0;
                                                            yAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                        }
                                                        else if ((0.0 == (double)max) && (false == (kvp1.Value.YAxisFullRangeAlignment)))
                                                        {
                                                            yAxis.End = 0.0;
                                                            yAxis.Begin = (((double)min) - ((0.2) * (((double)max) - ((double)min))));
                                                        }
                                                        // In the several-curve case, min and max may already
                                                        // be symmetric from the peer loop, so this gives the
                                                        // same bounds the peers received.
                                                        if (kvp1.Value.YAxisFullRangeAlignment)
                                                        {
                                                            max = Math.Max(Math.Abs((double)min), Math.Abs((double)max));
                                                            min = -max;
                                                            yAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                            yAxis.Begin = -yAxis.End;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The unaligned analog rule pads by 20% of the span
                                                        // on each side.
                                                        yAxis.Begin = (((double)min) - ((0.2) * (((double)max) - ((double)min))));
                                                        yAxis.End = (((double)max) + ((0.2) * (((double)max) - ((double)min))));
                                                    }
                                                    break;

                                                case eChannelDataType.Digital:
                                                    if ((YAxisSettingsEnum.MAXIMIZED_ALIGNED == kvp1.Value.YAxisSetting) ||
                                                        (YAxisSettingsEnum.DYNAMIC_ALIGNED == kvp1.Value.YAxisSetting))
                                                    {
                                                        if ((0.0 == (double)min) && (false == kvp1.Value.YAxisFullRangeAlignment))
                                                        {
                                                            yAxis.Begin = 0;
                                                            yAxis.End = ((double)max) * (1.2);
                                                        }
                                                        else if ((0.0 == (double)max) && (false == kvp1.Value.YAxisFullRangeAlignment))
                                                        {
                                                            yAxis.Begin = ((double)min) * (1.2);
                                                            yAxis.End = 0;
                                                        }
                                                        // Symmetric digital bounds are mirrored around zero
                                                        // like the peers', for example -1..2 gives
                                                        // -2.4..2.4.
                                                        if (kvp1.Value.YAxisFullRangeAlignment)
                                                        {
                                                            yAxis.End = Math.Max(((double)max) * (1.2), ((double)max) * (0.8));
                                                            yAxis.Begin = Math.Min(((double)min) * (1.2), ((double)min) * (0.8));
                                                            yAxis.End = Math.Max(Math.Abs(yAxis.Begin), Math.Abs(yAxis.End));
                                                            yAxis.Begin = -yAxis.End;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Same outward 0.8/1.2 scaling as for the peers,
                                                        // with the same ±0.2 fallback for an all-zero range.
                                                        yAxis.Begin = Math.Min(((double)min) * (1.2), ((double)min) * (0.8));
                                                        yAxis.End = Math.Max(((double)max) * (1.2), ((double)max) * (0.8));
                                                        if ((0 == yAxis.Begin) && (0 == yAxis.End))
                                                        {
                                                            yAxis.Begin = -0.2;
                                                            yAxis.End = 0.2;
                                                        }
                                                    }
                                                    break;
                                            }
                                            // Saving the applied bounds into YAxisMin and YAxisMax
                                            // lets a later switch to manual mode start from what
                                            // is shown.
                                            kvp1.Value.YMin = (double)min;
                                            kvp1.Value.YMax = (double)max;
                                            kvp1.Value.YAxisMin = yAxis.Begin;
                                            kvp1.Value.YAxisMax = yAxis.End;
                                            #endregion
                                        }
                                        // The chart is redrawn for every Digital or Analog match,
                                        // even when no points were received and the axis was not
                                        // touched.
                                        chart.Refresh();
                                    }
                                }
                                #endregion
                                #region  "Manual y-axis setting"

                                else if ((YAxisSettingsEnum.MANUAL == kvp1.Value.YAxisSetting) && (-1 < kvp1.Key))
                                {
                                    if ((eChannelDataType.Digital == kvp1.Value.CurveType) ||
                                        (eChannelDataType.Analog == kvp1.Value.CurveType))
                                    {
                                        if ((null != yAxis) &&
                                            (0 < kvp1.Value.NumberOfReceivedDataPoints))
                                        {
                                            #region

                                            // In manual mode with several curves, the entered
                                            // bounds are forced onto every other same-diagram,
                                            // same-unit signal. Enable and received-point checks
                                            // are not applied here.
                                            if (1 < Convert.ToInt32(curves[kvp1.Value.Row]))
                                            {
                                                foreach (KeyValuePair<Int64, SignalTable> kvp3 in signalList)
                                                {
                                                    if ((dia == kvp3.Value.Diagram) &&
                                                        (yAxis.Unit == kvp3.Value.YAxis.Unit) &&
                                                        (signal != kvp3.Value.Signal) &&
                                                        (-1 < kvp3.Key))
                                                    {
                                                        // Chained assignment runs right to left: the axis
                                                        // Begin is set first, and the same value is then
                                                        // stored as YAxisMin and as YMin.
                                                        kvp3.Value.YMin = kvp3.Value.YAxisMin = kvp3.Value.YAxis.Begin = kvp1.Value.YAxisMin;
                                                        kvp3.Value.YMax = kvp3.Value.YAxisMax = kvp3.Value.YAxis.End = kvp1.Value.YAxisMax;
                                                    }
                                                }
                                            }

                                            #endregion
                                            // The manual bounds copied in the first pass are
                                            // applied to this signal's own axis and also recorded
                                            // as its data range.
                                            kvp1.Value.YMin = kvp1.Value.YAxisMin = yAxis.Begin = kvp1.Value.YAxisMin;
                                            kvp1.Value.YMax = kvp1.Value.YAxisMax = yAxis.End = kvp1.Value.YAxisMax;
                                        }
                                        // The chart is redrawn even when the axis was left
                                        // unchanged because there was no data.
                                        chart.Refresh();
                                    }
                                }

                                #endregion
                            }
                        }
                    }
                }

                #endregion
            }
            catch (AccessViolationException a)
            {
                // Any exception, for example from casting a null YMin or YMax to double, ends the
                // whole method. The message goes only to the console, and the axes keep whatever
                // was set before the failure.
                Console.WriteLine(a.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            #endregion "Try Catch"
        }
        /// <summary>
        /// Predicate used by FindLast in ReadDataFromYAxisList; it matches only entries whose key
        /// equals searchKey.
        /// </summary>
        private bool FindKey(KeyValuePair<Int64, SignalTable> listPair)
        {
            if (searchKey == listPair.Key)
                return true;
            return false;
        }
        #endregion

        #region "Set alignment"

        /// <summary>
        /// Gives sigTable the mode and full-range flag of a peer, so a signal joining a diagram
        /// follows the axis behaviour already there. Only the first matching entry is copied. If no
        /// enabled peer with the same Unit exists, sigTable keeps its own values.
        /// </summary>
        internal void SetYaxisAlignment(List<KeyValuePair<Int64, SignalTable>> signalList, SignalTable sigTable)
        {
            #region "Local variable declaration"

            TSDIAGRAM dia = sigTable.Diagram;
            TSSIGNAL sigSignal = sigTable.Signal;

            #endregion

            foreach (KeyValuePair<Int64, SignalTable> listPair in signalList)
            {
                // This check uses SignalTable.Unit, whereas SetYAxis compares the units of the
                // YAxis objects.
                if ((dia == listPair.Value.Diagram) &&
                    (-1 < listPair.Key) &&
                    (sigSignal != listPair.Value.Signal) &&
                    (sigTable.Unit == listPair.Value.Unit) &&
                    (listPair.Value.Signal.Enable))
                {
                    // Only the mode and flag are copied; the axis bounds are worked out later by
                    // SetYAxis.
                    sigTable.YAxisSetting = listPair.Value.YAxisSetting;
                    sigTable.YAxisFullRangeAlignment = listPair.Value.YAxisFullRangeAlignment;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets sigTable.YAxisFullRangeAlignment from the range ymin..ymax and from the stored
        /// ranges of aligned, enabled signals in the same diagram, including sigTable itself. The
        /// first qualifying entry that calls for symmetry sets true and stops the scan. Otherwise
        /// each qualifying entry sets false. If no entry qualifies, the flag is left unchanged.
        /// </summary>
        internal void SetYAxisAlignmentRange(List<KeyValuePair<Int64, SignalTable>> signalList, SignalTable sigTable, double ymin, double ymax)
        {
            #region "Local variable declaration"

            TSDIAGRAM dia = sigTable.Diagram;

            #endregion

            foreach (KeyValuePair<Int64, SignalTable> listPair in signalList)
            {
                if ((dia == listPair.Value.Diagram) &&
                    (-1 < listPair.Key) &&
                        (listPair.Value.Signal.Enable))
                {
                    // Entries without a stored range, or not in an aligned mode, are ignored and
                    // cannot change the flag.
                    if ((listPair.Value.YMin != null) && (listPair.Value.YMax != null) &&
                        ((YAxisSettingsEnum.DYNAMIC_ALIGNED == listPair.Value.YAxisSetting) ||
                        (YAxisSettingsEnum.MAXIMIZED_ALIGNED == listPair.Value.YAxisSetting)))
                    {
                        // Symmetry is needed when the range crosses zero, as in -2..5, or when it
                        // touches zero on one side while this entry's own data lies past zero on
                        // that side. For example, ymin 0 with an entry YMin of -1 gives true, and
                        // ymax 0 with an entry YMax of 3 also gives true.
                        if ((0 > ymin && 0 < ymax) || (0 == ymin && 0 > listPair.Value.YMin) ||
                            (0 == ymax && 0 < listPair.Value.YMax))
                        {
                            sigTable.YAxisFullRangeAlignment = true;
                            break;
                        }
                        else
                        {
                            // No break here, so later entries can still switch the flag to true.
                            // For example, 0..5 with entry YMins of 1 and then -1 ends as true.
                            sigTable.YAxisFullRangeAlignment = false;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
