/*
 * Sets up the rows of a detailed chart view: one method turns a new ActiveX chart control into a
 * single phasor diagram with a polar grid, another adds a new analog diagram at a given one-based
 * position, and a third adds another analog curve with its own Y axis to an existing diagram. Each
 * method records the curve in a new SignalTable and appends it to the shared signalList, keyed by
 * measurement id, or by -1 for CLASS_C items. The curve index comes from _curveCount[row], which
 * is read but never changed here. Curves on one chart share the first ContextMenuHandler found in
 * signalList for that chart, so their menu ids come from one source.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;

using AxCTSChartLib2_10_PQA;
using Siemens.Energy.Siguard.UI.Domain.ChartModule;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using CTSChartLib2_10_PQA;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
	public partial class DetailedChartView : UserControl, IDetailedChartView
	{		
        // Initialize chart of phasor type
        private void initializePhasorChart(ListViewItem item, int row, AxCTSChart axCTSChart)
        {
            // The tag must be a ListViewItemTagData; any other tag object makes this cast throw
            // InvalidCastException.
            ListViewItemTagData itemTag = (ListViewItemTagData)item.Tag;

            // CTSChart initialization
            axCTSChart.BeginInit();
            // The control stays hidden while it is configured; it is only shown after EndInit
            // further down.
            axCTSChart.Dock = DockStyle.Top;
            axCTSChart.Height = _rowHeight;
            axCTSChart.Location = new Point(0, 0);
            axCTSChart.Visible = false;
            axCTSChart.Name = "axCTSChart";
            axCTSChart.TabIndex = 0;
            axCTSChart.Caption = "";
            axCTSChart.NumDiagrams = 1;
            axCTSChart.NumSignals = 1;
            axCTSChart.ShowXScrollbar = false;
            axCTSChart.ShowYScrollbar = false;
            axCTSChart.ShowXGridLines = false;
            axCTSChart.ShowToolTips = false;
            // The X data range is -100..100, and XMin/XMax are set equal to it so the whole
            // symmetric range is in view, matching the diagram axes set below.
            axCTSChart.XBegin = -100;
            axCTSChart.XEnd = 100;
            axCTSChart.XMin = axCTSChart.XBegin;
            axCTSChart.XMax = axCTSChart.XEnd;
            axCTSChart.XName = "";
            // Only CLASS_A and CLASS_B items take a unit, from the third sub item (SubItems[2]);
            // that index throws if the item has fewer than three sub items.
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                axCTSChart.XUnit = item.SubItems[2].Text;
            }
            else
            {
                axCTSChart.XUnit = "";
            }
            axCTSChart.Cursor1Enabled = false;
            axCTSChart.Cursor2Enabled = false;
            axCTSChart.Cursor3Enabled = false;
            axCTSChart.AddUnit("VAr", "REACTVE POWER");
            axCTSChart.MaintainFontAspectRatio = true;

            // The grid colour defaults to white and changes only if the skin service exists and
            // its normal button background colour name equals one of the two configured skin
            // colour names.
            short gridColorIndex = (short)Color_Indices.WHITE_GRID;
            ISkinObject skinObject = _presenter.WorkItem.Services.Get<ISkinObject>();
            if (skinObject != null)
            {
                if (Constants.DefaultChartSettings.DarkSkinButtonPickUp_Color == skinObject.GetNormalButtonBackgoundSkinColor().Name)
                {
                    gridColorIndex = (short)Color_Indices.LIGHT_GREY_GRID;
                }
                else if (Constants.DefaultChartSettings.LightSkinButtonPickUp_Color == skinObject.GetNormalButtonBackgoundSkinColor().Name)
                {
                    gridColorIndex = (short)Color_Indices.DARK_GREY_GRID;
                }
            }
            axCTSChart.CellBackGround = gridColorIndex;
            // The back colour is fixed at RGB 239,239,239, whatever the skin.
            axCTSChart.BackColor = Color.FromArgb(239, 239, 239);
            axCTSChart.Language = (short)LanguageType.English;
            axCTSChart.LegendPos = (short)LegendPos.Right;

            //Disabling the phasor chart context menu for phase and rotation diagram
            axCTSChart.set_ContextEnabled(0, false);    //disabling the original chart context menu
            // Of the fourteen context entries set here (indices 0 to 13), only indices 7 and 11
            // stay enabled.
            axCTSChart.set_ContextEnabled(1, false);    //disabling the original diagram context menu
            axCTSChart.set_ContextEnabled(2, false);
            axCTSChart.set_ContextEnabled(3, false);
            axCTSChart.set_ContextEnabled(4, false);
            axCTSChart.set_ContextEnabled(5, false);
            axCTSChart.set_ContextEnabled(6, false);
            axCTSChart.set_ContextEnabled(7, true);
            axCTSChart.set_ContextEnabled(8, false);
            axCTSChart.set_ContextEnabled(9, false);
            axCTSChart.set_ContextEnabled(10, false);
            axCTSChart.set_ContextEnabled(11, true);
            axCTSChart.set_ContextEnabled(12, false);
            axCTSChart.set_ContextEnabled(13, false);

            // event subscription
            axCTSChart.LButtonDblClk += new _DCTSChartEvents_LButtonDblClkEventHandler(axCTSChart_LButtonDblClk);
            axCTSChart.GotFocus += new EventHandler(axCTSChart_GotFocus);
            axCTSChart.MouseMoveEvent += new _DCTSChartEvents_MouseMoveEventHandler(axCTSChart_MouseMoveEvent);
            axCTSChart.UserMenuItemSelected += new _DCTSChartEvents_UserMenuItemSelectedEventHandler(axCTSChart_UserMenuItemSelected);

            // TD 11766
            // Phasor diagram customization
            TSDIAGRAM dia1 = axCTSChart.Diagram(0);
            // This count is replaced below: it is reset to 0 and restored to 1 only for CLASS_A
            // and CLASS_B items.
            dia1.NumSignals = 1;
            dia1.ShowName = false;
            dia1.Type = (short)SSIChartConstants.DiagramType.XY;
            dia1.MinimumHeight = 100;
            dia1.EnableXAxis = false;
            dia1.XAxisType = (short)SSIChartConstants.AxisType.LINEAR;

            // A 15 degree polar grid angle gives 360 / 15 = 24 radial lines; the X axis itself is
            // disabled above, but its grid and range are still configured.
            dia1.XAxis().ShowPolarGrid = true;
            dia1.XAxis().ShowGridLines = false;
            dia1.XAxis().PolarGridAngle = 15;
            dia1.XAxis().ScaleUnit = true;

            dia1.XAxis().Begin = -100;
            dia1.XAxis().End = 100;

            dia1.Legend = true;

            dia1.NumYAxis = 1;
            TSAXIS tsAxis = dia1.YAxis(0);
            tsAxis.Enable = true;
            tsAxis.Begin = -100;
            tsAxis.End = 100;
            // The -100..100 bounds are only starting values, because auto scaling is on; they are
            // also copied into the SignalTable below as YAxisMin and YAxisMax.
            tsAxis.AutoScaling = true;
            tsAxis.ShowGridLines = false;
            tsAxis.ShowPolarGrid = true;
            tsAxis.PolarGridAngle = 15;
            tsAxis.ScaleUnit = true;
            tsAxis.Name = "";
            tsAxis.Separator = "";
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                tsAxis.Unit = item.SubItems[2].Text;
            }
            else
            {
                tsAxis.Unit = "";
            }

            TSSIGNAL phasorSignal = null;

            // With zero signals the diagram is empty for any item that is not CLASS_A or CLASS_B,
            // and phasorSignal stays null.
            dia1.NumSignals = 0;

            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {


                dia1.NumSignals = 1;
                phasorSignal = dia1.Signals(0);

                phasorSignal.YUnit = "";
                phasorSignal.Name = "";
                // The signal's data is cleared before its appearance is set. Its name comes from
                // the first sub item and is later used as the text of the context submenu entry.
                phasorSignal.ClearAll();

                phasorSignal.Type = 9;
                // ColorTranslator.ToOle yields an int OLE colour, which is cast to uint for the
                // control's Color property. The first curve of a diagram always takes colour index
                // 0.
                phasorSignal.Color = (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[0]);
                phasorSignal.LineStyle = (short)LineStyle.CT_SOLID_LINE;
                phasorSignal.YUnit = item.SubItems[2].Text;
                phasorSignal.Name = item.SubItems[0].Text;
                phasorSignal.Interactive = true;
            }
            // End - TD 11766


            // TD 11816
            axCTSChart.EndInit();
            // The chart is made visible and refreshed only after EndInit, so it is drawn once with
            // its final settings.
            axCTSChart.Visible = true;

            axCTSChart.Refresh();


            // Create signal list
            SignalTable signal = new SignalTable();

            // chart properties
            signal.MeasurementId = itemTag.MeasurementId;
            // Parent must be set when this runs; otherwise this line throws
            // NullReferenceException.
            signal.DetailedChartWorkspaceName = this.Parent.Name;
            signal.Row = row;
            signal.CurveType = eChannelDataType.Phasor; // TD 11798
            // Positions are one-based: the phasor sits in diagram 0 of the control but is recorded
            // as DiagramInChart 1, and the chart number is _chartCount.
            signal.ChartInTable = _chartCount;
            signal.DiagramInChart = 1;
            signal.CurveInDiagram = Convert.ToInt32(_curveCount[row]);
            signal.Chart = axCTSChart;
            signal.Diagram = dia1;
            signal.YAxis = tsAxis;
            // YMin and YMax start as null. YAxisMin and YAxisMax are a snapshot of the axis bounds
            // at creation time (-100 and 100 here).
            signal.YMin = null;
            signal.YMax = null;
            signal.YAxisEnabled = tsAxis.Enable;
            signal.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            signal.YAxisMin = tsAxis.Begin;
            signal.YAxisMax = tsAxis.End;
            signal.Unit = tsAxis.Unit;
            signal.MaxValueInPhasorSignal = 0.0;
            signal.Signal = phasorSignal;
            // Item names other than CLASS_A and CLASS_B get the enum's zero value. CLASS_C items
            // also land in this default case.
            switch (item.Name)
            {
                case "CLASS_A":
                    signal.MeasurementClass = eChannelDataClass.CLASS_A;
                    break;
                case "CLASS_B":
                    signal.MeasurementClass = eChannelDataClass.CLASS_B;
                    break;
                default:
                    signal.MeasurementClass = default(eChannelDataClass);
                    break;
            }


            // Every new entry starts with an empty limit list.
            signal.SignalLimitList = new List<SignalLimitTable>();

            // End - TD 11766
            // TD 15331
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                // Create context menu handler
                ContextMenuHandler contextMenuHandler = new ContextMenuHandler();
                // A phasor chart is a new control, so it always gets its own new
                // ContextMenuHandler rather than a shared one.
                signal.ContextMenu = contextMenuHandler;

                // Two ids are drawn in order: the first for the "Edit limits" entry, the second
                // for a submenu string with the signal's name. An id of 0 means neither the id is
                // stored nor the entry added.
                short menuId;
                menuId = contextMenuHandler.GetMenuId();
                if (menuId != 0)
                {
                    signal.MenuId = menuId;
                    dia1.AddContextMenuStrings(menuId, "Edit limits");
                }
                menuId = contextMenuHandler.GetMenuId();
                if (menuId != 0)
                {
                    signal.SubMenuId = menuId;
                    dia1.AddContextSubMenuStrings(menuId, 0, signal.Signal.Name);
                }
                // End - TD 15331

                // Add signal to signal list
                signalList.Add(new KeyValuePair<long, SignalTable>(itemTag.MeasurementId, signal));
            }
            else if (eChannelDataClass.CLASS_C.ToString() == item.Name)
            {
                // CLASS_C entries are keyed by -1 and get no context menu. Names that are not
                // CLASS_A, B or C are not added to signalList at all.
                signalList.Add(new KeyValuePair<long, SignalTable>(-1, signal));
            }

            // TD 11798
            foreach (KeyValuePair<int, LimitInfoViewData> limit in workspaceList)
            {
                if (itemTag.MeasurementId == limit.Value.Id)
                {
                    break;
                }
            }
            // End TD 11798

        }


        // Initialize chart of analog type
        private void initializeAnalogDiagram(ListViewItem item, int row, AxCTSChart chart, int chartIdx, int diagIdx)
        {
            // Same tag cast as for phasors; a different tag type throws here.
            ListViewItemTagData itemTag = (ListViewItemTagData)item.Tag;

            // CTSChart initialization

            chart.Visible = false;
            // diagIdx is the one-based number of the diagram being added, so the chart grows with
            // it. For example, diagIdx 3 gives a height of 3 * _rowHeight, three diagrams, and the
            // new one at index 2.
            chart.Height = _rowHeight * diagIdx;
            chart.NumDiagrams = (short)diagIdx;

            TSDIAGRAM dia1 = chart.Diagram((short)(diagIdx - 1));
            dia1.ShowName = false;
            dia1.MinimumHeight = 0;
            dia1.RelativeSize = 1;
            dia1.EnableXAxis = true;
            dia1.Legend = true;
            dia1.XAxisType = 1284;
            // The diagram starts with no signals; only CLASS_A and CLASS_B items get a curve
            // below.
            dia1.NumSignals = 0;
 
            dia1.NumYAxis = 1;
            TSAXIS tsAxis = dia1.YAxis(0);
            tsAxis.Enable = true;            
            // The analog axis starts at 0..100 with auto scaling, unlike the symmetric -100..100
            // of the phasor axis.
            tsAxis.Begin = 0;
            tsAxis.End = 100;            
            tsAxis.ShowGridLines = true;
            tsAxis.ShowPolarGrid = false;
            tsAxis.Type = 1028;
            tsAxis.AutoScaling = true;
            tsAxis.ScaleUnit = true;
            tsAxis.Name = "";
            tsAxis.Separator = "";

            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name )
            {
                tsAxis.Unit = item.SubItems[2].Text;
            }
            else
            {
                tsAxis.Unit = "";
            }



            // For other classes RXsig stays null, and that null is stored in the SignalTable.
            TSSIGNAL RXsig = null;
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                

                dia1.NumSignals = 1;
                RXsig = dia1.Signals(0);
                dia1.AddSignal(RXsig);

                RXsig.Type = 1;
                RXsig.ClearAll();
                RXsig.Color = (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[0]);
                RXsig.YUnit = item.SubItems[2].Text;

                RXsig.Name = item.SubItems[0].Text;
                RXsig.Interactive = true;
            }
            
            chart.Visible = true;

            // Create signal list
            SignalTable signal = new SignalTable();

            // chart properties
            signal.MeasurementId = itemTag.MeasurementId;
            signal.DetailedChartWorkspaceName = this.Parent.Name;
            signal.Row = row;

            // TD 11798
            foreach (KeyValuePair<long, SignalTable> info in signalList)
            {
                // Controls are compared by reference. The curve type is copied from the first
                // earlier entry on the same control, such as the phasor entry of that chart; if
                // there is none, the default is kept.
                if (chart == info.Value.Chart)
                {
                    signal.CurveType = info.Value.CurveType;
                    break;
                }
            }

            // chartIdx and diagIdx are stored as given, so DiagramInChart is one-based like in the
            // phasor case.
            signal.ChartInTable = chartIdx;
            signal.DiagramInChart = diagIdx;
            signal.CurveInDiagram = Convert.ToInt32(_curveCount[row]);
            signal.Chart = chart;
            signal.Diagram = dia1;
            signal.YAxis = tsAxis;
            signal.YMin = null;
            signal.YMax = null;
            signal.YAxisEnabled = tsAxis.Enable;
            signal.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            signal.YAxisMin = tsAxis.Begin;
            signal.YAxisMax = tsAxis.End;
            signal.Unit = tsAxis.Unit;
            signal.Signal = RXsig;
            // End TD 11798

            switch (item.Name)
            {
                case "CLASS_A":
                    signal.MeasurementClass = eChannelDataClass.CLASS_A;
                    break;
                case "CLASS_B":
                    signal.MeasurementClass = eChannelDataClass.CLASS_B;
                    break;
                default:
                    signal.MeasurementClass = default(eChannelDataClass);
                    break;
            }

            // End - TD 11766

            signal.SignalLimitList = new List<SignalLimitTable>();

            // TD 11798
            // Create y axis interface object            
            YAxisSettingHandler yAxisSettingHandler = new YAxisSettingHandler();
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                // Only non-negative measurement ids get context menu entries; the signal is still
                // added to the list below.
                if (-1 < itemTag.MeasurementId)
                {
                    // TD 15331
                    // Create context menu handler
                    ContextMenuHandler contextMenuHandler = null;
                    // Reusing the chart's existing handler means every diagram on one control
                    // takes its menu ids from the same handler; a new handler is made only for the
                    // chart's first menu.
                    foreach (KeyValuePair<long, SignalTable> info in signalList)
                    {
                        if (chart == info.Value.Chart && null != info.Value.ContextMenu)
                        {
                            contextMenuHandler = info.Value.ContextMenu;
                            break;
                        }
                    }
                    if (null == contextMenuHandler)
                    {
                        contextMenuHandler = new ContextMenuHandler();
                    }
                    signal.ContextMenu = contextMenuHandler;

                    short menuId;
                    menuId = contextMenuHandler.GetMenuId();
                    if (menuId != 0)
                    {
                        signal.MenuId = menuId;
                        dia1.AddContextMenuStrings(menuId, "Edit limits");
                    }
                    menuId = contextMenuHandler.GetMenuId();
                    if (menuId != 0)
                    {
                        signal.SubMenuId = menuId;
                        dia1.AddContextSubMenuStrings(menuId, 0, signal.Signal.Name);
                    }
                }
                // TD 15331

                signalList.Add(new KeyValuePair<long, SignalTable>(itemTag.MeasurementId, signal));

                // The entry just added is the last one in the list, so the stored Y axis settings
                // are read into this signal before any favorites override them.
                yAxisSettingHandler.ReadDataFromYAxisList(yAxisList, signalList[signalList.Count - 1]);
                // Favorites are applied after the stored settings, so for items loaded from
                // favorites their values win.
                if (itemTag.LoadedFromFavorites)
                    SetYAxisFavorites(signal);  //Added SCR 2355 Favorites functionality is not perfect Rev 4.5
            }
            else if (eChannelDataClass.CLASS_C.ToString() == item.Name)
            {                

                // CLASS_C entries go in with key -1 and skip the Y axis settings and context menu
                // steps.
                signalList.Add(new KeyValuePair<long, SignalTable>(-1, signal));
            }

            // TD 11798
            foreach (KeyValuePair<int, LimitInfoViewData> limit in workspaceList)
            {
                if (itemTag.MeasurementId == limit.Value.Id)
                {
                    break;
                }
            }
            // End TD 11798

        }

        // Initialize signal of analog type
        private void initializeAnalogSignal(ListViewItem item, int row, AxCTSChart chart, TSDIAGRAM diag0)
        {
            ListViewItemTagData itemTag = (ListViewItemTagData)item.Tag;
            // The new curve is appended at index n-1, where n is _curveCount[row]. For example, n
            // = 3 gives three signals, the new one at index 2 with colour SignalColors[2] and Y
            // axis index 2. Values above Int16.MaxValue make Convert.ToInt16 throw.
            short numberOfSignals = Convert.ToInt16(_curveCount[row]);

            TSSIGNAL RXsig = null;
            TSAXIS tsAxis = null;

            // Create RX signal
            chart.Visible = false;
            diag0.NumSignals = numberOfSignals;
            RXsig = diag0.Signals((short)(numberOfSignals - 1));
            RXsig.ClearAll();
            diag0.AddSignal(RXsig);
            RXsig.Type = 1; 
            // SignalColors needs at least n entries for this index to be valid.
            RXsig.Color = (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[numberOfSignals - 1]);
            RXsig.YUnit = item.SubItems[2].Text;            
            RXsig.Name = item.SubItems[0].Text;
            RXsig.Interactive = true;

            bool unitExist = false;
            // This search runs before the new entry is added, so it only sees earlier curves. It
            // matches a curve in the same row, with a non-negative key and a Y axis of the same
            // unit.
            foreach (KeyValuePair<long, SignalTable> info in signalList)
            {
                if (row == info.Value.Row && -1 < info.Key && null != info.Value.YAxis && RXsig.YUnit == ((TSAXIS)info.Value.YAxis).Unit)
                {

                    unitExist = true;
                    break;
                }

            }

            // TD 11798
            // Create and initialize analog y-axis of chart
            diag0.NumYAxis = numberOfSignals;
            tsAxis = diag0.YAxis((short)(numberOfSignals - 1));
            tsAxis.Enable = true;
            tsAxis.Begin = 0;
            tsAxis.End = 100;
            tsAxis.ShowGridLines = true;
            tsAxis.ShowPolarGrid = false;
            tsAxis.Type = 1028;
            tsAxis.AutoScaling = true;
            tsAxis.ScaleUnit = true;

            tsAxis.Name = "";
            tsAxis.Separator = "";
            tsAxis.Unit = item.SubItems[2].Text;
            if (unitExist)
            {
                // An axis whose unit already has an axis in this row is created but disabled, so
                // one visible axis serves curves of the same unit.
                tsAxis.Enable = false;
            }

            chart.Visible = true;
            // End TD 11798

            // Create signal list
            SignalTable signal = new SignalTable();

            // chart properties
            signal.MeasurementId = itemTag.MeasurementId;
            signal.DetailedChartWorkspaceName = this.Parent.Name;
            signal.Row = row;
            // searchRow is set to this row just before signalList.Find is called with FindRow.
            searchRow = row;
            KeyValuePair<long, SignalTable> info1 = signalList.Find(FindRow);
            // List.Find returns a default KeyValuePair with a null Value when nothing matches; in
            // that case the curve type and the chart and diagram positions stay unset.
            if (null != info1.Value)
            {
                signal.CurveType = info1.Value.CurveType;
                signal.ChartInTable = info1.Value.ChartInTable;
                signal.DiagramInChart = info1.Value.DiagramInChart; ;
            }

            signal.CurveInDiagram = Convert.ToInt32(_curveCount[row]);
            signal.Chart = chart;
            signal.Diagram = diag0;
            signal.YAxis = tsAxis;
            signal.YMin = null;
            signal.YMax = null;
            signal.YAxisEnabled = tsAxis.Enable;
            signal.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            signal.YAxisMin = tsAxis.Begin;
            signal.YAxisMax = tsAxis.End;
            signal.Unit = tsAxis.Unit;
            signal.Signal = RXsig;          

            switch (item.Name)
            {
                case "CLASS_A":
                    signal.MeasurementClass = eChannelDataClass.CLASS_A;
                    break;
                case "CLASS_B":
                    signal.MeasurementClass = eChannelDataClass.CLASS_B;
                    break;
                default:
                    signal.MeasurementClass = default(eChannelDataClass);
                    break;
            }

            // End - TD 11766

            signal.SignalLimitList = new List<SignalLimitTable>();

            // TD 15331
            // Create context menu handler
            ContextMenuHandler tmpContextMenuHandler = null;
            // As for diagrams, the chart's existing ContextMenuHandler is reused if any entry for
            // this control has one.
            foreach (KeyValuePair<long, SignalTable> info in signalList)
            {
                if (chart == info.Value.Chart && null != info.Value.ContextMenu)
                {
                    tmpContextMenuHandler = info.Value.ContextMenu;
                    break;
                }
            }
            if (null == tmpContextMenuHandler)
            {
                tmpContextMenuHandler = new ContextMenuHandler();
            }
            signal.ContextMenu = tmpContextMenuHandler;

            short tmpMenuId;
            // Only the diagram's first curve adds the "Edit limits" entry, while every curve draws
            // an id for a submenu string with its own name. This way the diagram shows one entry
            // plus one name per curve.
            if (1 == signal.CurveInDiagram)
            {
                tmpMenuId = tmpContextMenuHandler.GetMenuId();
                if (tmpMenuId != 0)
                {
                    signal.MenuId = tmpMenuId;
                    diag0.AddContextMenuStrings(tmpMenuId, "Edit limits");
                }
            }
            tmpMenuId = tmpContextMenuHandler.GetMenuId();
            if (tmpMenuId != 0)
            {
                signal.SubMenuId = tmpMenuId;
                diag0.AddContextSubMenuStrings(tmpMenuId, 0, signal.Signal.Name);
            }
            // End - TD 15331
            // Add signal to signal list
            signalList.Add(new KeyValuePair<long, SignalTable>(itemTag.MeasurementId, signal));

            YAxisSettingHandler yAxisSettingHandler;
            // TD 11798
            // Create y axis interface object
            yAxisSettingHandler = new YAxisSettingHandler();
            //End TD 11798
            yAxisSettingHandler.ReadDataFromYAxisList(yAxisList, signalList[signalList.Count - 1]);
            // Alignment runs after the stored settings are read into the new entry and before
            // favorites are applied, and it gets the whole list along with the new signal.
            yAxisSettingHandler.SetYaxisAlignment(signalList, signal);

            if (itemTag.LoadedFromFavorites)
                SetYAxisFavorites(signal);  //Added SCR 2355 Favorites functionality is not perfect Rev 4.5

            foreach (KeyValuePair<int, LimitInfoViewData> limit in workspaceList)
            {
                if (itemTag.MeasurementId == limit.Value.Id)
                {
                    break;
                }
            }

            // The chart was made visible again after the axis setup; this final refresh redraws it
            // with the new curve and axis.
            chart.Refresh();               
        }
	}
}
