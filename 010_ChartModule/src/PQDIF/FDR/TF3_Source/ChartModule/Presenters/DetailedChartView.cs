/*
 * Lets the user resize chart rows, open the phasor-trail and limit dialogs, and drag measurement
 * list items onto the rows of a table layout panel to build charts, diagrams, curves, formula
 * charts and nose-curve charts. Several handlers share state: signalList maps measurement ids to
 * SignalTable entries, row lookups set searchRow before calling signalList.Find(FindRow),
 * _curveCount holds per-row curve counts, and _rowHeight and _diagCount set chart heights. A new
 * chart is finished in axCTSChart_HandleExists, which runs once a chart control reports its
 * handle. That handler initializes the chart by curve type, raises AddCurveEvent, and passes any
 * extra dropped items to emptyPanel_DragDrop_multiple.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        /// <summary>
        /// Grows every chart row by 50 pixels, up to a _rowHeight of 2000, then resizes each chart
        /// and moves its side controls to match the new row height.
        /// </summary>
        private void scaleUpChartButton_Click(object sender, EventArgs e)
        {
            // The increment is undone when it passes the cap, so _rowHeight stays at or below 2000
            // and the layout is left untouched.
            _rowHeight += 50;
            int rowHeightMax = 2000;
            if (_rowHeight > rowHeightMax)
            {
                _rowHeight -= 50;
                return;
            }
            // The panel is hidden while rows and controls change size, so it is drawn once at the
            // end and not after every row.
            _detailedChartTableLayoutPanel.Visible = false;
            // The AutoScrollPosition getter returns negative offsets and the setter expects
            // positive ones, so Y is negated here before the position is restored later.
            System.Drawing.Point point = _detailedChartTableLayoutPanel.AutoScrollPosition;
            point.Y = -point.Y;
            // Auto-scroll is switched off while the rows grow, which keeps the panel from
            // recomputing scroll bars on every change.
            _detailedChartTableLayoutPanel.AutoScroll = false;
            // The loop stops before the last row, so that row keeps its height.
            for (int i = 0; i < _detailedChartTableLayoutPanel.RowCount - 1; i++)
            {
                _detailedChartTableLayoutPanel.RowStyles[i].Height += 50;
                // searchRow is assigned just before Find(FindRow), which is how row lookups are
                // done throughout this file.
                searchRow = i;
                KeyValuePair<Int64, SignalTable> st = this.signalList.Find(FindRow);
                // When no entry matches, Find returns a default pair whose Value is null, so rows
                // without a signal only get their row style enlarged.
                if (st.Value != null)
                {
                    // A chart can cover several rows, one per diagram, so the chart is resized
                    // only from the entry of its first diagram (DiagramInChart is 1-based).
                    if (1 == st.Value.DiagramInChart)
                    {
                        AxCTSChart axctsChart = st.Value.Chart;
                        if (eChannelDataType.Phasor == st.Value.CurveType)
                        {
                            // For phasor charts, DrawPointerTrail(0) is called on every signal in
                            // every diagram before the height changes.
                            for (short axctsChartDiag = 0; axctsChartDiag < axctsChart.NumDiagrams; axctsChartDiag++)
                            {
                                for (short axctsChartDiagSignal = 0; axctsChartDiagSignal < ((ITSDiagram)axctsChart.Diagram(axctsChartDiag)).NumSignals; axctsChartDiagSignal++)
                                {
                                    ((ITSSignal)((ITSDiagram)axctsChart.Diagram(axctsChartDiag)).Signals(axctsChartDiagSignal)).DrawPointerTrail(0);
                                }

                            }
                        }
                        // ChartInTable is 1-based, so it is shifted to index _diagCount. For
                        // example, a _rowHeight of 250 and 3 diagrams give a chart height of 750.
                        axctsChart.Height = _rowHeight * ((int)_diagCount[st.Value.ChartInTable - 1]);
                        Control ctrl = _detailedChartTableLayoutPanel.GetControlFromPosition(0, i);
                        if (ctrl is Panel)
                        {
                            Panel panel = (Panel)ctrl;
                            // The panel's Tag holds a row index, and this index offsets its
                            // labels, text boxes and buttons downward by whole rows.
                            int idxRow = Convert.ToInt32(panel.Tag);
                            foreach (Control c in panel.Controls)
                            {
                                if (c is Label)
                                {
                                    Label l = (Label)c;
                                    // Control names must be numeric strings, because each control
                                    // is stacked 30 pixels per name number. For example, idxRow 1,
                                    // _rowHeight 300 and name "2" give 300 + 110 + 60 = 470.
                                    l.Top = idxRow * _rowHeight + ((_rowHeight / 2) - 40) + (30 * Convert.ToInt32(l.Name));
                                }
                                if (c is TextBox)
                                {
                                    TextBox t = (TextBox)c;
                                    t.Top = idxRow * _rowHeight + ((_rowHeight / 2) - 40) + (30 * Convert.ToInt32(t.Name));
                                }
                                if (c is Button)
                                {
                                    Button b = (Button)c;
                                    b.Top = idxRow * _rowHeight + ((_rowHeight / 2) - 40) + (30 * Convert.ToInt32(b.Name));
                                }
                            }
                        }
                    }
                }
            }
            _detailedChartTableLayoutPanel.AutoScroll = true;
            // The saved, positive scroll position is restored after auto-scroll is back on, so the
            // view stays where the user had it.
            _detailedChartTableLayoutPanel.AutoScrollPosition = point;
            // Each click made while the vertical scroll bar shows also widens the panel by 50
            // pixels.
            if (_detailedChartTableLayoutPanel.VerticalScroll.Visible)
                _detailedChartTableLayoutPanel.Width += 50;
            _detailedChartTableLayoutPanel.Visible = true;
            // Buttons are repositioned only after the panel is visible again with its new sizes.
            RepositionButtons();
        }

        /// <summary>
        /// Hands the current phasorTrailData to any subscriber, wrapped in DataEventArgs. With no
        /// subscriber nothing happens.
        /// </summary>
        private void setPhasorTrailButton_Click(object sender, EventArgs e)
        {
            if (CallPhasorTrailDialogEvent != null)
                CallPhasorTrailDialogEvent(this, new DataEventArgs<PhasorTrailData>(phasorTrailData));
        }

        private void editLimitButton_Click(object sender, EventArgs e)
        {
            // The event is raised only when a handler is attached, which avoids calling a null
            // delegate.
            if (CallLimitEditorEvent != null)
                CallLimitEditorEvent(this, new EventArgs());
        }

        private void createReportButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// RemoveCurveLimitView(-1, 0) runs whether or not a FinishCurveLimitEvent subscriber
        /// exists.
        /// </summary>
        private void finishLimitButton_Click(object sender, EventArgs e)
        {
            if (this.FinishCurveLimitEvent != null)
                FinishCurveLimitEvent(this, new EventArgs());
            RemoveCurveLimitView(-1, 0);
        }

        /// <summary>
        /// Decides whether a dragged item may be dropped on a row panel by setting e.Effect to Copy
        /// or None. The checks follow the item's class name, the panel's name and the curves
        /// already in that row.
        /// </summary>
        private void emptyPanel_DragEnter(object sender, DragEventArgs e)
        {
            Panel panel = (Panel)sender;
            int row = _detailedChartTableLayoutPanel.GetRow(panel);
            // Items dragged from a list view arrive as a SelectedListViewItemCollection. For any
            // other drag source, the presenter is asked to resolve an alarm or event list item.
            ListView.SelectedListViewItemCollection items = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            ListViewItem item = null;
            if (items == null)
                item = this._presenter.DetermineAlarmEventListItem(e);
            else
                item = items[0];
            // When no item can be resolved, the drop is refused.
            if (item == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // The single-item checks also apply when the item came from the presenter, because
            // items is then null.
            if (items == null || items.Count == 1)
            {
                // An item whose name matches none of the checked classes leaves e.Effect
                // unchanged.
                if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name || eChannelDataClass.CLASS_C.ToString() == item.Name)
                {
                    if (ChartPanelTypeEnum.EMPTY.ToString() == panel.Name ||
                        ChartPanelTypeEnum.ANALOG.ToString() == panel.Name ||
                        ChartPanelTypeEnum.DIGITAL.ToString() == panel.Name ||
                        ChartPanelTypeEnum.PHASOR.ToString() == panel.Name)
                    {
                        // A null curve count means the row holds no curves yet, so any of the
                        // three classes may start a chart there.
                        if (_curveCount[row] == null)
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                        else if (1 < _detailedChartTableLayoutPanel.GetColumnSpan(panel)) //is one column spanned
                        {
                            // A row with curves takes more only when its panel spans more than one
                            // column. In that case every signal sharing the row's chart is checked
                            // before Copy is allowed.
                            bool sameChart = true;
                            searchRow = row;
                            KeyValuePair<Int64, SignalTable> kP = this.signalList.Find(FindRow);
                            foreach (KeyValuePair<Int64, SignalTable> sT in this.signalList)
                            {
                                if (sT.Value.Chart == kP.Value.Chart) // same chart ??
                                {
                                    // A chart with 16 or more curves in any of its rows refuses
                                    // further curves. This matches the 16-item limit in
                                    // emptyPanel_DragDrop_multiple.
                                    if (16 <= (int)_curveCount[sT.Value.Row])
                                    {
                                        sameChart = false;
                                        break;
                                    }
                                    ListViewItemTagData tagData = (ListViewItemTagData)item.Tag;
                                    // A measurement already shown in the same chart is refused, so
                                    // no curve is added twice.
                                    if (sT.Key == tagData.MeasurementId)
                                    {
                                        sameChart = false;
                                        break;
                                    }                                    
                                }
                            }
                            if (sameChart)
                                e.Effect = DragDropEffects.Copy;
                            else
                                e.Effect = DragDropEffects.None;
                        }
                        else
                            e.Effect = DragDropEffects.None;
                    }
                    else
                        e.Effect = DragDropEffects.None;
                }
                else if (eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name)
                {
                    // A voltage stability item may only be dropped on a row that has no signal
                    // yet.
                    searchRow = row;
                    KeyValuePair<Int64, SignalTable> kP = this.signalList.Find(FindRow);
                    if (kP.Value == null)
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                    else
                        e.Effect = DragDropEffects.None;
                }
            }
            else if (items != null && 1 < items.Count)
            {
                // For a multi-selection only the first item's name is checked, and class A or B
                // items are accepted only on a row without curves.
                if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
                {
                    if (ChartPanelTypeEnum.EMPTY.ToString() == panel.Name ||
                        ChartPanelTypeEnum.ANALOG.ToString() == panel.Name ||
                        ChartPanelTypeEnum.DIGITAL.ToString() == panel.Name ||
                        ChartPanelTypeEnum.PHASOR.ToString() == panel.Name)
                    {
                        if (_curveCount[row] == null)
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                        else
                            e.Effect = DragDropEffects.None;
                    }
                    else
                        e.Effect = DragDropEffects.None;
                }
                else if (eChannelDataClass.CLASS_C.ToString() == item.Name || eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name)
                {
                    // Class C and voltage stability selections need a row with no signal at all,
                    // checked the same way as for a single item.
                    searchRow = row;
                    KeyValuePair<Int64, SignalTable> kP = this.signalList.Find(FindRow);
                    if (kP.Value == null)
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                    else
                        e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Scrolls the table during a drag when the pointer is within 50 pixels of its bottom edge
        /// (moveUp true) or its top edge (moveUp false).
        /// </summary>
        private void emptyPanel_DragOver(object sender, DragEventArgs e)
        {
            int mouseY = _detailedChartTableLayoutPanel.PointToClient(Control.MousePosition).Y;
            if (_detailedChartTableLayoutPanel.ClientRectangle.Height - 50 < mouseY)
            {
                moveUp = true;
                StartDropThread();
            }
            if (50 > mouseY)
            {
                moveUp = false;
                StartDropThread();
            }
            // Refreshing on every drag-over event keeps the view redrawn while it scrolls
            // underneath the pointer.
            this.Refresh();
        }

        /// <summary>
        /// Moves the table's scroll position by 6 pixels per call. moveUp true increases the
        /// vertical offset and false decreases it.
        /// </summary>
        private void MovePanel()
        {
            MethodInvoker method = new MethodInvoker(delegate()
            {
                // Math.Abs turns the negative getter values into the positive form that the setter
                // expects.
                if (moveUp)
                    _detailedChartTableLayoutPanel.AutoScrollPosition = new Point(Math.Abs(_detailedChartTableLayoutPanel.AutoScrollPosition.X), Math.Abs(_detailedChartTableLayoutPanel.AutoScrollPosition.Y) + 6);
                else
                    _detailedChartTableLayoutPanel.AutoScrollPosition = new Point(Math.Abs(_detailedChartTableLayoutPanel.AutoScrollPosition.X), Math.Abs(_detailedChartTableLayoutPanel.AutoScrollPosition.Y) - 6);
                this.Refresh();
            });
            // Invoke runs the scroll change on the control's UI thread and blocks the caller until
            // it is done, so this method can be called from another thread.
            this.Invoke(method);
        }

        /// <summary>
        /// Carries out a drop. Depending on the item class and the target panel, it adds a curve to
        /// an existing diagram, adds a new diagram to an existing chart, or creates a new chart,
        /// formula chart or nose-curve chart in the row.
        /// </summary>
        private void emptyPanel_DragDrop(object sender, DragEventArgs e)
        {
            Panel panel = (Panel)sender;
            int row = _detailedChartTableLayoutPanel.GetRow(panel);
            // The drop point is converted to panel coordinates, because GetDropDiagram picks the
            // diagram from the vertical position inside the panel.
            Point mousePos = panel.PointToClient(new Point(e.X, e.Y));
            int mousePosY = mousePos.Y;
            int idxDiag = 0;
            ListView.SelectedListViewItemCollection items = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            AxCTSChart axctsChart;
            int diagrammInActX = 0;
            List<ListViewItem> itemList;
            ListViewItemTagData tag = new ListViewItemTagData();
            ListViewItem item = null;
            // Without a list-view selection, a plain ListViewItem is taken only when its tag says
            // it was loaded from favorites. Otherwise the presenter resolves an alarm or event
            // list item.
            if (items == null)
            {
                ListViewItem itemFromFavorites = (ListViewItem)e.Data.GetData(typeof(ListViewItem));// -->is from favorites
                // A ListViewItem whose tag is not marked LoadedFromFavorites leaves item null, so
                // the drop is refused below.
                if (itemFromFavorites != null)
                {
                    tag = (ListViewItemTagData)itemFromFavorites.Tag;
                    if (tag.LoadedFromFavorites)
                        item = itemFromFavorites;
                }
                else
                    item = this._presenter.DetermineAlarmEventListItem(e);
            }
            else
                item = items[0];
            if (item == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (items == null || 1 == items.Count)
            {
                if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
                {
                    // A panel not named EMPTY already holds a chart, so the item goes into that
                    // chart and not into a new one.
                    if (ChartPanelTypeEnum.EMPTY.ToString() != panel.Name)
                    {
                        axctsChart = null;
                        foreach (Control c in panel.Controls)
                        {
                            if (c is AxCTSChart)
                            {
                                axctsChart = (AxCTSChart)c;
                                break;
                            }
                        }
                        if (axctsChart != null)
                        {
                            tag = (ListViewItemTagData)item.Tag;
                            // Items restored from favorites carry their diagram offset in
                            // RowOffset. A manual drop uses the diagram under the mouse.
                            if (tag.LoadedFromFavorites)
                                idxDiag = tag.RowOffset;
                            else
                                idxDiag = GetDropDiagram(axctsChart, mousePosY);
                            // The target row is the chart's first row plus the diagram offset. For
                            // example, a chart at row 2 with a drop on its third diagram (idxDiag
                            // 2) gives row 4.
                            row += idxDiag;
                            foreach (KeyValuePair<Int64, SignalTable> st in this.signalList)
                            {
                                // DiagramInChart is 1-based, so idxDiag + 1 selects the diagram
                                // under the drop point.
                                if (axctsChart == st.Value.Chart && idxDiag + 1 == st.Value.DiagramInChart)
                                {
                                    diagrammInActX = st.Value.DiagramInChart;
                                    // Only the toolbar panel tagged with this diagram's number
                                    // gets its set-Y-axis button shown, and only for analog or
                                    // digital curves.
                                    foreach (Control conDiag in panel.Controls)
                                        if ("diagramToolBarPanel" == conDiag.Name && diagrammInActX == (int)conDiag.Tag && (eChannelDataType.Analog == st.Value.CurveType || eChannelDataType.Digital == st.Value.CurveType))
                                        {
                                            Panel toolPan = (Panel)conDiag;
                                            ToolStrip tool = (ToolStrip)toolPan.Controls[0];
                                            ToolStripButton setY = (ToolStripButton)tool.Items["setYaxisButton"];
                                            setY.Enabled = true;
                                            setY.Visible = true;
                                            break;
                                        }
                                    // Only one curve is added per drop, so the loop ends at the
                                    // first matching signal.
                                    addCurve(item, row);
                                    break;
                                }
                            }
                            // diagrammInActX stays 0 when no signal is found in that diagram, so a
                            // new diagram is added after the row above it (row1 = row - 1).
                            if (diagrammInActX == 0)
                            {
                                int row1 = row - 1;
                                preparePanel(panel, item);
                                createNewPanel();
                                addDiagram(item, row, panel, row1);
                            }
                        }
                    }
                    else
                    {
                        // On an empty panel a new chart is built from all dragged items. For a
                        // favorites or presenter item, the list holds just that item.
                        preparePanel(panel, item);
                        createNewPanel();
                        itemList = new List<ListViewItem>();
                        if (items != null)
                        {
                            foreach (ListViewItem i in items)
                                itemList.Add(i);
                        }
                        else
                            itemList.Add(item);
                        createChart(itemList, row, panel);
                    }
                }
                else if (eChannelDataClass.CLASS_C.ToString() == item.Name)
                {
                    // Class C items are formula curves, and they follow the same rule of existing
                    // chart versus new chart.
                    if (ChartPanelTypeEnum.EMPTY.ToString() != panel.Name)
                    {
                        axctsChart = null;
                        foreach (Control c in panel.Controls)
                        {
                            if (c is AxCTSChart)
                            {
                                axctsChart = (AxCTSChart)c;
                                break;
                            }
                        }
                        if (axctsChart != null)
                        {
                            tag = (ListViewItemTagData)item.Tag;
                            if (tag.LoadedFromFavorites)
                                idxDiag = tag.RowOffset;
                            else
                                idxDiag = GetDropDiagram(axctsChart, mousePosY);
                            row += idxDiag;
                            foreach (KeyValuePair<Int64, SignalTable> st in this.signalList)
                            {
                                if (axctsChart == st.Value.Chart && idxDiag + 1 == st.Value.DiagramInChart)
                                {
                                    diagrammInActX = st.Value.DiagramInChart;
                                    // The panel name gets the formula variant of its curve type.
                                    // Any other name, including one that is already a formula
                                    // variant, becomes ANALOG_FORMULA.
                                    if (ChartPanelTypeEnum.ANALOG.ToString() == panel.Name)
                                        panel.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                                    else if (ChartPanelTypeEnum.DIGITAL.ToString() == panel.Name)
                                        panel.Name = ChartPanelTypeEnum.DIGITAL_FORMULA.ToString();
                                    else if (ChartPanelTypeEnum.PHASOR.ToString() == panel.Name)
                                        panel.Name = ChartPanelTypeEnum.PHASOR_FORMULA.ToString();
                                    else panel.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                                    tag = (ListViewItemTagData)item.Tag;
                                    // The formula is drawn into the diagram under the drop point,
                                    // using the function id from the item's tag.
                                    DrawFormula(panel, idxDiag, tag.FunctionId);
                                    break;
                                }
                            }
                            // With no signal in that diagram, a formula diagram is added after
                            // row1 and the panel is renamed after preparePanel has run.
                            if (diagrammInActX == 0)
                            {
                                int row1 = row - 1;
                                preparePanel(panel, item);
                                createNewPanel();
                                if (ChartPanelTypeEnum.ANALOG.ToString() == panel.Name)
                                    panel.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                                else if (ChartPanelTypeEnum.DIGITAL.ToString() == panel.Name)
                                    panel.Name = ChartPanelTypeEnum.DIGITAL_FORMULA.ToString();
                                else if (ChartPanelTypeEnum.PHASOR.ToString() == panel.Name)
                                    panel.Name = ChartPanelTypeEnum.PHASOR_FORMULA.ToString();
                                else panel.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                                addFormulaDiagram(item, row, panel, row1);
                                tag = (ListViewItemTagData)item.Tag;
                                DrawFormula(panel, idxDiag, tag.FunctionId);
                            }
                        }
                    }
                    else
                    {
                        preparePanel(panel, item);
                        createNewPanel();
                        // A formula chart on an empty panel gets its formula in diagram 0, its
                        // only diagram.
                        createFormulaChart(item, row, panel);
                        tag = (ListViewItemTagData)item.Tag;
                        DrawFormula(panel, 0, tag.FunctionId);
                    }
                }
                else if (eChannelDataClass.VOLTAGE_STABILITY_APP.ToString() == item.Name)
                {
                    // A voltage stability item always creates a nose-curve chart, whatever the
                    // panel's current name.
                    preparePanel(panel, item);
                    createNewPanel();
                    createNoseCurveChart(item, row, panel);
                }
            }
            else if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                // For a multi-selection dropped on a panel that already has a chart, only the
                // first item is placed there. The remaining items are used only when a new chart
                // is created below.
                if (ChartPanelTypeEnum.EMPTY.ToString() != panel.Name)
                {
                    axctsChart = null;
                    foreach (Control c in panel.Controls)
                    {
                        if (c is AxCTSChart)
                        {
                            axctsChart = (AxCTSChart)c;
                            break;
                        }
                    }
                    if (axctsChart != null)
                    {
                        tag = (ListViewItemTagData)item.Tag;
                        if (tag.LoadedFromFavorites)
                            idxDiag = tag.RowOffset;
                        else
                            idxDiag = GetDropDiagram(axctsChart, mousePosY);
                        row += idxDiag;
                        foreach (KeyValuePair<Int64, SignalTable> st in this.signalList)
                        {
                            if (axctsChart == st.Value.Chart && idxDiag + 1 == st.Value.DiagramInChart)
                            {
                                // Here the set-Y-axis control is a PictureBox named
                                // setYaxisPictureBox, and not the toolbar button used in the
                                // single-item path.
                                diagrammInActX = st.Value.DiagramInChart;
                                foreach (Control conDiag in panel.Controls)
                                    if ("setYaxisPictureBox" == conDiag.Name && (eChannelDataType.Analog == st.Value.CurveType || eChannelDataType.Digital == st.Value.CurveType))
                                    {
                                        PictureBox setYpictureBox = (PictureBox)conDiag;
                                        setYpictureBox.Enabled = true;
                                        setYpictureBox.Visible = true;
                                        break;
                                    }
                                addCurve(item, row);
                                break;
                            }
                        }
                        if (diagrammInActX == 0)
                        {
                            int row1 = row - 1;
                            preparePanel(panel, item);
                            createNewPanel();
                            addDiagram(item, row, panel, row1);
                        }
                    }
                }
                else
                {
                    // A new chart gets every selected item. Items after the first are added later
                    // through axCTSChart_HandleExists and emptyPanel_DragDrop_multiple.
                    preparePanel(panel, item);
                    createNewPanel();
                    itemList = new List<ListViewItem>();
                    foreach (ListViewItem i in items)
                        itemList.Add(i);
                    createChart(itemList, row, panel);
                }
            }
        }
        
        /// <summary>
        /// Adds the remaining items of a multi-item drop as curves in the first diagram of the
        /// panel's chart. Item 0 is skipped because it was used to create the chart.
        /// </summary>
        private void emptyPanel_DragDrop_multiple(Panel pan, List<ListViewItem> items)
        {
            int row = _detailedChartTableLayoutPanel.GetRow(pan);
            AxCTSChart axctsChart;
            int diagrammInActX = 0;
            int idxDiag = 0;
            int idx = 0;
            foreach (ListViewItem item in items)
            {
                // Only items at index 1 through 15 are added, so the chart has at most 16 curves.
                // For example, with 20 items, items 16 to 19 are ignored.
                if (0 < idx && 16 > idx)
                {
                    if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
                    {
                        if (ChartPanelTypeEnum.EMPTY.ToString() != pan.Name)
                        {
                            // idxDiag is never changed here, so row stays the panel's row and only
                            // the diagram with DiagramInChart 1 matches.
                            row += idxDiag;
                            axctsChart = null;
                            foreach (Control c in pan.Controls)
                            {
                                if (c is AxCTSChart)
                                {
                                    axctsChart = (AxCTSChart)c;
                                    break;
                                }
                            }
                            if (axctsChart != null)
                            {
                                foreach (KeyValuePair<Int64, SignalTable> st in this.signalList)
                                {
                                    // When no signal exists in that diagram, the item is skipped,
                                    // because no new diagram is created on this path.
                                    if (axctsChart == st.Value.Chart && idxDiag + 1 == st.Value.DiagramInChart)
                                    {
                                        diagrammInActX = st.Value.DiagramInChart;
                                        foreach (Control conDiag in pan.Controls)
                                            if ("setYaxisPictureBox" == conDiag.Name && (eChannelDataType.Analog == st.Value.CurveType || eChannelDataType.Digital == st.Value.CurveType))
                                            {
                                                PictureBox setYpictureBox = (PictureBox)conDiag;
                                                setYpictureBox.Enabled = true;
                                                setYpictureBox.Visible = true;
                                                break;
                                            }
                                        addCurve(item, row);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                idx++;
            }
        }

        /// <summary>
        /// Finishes a newly created chart once its control has a handle. It finds the control's
        /// ChartTable, initializes the chart by curve type, notifies subscribers of the new curve,
        /// adds extra dropped items and replays favorites.
        /// </summary>
        private void axCTSChart_HandleExists(object sender, EventArgs e)
        {
            // The table stays hidden until every step below is done, so partial charts are not
            // drawn.
            _detailedChartTableLayoutPanel.Visible = false;
            AxCTSChart axctsChart = (AxCTSChart)sender;
            ListViewItem item = null;
            bool isNoseCurve = false;
            ChartTable chartTable = null;
            // The loop stops at the first ChartTable that owns this control. A chart not found in
            // chartList leaves item null, and the event and favorites steps are skipped.
            foreach (ChartTable cT in this.chartList)
                if (axctsChart == cT.Chart)
                {
                    chartTable = cT;
                    item = cT.Items[0];
                    if (eChannelDataType.Phasor == cT.CurveType)
                    {
                        this.initializePhasorChart(item, cT.Row, axctsChart);
                        break;
                    }
                    if (eChannelDataType.Analog == cT.CurveType)
                    {
                        this.initializeAnalogChart(item, cT.Row, axctsChart);
                        break;
                    }
                    // Digital charts use the same initializer as analog charts.
                    if (eChannelDataType.Digital == cT.CurveType)
                    {
                        this.initializeAnalogChart(item, cT.Row, axctsChart);
                        break;
                    }
                    if (eChannelDataType.Nose == cT.CurveType)
                    {
                        this.initializeNoseCurveChart(item, cT.Row, axctsChart);
                        isNoseCurve = true;
                    }
                    // The loop is left after the first matching table even when its curve type is
                    // none of the four checked.
                    break;
                }
            if (item != null)
            {
                // The panel in the table's last row is scrolled into view.
                Control dropedControl = _detailedChartTableLayoutPanel.GetControlFromPosition(0, _detailedChartTableLayoutPanel.RowCount - 1);
                if (dropedControl is Panel)
                {
                    Panel dropedChartPanel = (Panel)dropedControl;
                    _detailedChartTableLayoutPanel.ScrollControlIntoView(dropedChartPanel);
                }
                ListViewItemTagData tag = (ListViewItemTagData)item.Tag;
                if (AddCurveEvent != null)
                if (isNoseCurve)
                {
                    try
                    {
                        AddCurveEvent(this, new DataEventArgs<Int64>(tag.NoseCurveId));
                    }
                    catch (Exception ex)
                    {
                        SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
                    }
                }
                else
                {
                    // A measurement id of 0 or less is not reported. Exceptions from subscribers
                    // are traced and swallowed, so the rest of the setup still runs.
                    if (0 < tag.MeasurementId)
                    {
                        try
                        {
                            AddCurveEvent(this, new DataEventArgs<Int64>(tag.MeasurementId));
                        }
                        catch (Exception ex)
                        {
                              SiguardExceptionTraceHelper.TraceEx("AddCurveEvent", ex);
                        }
                    }
                }
            }
            // Extra items from a multi-item drop are added only after the chart is initialized
            // with the first one.
            if (null != chartTable && 1 < chartTable.Items.Count)
                emptyPanel_DragDrop_multiple(chartTable.Panel, chartTable.Items);
            // chartCreateBusy is cleared once the initial curves are in place.
            chartCreateBusy = false;
            if (item != null)
            {
                ListViewItemTagData tag = new ListViewItemTagData();
                tag = (ListViewItemTagData)item.Tag;
                // When the first item came from favorites, the remaining saved signals are created
                // now that the chart exists.
                if (tag.LoadedFromFavorites)
                    CreateSignalsFromFavorites();
            }
            _detailedChartTableLayoutPanel.Visible = true;
        }

        /// <summary>
        /// Saves the table's current scroll offset on every mouse move over a chart. The offset is
        /// stored in the getter's negative form.
        /// </summary>
        private void axCTSChart_MouseMoveEvent(object sender, _DCTSChartEvents_MouseMoveEvent e)
        {
            _ScrollPos = _detailedChartTableLayoutPanel.AutoScrollPosition;
        }
    }
}
