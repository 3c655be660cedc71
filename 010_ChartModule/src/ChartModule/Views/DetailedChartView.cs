/*
 * Builds and lays out the chart rows of a detailed chart view. Each row of a table layout holds a
 * panel, and a chart in a panel can span several rows, one per diagram. createNewPanel appends an
 * empty drop row. createChart, addDiagram and addCurve fill rows, and initializePhasorSignal adds
 * a signal, its y axis and its context menu entries. Per-row curve counts (_curveCount), per-chart
 * diagram counts (_diagCount) and the signalList records tie charts, diagrams, rows and
 * measurements together. searchRow and searchChart must be set before the Find predicates that
 * read them run, and toolbar panels are positioned by their diagram number kept in Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        /// <summary>
        /// Adds one X-Y signal for a phasor measurement to diagram diag0 of chart, gives it its own
        /// y axis, records it in signalList and hooks it into the chart's context menu.
        /// _curveCount[row] must already count this curve: with a count of 3 the chart gets 3
        /// signals and 3 y axes, and index 2 of each is set up here.
        /// </summary>
        private void initializePhasorSignal(ListViewItem item, int row, AxCTSChart chart, TSDIAGRAM diag0)
        {
            // The list item's Tag must hold a ListViewItemTagData, or the cast throws.
            ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;

            // Curve numbers are 1-based, while signal, axis and colour indexes below are 0-based,
            // hence the repeated CurveNumber - 1.
            Int16 CurveNumber = Convert.ToInt16(_curveCount[row]);

            // The chart stays hidden while its signal and axis counts change, and is shown again
            // only once the new axis is fully set up.
            chart.Visible = false;

            // Raising NumSignals to the curve count appends the slot that is filled next. The
            // colour comes from the default palette by the same index, so the palette needs at
            // least CurveNumber entries.
            diag0.NumSignals = CurveNumber;
            TSSIGNAL sig0 = diag0.Signals((short)(CurveNumber - 1));
            sig0.Type = (short)eCTSSignalType.CTS_SIGNAL_X_Y;
            sig0.Color = (uint)ColorTranslator.ToOle(DefaultChartSettings.SignalColors[CurveNumber - 1]);
            sig0.LineStyle = (short)eLineStyle.LS_Normal;
            sig0.YUnit = item.SubItems[2].Text;
            sig0.Name = item.SubItems[0].Text;
            sig0.Interactive = true;

            sig0.ClearAll();

            // Finds whether another real signal in this row (key not negative) already has a y
            // axis with the same unit. If so the new axis is created but disabled, so a second
            // curve in "kV" reuses the first curve's kV scale instead of drawing another.
            bool EnableAxis = false;
            foreach (KeyValuePair<long, SignalTable> keyVal in signalList)
            {
                if (row == keyVal.Value.Row && -1 < keyVal.Key)
                {
                    if (null != keyVal.Value.YAxis && sig0.YUnit == keyVal.Value.YAxis.Unit)
                    {
                        EnableAxis = true;
                        break;
                    }
                }
            }

            // One y axis per curve, always the same count as the signals. Autoscaling is on, so
            // Begin and End read below reflect the current data range.
            diag0.NumYAxis = CurveNumber;
            TSAXIS yAx0 = diag0.YAxis((short)(CurveNumber - 1));

            yAx0.Enable = true;
            yAx0.AutoScaling = true;
            yAx0.ShowGridLines = false;
            yAx0.ShowPolarGrid = false;
            yAx0.PolarGridAngle = 15;
            yAx0.ScaleUnit = true;
            yAx0.Name = "";
            yAx0.Separator = "";
            yAx0.Unit = item.SubItems[2].Text;

            if (EnableAxis) yAx0.Enable = false;

            chart.Visible = true;

            // The SignalTable record is what later lookups (FindRow and the other Find predicates)
            // use to get back from a row or measurement to its chart, diagram, axis and menu.
            SignalTable signalTable = new SignalTable();

            signalTable.MeasurementId = tagData.MeasurementId;
            signalTable.DetailedChartWorkspaceName = this.Parent.Name;
            signalTable.Row = row;
            signalTable.CurveType = eChannelDataType.Phasor;

            // FindRow reads searchRow, so it must be set before the Find call. The chart and
            // diagram positions are copied from the first record already in this row. When there
            // is none, they keep their defaults.
            searchRow = row;
            KeyValuePair<long, SignalTable> keyValPair = signalList.Find(this.FindRow);
            if (keyValPair.Value != null)
            {
                signalTable.ChartInTable = keyValPair.Value.ChartInTable;
                signalTable.DiagramInChart = keyValPair.Value.DiagramInChart;
            }

            signalTable.CurveInDiagram = Convert.ToInt32(_curveCount[row]);
            signalTable.Chart = chart;
            signalTable.Diagram = diag0;
            signalTable.YAxis = yAx0;
            signalTable.YMin = null;
            signalTable.YMax = null;
            signalTable.YAxisEnabled = yAx0.Enable;
            signalTable.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;

            // The axis range is captured right after setup and stored with the MAXIMIZED setting
            // and empty YMin and YMax.
            signalTable.YAxisMin = yAx0.Begin;
            signalTable.YAxisMax = yAx0.End;

            signalTable.Unit = yAx0.Unit;
            signalTable.Signal = sig0;

            //defines Contextmenu and its items
            eChannelDataClass sourceKind;
            Int16 menuId;

            // The item's Name carries the measurement class. Only CLASS_A and CLASS_B are mapped,
            // and every other name, VOLTAGE_STABILITY_APP included, is stored as UNDEF.
            switch (item.Name)
            {
                case "CLASS_A":
                    sourceKind = eChannelDataClass.CLASS_A;
                    break;
                case "CLASS_B":
                    sourceKind = eChannelDataClass.CLASS_B;
                    break;
                default:
                    sourceKind = eChannelDataClass.UNDEF;
                    break;
            }

            signalTable.MeasurementClass = sourceKind;

            signalTable.SignalLimitList = new List<SignalLimitTable>();

            // The context menu handler is shared. If the row already has a signal with a handler,
            // it is reused and no new "Edit limits" entry is added.
            KeyValuePair<long, SignalTable> kvp = signalList.Find(this.FindFirstSignalInRow);
            ContextMenuHandler cmh;
            if (kvp.Value != null && kvp.Value.ContextMenu != null)
            {
                cmh = kvp.Value.ContextMenu;
            }
            else
            {
                // For a later diagram of the same chart, the handler of the chart's first diagram
                // is reused (FindFirstDiagramInChart reads searchChart). Only the first diagram of
                // a chart gets a new handler.
                if (signalTable.DiagramInChart > 1)
                {
                    searchChart = chart;
                    KeyValuePair<long, SignalTable> kv = signalList.Find(this.FindFirstDiagramInChart);
                    cmh = kv.Value.ContextMenu;
                }
                else
                {
                    cmh = new ContextMenuHandler();
                }
                // An id of 0 from GetMenuId means no entry is added. Otherwise the main "Edit
                // limits" entry is registered once for the new handler.
                menuId = cmh.GetMenuId();
                if (menuId != 0)
                {
                    signalTable.MenuId = menuId;
                    signalTable.Diagram.AddContextMenuStrings(menuId, "Edit limits");
                }
            }

            // Every signal gets its own sub-menu entry under the limits menu, named after the
            // signal, with a fresh id from the same handler.
            menuId = cmh.GetMenuId();
            if (menuId != 0)
            {
                signalTable.SubMenuId = menuId;
                signalTable.Diagram.AddContextSubMenuStrings(menuId, 0, signalTable.Signal.Name);
            }

            // Records are keyed by measurement id in a list, not a dictionary, so the same
            // measurement can be added more than once.
            signalTable.ContextMenu = cmh;

            signalList.Add(new KeyValuePair<long, SignalTable>(tagData.MeasurementId, signalTable));

            foreach (KeyValuePair<int, LimitInfoViewData> keyVal in workspaceList)
            {
                if (tagData.MeasurementId == keyVal.Value.Id)
                {
                    break;
                }
            }

            // Repaint so the new signal and axis show at once.
            chart.Refresh();

        }

        /// <summary>
        /// Prepares panel pan for item in the last table row: sizes the row, adds a separator line
        /// to empty panels and adds the close / set-axis toolbar once per panel.
        /// </summary>
        private void preparePanel(Panel pan, ListViewItem item)
        {
            // The row being filled is the last one. The row before it, if it is an analog, digital
            // or formula chart, loses 30 px. HandleTableLayoutPanel adds these 30 px back to the
            // last chart row when rows are removed, so with _rowHeight 200 that row goes from 230
            // to 200.
            int lastRow = _detailedChartTableLayoutPanel.RowCount - 1;
            if (lastRow > 0)
            {
                Control lastPanel = _detailedChartTableLayoutPanel.GetControlFromPosition(0, lastRow - 1);
                if (lastPanel is Panel)
                {
                    Panel pan1 = (Panel)lastPanel;
                    if (ChartPanelTypeEnum.ANALOG.ToString() == pan1.Name
                    || ChartPanelTypeEnum.DIGITAL.ToString() == pan1.Name
                    || ChartPanelTypeEnum.ANALOG_FORMULA.ToString() == pan1.Name
                  || ChartPanelTypeEnum.DIGITAL_FORMULA.ToString() == pan1.Name)
                    {
                        _detailedChartTableLayoutPanel.RowStyles[lastRow - 1].Height -= 30;
                    }
                }

            }

            // Class A, class B and voltage stability rows get a height from setRowHeight. Class C
            // rows get the fixed _rowHeight, and any other name leaves the row height unchanged.
            if (eChannelDataClass.CLASS_A.ToString() == item.Name ||
                eChannelDataClass.CLASS_B.ToString() == item.Name ||
                eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name)
            {
                _detailedChartTableLayoutPanel.RowStyles[lastRow].Height = setRowHeight(item, pan, lastRow);
            }
            else if (eChannelDataClass.CLASS_C.ToString() == item.Name)
            {
                _detailedChartTableLayoutPanel.RowStyles[lastRow].Height = _rowHeight;
            }

            // An empty panel gets a 1-px gray line docked at its bottom as a separator.
            if (ChartPanelTypeEnum.EMPTY.ToString() == pan.Name)
            {
                Panel panCoursor = new Panel();
                panCoursor.Height = 1;
                panCoursor.BackColor = Color.Gray;
                pan.Controls.Add(panCoursor);
                panCoursor.BringToFront();
                panCoursor.Dock = DockStyle.Bottom;
            }

            // The toolbar is created only if the panel has none yet, so calling this again for the
            // same panel adds no second set of buttons.
            bool createAxisButton = false;
            foreach (Control contr in pan.Controls)
            {
                if (contr is Panel && "diagramToolBarPanel" == contr.Name)
                {
                    createAxisButton = true;
                    break;
                }
            }

            if (!createAxisButton)
            {
                System.Windows.Forms.ToolStripButton closeDiagramToolStripButton = new System.Windows.Forms.ToolStripButton();
                closeDiagramToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                closeDiagramToolStripButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.WindowClose_br;

                closeDiagramToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;

                closeDiagramToolStripButton.Margin = new System.Windows.Forms.Padding(2, 3, 1, 3);

                closeDiagramToolStripButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
                closeDiagramToolStripButton.Name = "closeDiagramButton";
                closeDiagramToolStripButton.Size = new System.Drawing.Size(23, 22);
                closeDiagramToolStripButton.Text = "closeDiagram";
                closeDiagramToolStripButton.ToolTipText = "Close diagram";
                // Tag 1 marks this as the toolbar of the chart's first diagram.
                // setDiagramToolStripLocation matches toolbars by this number, and the first
                // diagram's toolbar stays at the top.
                closeDiagramToolStripButton.Tag = 1;
                closeDiagramToolStripButton.Click += new System.EventHandler(closeButton_Click);

                System.Windows.Forms.ToolStripButton setYaxisToolStripButton = new System.Windows.Forms.ToolStripButton();
                setYaxisToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                setYaxisToolStripButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.AdjustAxis;
                setYaxisToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
                setYaxisToolStripButton.Margin = new System.Windows.Forms.Padding(2, 3, 1, 3);

                setYaxisToolStripButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
                setYaxisToolStripButton.Name = "setYaxisButton";
                setYaxisToolStripButton.Size = new System.Drawing.Size(23, 22);
                setYaxisToolStripButton.Text = "setYaxis";
                setYaxisToolStripButton.ToolTipText = "Set axis";
                setYaxisToolStripButton.Tag = 1;
                setYaxisToolStripButton.Click += new System.EventHandler(setYaxisButton_Click);

                // A 56 x 28 panel in the top right corner, anchored top and right so it follows
                // the panel's width.
                Panel diagramToolBarPanel = new Panel();

                pan.Controls.Add(diagramToolBarPanel);
                diagramToolBarPanel.Location = new System.Drawing.Point(pan.Width - 56, 0);
                diagramToolBarPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
                diagramToolBarPanel.Name = "diagramToolBarPanel";
                diagramToolBarPanel.Size = new System.Drawing.Size(56, 28);
                diagramToolBarPanel.BorderStyle = BorderStyle.None;
                diagramToolBarPanel.Tag = 1;
                diagramToolBarPanel.BringToFront();
                diagramToolBarPanel.Visible = true;

                System.Windows.Forms.ToolStrip CTSAxisSettingsToolStrip = new System.Windows.Forms.ToolStrip();

                diagramToolBarPanel.Controls.Add(CTSAxisSettingsToolStrip);

                // Right-to-left layout fills the strip from the right, so the close button, added
                // first, sits at the outer edge.
                CTSAxisSettingsToolStrip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                CTSAxisSettingsToolStrip.BackColor = SystemColors.AppWorkspace;
                CTSAxisSettingsToolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                CTSAxisSettingsToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
                CTSAxisSettingsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
                CTSAxisSettingsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                 closeDiagramToolStripButton,
                 setYaxisToolStripButton});
                CTSAxisSettingsToolStrip.Name = "diagramToolBar";
                CTSAxisSettingsToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
                CTSAxisSettingsToolStrip.TabIndex = 1;
                CTSAxisSettingsToolStrip.Text = "";

                setYaxisToolStripButton.Enabled = true;
                setYaxisToolStripButton.Visible = true;

                ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;

                // Setting the axis is not offered for class C, voltage stability, phasor items or
                // items whose measurement id is -1. The button is hidden as well as disabled.
                if (eChannelDataClass.CLASS_C.ToString() == item.Name
                    || eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name
                    || eChannelDataType.Phasor.ToString() == item.SubItems[1].Text
                    || -1 == tagData.MeasurementId)
                {
                    setYaxisToolStripButton.Enabled = setYaxisToolStripButton.Visible = false;
                }
            }

        }
        /// <summary>
        /// Appends an empty 30-px drop row spanning both columns. Dropped items arrive through the
        /// drag handlers, which then fill it with a chart, diagram or curve.
        /// </summary>
        private void createNewPanel()
        {
            // The row count is raised before the style and control are added, so lastRow is the
            // new row's index.
            _detailedChartTableLayoutPanel.RowCount += 1;
            Int32 lastRow = _detailedChartTableLayoutPanel.RowCount - 1;
            _detailedChartTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));

            // _curveCount holds one entry per table row, so it grows here in step. Null means no
            // curve yet, and Convert.ToInt32 reads it as 0.
            _curveCount.Add(null);

            Panel panEmpty = new Panel();

            _detailedChartTableLayoutPanel.Controls.Add(panEmpty, 0, lastRow);
            _detailedChartTableLayoutPanel.SetColumnSpan(panEmpty, 2);
            panEmpty.BackColor = System.Drawing.SystemColors.AppWorkspace;
            panEmpty.Location = new System.Drawing.Point(0, 0);
            panEmpty.Margin = new System.Windows.Forms.Padding(0);
            panEmpty.Name = ChartPanelTypeEnum.EMPTY.ToString();
            panEmpty.Dock = DockStyle.Fill;
            panEmpty.AllowDrop = true;

            panEmpty.DragEnter += new DragEventHandler(emptyPanel_DragEnter);
            panEmpty.DragDrop += new DragEventHandler(emptyPanel_DragDrop);
            panEmpty.DragOver += new DragEventHandler(emptyPanel_DragOver);

            // When the vertical scroll bar shows, the table is widened by 50 px.
            if (_detailedChartTableLayoutPanel.VerticalScroll.Visible)
            {
                _detailedChartTableLayoutPanel.Width += 50;
            }

        }
        /// <summary>
        /// Creates a new chart for the dropped items in row row of panel p and registers it in
        /// chartList. The first item decides the curve count and the fallback curve type.
        /// </summary>
        private void createChart(List<ListViewItem> items, int row, Panel p)
        {
            ListViewItem item = items[0];
            ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;

            // Chart numbers are 1-based. The new chart's diagram counter goes into slot
            // _chartCount - 1, so _diagCount must hold exactly one entry per existing chart before
            // this call.
            _chartCount++;

            _diagCount.Add(null);
            _diagCount[_chartCount - 1] = 1;

            // Only a real measurement (id not negative) counts as the row's first curve and
            // enables the report button.
            if (-1 < tagData.MeasurementId)
            {
                _curveCount[row] = 1;
                createReportButton.Enabled = true;
            }

            AxCTSChart chart = new AxCTSChart();
            // The handle handler is attached before the chart is added to p, so it is in place
            // when the control gets its window handle.
            chart.HandleExists += new EventHandler(axCTSChart_HandleExists);

            ChartTable chartTable = new ChartTable();
            chartTable.Chart = chart;
            chartTable.Panel = p;


            chartTable.Items = items;

            chartTable.Row = row;
            chartTable.MultipleItemHandling = false;

            // Panel kind and curve type start as phasor and are overridden by two passes. Any
            // digital item makes the panel DIGITAL, and any analog item makes it ANALOG, which
            // wins.
            p.Name = ChartPanelTypeEnum.PHASOR.ToString(); //default value

            chartTable.CurveType = eChannelDataType.Phasor;

            // Example with items [Phasor, Digital]: this pass gives a DIGITAL panel with curve
            // type Analog, because the first item is a phasor. There is no analog item, so the
            // next pass changes nothing.
            foreach (ListViewItem lv in items)
            {
                if (eChannelDataType.Digital.ToString() == lv.SubItems[1].Text)
                {
                    p.Name = ChartPanelTypeEnum.DIGITAL.ToString();
                    chartTable.CurveType = eChannelDataType.Digital;
                    if (eChannelDataType.Phasor.ToString() == item.SubItems[1].Text)
                    {
                        chartTable.CurveType = eChannelDataType.Analog;
                    }
                    break;
                }
            }

            // Example with items [Digital, Analog]: this pass turns the panel ANALOG, and the
            // curve type becomes Digital because the first item is digital. Items that are all
            // analog give ANALOG with Analog.
            foreach (ListViewItem lv in items)
            {
                if (eChannelDataType.Analog.ToString() == lv.SubItems[1].Text)
                {
                    p.Name = ChartPanelTypeEnum.ANALOG.ToString();
                    chartTable.CurveType = eChannelDataType.Analog;

                    if (eChannelDataType.Digital.ToString() == item.SubItems[1].Text)
                    {
                        chartTable.CurveType = eChannelDataType.Digital;
                    }
                    break;
                }
            }

            // The chart is registered before it is added to the panel.
            chartList.Add(chartTable);

            p.Controls.Add(chart);
        }
        /// <summary>
        /// Adds a new diagram for item to the existing chart in chartrow, stretching the chart's
        /// panel over the new row and adding a toolbar for that diagram.
        /// </summary>
        private void addDiagram(ListViewItem item, int row, Panel pan, int chartrow)
        {
            ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;
            AxCTSChart chart = null;
            // The new row starts with one curve.
            _curveCount[row] = 1;

            // The chart is found through the first signal record of chartrow. If there is none,
            // chart stays null and both numbers stay 0.
            searchRow = chartrow;
            Int32 chartNumber = 0;
            Int32 diagramNumber = 0;

            KeyValuePair<long, SignalTable> keyValPair = signalList.Find(this.FindRow);
            if (keyValPair.Value != null)
            {
                chart = keyValPair.Value.Chart;
                chartNumber = keyValPair.Value.ChartInTable;
                // Raises the diagram count of that chart, 1-based as ChartInTable. Example: a
                // chart with one diagram gets diagramNumber 2.
                _diagCount[keyValPair.Value.ChartInTable - 1] = Convert.ToInt32(_diagCount[keyValPair.Value.ChartInTable - 1]) + 1;
                diagramNumber = Convert.ToInt32(_diagCount[keyValPair.Value.ChartInTable - 1]);
            }

            // The placeholder control in the target row is removed, so the chart panel can span
            // into that row.
            Control controlToRemove = _detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
            _detailedChartTableLayoutPanel.Controls.Remove(controlToRemove);

            // The chart's first row drops back to _rowHeight. The panel spans diagramNumber rows
            // from chartrow: a chart in row 2 with a second diagram then covers rows 2 and 3.
            _detailedChartTableLayoutPanel.RowStyles[chartrow].Height = _rowHeight;
            _detailedChartTableLayoutPanel.SetRowSpan(pan, diagramNumber);

            // Diagram and signal setup are left to initializeAnalogDiagram.
            initializeAnalogDiagram(item, row, chart, chartNumber, diagramNumber);

            System.Windows.Forms.ToolStripButton closeDiagramToolStripButton = new System.Windows.Forms.ToolStripButton();
            closeDiagramToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            closeDiagramToolStripButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.WindowClose_br;

            closeDiagramToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;

            closeDiagramToolStripButton.Margin = new System.Windows.Forms.Padding(2, 3, 1, 3);

            closeDiagramToolStripButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            closeDiagramToolStripButton.Name = "closeDiagramButton";
            closeDiagramToolStripButton.Size = new System.Drawing.Size(23, 22);
            closeDiagramToolStripButton.Text = "closeDiagram";
            closeDiagramToolStripButton.ToolTipText = "Close diagram";
            // Tags carry the diagram number. setDiagramToolStripLocation uses it to move this
            // toolbar level with its diagram.
            closeDiagramToolStripButton.Tag = diagramNumber;
            closeDiagramToolStripButton.Click += new System.EventHandler(closeButton_Click);

            System.Windows.Forms.ToolStripButton setYaxisToolStripButton = new System.Windows.Forms.ToolStripButton();
            setYaxisToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            setYaxisToolStripButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.AdjustAxis;
            setYaxisToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            setYaxisToolStripButton.Margin = new System.Windows.Forms.Padding(2, 3, 1, 3);

            setYaxisToolStripButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            setYaxisToolStripButton.Name = "setYaxisButton";
            setYaxisToolStripButton.Size = new System.Drawing.Size(23, 22);
            setYaxisToolStripButton.Text = "setYaxis";
            setYaxisToolStripButton.ToolTipText = "Set axis";
            setYaxisToolStripButton.Tag = diagramNumber;
            setYaxisToolStripButton.Click += new System.EventHandler(setYaxisButton_Click);

            Panel diagramToolBarPanel = new Panel();

            pan.Controls.Add(diagramToolBarPanel);
            diagramToolBarPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            diagramToolBarPanel.Name = "diagramToolBarPanel";
            diagramToolBarPanel.Size = new System.Drawing.Size(56, 28);
            diagramToolBarPanel.BorderStyle = BorderStyle.None;
            diagramToolBarPanel.BringToFront();

            diagramToolBarPanel.Tag = diagramNumber;

            diagramToolBarPanel.Visible = true;

            System.Windows.Forms.ToolStrip CTSAxisSettingsToolStrip = new System.Windows.Forms.ToolStrip();

            diagramToolBarPanel.Controls.Add(CTSAxisSettingsToolStrip);

            CTSAxisSettingsToolStrip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CTSAxisSettingsToolStrip.BackColor = SystemColors.AppWorkspace;
            CTSAxisSettingsToolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            CTSAxisSettingsToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            CTSAxisSettingsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            CTSAxisSettingsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                 closeDiagramToolStripButton,
                 setYaxisToolStripButton});
            CTSAxisSettingsToolStrip.Name = "diagramToolBar";
            CTSAxisSettingsToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            CTSAxisSettingsToolStrip.TabIndex = 1;
            CTSAxisSettingsToolStrip.Text = "";

            // Moves the toolbars of all later diagrams after the new diagram is in place.
            setDiagramToolStripLocation(chart,pan, diagramNumber);

            setYaxisToolStripButton.Enabled = true;
            setYaxisToolStripButton.Visible = true;

            // Here only voltage stability items lose the set-axis button, unlike preparePanel's
            // wider rule.
            if (eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name)
            {
                setYaxisToolStripButton.Enabled = setYaxisToolStripButton.Visible = false;
            }

            // Scrolls the last table row, normally the empty drop row, into view.
            Control contr = _detailedChartTableLayoutPanel.GetControlFromPosition(0, _detailedChartTableLayoutPanel.RowCount - 1);

            if (contr is Panel)
            {
                _detailedChartTableLayoutPanel.ScrollControlIntoView(contr);

            }

            // Listeners are told about the new measurement. Their exceptions are traced and
            // swallowed, so a failing listener does not undo the diagram.
            if (AddCurveEvent != null)
            {
                try
                {
                    AddCurveEvent(this, new DataEventArgs<long>(tagData.MeasurementId));
                }
                catch (Exception ex3)
                {
                    SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex3);
                }
            }
        }

        /// <summary>
        /// Adds item as one more curve to the chart diagram already in row, picking the signal
        /// initializer by the curve type of the row's first signal record.
        /// </summary>
        private void addCurve(ListViewItem item, int row)
        {
            ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;

            // The count is raised first, because the initializers read _curveCount[row] as the
            // 1-based number of the new curve.
            _curveCount[row] = Convert.ToInt32(_curveCount[row]) + 1;
            createReportButton.Enabled = true;
            searchRow = row;

            // With no signal record in the row, only the count rises and the event is still
            // raised.
            KeyValuePair<long, SignalTable> kv = signalList.Find(this.FindRow);
            if (kv.Value != null)
            {
                // Phasor rows use initializePhasorSignal.
                if (eChannelDataType.Phasor == kv.Value.CurveType)
                {
                    initializePhasorSignal(item, row, kv.Value.Chart, kv.Value.Diagram);
                }
                else if (eChannelDataType.Analog == kv.Value.CurveType)
                {
                    initializeAnalogSignal(item, row, kv.Value.Chart, kv.Value.Diagram);
                }
                else if (eChannelDataType.Digital == kv.Value.CurveType)
                {
                    // Digital rows are set up by the same initializer as analog rows.
                    initializeAnalogSignal(item, row, kv.Value.Chart, kv.Value.Diagram);
                }

                // The chart must sit directly in a Panel, or this cast throws.
                Panel pan = (Panel)kv.Value.Chart.Parent;

                // The diagram count of the curve's chart sets how many toolbars are repositioned.
                Int32 numberOfDiagrams = (Int32)_diagCount[kv.Value.ChartInTable - 1];

                setDiagramToolStripLocation(kv.Value.Chart, pan, numberOfDiagrams);
            }

            // As in addDiagram, listener exceptions are only traced.
            if (AddCurveEvent != null)
            {
                try
                {
                    AddCurveEvent(this, new DataEventArgs<long>(tagData.MeasurementId));
                }
                catch (Exception ex)
                {
                    SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
                }
            }

        }

        /// <summary>
        /// Removes the style of table row row, shrinks the row count and gives the last chart row
        /// back its extra 30 px.
        /// </summary>
        private void HandleTableLayoutPanel(int row)
        {
            _detailedChartTableLayoutPanel.AutoScroll = false;
            _detailedChartTableLayoutPanel.RowStyles.RemoveAt(row);
            _detailedChartTableLayoutPanel.AutoScroll = true;

            // After the removal, RowCount - 1 is the trailing empty row and RowCount - 2 the last
            // chart row. That row is reset to _rowHeight + 30 only if it is an analog, digital or
            // formula chart, the 30 px that preparePanel takes away again when a row follows.
            _detailedChartTableLayoutPanel.RowCount -= 1;
            if (_detailedChartTableLayoutPanel.RowCount > 1)
            {
                Control lastPanel = _detailedChartTableLayoutPanel.GetControlFromPosition(0, _detailedChartTableLayoutPanel.RowCount - 2);
                if (lastPanel is Panel)
                {
                    Panel pan = (Panel)lastPanel;
                    if (ChartPanelTypeEnum.ANALOG.ToString() == pan.Name
                    || ChartPanelTypeEnum.DIGITAL.ToString() == pan.Name
                    || ChartPanelTypeEnum.ANALOG_FORMULA.ToString() == pan.Name
                  || ChartPanelTypeEnum.DIGITAL_FORMULA.ToString() == pan.Name)
                    {
                        _detailedChartTableLayoutPanel.RowStyles[_detailedChartTableLayoutPanel.RowCount - 2].Height = _rowHeight + 30;
                    }
                }

            }

            // Widens the table by 50 px when the vertical scroll bar is showing.
            if (_detailedChartTableLayoutPanel.VerticalScroll.Visible) _detailedChartTableLayoutPanel.Width += 50;
        }

        /// <summary>
        /// Places the toolbar of each diagram after the first beside the top of that diagram, using
        /// the heights returned by getDiagramHeight. Invoke runs the work on the control's UI
        /// thread and waits for it to finish.
        /// </summary>
        private void setDiagramToolStripLocation(AxCTSChart ctsChart, Panel pan, int diagNumber)
        {
            // The chart is refreshed first so the diagram heights read below match its current
            // layout.
            MethodInvoker mi = new MethodInvoker(() =>
            {
                ctsChart.Refresh();
                int diagHeigth = 0;
                // With diagNumber 3, elem 0 moves the toolbar tagged 2 to the height returned for
                // diagram 0, and elem 1 moves the toolbar tagged 3 to the height returned for
                // diagram 1. With diagNumber 1 or less, nothing moves.
                for (short elem = 0; elem < diagNumber - 1; elem++)
                {
                    diagHeigth = getDiagramHeight(ctsChart, elem);
                    Int32 diagnumberToHandle = Convert.ToInt32(pan.Tag);

                    foreach (Control contr in pan.Controls)
                    {
                        if (contr is Panel && contr.Name == "diagramToolBarPanel")
                        {
                            Panel DiagToolBarPanel = (Panel)contr;
                            // Tag - 2 matches a toolbar to the loop index, so a toolbar tagged 1
                            // never matches and stays at the top. Every toolbar panel's Tag must
                            // hold an int for this cast.
                            if (((int)DiagToolBarPanel.Tag - 2) == elem)
                                DiagToolBarPanel.Location = new Point(pan.Width - 56, diagHeigth);
                        }

                    }
                }
            });
            // Invoke needs the control to have a window handle and blocks until the delegate has
            // run.
            this.Invoke(mi);
        }
    }
}
