/*
 * Rebuilds and tears down the diagrams, signals, y axes and context-menu entries of ActiveX charts
 * shown as table rows, and keeps the shared bookkeeping in step. signalList pairs measurement keys
 * with SignalTable records that carry one-based row, chart, diagram and curve positions;
 * _diagCount (diagrams per chart) and _curveCount (curves per row) are indexed from zero by those
 * positions. HandleDiagrams rebuilds the diagrams after a given one through recreateAnalogDiagram
 * and recreateAnalogSignal, which assign fresh menu ids and raise remove-then-add curve events.
 * Removal goes through DeleteAllCurves on the chart control, then the RemoveElementsFrom methods,
 * which drop records and shift the remaining numbers down. Every lookup by row first stores the
 * row in searchRow and then passes FindRow to Find or FindAll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;


namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
   public partial class DetailedChartView : UserControl, IDetailedChartView
   {
      /// <summary>
      /// Set height of the rows for the panels.
      /// </summary>
      private int setRowHeight(ListViewItem item, Panel pan, int row)
      {
         // SubItems[1] holds the channel type as the enum member's name, so matching is an exact
         // string comparison. With _rowHeight 100 a digital item gets 130, an analog item on the
         // panel named EMPTY gets 100, any other analog item 130, and every other type 100.
         if (eChannelDataType.Analog.ToString() == item.SubItems[1].Text)
         {
            return (ChartPanelTypeEnum.EMPTY.ToString() == pan.Name) ?
            this._rowHeight : this._rowHeight + 30;
         }
         if (eChannelDataType.Digital.ToString() == item.SubItems[1].Text)
         {
            return this._rowHeight + 30;
         }
         if (eChannelDataType.Analog.ToString() == item.SubItems[1].Text)
         {
            return this._rowHeight + 30;
         }
         return this._rowHeight;
      }

      #region Add Curve Method

      /// <summary>
      /// Create a new diagram with a new signal.
      /// </summary>
      /// <param name="kvp"></param>
      private void recreateAnalogDiagram(KeyValuePair<long, SignalTable> kvp)
      {
         TSDIAGRAM diag = null;
         TSSIGNAL signal = null;
         TSAXIS yAxis = null;
         AxCTSChart chart = kvp.Value.Chart;
         // DiagramInChart minus one is both the new diagram count and, one lower again, the
         // zero-based slot to rebuild. A record in diagram 4 lands in slot 2 of a chart cut to 3
         // diagrams, so each rebuilt diagram moves up one place.
         short diagCount = (short)(kvp.Value.DiagramInChart - 1);

         // Updates the diagram number in the selected chart
         chart.NumDiagrams = diagCount;
         diag = chart.Diagram((short)(diagCount - 1));
         diag.ShowName = false;
         diag.MinimumHeight = 0;
         diag.RelativeSize = 1;
         diag.EnableXAxis = true;
         diag.Legend = true;
         diag.XAxisType = 1284;
         // Setting the signal count to zero drops the slot's old signals before the single new one
         // is added below.
         diag.NumSignals = 0;

         string name = kvp.Value.Signal.Name;
         diag.NumYAxis = 1;
         yAxis = diag.YAxis(0);
         yAxis.Enable = true;
         yAxis.Begin = 0;
         yAxis.End = 100;
         yAxis.ShowGridLines = true;
         yAxis.ShowPolarGrid = false;
         yAxis.Type = 1028;
         yAxis.AutoScaling = true;
         yAxis.ScaleUnit = true;
         yAxis.Name = string.Empty;
         yAxis.Separator = string.Empty;
         // The unit is read from the record's current axis here, before the record is pointed at
         // the new axis further down.
         yAxis.Unit = kvp.Value.YAxis.Unit;

         // Add a new signal to the new diagram
         diag.NumSignals = 1;
         signal = diag.Signals(0);

         diag.AddSignal(signal);
         signal.Type = 1;
         signal.ClearAll();
         signal.Color =
            (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[0]);
         signal.YUnit = kvp.Value.YAxis.Unit;
         signal.Name = name;
         signal.Interactive = true;
         // Storing the new objects in the record lets HandleDiagrams pick up this diagram as the
         // parent for later curves and lets DeleteAllCurves reach them.
         kvp.Value.Diagram = diag;
         kvp.Value.Signal = signal;
         kvp.Value.YAxis = yAxis;

         // create context menu for curve limits
         if (-1 < kvp.Key)
         {
            // Keys of -1 or below get no menu entries and raise no events.
            short menuid;
            ContextMenuHandler contextMenuHandler = kvp.Value.ContextMenu;

            // A menu id of 0 means none was handed out; the entry is then skipped and the record
            // keeps its previous id.
            menuid = contextMenuHandler.GetMenuId();
            if (0 != menuid)
            {
               kvp.Value.MenuId = menuid;
               // The diagram-level "Edit limits" entry is created only by the first curve; later
               // curves add just their own sub-entry through recreateAnalogSignal.
               diag.AddContextMenuStrings(menuid, "Edit limits");
            }

            menuid = contextMenuHandler.GetMenuId();
            if (0 != menuid)
            {
               kvp.Value.SubMenuId = menuid;
               // Sub-entry position 0 carries the signal name under the limits menu.
               diag.AddContextSubMenuStrings(menuid, 0, kvp.Value.Signal.Name);
            }

            // create context menu for formula signals
            if (eChannelDataClass.CLASS_C == kvp.Value.MeasurementClass)
            {
               // A formula entry belongs to this curve when its Signal.Signal is the signal
               // created above; it gets two diagram-level entries and two sub-entries at positions
               // 1 and 2.
               foreach (FormulaSignalTable fs in formulaSignalList)
               {
                  if (signal == fs.Signal.Signal)
                  {
                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.MenuEditId = menuid;
                        diag.AddContextMenuStrings(fs.MenuEditId, 
                           "Edit calculated signals");
                     }

                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.MenuSaveId = menuid;
                        diag.AddContextMenuStrings(fs.MenuSaveId, 
                           "Save calculated signals");
                     }

                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.SubMenuEditId = menuid;
                        diag.AddContextSubMenuStrings(fs.SubMenuEditId, 
                           1, signal.Name);
                     }

                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.SubMenuSaveId = menuid;
                        diag.AddContextSubMenuStrings(fs.SubMenuSaveId, 
                           2, signal.Name);
                     }
                  }
               }
            }

            foreach (KeyValuePair<int, LimitInfoViewData> kvpWS in workspaceList)
            {
               if (kvp.Key == kvpWS.Value.Id)
               {
                  break;
               }
            }

            // Listeners see the curve removed and then added again under the same key; only
            // exceptions from the add handlers are traced and swallowed.
            if (this.OnRemoveCurveEvent != null)
            {
               this.OnRemoveCurveEvent(this, kvp.Key);
            }

            if (this.AddCurveEvent != null)
            {
               try
               {
                  this.AddCurveEvent(this, new DataEventArgs<long>(kvp.Key));
               }
               catch (Exception ex)
               {
                  SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
               }
            }
         }
      }

      /// <summary>
      /// Add a new signal to an existing diagram.
      /// </summary>
      /// <param name="kvp"></param>
      /// <param name="diag0"></param>
      private void recreateAnalogSignal(KeyValuePair<long, SignalTable> kvp, TSDIAGRAM diag0)
      {
         TSSIGNAL signal = null;
         TSAXIS yAxis = null;
         AxCTSChart chart = kvp.Value.Chart;
         // The curve number decides the signal slot, the palette colour and the y-axis slot: curve
         // 3 uses signal slot 2, SignalColors[2] and axis slot 2, so the palette must hold at
         // least as many colours as any diagram has curves.
         short newCurveInDiagram = (short)kvp.Value.CurveInDiagram;
         string name = kvp.Value.Signal.Name;

         diag0.NumSignals = newCurveInDiagram;
         signal = diag0.Signals((short)(newCurveInDiagram - 1));
         signal.ClearAll();

         diag0.AddSignal(signal);
         signal.Type = 1;
         signal.Color =
            (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors
            [newCurveInDiagram - 1]);
         // YUnit is set before the unit check below because that check compares against it.
         signal.YUnit = kvp.Value.YAxis.Unit;
         signal.Name = name;
         signal.Interactive = true;

         // Check if the same unit already exists: Hide the next y axis
         bool hideAxis = false;
         // Another record in the same row whose axis has the same unit means a visible axis for
         // that unit already exists, so the new axis is created but disabled.
         foreach (KeyValuePair<long, SignalTable> kvpTable in signalList)
         {
            if (kvp.Value.Row == kvpTable.Value.Row && kvp.Key != kvpTable.Key)
            {
               if (null != kvpTable.Value.YAxis &&
                  signal.YUnit == kvpTable.Value.YAxis.Unit)
               {
                  hideAxis = true;
                  break;
               }
            }
         }
         // One axis is kept per curve, even hidden ones, so axis slot and curve slot stay aligned.
         diag0.NumYAxis = newCurveInDiagram;
         yAxis = diag0.YAxis((short)(newCurveInDiagram - 1));
         yAxis.Enable = true;
         yAxis.Begin = 0;
         yAxis.End = 100;
         yAxis.ShowGridLines = true;
         yAxis.ShowPolarGrid = false;
         yAxis.Type = 1028;
         yAxis.AutoScaling = true;
         yAxis.ScaleUnit = true;
         yAxis.Name = string.Empty;
         yAxis.Separator = string.Empty;
         // The unit comes from the record's previous axis, which is replaced in the record only
         // after this.
         yAxis.Unit = kvp.Value.YAxis.Unit;
         if (hideAxis)
         {
            yAxis.Enable = false;
         }

         kvp.Value.Diagram = diag0;
         kvp.Value.Signal = signal;
         kvp.Value.YAxis = yAxis;

         // create context menu for curve limits
         if (-1 < kvp.Key)
         {
            ContextMenuHandler contextMenuHandler = kvp.Value.ContextMenu;
            // Curves after the first add only their sub-entries; the diagram-level entries already
            // came from recreateAnalogDiagram.
            short menuid = contextMenuHandler.GetMenuId();
            if (0 != menuid)
            {
               kvp.Value.SubMenuId = menuid;
               diag0.AddContextSubMenuStrings(menuid, 0, kvp.Value.Signal.Name);
            }

            // create context menu for formula signals
            if (eChannelDataClass.CLASS_C == kvp.Value.MeasurementClass)
            {
               foreach (FormulaSignalTable fs in formulaSignalList)
               {
                  if (signal == fs.Signal.Signal)
                  {
                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.SubMenuEditId = menuid;
                        diag0.AddContextSubMenuStrings(fs.SubMenuEditId, 
                           1, signal.Name);
                     }

                     menuid = contextMenuHandler.GetMenuId();
                     if (0 != menuid)
                     {
                        fs.SubMenuSaveId = menuid;
                        diag0.AddContextSubMenuStrings(fs.SubMenuSaveId, 
                           2, signal.Name);
                     }
                  }
               }
            }

            foreach (KeyValuePair<int, LimitInfoViewData> kvpWS in workspaceList)
            {
               if (kvp.Key == kvpWS.Value.Id)
               {
                  break;
               }
            }

            if (this.OnRemoveCurveEvent != null)
            {
               this.OnRemoveCurveEvent(this, kvp.Key);
            }

            if (this.AddCurveEvent != null)
            {
               try
               {
                  this.AddCurveEvent(this, new DataEventArgs<long>(kvp.Key));
               }
               catch (Exception ex)
               {
                  SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
               }
            }
         }

         // The chart is redrawn here after each added curve; recreateAnalogDiagram does not
         // redraw.
         chart.Refresh();
      }

      /// <summary>
      /// Recreates all diagrams of the selected chart.
      /// </summary>
      /// <param name="kvp"></param>
      /// <param name="rowOffset"></param>
      private void HandleDiagrams(KeyValuePair<long, SignalTable> kvp, int rowOffset)
      {
         // Only the diagrams after this record's diagram are rebuilt. The chart shrinks by one
         // row: with _rowHeight 120 and 3 diagrams it becomes 240 high.
         int currentDiagram = kvp.Value.DiagramInChart;
         kvp.Value.Chart.Height =
            (int)_rowHeight * ((int)_diagCount[kvp.Value.ChartInTable - 1] - 1);

         TSDIAGRAM diag0 = null;

         for (int i = currentDiagram + 1;
              i <= (int)_diagCount[kvp.Value.ChartInTable - 1];
              i++)
         {
            // The curve-count index maps diagram i to its table row. With Row 5, rowOffset 2 and i
            // 4 it reads _curveCount[6]; a null entry skips that diagram.
            if (null != _curveCount[kvp.Value.Row - rowOffset + i - 1])
            {
               for (int ii = 1; ii <= (int)_curveCount[kvp.Value.Row - rowOffset + i - 1]; ii++)
               {
                  foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
                  {
                     // The first record matching chart, diagram and curve number is taken and the
                     // search stops there.
                     if (kvp.Value.ChartInTable == _kvp.Value.ChartInTable &
                         i == _kvp.Value.DiagramInChart &
                         ii == _kvp.Value.CurveInDiagram)
                     {
                        // Curves run in order 1 to n, so curve 1 rebuilds the diagram and sets
                        // diag0 before later curves of the same diagram are attached to it.
                        if (1 == ii)
                        {
                           recreateAnalogDiagram(_kvp);
                           //Pointer is need to know the first diagram 
                           // of the chart to add signals
                           diag0 = _kvp.Value.Diagram;
                           break;
                        }

                        recreateAnalogSignal(_kvp, diag0);
                        break;
                     }
                  }
               }
            }
         }
      }
      #endregion

      #region Update Methods
      /// <summary>
      /// Change class C signal to class B signal.
      /// </summary>
      /// <param name="fs"></param>
      private void ChangeClassCintoClassB(FormulaSignalTable fs)
      {
         // The diagram-level formula entries are shared by all formula curves in a diagram. So
         // only the sub-entries are always removed, and the shared entries go only when
         // IsLastFormulaInDiagram reports this formula as the last one.
         fs.Signal.MeasurementClass = eChannelDataClass.CLASS_B;
         ContextMenuHandler contextMenuHandler = fs.Signal.ContextMenu;
         if (null != contextMenuHandler)
         {

            fs.Signal.Diagram.DeleteContextMenuStrings(fs.SubMenuEditId);
            contextMenuHandler.RemoveMenuId(fs.SubMenuEditId);

            fs.Signal.Diagram.DeleteContextMenuStrings(fs.SubMenuSaveId);
            contextMenuHandler.RemoveMenuId(fs.SubMenuSaveId);

            if (IsLastFormulaInDiagram(fs))
            {
               fs.Signal.Diagram.DeleteContextMenuStrings(fs.MenuEditId);
               contextMenuHandler.RemoveMenuId(fs.MenuEditId);

               fs.Signal.Diagram.DeleteContextMenuStrings(fs.MenuSaveId);
               contextMenuHandler.RemoveMenuId(fs.MenuSaveId);
            }
         }

         // The formula leaves formulaSignalList even when the record has no context-menu handler
         // and no menu ids were released.
         RemoveElementsFromFormulaSignalList(fs);
      }
      #endregion

      #region Unsubscribe Measurements
      /// <summary>
      /// Collects all signals.
      /// </summary>
      /// <param name="row"></param>
      private void UnsubscribeMeasurements(int row)
      {
         // Every record in the row is reported except key -1 and the second curve of a Nose-type
         // entry. A Nose curve 1 is still reported.
         searchRow = row;
         foreach (KeyValuePair<long, SignalTable> _kvp in signalList.FindAll(FindRow))
         {
            if ((-1 != _kvp.Key) &
                ((eChannelDataType.Nose != _kvp.Value.CurveType) |
                 (2 != _kvp.Value.CurveInDiagram)))
            {
               if (OnRemoveCurveEvent != null)
               {
                  OnRemoveCurveEvent(this, _kvp.Key);
               }
            }
         }

      }

      /// <summary>
      /// Collects a signal of the chart.
      /// </summary>
      /// <param name="row"></param>
      /// <param name="measId"></param>
      private void UnsubscribeMeasurements(int row, long measId)
      {
         // Same filter as the row-wide overload, narrowed to one key; every matching record is
         // reported.
         searchRow = row;
         foreach (KeyValuePair<long, SignalTable> _kvp in signalList.FindAll(FindRow))
         {
            if ((measId == _kvp.Key) &
                (-1 != _kvp.Key) &
                ((eChannelDataType.Nose != _kvp.Value.CurveType) |
                 (2 != _kvp.Value.CurveInDiagram)))
            {
               if (OnRemoveCurveEvent != null)
               {
                  OnRemoveCurveEvent(this, _kvp.Key);
               }
            }
         }
      }

      /// <summary>
      /// Deletes all signals of the selected chart.
      /// </summary>
      /// <param name="pan"></param>
      /// <param name="row"></param>
      private void DeleteAllCurves(Panel pan, int row)
      {
         KeyValuePair<long, SignalTable> kvp;
         TSDIAGRAM diag1 = null;
         TSSIGNAL signal = null;
         AxCTSChart chart = null;
         ContextMenuHandler contextMenuHandler;

         // Removes all signals of the chart
         searchRow = row;
         // When no record has this row, Find returns a default pair whose Value is null, and
         // nothing is deleted.
         kvp = this.signalList.Find(FindRow);
         if (null != kvp.Value)
         {
            chart = kvp.Value.Chart;
            foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
            {
               // Because & binds tighter than |, this selects records of the same chart whose
               // diagram is this one or a later one. Those later diagrams are cleared here and
               // rebuilt afterwards by HandleDiagrams.
               if (_kvp.Value.ChartInTable == kvp.Value.ChartInTable &
                   _kvp.Value.DiagramInChart == kvp.Value.DiagramInChart |
                   _kvp.Value.ChartInTable == kvp.Value.ChartInTable &
                   _kvp.Value.DiagramInChart > kvp.Value.DiagramInChart)
               {
                  signal = _kvp.Value.Signal;
                  diag1 = _kvp.Value.Diagram;
                  if (null != signal)
                  {
                     signal.ClearAll();
                     if (null != diag1)
                     {
                        diag1.RemoveSignal(signal);
                     }
                  }

                  // Remove context menu entries
                  if (0 < _kvp.Value.CurveInDiagram)
                  {
                     contextMenuHandler = _kvp.Value.ContextMenu;
                     if (null != contextMenuHandler)
                     {
                        diag1.DeleteContextMenuStrings(_kvp.Value.SubMenuId);
                        contextMenuHandler.RemoveMenuId(_kvp.Value.SubMenuId);

                        if (eChannelDataClass.CLASS_C == _kvp.Value.MeasurementClass)
                        {
                           foreach (FormulaSignalTable fs in formulaSignalList)
                           {
                              if (signal == fs.Signal.Signal)
                              {
                                 diag1.DeleteContextMenuStrings(fs.SubMenuEditId);
                                 contextMenuHandler.RemoveMenuId(fs.SubMenuEditId);
                                 diag1.DeleteContextMenuStrings(fs.SubMenuSaveId);
                                 contextMenuHandler.RemoveMenuId(fs.SubMenuSaveId);
                              }
                           }
                        }
                     }
                  }
               }
            }

            // Remove first signal extra
            foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
            {
               if (_kvp.Value.ChartInTable == kvp.Value.ChartInTable &
                   _kvp.Value.DiagramInChart == kvp.Value.DiagramInChart |
                   _kvp.Value.ChartInTable == kvp.Value.ChartInTable &
                   _kvp.Value.DiagramInChart > kvp.Value.DiagramInChart)
               {
                  signal = _kvp.Value.Signal;
                  diag1 = _kvp.Value.Diagram;
                  contextMenuHandler = _kvp.Value.ContextMenu;
                  if (null != contextMenuHandler)
                  {
                     if (1 == _kvp.Value.CurveInDiagram)
                     {
                        diag1.DeleteContextMenuStrings(_kvp.Value.MenuId);
                        contextMenuHandler.RemoveMenuId(_kvp.Value.MenuId);
                     }
                     if (eChannelDataClass.CLASS_C == _kvp.Value.MeasurementClass)
                     {
                        foreach (FormulaSignalTable fs in formulaSignalList)
                        {
                           if (signal == fs.Signal.Signal && IsLastFormulaInDiagram(fs))
                           {
                              diag1.DeleteContextMenuStrings(fs.MenuEditId);
                              contextMenuHandler.RemoveMenuId(fs.MenuEditId);
                              diag1.DeleteContextMenuStrings(fs.MenuSaveId);
                              contextMenuHandler.RemoveMenuId(fs.MenuSaveId);
                           }
                        }
                     }
                  }
               }
            }

            // Remove chart
            chart.NumDiagrams = (short)(kvp.Value.DiagramInChart - 1);
            // When the chart held a single diagram the control itself is disposed, and every
            // record that pointed at it is cleared so no one touches the disposed control.
            if (1 == (int)_diagCount[kvp.Value.ChartInTable - 1] &
                !chart.IsDisposed)
            {
               chart.Dispose();
               foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
               {
                  if (_kvp.Value.Chart == chart)
                  {
                     _kvp.Value.Chart = null;
                  }
               }
            }
         }
      }
      #endregion

      #region Remove Elements from a list
      /// <summary>
      /// Deletes all elements in the signal list.
      /// </summary>
      /// <param name="row"></param>
      private void RemoveElementsFromSignalList(int row)
      {
         Views.AxisDialogView.YAxisSettingHandler yA = new Views.AxisDialogView.YAxisSettingHandler();
         int _chartNo = 0;
         int _diagNo = 0;

         // Get chart and diagram number before removing curve
         searchRow = row;
         // The row must have a record, because its chart and diagram numbers are read here before
         // anything is removed.
         KeyValuePair<long, SignalTable> kvp = this.signalList.Find(FindRow);
         _chartNo = kvp.Value.ChartInTable;
         _diagNo = kvp.Value.DiagramInChart;

         // Remove y axis list elements
         foreach (KeyValuePair<long, SignalTable> _kvp in 
            this.signalList.FindAll(FindRow))
         {
            if (((eChannelDataType.Digital == _kvp.Value.CurveType) |
               (eChannelDataType.Analog == _kvp.Value.CurveType)) &&
               (-1 < _kvp.Key) &&
               (eChannelDataClass.CLASS_C != _kvp.Value.MeasurementClass))
            {
               // Y-axis settings of analog and digital, non-class-C curves with a key above -1 are
               // written to yAxisList before the record goes.
               yA.WriteDataToYAxisList(this.yAxisList, _kvp);
            }

            this.signalList.Remove(_kvp);
         }

         // Reorder elements of the signal list
         foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
         {
            // Later rows, later diagrams of the same chart and, if the chart had only one diagram,
            // later charts all move down by one. For example, removing single-diagram chart 2
            // renumbers charts 3 and 4 to 2 and 3.
            if (_kvp.Value.Row > row)
            {
               _kvp.Value.Row = _kvp.Value.Row - 1;
            }

            if ((_kvp.Value.ChartInTable == _chartNo) &
                 (_diagNo < _kvp.Value.DiagramInChart))
            {
               _kvp.Value.DiagramInChart = _kvp.Value.DiagramInChart - 1;
            }

            if (1 == (int)_diagCount[_chartNo - 1] &
                 _kvp.Value.ChartInTable > _chartNo)
            {
               _kvp.Value.ChartInTable = _kvp.Value.ChartInTable - 1;
            }
         }

         // Remove the diagram count of the chart
         if (1 == (int)_diagCount[_chartNo - 1])
         {
            _diagCount.RemoveAt(_chartNo - 1);
            _chartCount = _chartCount - 1;
         }
         else
         {
            _diagCount[_chartNo - 1] = (int)_diagCount[_chartNo - 1] - 1;
         }

         // The row number is used directly as the zero-based index into _curveCount.
         _curveCount.RemoveAt(row);
      }

      /// <summary>
      /// Deletes an element in the signal list.
      /// </summary>
      /// <param name="row"></param>
      /// <param name="measId"></param>
      private void RemoveElementsFromSignalList(int row, long measId)
      {
         Views.AxisDialogView.YAxisSettingHandler yA = new Views.AxisDialogView.YAxisSettingHandler();
         int _chartNo = 0;
         int _diagNo = 0;

         // Get chart and diagram number before removing
         searchRow = row;
         KeyValuePair<long, SignalTable> kvp = this.signalList.Find(FindRow);
         _chartNo = kvp.Value.ChartInTable;
         _diagNo = kvp.Value.DiagramInChart;

         // Remove y axis list elements
         foreach (KeyValuePair<long, SignalTable> _kvp 
            in this.signalList.FindAll(FindRow))
         {
            // Only the first record with this key is removed, and the loop stops at once because
            // the list being searched is a copy.
            if (measId == _kvp.Key)
            {
               if (((eChannelDataType.Digital == _kvp.Value.CurveType) |
                   (eChannelDataType.Analog == _kvp.Value.CurveType)) &&
                   (-1 < _kvp.Key) &&
                   (eChannelDataClass.CLASS_C != _kvp.Value.MeasurementClass))
               {
                  yA.WriteDataToYAxisList(this.yAxisList, _kvp);
               }

               this.signalList.Remove(_kvp);
               break;
            }
         }

         // Reorder elements of the signal list
         foreach (KeyValuePair<long, SignalTable> _kvp in this.signalList)
         {
            // Renumbering happens only when this was the row's single curve, so the whole row
            // goes. This overload leaves _diagCount, _curveCount and _chartCount unchanged.
            if (1 == (int)_curveCount[row])
            {
               if (_kvp.Value.Row > row)
               {
                  _kvp.Value.Row = _kvp.Value.Row - 1;
               }
               if ((_kvp.Value.ChartInTable == _chartNo) &
                   (_diagNo < _kvp.Value.DiagramInChart))
               {
                  _kvp.Value.DiagramInChart = _kvp.Value.DiagramInChart - 1;
               }
            }

            // Remove the diagram count of the chart
            if ((1 == (int)_diagCount[_chartNo - 1]) &
                 (1 == (int)_curveCount[row]) &
                 (_kvp.Value.ChartInTable > _chartNo))
            {
               _kvp.Value.ChartInTable = _kvp.Value.ChartInTable - 1;
            }
         }
      }

      /// <summary>
      /// Deletes an element in the chart list.
      /// </summary>
      /// <param name="row"></param>
      /// <param name="removeChart"></param>
      private void RemoveElementsFromChartList(int row, bool removeChart)
      {
         // Removes chart
         if (removeChart)
         {
            // Only the first chart entry of the row is removed, and the loop stops at once so
            // enumeration never continues over the changed collection.
            foreach (ChartTable _ct in chartList)
            {
               if (row == _ct.Row)
               {
                  _ct.Chart = null;
                  chartList.Remove(_ct);
                  break;
               }
            }
         }

         // Reorder elements of the chart list
         foreach (ChartTable _ct in chartList)
         {
            if (row < _ct.Row)
            {
               _ct.Row = _ct.Row - 1;
            }
         }
      }

      /// <summary>
      /// Deletes limits from the chart list.
      /// </summary>
      /// <param name="row"></param>
      /// <param name="ctsChartHandling"></param>
      private void RemoveElementsFromLimitList(int row, bool ctsChartHandling)
      {
         // One close request is raised for each class C record in the row, each with a new Control
         // and the caller's ctsChartHandling flag.
         foreach (KeyValuePair<long, SignalTable> kvp in signalList)
         {
            if ((row == kvp.Value.Row) &
                (eChannelDataClass.CLASS_C == kvp.Value.MeasurementClass))
            {
               if (null != this.CloseLimitViewEvent)
               {
                  CloseLimitViewData eArgs = new CloseLimitViewData(
                     new Control(), kvp.Key,
                     eChannelDataClass.CLASS_C, true, ctsChartHandling);
                  this.CloseLimitViewEvent(this, new DataEventArgs<CloseLimitViewData>(eArgs));
               }
            }
         }
      }
      #endregion
   }
}
