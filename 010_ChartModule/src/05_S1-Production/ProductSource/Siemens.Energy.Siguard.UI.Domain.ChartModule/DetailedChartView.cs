using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    /// <summary>
    /// View for showing the and controling the data on the detailed view chart screen.
    /// </summary>
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region Eventhandler for Scroll and Resize Events on the Layoutpanel
        /// <summary>
        /// Eventhandler for Scroll Event on _detailedChartTableLayoutPanel. Following data is saved:
        /// 1. Space for saving list of Coordinates :ScrollPos.
        /// </summary>
        private void _detailedChartTableLayoutPanel_Scroll(object sender, EventArgs e)
        {
            _ScrollPos = _detailedChartTableLayoutPanel.AutoScrollPosition;
        }

        /// <summary>
        /// Eventhandler for Resize Event on _detailedChartTableLayoutPanel. Following data is saved:
        /// 1. New Thread for resizing
        /// </summary>
        private void _detailedChartTableLayoutPanel_Resize(object sender, EventArgs e)
        {
            // A new resize thread is started only when none exists or the previous one has
            // finished, so repeated Resize events do not stack threads.
            if (s_resizeThread == null || (s_resizeThread != null && !s_resizeThread.IsAlive))
            {
                StartResizeThread();
            }
        }

        /// <summary>
        /// Delegate for changes at ToolStrip for the new layout position of the control tableLayout
        /// </summary>
        private void RepositionButtons()
        {
            try
            {
                AxCTSChart ctsObject;
                int menuIdObject;

                // The control is static, so it can be polled here. Repositioning waits until the
                // left button is released, so a drag resize is handled once at the end rather than
                // at every step.
                while (MouseButtons == MouseButtons.Left)
                {
                    Thread.Sleep(200); // wait for left mouse key to stop being pushed
                }
                foreach (Control control in _detailedChartTableLayoutPanel.Controls)
                {
                    if (control is Panel)
                    {
                        foreach (KeyValuePair<long, SignalTable> signalObject in signalList)
                        {
                            if ((Control)control == signalObject.Value.Chart.Parent)
                            {
                                ctsObject = signalObject.Value.Chart; // no panel info needed, diag number sufficient
                                // ChartInTable is 1-based. If _diagCount has no entry for it, this
                                // panel is skipped. The break only leaves the inner loop, so the
                                // remaining panels are still processed.
                                if (_diagCount.Count <= (signalObject.Value.ChartInTable - 1)) break;
                                menuIdObject = (int)_diagCount[signalObject.Value.ChartInTable - 1];
                                setDiagramToolStripLocation(ctsObject, (Panel)control, menuIdObject);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exep)
            {
                // Any exception during repositioning is only traced, and the method returns
                // normally.
                Trace.WriteLine("CTS Chart object deletion: " + exep.Message.ToString());
            }
        }
        #endregion
        #region Private methods
        #region Eventhandler for Close Button in the Chart View
        /// <summary>
        /// Eventhandler for close Button in the Chart View. Following data is saved:
        /// 1. Data about the chart where the close button is clicked: TableComponents
        /// 2. Data about the measurement of chart where the close button is clicked: TableComponents
        /// 3. Existing chart list to enable timemarker functionality : ChartList
        /// 5. Data about the selected position of mouse telescops if user selected a timemarker value through mouse click: TimeMarkerList
        /// 6. Tmp. List of signals with their corresponding properties : TableComponents
        /// 7. Y-Axis Data and its Limit values: YAxisValue.
        /// 8. XY time marker data : TableComponents
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            ToolStripButton closeButton = (ToolStripButton)sender;
            ToolStrip toolStrip = closeButton.Owner;

            #region Setting the time and button values and saving to a list of type TableComponents
            Panel tablePanel = (Panel)toolStrip.Parent.Parent;
            int rowPosition = _detailedChartTableLayoutPanel.GetRow(tablePanel);
            // The button Tag holds the 1-based diagram number inside the panel. Adding it
            // zero-based to the panel's row gives the row of that diagram, so diagram 2 of a panel
            // in row 3 gives rowPosition 4.
            int diagNumber = (int)closeButton.Tag - 1;
            rowPosition = rowPosition + diagNumber;
            // searchRow is assigned before the Find call that uses the FindRow predicate. Keep
            // this order.
            searchRow = rowPosition;
            #endregion
            // sindicates if the panel to be deleted is the last one of the panel
            KeyValuePair<long, SignalTable> newMeasurement = signalList.Find(new Predicate<KeyValuePair<long, SignalTable>>(FindRow));
            bool anotherDiagIsPresent = false;
            // If no entry matches the row, Find returns a default pair whose Value is null, and
            // the panel is treated as having no other diagram. _diagCount is indexed by
            // ChartInTable - 1.
            if(newMeasurement.Value != null && (int)_diagCount[newMeasurement.Value.ChartInTable - 1] > 1)
            {
                anotherDiagIsPresent = true;
            }

            // a diagram is to be deleted only if two conditions are meet:
            // there were at least 2 diagrams in one panel or there were two panels with 1 diagram each
            // the delete button was not pressed on the formula diagram
            if (!anotherDiagIsPresent || ((ChartPanelTypeEnum.ANALOG_FORMULA).ToString() != tablePanel.Name || rowPosition == ((int)_diagCount[newMeasurement.Value.ChartInTable - 1]-1)))
            {
                // The layout panel stays hidden while controls are removed and shifted, and it is
                // shown again only after HandleTableLayoutPanel.
                _detailedChartTableLayoutPanel.Visible = false; 
                if (((ChartPanelTypeEnum.EMPTY).ToString() != tablePanel.Name))
                {
                    // These cleanup calls all work on rowPosition as it stands before the layout
                    // calls below, so they must stay ahead of ReleaseTableLayoutControls and
                    // ShiftTableLayoutControls. EMPTY panels skip them because they hold no
                    // measurements.
                    UnsubscribeMeasurements(rowPosition);

                    DeleteAllCurves(tablePanel, rowPosition);
                    if (anotherDiagIsPresent)
                    {
                        HandleDiagrams(newMeasurement, diagNumber);
                    }
                    // The chart entry is removed completely only when no other diagram remains in
                    // it.
                    RemoveElementsFromChartList(rowPosition, !anotherDiagIsPresent);
                    RemoveElementsFromLimitList(rowPosition, true);
                    RemoveElementsFromFormulaSignalList(rowPosition);
                    RemoveElementsFromSignalList(rowPosition);

                }
                ReleaseTableLayoutControls(rowPosition, anotherDiagIsPresent, diagNumber);
                ShiftTableLayoutControls(rowPosition, anotherDiagIsPresent, diagNumber);
                HandleTableLayoutPanel(rowPosition);
                _detailedChartTableLayoutPanel.Visible = true;
                // Report creation is disabled once the last chart is closed.
                if (_chartCount == 0) createReportButton.Enabled = false;
            }
            else { sendCloseDiagramWarningMessage(); }
        }
        #endregion

        #region Eventhandler for the Set Y-Axis button
        /// <summary>
        /// Eventhandler for setYaxisButton_Click To set the Y-Axis of the CTS Chart. Following data is saved:
        /// 1. Existing Chart List: ChartList
        /// 2. Data about the selected position of mouse in the CTS Chart: TimeMarkerList
        /// 3. Y-Axis Data and its Limit values: YAxisValue.
        /// 4. XY timemarker data : TableComponents
        /// </summary>
        private void setYaxisButton_Click(object sender, EventArgs e)
        {
            ToolStripButton setYaxisButton = (ToolStripButton)sender;
            ToolStrip toolStrip = setYaxisButton.Owner;

            #region Setting the time and button values and saving to a list of type TableComponents
            Panel tablePanel = (Panel)toolStrip.Parent.Parent;
            int rowPosition = _detailedChartTableLayoutPanel.GetRow(tablePanel);
            int diagNumber = (int)setYaxisButton.Tag - 1;
            rowPosition = rowPosition + diagNumber;
            searchRow = rowPosition;
            #endregion

            #region Calling Method to process and set YAxis values in the ViewData
            // All entries in the diagram's row are collected, one per curve.
            List<KeyValuePair<long, SignalTable>> yFavoritesList = new List<KeyValuePair<long, SignalTable>>(signalList.FindAll(new Predicate<KeyValuePair<long, SignalTable>>(FindRow)));
            
            // yFavoritesList as list with signaltables, adding a key is a bit more complicated
            List<KeyValuePair<long, SignalTable>> yFavoritesListWithKeys = new List<KeyValuePair<long, SignalTable>>();
            // Each entry is rebuilt with only the Y-axis-related fields, so the dialog works on
            // copies and the entries in signalList stay unchanged. The original key is kept so the
            // results can be matched back to their measurements.
            foreach (KeyValuePair<long, SignalTable> pair in yFavoritesList)
            {
                SignalTable val = new SignalTable();
                val.DetailedChartWorkspaceName = pair.Value.DetailedChartWorkspaceName;
                val.ChartInTable = pair.Value.ChartInTable;
                val.DiagramInChart = pair.Value.DiagramInChart;
                val.CurveInDiagram = pair.Value.CurveInDiagram;
                val.YAxisEnabled = pair.Value.YAxisEnabled;
                val.YAxisSetting = pair.Value.YAxisSetting;
                val.Unit = pair.Value.Unit;
                val.YAxisMin = pair.Value.YAxisMin;
                val.YAxisMax = pair.Value.YAxisMax;
                val.Signal = pair.Value.Signal;
                val.Diagram = pair.Value.Diagram;
                KeyValuePair<long,SignalTable> newPair = new KeyValuePair<long,SignalTable>(pair.Key, val);
                yFavoritesListWithKeys.Add(newPair);
            }

            // The dialog is requested only if someone subscribed. Otherwise the copied list is
            // discarded.
            if (CallAxisDialogEvent != null)
            {
                CallAxisDialogEvent(this, new DataEventArgs<List<KeyValuePair<long, SignalTable>>>(yFavoritesListWithKeys));
            }
            #endregion
        }
        #endregion

        #region Eventhandler for the CTS Chart's double-click Event
        /// <summary>
        /// Method to handle LButtonDblClk event.When called, it sets up the contents to pass on to the limit editor.
        /// It also checks whether the limit editor is to be opened.
        /// </summary>
        private void axCTSChart_LButtonDblClk(object sender, AxCTSChartLib2_10_PQA._DCTSChartEvents_LButtonDblClkEvent e)
        {
            
            // The chart reports -1 when the double-click is not on a diagram or signal. Its
            // indices are 0-based, while launchCurveLimitEditor takes 1-based numbers.
            if (-1 != e.nDiag && -1 != e.nSig)
            {
                if (editLimitButton.Enabled | (0 < workspaceList.Count)) // workspaceList is empty, if there is no workspace selected in the sidebar, but limit editor is still enabled to able to edit wWorkspaceless limit sets
                {
                    AxCTSChart chart = (AxCTSChart)sender;
                    short diagram = (short)(e.nDiag + 1);
                    short signal = (short)(e.nSig + 1);
                    launchCurveLimitEditor(chart, diagram, signal);
                }
                else
                {
                    sendLimitEditorWarningMessage();
                }
            }
        }

        /// <summary>
        /// Method to handle CursorMoved event.When called, 
        /// it sets up the current cursor position and passes on to PresentationModel.
        /// </summary>
        private void axCTSChart_CursorMoved(object sender, EventArgs e)
        {
            LocatorInformation loc = new LocatorInformation(0, 0, 0, 0, 0);
            AxCTSChart chart = (AxCTSChart)sender;
            // A move is reported only when the cursor has left _currentTime. MouseUp = false marks
            // an intermediate position, while CursorMoveUp reports the final one.
            if (chart.Cursor1XValue != _currentTime)
            {
                loc.MouseUp = false;
                // The chart's cursor X value is a double and is converted to UTC ticks for the
                // presenter.
                loc.CurrentLocator = SiguardTimeConverter.UtcTickFromUtcDouble(chart.Cursor1XValue);

                if (ChartLocatorChanged != null)
                {
                    ChartLocatorChanged(this, new DataEventArgs<LocatorInformation>(loc));
                }
            }
        }

        /// <summary>
        /// Method to handle CursorMoveUp event.When called, 
        /// it sets up the current cursor position and passes on to PresentationModel.
        /// </summary>
        private void axCTSChart_CursorMoveUp(object sender, EventArgs e)
        {
            LocatorInformation loc = new LocatorInformation(0, 0, 0, 0, 0);
            AxCTSChart chart = (AxCTSChart)sender;
            loc.MouseUp = true;
            loc.CurrentLocator = SiguardTimeConverter.UtcTickFromUtcDouble (chart.Cursor1XValue);

            if (ChartLocatorChanged != null)
            {
                ChartLocatorChanged(this, new DataEventArgs<LocatorInformation>(loc));
            }
        }

        /// <summary>
        /// Method to handle User Menu item Selection event.When called, 
        /// it sets up the current cursor position and passes on to PresentationModel.
        /// </summary>
        private void axCTSChart_UserMenuItemSelected(object sender, _DCTSChartEvents_UserMenuItemSelectedEvent e)
        {
            ///////////////// The 'Edit Limits' menu item
            searchChart = (AxCTSChart)sender;
            // The control reports a 0-based diagram number, and the search predicates below work
            // with the 1-based one. searchChart, searchDiagNumber and searchMenuId must be set
            // before the Find calls.
            searchDiagNumber = e.diagramNumber + 1;
            searchMenuId = e.menuID;
            FormulaSignalTable editFormulaSignal = null;
            KeyValuePair<long, SignalTable> signal = new KeyValuePair<long, SignalTable>(0, null);
            // Every selection is checked against all three menu kinds, and the menu ID decides
            // which one matches.
            signal = signalList.Find(new Predicate<KeyValuePair<long, SignalTable>>(FindSignalWithMenuId));
            if (signal.Value != null)
            {
                if (editLimitButton.Enabled | (0 < workspaceList.Count))
                {
                    launchCurveLimitEditor(searchChart, searchDiagNumber, signal.Value.CurveInDiagram);
                }
                else
                {
                    sendLimitEditorWarningMessage();
                }
            }

            ////////////////// The 'Edit Formula' menu item
            editFormulaSignal = formulaSignalList.Find(new Predicate<FormulaSignalTable>(FindEditFormulaSignalWithMenuId));
            if (editFormulaSignal != null)
            {
                // change control name only at beginning of formula calculation because its not allowed to modify
                Panel parent = (Panel)searchChart.Parent;
                // The panel name records the formula variant of its type. Any other name falls
                // back to ANALOG_FORMULA.
                if ((ChartPanelTypeEnum.ANALOG).ToString() == parent.Name)
                {
                    parent.Name = (ChartPanelTypeEnum.ANALOG_FORMULA).ToString(); 
                }
                else if ((ChartPanelTypeEnum.DIGITAL).ToString() == parent.Name)
                {
                    parent.Name = (ChartPanelTypeEnum.DIGITAL_FORMULA).ToString();
                }
                else if ((ChartPanelTypeEnum.PHASOR).ToString() == parent.Name)
                {
                    parent.Name = (ChartPanelTypeEnum.PHASOR_FORMULA).ToString();
                }
                else
                {
                    parent.Name = (ChartPanelTypeEnum.ANALOG_FORMULA).ToString(); // no reasonable type given back
                }
                RedrawFormula(editFormulaSignal);
            }

            ////////////////// The 'Save Formula' menu item
            FormulaSignalTable saveFormulaSignal = formulaSignalList.Find(new Predicate<FormulaSignalTable>(FindSaveFormulaSignalWithMenuId));
            if (saveFormulaSignal != null)
            {
                // When fixValueInFormulaParameters returns true, the formula is not saved and only
                // a message is shown.
                if (fixValueInFormulaParameters(saveFormulaSignal))
                {
                    sendFormulaNotSavedMessage();
                }
                else
                {
                    // The save event is raised before the limit view is removed and the operands
                    // are replaced.
                    if (OnSaveFormulaMeasurementEvent != null)
                    {
                        OnSaveFormulaMeasurementEvent(saveFormulaSignal);
                    }
                    RemoveCurveLimitView(saveFormulaSignal.Signal.Row, saveFormulaSignal.Signal.CurveInDiagram);
                    // replace all operands in formula string with real measurements
                    ChangeClassCintoClassB(saveFormulaSignal);
                }
            }
        }
        #endregion

        /// <summary>
        /// Method to handle GotFocus event for the AxCTSChartLib2_10_PQA.AxCTS.
        /// </summary>
        private void axCTSChart_GotFocus(object sender, EventArgs e)
        {
            // AutoScrollPosition is read back as negative offsets but must be set with positive
            // ones, so the saved value is made positive with Math.Abs before it is restored.
            _detailedChartTableLayoutPanel.AutoScrollPosition = new Point(Math.Abs(_ScrollPos.X), Math.Abs(_ScrollPos.Y));
        }
        #endregion

        #region Initialization of the Chart instance
        /// <summary>
        /// Sets up and configures a AxCTSChartLib2_10_PQA.AxCTS
        /// </summary>
        private void initializeAnalogChart(ListViewItem item, int row, AxCTSChart axCTSChart)
        {
            // extract the tag information and make a copy from it to be used to append it to signallist
            ListViewItemTagData tag = (ListViewItemTagData)item.Tag;
            #region Chart properties setting
            ((System.ComponentModel.ISupportInitialize)(axCTSChart)).BeginInit();
            axCTSChart.Dock = DockStyle.Top;
            axCTSChart.Height = _rowHeight;
            axCTSChart.Location = new System.Drawing.Point(0, 0);
            // The chart stays hidden while BeginInit and EndInit bracket the property setup, and
            // it is made visible only after EndInit.
            axCTSChart.Visible = false;
            axCTSChart.Name = "axCTSChart";
            axCTSChart.TabIndex = 0;
            axCTSChart.Caption = "";
            axCTSChart.NumDiagrams = 1;
            axCTSChart.NumSignals = 1;
            axCTSChart.ShowXScrollbar = false;
            axCTSChart.ShowYScrollbar = false;
            axCTSChart.ShowXGridLines = true;
            axCTSChart.ShowToolTips = true;
            axCTSChart.XBegin = _chartTimeBegin;
            axCTSChart.XEnd = _chartTimeEnd;
            // The visible range starts as the whole time range between XBegin and XEnd.
            axCTSChart.XMin = axCTSChart.XBegin;
            axCTSChart.XMax = axCTSChart.XEnd;
            axCTSChart.XName = "";
            axCTSChart.XUnit = "";
            axCTSChart.Cursor1Enabled = _timeMarkerVisible;
            axCTSChart.Cursor1Color = Color.Black;
            axCTSChart.Cursor1Interactive = true;
            axCTSChart.Cursor1LineStyle = 0;
            axCTSChart.Cursor1LineWidth = 2;
            axCTSChart.Cursor1Sticked = false;
            axCTSChart.Cursor1XValue = _currentTime;
            axCTSChart.Cursor2Enabled = false;
            axCTSChart.AddUnit("VAr", "REACTVE POWER");
            axCTSChart.MaintainFontAspectRatio = true;

            // Grey is the default. Color.Name gives the ARGB hex text for colors without a known
            // name, and only an exact match with the blue skin value switches the region to blue.
            short ctsRegionColor = Convert.ToInt16(CtsChartRegionColorEnum.GREY);
            ISkinObject skinObject = _presenter.WorkItem.Services.Get<ISkinObject>();
            if (skinObject != null)
            {
                string blueColor = "ffc0c0ff";
                if (blueColor ==skinObject.GetNormalButtonBackgoundSkinColor().Name)
                {
                    ctsRegionColor = Convert.ToInt16(CtsChartRegionColorEnum.BLUE);
                }
                else
                {
                    string greyColor = "ffb2b2b2";
                    if (greyColor ==skinObject.GetNormalButtonBackgoundSkinColor().Name)
                    {
                        ctsRegionColor = Convert.ToInt16(CtsChartRegionColorEnum.GREY);
                    }
                }
            }
            axCTSChart.CellBackGround = ctsRegionColor;// CellBackGround to YellowGreen does not work, therefore using grey for surrounding color
            axCTSChart.BackColor = Color.FromArgb(239, 239, 239);
            axCTSChart.LegendPos = 0;
            axCTSChart.Language = 1; //set English language for CTS menu
            axCTSChart.set_ContextEnabled(0, false);  // makes the original CTS Chart context menu invisible
            axCTSChart.set_ContextEnabled(1, false);  // makes the original CTS Chart context menu invisible
            axCTSChart.set_ContextEnabled(2, false);  // makes the original CTS Chart context menu invisible
            axCTSChart.set_ContextEnabled(3, false);  // makes the original CTS Chart context menu invisible - legend
            axCTSChart.set_ContextEnabled(4, false);  // makes the original CTS Chart context menu invisible - diagram
            axCTSChart.set_ContextEnabled(5, false);  // makes the original CTS Chart context menu invisible
            axCTSChart.set_ContextEnabled(6, false);  // makes the original CTS Chart context menu invisible
            axCTSChart.set_ContextEnabled(7, true);   // YAxisList for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(8, false);  // LimitMenuId for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(9, false);  // IDM_SET_SIGNAL for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(10, false); // IDM_SET_STYLE for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(11, true);  // IDM_PRINT for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(12, false); // IDM_SUBSAMPLING for the originial CTS Chart 
            axCTSChart.set_ContextEnabled(13, false); // IDM_SHOW_TOOLTIPS for the originial CTS Chart 

            // Event Handlers for CTS Chart
            axCTSChart.LButtonDblClk += new _DCTSChartEvents_LButtonDblClkEventHandler(axCTSChart_LButtonDblClk);
            axCTSChart.GotFocus += new EventHandler(axCTSChart_GotFocus);
            axCTSChart.CursorMoved += new EventHandler(axCTSChart_CursorMoved);
            axCTSChart.CursorMoveUp += new EventHandler(axCTSChart_CursorMoveUp);
            axCTSChart.MouseMoveEvent += new _DCTSChartEvents_MouseMoveEventHandler(axCTSChart_MouseMoveEvent);
            axCTSChart.UserMenuItemSelected += new _DCTSChartEvents_UserMenuItemSelectedEventHandler(axCTSChart_UserMenuItemSelected);
            axCTSChart.CtlEditMode = true;
            #endregion
            #region Diagram properties setting
            TSDIAGRAM diagram = null;
            TSSIGNAL signal = null;
            TSAXIS YAxis = null;
            diagram =  axCTSChart.Diagram(0);
            diagram.ShowName = false;
            diagram.MinimumHeight = 0;
            diagram.RelativeSize = 1;
            diagram.EnableXAxis = true;
            diagram.Legend = true;
            diagram.XAxisType = 1284;
            // The diagram starts with no signals. NumSignals is raised to 1 only for a class A or
            // B measurement with a valid ID.
            diagram.NumSignals = 0;
            diagram.NumYAxis = 1;
            #endregion
            #region YAxis setting
            YAxis = diagram.YAxis(0);
            YAxis.Enable = true;
            YAxis.Begin = 0.0;
            YAxis.End = 100.0;
            YAxis.ShowGridLines = true;
            YAxis.ShowPolarGrid = false;
            YAxis.Type = 1028;
            YAxis.AutoScaling = true;
            YAxis.ScaleUnit = true;
            YAxis.Name = "";
            YAxis.Separator = "";
            // For class A and B items, SubItems[2] holds the unit. For class C items the same
            // column is read as the data type further down, so the meaning of the column depends
            // on the class.
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                YAxis.Unit = item.SubItems[2].Text;
            }
            else
            {
                YAxis.Unit = "";
            }
            #endregion
            #region Signal Setting
            signal = null;
            // Class C items and phantom entries with a negative MeasurementId get no signal, so
            // signal stays null and the diagram keeps zero signals. The menu code below uses
            // signal.Name only under the same two conditions.
            if ((eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
                 && -1 < tag.MeasurementId)
            {
                diagram.NumSignals = 1;
                signal = diagram.Signals(0);
                diagram.AddSignal(signal);
                signal.Type = (short)SignalTypeEnum.LINE;
                signal.ClearAll();
                signal.Color = (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[0]);
                signal.YUnit = item.SubItems[2].Text;
                signal.EnableFill = false;
                signal.LineStyle = 0;
                signal.LineWidth = 1;
                signal.Name = item.SubItems[0].Text;
                signal.Interactive = true;
            }
           #endregion
            ((System.ComponentModel.ISupportInitialize)(axCTSChart)).EndInit();
            axCTSChart.Visible = true;
            #region TableComponents initialization

            // This local SignalTable shadows the signalList field, so every use of the shared list
            // in this method has to go through this.signalList.
            SignalTable signalList = new SignalTable();
            signalList.MeasurementId = tag.MeasurementId;
            // Parent must already be set when this runs, because its Name becomes the workspace
            // name.
            signalList.DetailedChartWorkspaceName = this.Parent.Name;
            signalList.Row = row;
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                if (item.SubItems[1].Text == eChannelDataType.Digital.ToString())
                {
                    signalList.CurveType = eChannelDataType.Digital;
                }
                else
                {
                    signalList.CurveType = eChannelDataType.Analog;
                }
            }
            else if(eChannelDataClass.CLASS_C.ToString() == item.Name)
            {
                if (item.SubItems[2].Text == eChannelDataType.Digital.ToString())
                {
                    signalList.CurveType = eChannelDataType.Digital;
                }
                else
                {
                    signalList.CurveType = eChannelDataType.Analog;
                }
            }
            // ChartInTable is used elsewhere as _diagCount[ChartInTable - 1], so _chartCount is
            // expected to be at least 1 here.
            signalList.ChartInTable = _chartCount;
            signalList.DiagramInChart = 1;
            // _curveCount holds untyped entries, so the value for the row is converted here.
            signalList.CurveInDiagram = Convert.ToInt32(_curveCount[row]);
            signalList.Chart = axCTSChart;
            signalList.Diagram = diagram;
            signalList.YAxis = YAxis;
            // A new curve starts with no explicit Y limits, maximized on the axis defaults of 0 to
            // 100 with autoscaling.
            signalList.YMin = null;
            signalList.YMax = null;
            signalList.YAxisEnabled = YAxis.Enable;
            signalList.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            signalList.YAxisMin = YAxis.Begin;
            signalList.YAxisMax = YAxis.End;
            signalList.Unit = YAxis.Unit;
            signalList.Signal = signal;
            // The cases are the ToString text of the enum values. Class C and any other name get
            // the default value.
            switch (item.Name)
            {
                case "CLASS_A":
                    signalList.MeasurementClass = eChannelDataClass.CLASS_A;
                    break;
                case "CLASS_B":
                    signalList.MeasurementClass = eChannelDataClass.CLASS_B;
                    break;
                default:
                    signalList.MeasurementClass = default(eChannelDataClass);
                    break;
            }
            signalList.SignalLimitList = new List<SignalLimitTable>();
            #endregion

            #region Storing TableComponents into global list & initializing contextmenu for ctschart
            YAxisSettingHandler yAxisSettingHandler= new YAxisSettingHandler();
            
            // bind context menu only to measurements and limits (not to phantom values)
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                if (-1 < tag.MeasurementId)
                {
                    ContextMenuHandler menuObject = new ContextMenuHandler();
                    signalList.ContextMenu = menuObject;
                    // GetMenuId returns 0 when no ID is available, and in that case the matching
                    // menu entry is left out. The first ID serves the 'Edit limits' entry, and the
                    // second serves the submenu carrying the signal name.
                    short Id = menuObject.GetMenuId();
                    if (Id != 0)
                    {
                        signalList.MenuId = Id;
                        diagram.AddContextMenuStrings(Id, "Edit limits");
                    }
                    Id = menuObject.GetMenuId();
                    if (Id != 0)
                    {
                        signalList.SubMenuId = Id;
                        diagram.AddContextSubMenuStrings(Id, 0, signal.Name);
                    }
                }
                // Entries are keyed by MeasurementId, and class C entries are all stored under -1,
                // so keys are not unique. Items of any other class are not added at all.
                this.signalList.Add(new KeyValuePair<long, SignalTable>(tag.MeasurementId, signalList));
                // The entry just added is the last one in the list. Its Y axis is read from
                // yAxisList first, and favorites then override it.
                yAxisSettingHandler.ReadDataFromYAxisList(yAxisList, this.signalList[this.signalList.Count - 1]);
                if (tag.LoadedFromFavorites)
                {
                    SetYAxisFavorites(signalList);
                }
            }
            else if (eChannelDataClass.CLASS_C.ToString() == item.Name)
            {
                this.signalList.Add(new KeyValuePair<long, SignalTable>(-1, signalList));
            }
            #endregion
        }
        #endregion
    }
}
