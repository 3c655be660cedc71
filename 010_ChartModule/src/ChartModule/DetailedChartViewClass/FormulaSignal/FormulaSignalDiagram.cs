/*
 * Turns a formula panel in the detailed chart table into a chart curve, and adds extra diagrams
 * for formula results. setFormulaSignal reads the panel's text boxes and labels into a
 * FormulaSignalTable holding the function id, parameters, units and result unit. setFormulaCurve
 * then uses that table's function id and unit name to build a ListViewItem, strips the input
 * controls and renames the panel to its plain chart type. It then either adds a curve or replaces
 * one through modifyCurve, which picks replaceAnalogSignal or replacePhasorSignal by curve type;
 * both append a new SignalTable entry to signalList. State is shared through signalList, the
 * per-chart _diagCount counters and the searchRow and searchKey fields, which are assigned just
 * before each Find or FindLast lookup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using CTSChartLib2_10_PQA;
using AxCTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Views;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;


namespace Siemens.Energy.Siguard.UI.Domain.ChartModule 
{
    //
    // This file contains the formula signal related implementation
    // of class 'DetailedChartView'.
    //
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region private

        //#################################################################################
        /// <summary>
        /// This method generates a new diagram (chart) for the results of the external formula creation
        /// at the end of the detailed chart page
        /// </summary>
        /// <param name="item"></param>        
        /// <param name="row"></param>
        /// <param name="pan"></param>
        /// <param name="chartrow"></param>
        private void addFormulaDiagram(ListViewItem item, int row, Panel pan, int chartrow)
        {
            // chart stays null and diag 0 unless signalList holds an entry for chartrow; without
            // one the method returns before touching the layout.
            AxCTSChart chart = null;

            // searchRow is set to chartrow right before Find(FindRow), so the lookup runs for the
            // chart row and not for row.
            searchRow = chartrow;
            int diag = 0;
            KeyValuePair<Int64, SignalTable> signalRow = signalList.Find(FindRow);
            if (signalRow.Value != null)
            {
                chart = signalRow.Value.Chart;
                diag = signalRow.Value.ChartInTable;
                // ChartInTable is 1-based while _diagCount is indexed from 0; for ChartInTable 2
                // the counter at index 1 goes from, say, 1 to 2, and that new value is the number
                // of the diagram being added.
                _diagCount[signalRow.Value.ChartInTable - 1] = Convert.ToInt32(_diagCount[signalRow.Value.ChartInTable - 1]) + 1;

            }

            if (signalRow.Value == null)
            {
                return;
            }

            // Removes whatever control occupies column 0 of the target row so the chart panel can
            // extend over that row.
            Control cont = _detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
            _detailedChartTableLayoutPanel.Controls.Remove(cont);
            _detailedChartTableLayoutPanel.RowStyles[chartrow].Height = _rowHeight;
            // Spanning as many rows as the chart now has diagrams keeps pan covering all of them,
            // e.g. two rows once the counter reaches 2.
            _detailedChartTableLayoutPanel.SetRowSpan(pan, (int)_diagCount[signalRow.Value.ChartInTable - 1]);

            ToolStripButton closeDiagramButton = new ToolStripButton();
            closeDiagramButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            closeDiagramButton.Image = Resources.WindowClose_br;
            closeDiagramButton.ImageTransparentColor = Color.Magenta;
            closeDiagramButton.Margin = new Padding(2, 3, 1, 3);
            closeDiagramButton.Padding = new Padding(2, 2, 2, 2);
            closeDiagramButton.Name = "closeDiagramButton";
            closeDiagramButton.Size = new Size(23, 22);
            closeDiagramButton.Text = "closeDiagram";
            closeDiagramButton.ToolTipText = "Close diagram";
            // Both buttons and the toolbar panel are tagged with the same diagram number, tying
            // them to the diagram just counted.
            closeDiagramButton.Tag = _diagCount[signalRow.Value.ChartInTable - 1];
            closeDiagramButton.Click += new EventHandler(closeButton_Click);

            ToolStripButton setYaxisButton = new ToolStripButton();
            setYaxisButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            setYaxisButton.Image = Resources.AdjustAxis;
            setYaxisButton.ImageTransparentColor = Color.Magenta;
            setYaxisButton.Margin = new Padding(2, 3, 1, 3);
            setYaxisButton.Padding = new Padding(2, 2, 2, 2);
            setYaxisButton.Name = "setYaxisButton";
            setYaxisButton.Size = new Size(23, 22);
            setYaxisButton.Text = "setYaxis";
            setYaxisButton.ToolTipText = "Set axis";
            setYaxisButton.Tag = _diagCount[signalRow.Value.ChartInTable - 1];
            setYaxisButton.Click += new EventHandler(setYaxisButton_Click);

            Panel toolTipPanel = new Panel();
            pan.Controls.Add(toolTipPanel);
            // The 56 by 28 panel sits flush with the right edge of pan, one row height per earlier
            // diagram down; with _rowHeight 200 and the counter at 2 it lands at y = 200, the top
            // of the second diagram.
            toolTipPanel.Location = new System.Drawing.Point(pan.Width - 56, (_rowHeight * ((int)_diagCount[signalRow.Value.ChartInTable - 1] - 1)));
            toolTipPanel.Anchor = ((AnchorStyles)((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            toolTipPanel.Name = "diagramToolBarPanel";
            toolTipPanel.Size = new System.Drawing.Size(56, 28);
            toolTipPanel.BorderStyle = BorderStyle.None;
            toolTipPanel.Tag = _diagCount[signalRow.Value.ChartInTable - 1];
            // Brought to the front of pan's z-order so it stays above sibling controls such as the
            // chart.
            toolTipPanel.BringToFront();
            toolTipPanel.Visible = true;

            ToolStrip toolStrip = new ToolStrip();
            toolTipPanel.Controls.Add(toolStrip);
            // Right-to-left layout places the first item, the close button, at the right end of
            // the strip.
            toolStrip.RightToLeft = RightToLeft.Yes;
            toolStrip.BackColor = SystemColors.AppWorkspace;
            toolStrip.BackgroundImageLayout = ImageLayout.Center;
            toolStrip.Dock = DockStyle.Fill;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { closeDiagramButton, setYaxisButton});
            toolStrip.Name = "diagramToolBar";
            toolStrip.RenderMode = ToolStripRenderMode.Professional;
            toolStrip.TabIndex = 1;
            toolStrip.Text = "";
            // The Y-axis button starts hidden and disabled; setFormulaCurve enables and shows it
            // once an analog or digital formula curve has been placed.
            setYaxisButton.Enabled = false;
            setYaxisButton.Visible = false;


            int diagCnt = (int)_diagCount[signalRow.Value.ChartInTable - 1];
            
            // diag is the chart's ChartInTable value and diagCnt the new diagram's number within
            // that chart.
            initializeAnalogDiagram(item, row, chart, diag, diagCnt);
           
            // Only when the last row of column 0 holds a Panel is it scrolled into view, bringing
            // the newest diagram at the bottom of the page on screen.
            Control lastcont = _detailedChartTableLayoutPanel.GetControlFromPosition(0, _detailedChartTableLayoutPanel.RowCount - 1);
            
            if ( lastcont is Panel )
            {
                _detailedChartTableLayoutPanel.ScrollControlIntoView(lastcont);
            }
        }

        //#################################################################################
        /// <summary>
        /// This method removes specific child usercontrols in formular algorithm panel
        /// </summary>
        /// <param name="pan"></param>
        private void removeFormulaUserControls(Panel pan)
        {
            // After each removal the foreach is left and the do-while restarts the scan from the
            // start, so enumeration never continues over a collection it just changed; the loop
            // ends after a full pass finds no Label, TextBox or Button, and other controls such as
            // the toolbar panel stay.
            bool cont = false;
            do
            {
                foreach (Control control in pan.Controls)
                {
                    cont = false;
                    if (control is Label || control is TextBox || control is Button)
                    {
                        pan.Controls.Remove(control);
                        cont = true;
                        break;
                    }
                }
            } while (cont);
        }

        //#################################################################################
        /// <summary>
        /// This method sets the values for the currently selected formula calculation
        /// of the external formula panel signal value
        /// </summary>
        /// <param name="pan"></param>
        /// <param name="fs"></param>
        private KeyValuePair<Int64, SignalTable> setFormulaCurve(Panel pan, FormulaSignalTable fs, bool modify)
        {
            // funcid and arr[0] come from the TextBox named "0", which holds the measurement name
            // and carries the function id in its Tag; funcid stays 0 if no such box exists.
            int funcid = 0;
            // The four strings become the item's columns: name, type, unit and an empty last
            // column; the replace methods read columns 0 and 2.
            string[] arr = new string[4];
            foreach (Control c in pan.Controls)
            {
                if (c is TextBox && "0" == c.Name)
                {
                    arr[0] = c.Text;
                    funcid = (int)c.Tag;
                }
            }

            // check GAC function and unit data, calculate trace data and get resulting unit from DP provider
            IxFunctionData fi = _fn1(funcid);
            // A null function result ends the method with the default pair and no warning.
            if ( fi != null )
            {
               Int64 measId = _fn2(fs);
               // Only a positive id that also passes CheckFormulaMeasurementId builds the curve;
               // of the rest, -1 or 0 gets the connection warning and any other id, such as 5
               // rejected by the check or -3, gets the not-unique warning.
               if (0 < measId & CheckFormulaMeasurementId(measId))
               {
                   arr[1] = fi.TypeInfos[0].Type.ToString();

                   // get unit
                   if ("?" != fi.TypeInfos[0].Unit) 
                   {
                      arr[2] = fi.TypeInfos[0].Unit;
                   }
                   else 
                   {
                      // A "?" unit means the function leaves its unit open, so the unit name in
                      // fs, which setFormulaSignal computes for that case, is shown instead.
                      arr[2] = fs.UnitName; 
                   }

                   arr[3] = "";

                   ListViewItem item = new ListViewItem(arr);
                   // The Tag pairs the measurement id with fs.UnitId; modifyCurve and the replace
                   // methods cast it back to read MeasurementId.
                   item.Tag = new ListViewItemTagData(measId, fs.UnitId);
                   item.Name = eChannelDataClass.CLASS_C.ToString();

                   // Input controls are removed before the rename, turning the formula editor into
                   // a plain chart panel.
                   removeFormulaUserControls(pan);

                   // Each *_FORMULA name maps to its plain type and any other name falls back to
                   // ANALOG, so after this block the panel name is ANALOG, DIGITAL or PHASOR.
                   if (ChartPanelTypeEnum.ANALOG_FORMULA.ToString() == pan.Name)
                      pan.Name = ChartPanelTypeEnum.ANALOG.ToString();
                   else
                   if (ChartPanelTypeEnum.DIGITAL_FORMULA.ToString() == pan.Name)
                      pan.Name = ChartPanelTypeEnum.DIGITAL.ToString();
                   else
                   if (ChartPanelTypeEnum.PHASOR_FORMULA.ToString() == pan.Name)
                      pan.Name = ChartPanelTypeEnum.PHASOR.ToString();
                   else
                      pan.Name = ChartPanelTypeEnum.ANALOG.ToString();

                   // The panel's row in the table layout drives the signalList lookup below.
                   int row = _detailedChartTableLayoutPanel.GetRow(pan);

                   searchRow = row;
                   KeyValuePair<Int64, SignalTable> signalRow = signalList.Find(FindRow);
                   if (signalRow.Value != null)
                   {
                      // pan.Tag holds an offset added to the panel row; with row 3 and Tag 1 the
                      // curve is added or replaced for row 4.
                      int j = Convert.ToInt32(pan.Tag);
                      // When modifying, the existing curve's 1-based CurveInDiagram slot is reused
                      // so the formula result takes that curve's place.
                      if (modify)
                        modifyCurve(item, row + j, (Int16)fs.Signal.CurveInDiagram);
                      else
                        addCurve(item, row + j);

                      // FindLast with searchKey set to measId picks the most recently appended
                      // entry for this measurement, such as the one a replace method just added,
                      // and marks it as class C data.
                      searchKey = measId;
                      KeyValuePair<Int64, SignalTable> signalRowKey = signalList.FindLast(FindKey);
                      signalRowKey.Value.MeasurementClass = eChannelDataClass.CLASS_C;
                      // Only analog and digital panels get the Y-axis button shown; on phasor
                      // panels it stays hidden as addFormulaDiagram created it.
                      if (ChartPanelTypeEnum.ANALOG.ToString() == pan.Name || ChartPanelTypeEnum.DIGITAL.ToString() == pan.Name)
                      {
                         foreach (Control c in pan.Controls)
                         {
                            // Walks from pan to the toolbar panel built by addFormulaDiagram, then
                            // to its ToolStrip, then to the button by name; the inner break stops
                            // at the first match in each strip.
                            if (c is Panel && c.Name == "diagramToolBarPanel")
                            {
                               Panel p = (Panel)c;
                               foreach (Control cp in p.Controls)
                               {
                                  if (cp is ToolStrip)
                                  {
                                     ToolStrip t = (ToolStrip)cp;
                                     foreach (ToolStripItem tb in t.Items)
                                     {
                                        if ("setYaxisButton" == tb.Name)
                                        {
                                           tb.Enabled = true;
                                           tb.Visible = true;
                                           break;
                                        }
                                     }
                                  }
                               }
                            }
                         }
                      }
                      // The returned pair is the new signal entry; every failure path instead
                      // returns a pair whose Value is null.
                      return signalRowKey;
                   }
                   
                   // Reached when signalList has no entry for the panel row, after the input
                   // controls were already removed and the panel renamed.
                   return new KeyValuePair<Int64, SignalTable>();
                }
                else
                if (-1 == measId || 0 == measId)
                {
                   // The rejected id goes to the trace output and the user is told the formula
                   // could not be calculated.
                   string dbgStr = "DP Provider returned invalid channel Id " + measId;
                   Trace.WriteLine(dbgStr);

                   string warningMessage = "Calculation of formula not possible.\nPlease check connection to PDP server!";
                   sendInvalidFormulaIdWarningMessage(warningMessage);

                }
                else
                {
                   string dbgStr = "DP Provider returned not unique channel Id " + measId;
                   Trace.WriteLine(dbgStr);

                   string warningMessage = "Calculation of formula not possible.\nPlease close chart views or restart application!";
                   sendInvalidFormulaIdWarningMessage(warningMessage);
                }
            }
           // A default pair has Key 0 and Value null.
           return new KeyValuePair<Int64, SignalTable>();
        }

        //#################################################################################
        /// <summary>
        /// This method defines local values for curve calculation in a chart.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="row"></param>
        /// <param name="sigIdx"></param>
        private void modifyCurve(ListViewItem item, int row, Int16 sigIdx)
        {
            // item.Tag must be a ListViewItemTagData; its measurement id is sent with
            // AddCurveEvent at the end.
            ListViewItemTagData itemTagData = (ListViewItemTagData)item.Tag;

            createReportButton.Enabled = true;
            
            //Replace the curve in the selected chart
            searchRow = row;
            KeyValuePair<Int64, SignalTable> signalRow = signalList.Find(FindRow);

            if (signalRow.Value != null)
            {
                // Analog and digital curves share replaceAnalogSignal and phasor curves use
                // replacePhasorSignal; any other curve type replaces nothing but still has its
                // toolbar repositioned.
                if (eChannelDataType.Phasor == signalRow.Value.CurveType)
                {
                    replacePhasorSignal(item, row, signalRow.Value.Chart, signalRow.Value.Diagram, sigIdx);
                }
                else if (eChannelDataType.Analog == signalRow.Value.CurveType)
                {
                    replaceAnalogSignal(item, row, signalRow.Value.Chart, signalRow.Value.Diagram, sigIdx);
                }
                else if (eChannelDataType.Digital == signalRow.Value.CurveType)
                {
                    replaceAnalogSignal(item, row, signalRow.Value.Chart, signalRow.Value.Diagram, sigIdx);
                }
                // The diagram toolbar is placed against the chart's parent panel using the chart's
                // current count from _diagCount.
                AxCTSChart chart = signalRow.Value.Chart;
                Panel pan = (Panel)chart.Parent;
                int diag = (int)_diagCount[signalRow.Value.ChartInTable - 1];
                setDiagramToolStripLocation(chart, pan, diag);
            }

            // The event is raised even when no signal row matched; an exception from a subscriber
            // is traced and swallowed so it does not escape this method.
            if (AddCurveEvent != null)
            {
                try
                {
                    AddCurveEvent(this, new DataEventArgs<Int64>(itemTagData.MeasurementId));
                }
                catch (Exception ex)
                {
                    SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
                }
            }
        }

        //#################################################################################
        /// <summary>
        /// This method replaces or adds defined curve data in a chart.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="row"></param>
        /// <param name="chart"></param>
        /// <param name="diag0"></param>
        private void replaceAnalogSignal(ListViewItem item, int row, AxCTSChart chart, TSDIAGRAM diag0, Int16 sigIdx)
        {
            ListViewItemTagData itemTagData = (ListViewItemTagData)item.Tag;
            TSSIGNAL sig;
            TSAXIS YAxis = null;

            // The chart is hidden while the signal properties change and shown again afterwards.
            chart.Visible = false;

            //show selected signal in the active diagram
            sig = diag0.Signals((Int16)(sigIdx - 1));
            // sigIdx is 1-based while the signal and axis collections and the colour table are
            // indexed from 0; for sigIdx 3, signal 2, Y axis 2 and colour 2 are used.
            sig.Type = (Int16)1;
            sig.Color = (UInt32)ColorTranslator.ToWin32(DefaultChartSettings.SignalColors[(Int16)(sigIdx - 1)]);
            // Column 2 of the item is the unit and column 0 the name, as setFormulaCurve built
            // them.
            sig.YUnit = item.SubItems[2].Text;
            sig.Name = item.SubItems[0].Text;
            sig.Interactive = true;
            YAxis = diag0.YAxis((Int16)(sigIdx - 1));

            chart.Visible = true;

            //add the signal to the signallist, a dataset to the charts dataset and a axis to the charts axislist
            SignalTable st = new SignalTable();
            // The new entry records the row and the name of the parent control as its workspace
            // name.
            st.DetailedChartWorkspaceName = Parent.Name; // Name which is given by the view (workspace)
            st.Row = row;

            searchRow = row;
            KeyValuePair<Int64, SignalTable> signalRow = signalList.Find(FindRow);
            // Curve type, chart index and diagram index are copied from the entry already stored
            // for this row; without one they keep their defaults.
            if (signalRow.Value != null)
            {
                st.CurveType = signalRow.Value.CurveType;
                st.ChartInTable = signalRow.Value.ChartInTable;
                st.DiagramInChart = signalRow.Value.DiagramInChart;
            }

            st.CurveInDiagram = sigIdx;
            st.Chart = chart;
            st.Diagram = diag0;
            st.YAxis = YAxis;
            // Y limits start empty with the axis maximized, and the axis's current begin, end and
            // unit are captured as starting values.
            st.YMin = null;
            st.YMax = null;
            st.YAxisEnabled = YAxis.Enable;
            st.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            st.YAxisMin = YAxis.Begin;
            st.YAxisMax = YAxis.End;
            st.Unit = YAxis.Unit;
            st.Signal = sig;
            st.SignalLimitList = new List<SignalLimitTable>();

            // The entry is appended under the measurement id, so signalList[signalList.Count - 1]
            // below is that same entry and a later FindLast on this id finds it.
            signalList.Add(new KeyValuePair<Int64, SignalTable>(itemTagData.MeasurementId, st));
            
            // read axis 2 and 3 properties from list
            Views.AxisDialogView.YAxisSettingHandler yAxisSettingHandler = new Views.AxisDialogView.YAxisSettingHandler();
            yAxisSettingHandler.ReadDataFromYAxisList(yAxisList, signalList[signalList.Count - 1]);
          
            // read y axis alignment from list
            yAxisSettingHandler.SetYaxisAlignment(signalList, st);

            // Redraws the chart after the signal and list changes.
            chart.Refresh();
        }

        /// <summary>
        /// Works like replaceAnalogSignal for phasor curves: it sets a different signal type and a
        /// line style, calls ClearAll on the reused signal slot, and fixes CurveType to Phasor
        /// instead of copying it.
        /// </summary>
        private void replacePhasorSignal(ListViewItem item, int row, AxCTSChart chart, TSDIAGRAM diag0, Int16 sigIdx)
        {
            ListViewItemTagData itemTagData = (ListViewItemTagData)item.Tag;
            TSSIGNAL sig;
            TSAXIS YAxis = null;

            chart.Visible = false;

            //show selected signal in the active diagram
            sig = diag0.Signals((Int16)(sigIdx - 1));
            sig.Type = (Int16)9;
            sig.Color = (UInt32)ColorTranslator.ToWin32(DefaultChartSettings.SignalColors[(Int16)(sigIdx - 1)]);
            sig.LineStyle = (Int16)0;
            sig.YUnit = item.SubItems[2].Text;
            sig.Name = item.SubItems[0].Text;
            sig.Interactive = true;
            sig.ClearAll();
            YAxis = diag0.YAxis((Int16)(sigIdx - 1));
           
            chart.Visible = true;

            //add the signal to the signallist, a dataset to the charts dataset and a axis to the charts axislist
            SignalTable st = new SignalTable();
            st.DetailedChartWorkspaceName = Parent.Name; // Name which is given by the view (workspace)
            st.Row = row;
            // Because CurveType is fixed here, only the chart and diagram indices are taken from
            // the existing row entry.
            st.CurveType = eChannelDataType.Phasor;
            
            searchRow = row;
            KeyValuePair<Int64, SignalTable> signalRow = signalList.Find(FindRow);
            if (signalRow.Value != null)
            {
                st.ChartInTable = signalRow.Value.ChartInTable;
                st.DiagramInChart = signalRow.Value.DiagramInChart;
            }

            st.CurveInDiagram = sigIdx;
            st.Chart = chart;
            st.Diagram = diag0;
            st.YAxis = YAxis;
            st.YMin = null;
            st.YMax = null;
            st.YAxisEnabled = YAxis.Enable;
            st.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            st.YAxisMin = YAxis.Begin;
            st.YAxisMax = YAxis.End;
            st.Unit = YAxis.Unit;
            st.Signal = sig;
            st.SignalLimitList = new List<SignalLimitTable>();

            // As in replaceAnalogSignal the entry is appended under the measurement id, but no
            // stored Y-axis settings or alignment are applied before the refresh.
            signalList.Add(new KeyValuePair<Int64, SignalTable>(itemTagData.MeasurementId, st));

            chart.Refresh();
        }

        //#################################################################################
        /// <summary>
        /// This method adds analog formula signals to a list in the ListView 
        /// for saving purposes in the serialized view data in the PDP database.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="fs"></param>
        private FormulaSignalTable setFormulaSignal(Panel p, FormulaSignalTable fs)
        {
            // A null fs is replaced by a new table, so the method never returns null.
            if (fs == null) { fs = new FormulaSignalTable(); }

            List<KeyValuePair<int, ParamData>> lst = new List<KeyValuePair<int, ParamData>>();
            List<KeyValuePair<int, int>> unitlst = new List<KeyValuePair<int, int>>();

            // Control names carry parameter positions: the TextBox named "0" is the result name,
            // labels named "-1" or "0" are skipped, and any other name is parsed with
            // Convert.ToInt32 as the parameter's position key.
            foreach (Control c in p.Controls)
            {
                if (c is TextBox && "0" == c.Name)
                {
                    fs.MeasurementName = c.Text;
                    fs.FuncId = (int)c.Tag;
                }
                else if (c is TextBox)
                {
                    ParamData pData = new ParamData();
                    int unitid = 0;
                    // Every other TextBox must carry a FormulaLabelTagData Tag, whose
                    // ParameterType decides between a measurement reference and a numeric factor.
                    FormulaLabelTagData ft = (FormulaLabelTagData)c.Tag;
                    if (ft.ParameterType == ParamTypeEnum.MEASUREMENT_ID)
                    {
                        pData.ParamType = ParamTypeEnum.MEASUREMENT_ID;
                        pData.ParamName = c.Text;
                        pData.ParamMeasID = ft.MeasurementId;
                        pData.ParamFactor = 0.0;
                        unitid = ft.UnitId;
                    }
                    else
                    {
                        pData.ParamType = ParamTypeEnum.FACTOR;
                        pData.ParamName = String.Empty;
                        pData.ParamMeasID = 0;
                        pData.ParamFactor = Convert.ToDouble(c.Text);
                        unitid = 0;
                    }
                    lst.Add(new KeyValuePair<int, ParamData>(Convert.ToInt32(c.Name), pData));
                    // Parameters and their unit ids are stored under the same position key in two
                    // parallel lists.
                    unitlst.Add(new KeyValuePair<int, int>(Convert.ToInt32(c.Name), unitid));
                }
                else if (c is Label && (("-1" != c.Name) && ("0" != c.Name)) && (null != c.Tag))
                {
                    // Labels with a Tag and a name other than "-1" or "0" are fixed measurement
                    // parameters, stored like measurement text boxes with factor 0.
                    ParamData pData = new ParamData();
                    FormulaLabelTagData ft = (FormulaLabelTagData)c.Tag;
                    pData.ParamType = ParamTypeEnum.MEASUREMENT_ID;
                    pData.ParamName = c.Text;
                    pData.ParamMeasID = ft.MeasurementId;
                    pData.ParamFactor = 0.0;
                    int unitid = ft.UnitId;
                    lst.Add(new KeyValuePair<int, ParamData>(Convert.ToInt32(c.Name), pData));
                    unitlst.Add(new KeyValuePair<int, int>(Convert.ToInt32(c.Name), unitid));
                }
            }
            //sort the parameterlist to fit the order of the function definition in GAF
            List<ParamData> paramList = SortParameterMeasurementList(lst);
            fs.ParameterList = paramList;

            // The unit list is built from the same position keys as the parameter list before
            // being stored in fs.
            List<int> unitList = SortParameterUnitList(unitlst);
            fs.UnitList = unitList;

            // Without function data, UnitId and UnitName keep whatever values fs already had.
            IxFunctionData fi = _fn1(fs.FuncId);
            if ( fi != null )
            {
              // A concrete unit from the function is copied directly, while "?" leads to computing
              // the unit id from the function id and the parameter units and looking up its name
              // from that id.
              if ("?" != fi.TypeInfos[0].Unit) 
              { 
                fs.UnitId = fi.TypeInfos[0].UnitId;
                fs.UnitName = fi.TypeInfos[0].Unit;
              }
              else // calculate unit if formula unit is undetermined or unspecified
              {
                  fs.UnitId = FormulaUnitCalc.GetResultUnitId(fs.FuncId, fs.UnitList);
                  fs.UnitName = GetResultUnitName(fs.UnitId); // required for complex units as KN should be displayed instead of kW
              }
           }
            return fs;
        }
        #endregion private
    }
}
