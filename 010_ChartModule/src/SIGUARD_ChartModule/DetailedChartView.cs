/*
 * Manages the rows of a table layout panel in which chart panels sit in column 0 and limit-editor
 * containers sit in column 1. When a chart row is removed or moved, ReleaseTableLayoutControls
 * empties the row and closes its limit view. ShiftTableLayoutControls then rebuilds a
 * multi-diagram chart panel with one toolbar per diagram and moves every lower row up by one.
 * launchCurveLimitEditor opens a limit editor in a new container, and RemoveCurveLimitView closes
 * it and strips its limit lines. Entries in workspaceList are keyed by table row plus one. The
 * predicate methods read the searchRow, searchKey, searchChart and related fields, so a caller
 * must set these before calling signalList.Find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties;
using System.Drawing;
using AxCTSChartLib2_10_PQA;
using CTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.WinForms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region Drag_n_drop
        /// <summary>
        /// DetailedChartView ReleaseTableLayoutControls Method
        /// </summary>
        private void ReleaseTableLayoutControls(int row, bool multiDiagram, int rowOffset)
        {
            // Stays 1 for a single-diagram row; it is replaced by the chart's diagram count only
            // when multiDiagram is set and the row holds a signal.
            int diagCount = 1;
            // FindRow reads searchRow, so it must be set before Find; if no signal has this Row,
            // Find returns a default pair whose Value is null.
            searchRow = row - rowOffset;
            KeyValuePair<long, SignalTable> signalPair = signalList.Find(FindRow);

            // workspaceList keys are table row plus one, so an editor on table row 3 is stored
            // under key 4 and matches row + 1 below.
            if (0 < workspaceList.Count)
            {
                foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                {
                    if (li.Key == row + 1)
                    {
                        DeckWorkspace deck = li.Value.LimitViewWorkspace;
                        Control form = deck.ActiveSmartPart;

                        // With no subscriber the loop exits and the limit view on this row is left
                        // open.
                        if (CloseLimitViewEvent == null) break;
                        // Passes the active smart part of the editor's deck, with the entry's Id
                        // and Class, so the handler can find the view to close.
                        CloseLimitViewData closeData = new CloseLimitViewData(form, li.Value.Id, li.Value.Class, true, true);
                        CloseLimitViewEvent(this, new DataEventArgs<CloseLimitViewData>(closeData));
                        // The break means at most one limit view is closed for the row.
                        break;
                    }
                }
            }

            /* Remove control from current row */
            _detailedChartTableLayoutPanel.Controls.Remove(_detailedChartTableLayoutPanel.GetControlFromPosition(0, row - rowOffset));

            // Limit-container cleanup applies only to a row that holds a signal and spans several
            // diagrams.
            if (null != signalPair.Value &&
                multiDiagram)
            {
                // ChartInTable is 1-based, so chart 1 reads index 0; the collection holds boxed
                // counts, hence the cast.
                diagCount = (int)_diagCount[signalPair.Value.ChartInTable - 1];

                /* Remove limit control from last diagram row */
                Control limitEditorContainer = _detailedChartTableLayoutPanel.GetControlFromPosition(1, (row - rowOffset) + diagCount);

                // Column 1 is probed one row past the chart's first row plus its diagram count.
                // For example, row 5 with rowOffset 2 and diagCount 3 starts at row 3 and checks
                // row 6.
                if (null != limitEditorContainer &&
                    limitEditorContainer.Name == "LimitEditorContainer")
                {

                    // A container that still hosts a DeckWorkspace holds an open editor, so it is
                    // kept and only its other children, such as border panels, are stripped.
                    bool deckPresent = false;
                    foreach(Control luc in limitEditorContainer.Controls){
                        if (luc is DeckWorkspace) deckPresent = true;
                        else limitEditorContainer.Controls.Remove(luc);
                    }
                    // With no editor inside, the container is emptied and removed from the table
                    // so the cell becomes free.
                    if (!deckPresent)
                    {
                        limitEditorContainer.Controls.Clear();

                        _detailedChartTableLayoutPanel.Controls.Remove(limitEditorContainer);
                    }
                }



                // Looks at the signal one row above so the code can tell whether that row is the
                // last diagram of its chart.
                searchRow = row - 1;
                KeyValuePair<long, SignalTable> firstSignalPair = signalList.Find(FindRow);

                // Runs only when the row above is the last diagram of its chart (DiagramInChart
                // equals diagCount) and the rows were offset, because only then does that chart
                // group need a closing border.
                if (null != signalPair.Value &&
                    0 < rowOffset &&
                    diagCount == firstSignalPair.Value.DiagramInChart)
                {
                    // Column 1 of the row above is where that chart's limit container would be.
                    Control limitContainer = _detailedChartTableLayoutPanel.GetControlFromPosition(1, (row - 1));

                    if (null != limitContainer &&
                        limitContainer.Name == "LimitEditorContainer")
                    {
                        // A 1-pixel gray strip docked at the bottom draws the separator that
                        // closes the chart group.
                        Panel bottomBorder = new Panel();
                        bottomBorder.Height = 1;
                        bottomBorder.Margin = new Padding(0);
                        bottomBorder.BackColor = System.Drawing.Color.Gray;
                        bottomBorder.Dock = DockStyle.Bottom;
                        limitContainer.Controls.Add(bottomBorder);
                    }
                    else if (null == limitContainer)
                    {
                        /* Add limit control to new diagram row */
                        foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                        {
                            // The single & evaluates both bounds. It matches an editor whose row
                            // (Key - 1) lies from row - rowOffset through row - rowOffset +
                            // diagCount inclusive. For example, with a start of 3 and diagCount 2,
                            // rows 3 to 5 match.
                            if (li.Key - 1 >= row - rowOffset &
                                li.Key - 1 <= row - rowOffset + diagCount)
                            {
                                // Add bottom border to current workspace.
                                Panel bottomBorder = new Panel();
                                bottomBorder.Height = 1;
                                bottomBorder.Margin = new Padding(0);
                                bottomBorder.BackColor = System.Drawing.Color.Gray;
                                bottomBorder.Dock = DockStyle.Bottom;

                                //Creating empty row for limit editor at row above.
                                Panel workspaceContainer = new Panel();
                                // Column 1 of the row above has no container, so a placeholder is
                                // created there to carry the closing border for the group's
                                // editor.
                                _detailedChartTableLayoutPanel.Controls.Add(workspaceContainer, 1, row - 1);
                                workspaceContainer.BackColor = SystemColors.AppWorkspace;
                                workspaceContainer.Location = new System.Drawing.Point(0, 0);
                                workspaceContainer.Margin = new Padding(0);
                                workspaceContainer.Name = "LimitEditorContainer";
                                workspaceContainer.Dock = DockStyle.Fill;
                                workspaceContainer.Controls.Add(bottomBorder);
                                // Only one placeholder is needed, so the search stops at the first
                                // matching editor.
                                break;
                            } // if (kvp.Key) search right
                        } // foreach (workspaceList)                        
                    } // else
                } // if( (diagCount)
            } // if (diagCount)             
        }




        /// <summary>
        /// DetailedChartView Shift Table Layout Controls Method
        /// </summary>
        private void ShiftTableLayoutControls(int row, bool multiDiagram, int rowOffset)
        {
            // Layout is suspended while many Add and SetRow calls run, and resumed at the end with
            // a single layout pass.
            _detailedChartTableLayoutPanel.SuspendLayout();

            int diagCount = 1;
            // Holds the last row to which a container with an open editor was moved; it stays 0 if
            // none moved and selects the signal whose limit lines are redrawn at the end.
            int currentRow = 0;
            searchRow = row - rowOffset;
            KeyValuePair<long, SignalTable> signalPair = signalList.Find(FindRow);
            Panel chartPanel;

            // Only a multi-diagram chart has its panel rebuilt here; a single-diagram row only
            // goes through the shifting below.
            if (multiDiagram)
            {
                /* If diagram count is higher than 1 */
                diagCount = (int)_diagCount[signalPair.Value.ChartInTable - 1];

                // Multiple rows
                chartPanel = new Panel();
                // The new panel spans both columns by default; the loop below narrows it when an
                // editor needs column 1.
                _detailedChartTableLayoutPanel.Controls.Add(chartPanel, 0, row - rowOffset);
                _detailedChartTableLayoutPanel.SetColumnSpan(chartPanel, 2);

                // If one of rows that diagram occupies have limit editor assigned to it, 
                // cancel column span, because limit editor can't span more than 1 column.
                foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                {
                    // Checks every row the chart covers, from its first row to first + diagCount
                    // inclusive. An editor stored under key y + 1 sits on row y, so the span drops
                    // to 1 column to leave column 1 for that editor.
                    for (int y = (row - rowOffset); y <= (row - rowOffset) + diagCount; y++)
                    {
                        if (li.Key - 1 == y)
                        {
                            _detailedChartTableLayoutPanel.SetColumnSpan(chartPanel, 1);
                            break;
                        }// if(diag)                
                    } // for (diagrams per chart)
                } // foreach (workspaceList)

                
                // One table row per diagram, so a three-diagram chart covers three rows.
                _detailedChartTableLayoutPanel.SetRowSpan(chartPanel, diagCount);

                // The panel name records the curve type; any other type leaves the name unset.
                if (eChannelDataType.Analog == signalPair.Value.CurveType)
                {
                    // Diagram type name
                    chartPanel.Name = ChartPanelTypeEnum.ANALOG.ToString();
                }
                else if (eChannelDataType.Digital == signalPair.Value.CurveType)
                {
                    // Diagram type name
                    chartPanel.Name = ChartPanelTypeEnum.DIGITAL.ToString();
                }

                chartPanel.BackColor = SystemColors.AppWorkspace;
                chartPanel.Location = new System.Drawing.Point(0, 0);
                chartPanel.Margin = new Padding(0);
                chartPanel.Anchor = (AnchorStyles.Left);
                chartPanel.Dock = DockStyle.Fill;

                // AllowDrop together with the three emptyPanel_ handlers makes the chart panel a
                // drop target for dragged signals.
                chartPanel.AllowDrop = true;
                
                // Add chart controll in seqencer
                chartPanel.Controls.Add(signalPair.Value.Chart);
            
                chartPanel.DragEnter += new DragEventHandler(emptyPanel_DragEnter);
                chartPanel.DragDrop += new DragEventHandler(emptyPanel_DragDrop);
                chartPanel.DragOver += new DragEventHandler(emptyPanel_DragOver);

                // Add separator
                Panel bottomBorder = new Panel();
                bottomBorder.Height = 1;
                bottomBorder.BackColor = System.Drawing.Color.Gray;

                // The separator is added, brought in front of the chart and docked at the bottom
                // so it shows below the last diagram.
                chartPanel.Controls.Add(bottomBorder);
                bottomBorder.BringToFront();
                bottomBorder.Dock = DockStyle.Bottom;
                // Redraws the chart now that it has been placed in its new panel.
                signalPair.Value.Chart.Refresh();

                /* Add Close and Resize Buttons for all diagrams */
                for (short i = 0; i < diagCount; i++)
                {
                    // Close diagram button
                    ToolStripButton closeButton = new ToolStripButton();
                    closeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    closeButton.Image = (System.Drawing.Image)Resources.WindowClose_br;
                    closeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
                    closeButton.Margin = new Padding(2, 3, 1, 3);
                    closeButton.Padding = new Padding(2, 2, 2, 2);
                    closeButton.Name = "closeDiagramButton";
                    closeButton.Size = new System.Drawing.Size(23, 22);
                    closeButton.Text = "closeDiagram";
                    closeButton.ToolTipText = "Close diagram";
                    // Tags are 1-based (i + 1), so each button carries the number of the diagram
                    // it controls.
                    closeButton.Tag = i + 1;
                    closeButton.Click += new EventHandler(closeButton_Click);

                    // Set diagram Y axes button
                    ToolStripButton setYAxisButton = new ToolStripButton();
                    setYAxisButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    setYAxisButton.Image = (System.Drawing.Image)Resources.AdjustAxis;
                    setYAxisButton.ImageTransparentColor = System.Drawing.Color.Magenta;
                    setYAxisButton.Margin = new Padding(2, 3, 1, 3);
                    setYAxisButton.Padding = new Padding(2, 2, 2, 2);
                    setYAxisButton.Name = "setYaxisButton";
                    setYAxisButton.Size = new System.Drawing.Size(23, 22);
                    setYAxisButton.Text = "setYaxis";
                    setYAxisButton.ToolTipText = "Set axis";
                    setYAxisButton.Tag = i + 1;
                    setYAxisButton.Click += new EventHandler(setYaxisButton_Click);

                    // Toolbar

                    Panel diagramToolBarPanel = new Panel();
                    chartPanel.Controls.Add(diagramToolBarPanel);

                    // Compute toolbar height
                    int diagramHeight = getDiagramHeight(signalPair.Value.Chart, (short)(i - 1));
                    // The 56-pixel-wide toolbar is placed flush with the panel's right edge, and
                    // the Top | Right anchor keeps it there when the panel resizes.
                    diagramToolBarPanel.Location = new System.Drawing.Point(chartPanel.Width - 56, diagramHeight);

                    diagramToolBarPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

                    diagramToolBarPanel.Name = "diagramToolBarPanel";
                    diagramToolBarPanel.Size = new System.Drawing.Size(56, 28);
                    diagramToolBarPanel.BorderStyle = BorderStyle.None;
                    // Uses the same 1-based diagram number as the buttons inside it.
                    diagramToolBarPanel.Tag = i + 1;
                    diagramToolBarPanel.BringToFront();
                    diagramToolBarPanel.Visible = true;

                    ToolStrip dynamicToolStrip = new ToolStrip();

                    diagramToolBarPanel.Controls.Add(dynamicToolStrip);

                    // With right-to-left layout the first item, the close button, is placed at the
                    // right edge of the toolbar.
                    dynamicToolStrip.RightToLeft = RightToLeft.Yes;
                    dynamicToolStrip.BackColor = SystemColors.AppWorkspace;
                    dynamicToolStrip.BackgroundImageLayout = ImageLayout.Center;
                    dynamicToolStrip.Dock = DockStyle.Fill;
                    dynamicToolStrip.GripStyle = ToolStripGripStyle.Hidden;
                    dynamicToolStrip.Items.AddRange(new ToolStripItem[]{
                    closeButton,
                    setYAxisButton});
                    dynamicToolStrip.Name = "diagramToolBar";
                    dynamicToolStrip.RenderMode = ToolStripRenderMode.Professional;
                    dynamicToolStrip.TabIndex = 1;
                    dynamicToolStrip.Text = "";

                    setYAxisButton.Enabled = true;
                    setYAxisButton.Visible = true;
                }
            }


            /* Shift all controls below*/
            for (int i = row; i < this._detailedChartTableLayoutPanel.RowCount - 1; i++)
            {
                /* Adjust workspace rows */
                foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                {
                    // Key i + 2 is table row i + 1, so the entry is re-keyed to i + 1 (row i). For
                    // example, an editor on row 6 (key 7) is re-keyed to 6 when i is 5.
                    if (li.Key == i + 2)
                    {
                        // The list holds immutable pairs, so re-keying means adding a new pair and
                        // removing the old one; the break re-keys at most one entry per row.
                        workspaceList.Add(new KeyValuePair<int, LimitInfoViewData>(i + 1, li.Value));
                        workspaceList.Remove(li);
                        break;
                    }
                }

                // Column 1 of the row below may hold a limit container that must move up along
                // with its chart.
                Control limitEditorRow = _detailedChartTableLayoutPanel.GetControlFromPosition(1, i + 1);

                if (null != limitEditorRow &&
                    limitEditorRow.Name == "LimitEditorContainer")
                {
                    bool deckPresent = false;
                    foreach (Control luc in limitEditorRow.Controls)
                    {
                        if (luc is DeckWorkspace)
                        {
                            deckPresent = true;
                            // Only a container with a live editor is moved up one row, and that
                            // row is remembered for the limit-line redraw.
                            _detailedChartTableLayoutPanel.SetRow(limitEditorRow, i);
                            currentRow = i;
                        }
                        else
                        {
                            limitEditorRow.Controls.Remove(luc);
                        }

                    }
                    // A container without an editor is only a border placeholder, so it is removed
                    // rather than moved.
                    if (!deckPresent)
                    {
                        limitEditorRow.Controls.Clear();

                        _detailedChartTableLayoutPanel.Controls.Remove(limitEditorRow);
                    }
                }

                searchRow = i;
                // Finds the signal whose Row equals i, to decide whether row i ends a chart group.
                KeyValuePair<long, SignalTable> limit_pair = signalList.Find(FindRow);

                // Checks that ChartInTable - 1 is inside _diagCount before indexing, then requires
                // row i to be the chart's last diagram.
                if (null != limit_pair.Value &&
                    _diagCount.Count > limit_pair.Value.ChartInTable - 1 &&
                    (int)_diagCount[limit_pair.Value.ChartInTable - 1] == limit_pair.Value.DiagramInChart)
                {
                    // Column 1 of the group's last row is where its closing border belongs.
                    Control limitContainer = _detailedChartTableLayoutPanel.GetControlFromPosition(1, i);

                    if (null != limitContainer &&
                        limitContainer.Name == "LimitEditorContainer")
                    {
                        Panel bottomBorder = new Panel();
                        bottomBorder.Height = 1;
                        bottomBorder.Margin = new Padding(0);
                        bottomBorder.BackColor = System.Drawing.Color.Gray;
                        bottomBorder.Dock = DockStyle.Bottom;
                        limitContainer.Controls.Add(bottomBorder);
                    }
                    else if (null == limitContainer)
                    {
                        /* Add limit control  on new row */
                        foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                        {
                            // Matches an editor on an earlier row of the same chart: a row
                            // strictly between i - DiagramInChart and i. For example, with
                            // DiagramInChart 3 and i = 8, editors on rows 6 and 7 match.
                            if (li.Key - 1 > i - limit_pair.Value.DiagramInChart &
                                li.Key - 1 < i)
                            {
                                // Add bottom border to current workspace.
                                Panel bottomBorder = new Panel();
                                bottomBorder.Height = 1;
                                bottomBorder.Margin = new Padding(0);
                                bottomBorder.BackColor = System.Drawing.Color.Gray;
                                bottomBorder.Dock = DockStyle.Bottom;

                                //Creating empty row for limit editor at row above.
                                Panel workspaceContainer = new Panel();
                                // Creates a placeholder on the group's last row so the group still
                                // gets its bottom border.
                                _detailedChartTableLayoutPanel.Controls.Add(workspaceContainer, 1, i);
                                workspaceContainer.BackColor = SystemColors.AppWorkspace;
                                workspaceContainer.Location = new System.Drawing.Point(0, 0);
                                workspaceContainer.Margin = new Padding(0);
                                workspaceContainer.Name = "LimitEditorContainer";
                                workspaceContainer.Dock = DockStyle.Fill;
                                workspaceContainer.Controls.Add(bottomBorder);
                                break;
                            } // if (kvp.Key) search left and right
                        } // foreach (workspaceList)                        
                    } // else if (null == limitContainer)
                } // if (m_diagCount.Count)
            } // for (row)

            /** Row shift **/
            Control lowerRowControl = null;
            Control upperRowControl = null;

            // Starts just above the first row after the chart block. For example, row 5, rowOffset
            // 0 and diagCount 1 start at 5 and move row 6's control to row 5.
            for (int i = row - rowOffset + diagCount - 1; i < this._detailedChartTableLayoutPanel.RowCount - 1; i++)
            {
                lowerRowControl = _detailedChartTableLayoutPanel.GetControlFromPosition(0, i + 1);

                // A control spanning several rows is returned for each of those rows; comparing
                // with the previous control moves it only once.
                if (null != lowerRowControl &&
                    lowerRowControl != upperRowControl)
                {
                    _detailedChartTableLayoutPanel.SetRow(lowerRowControl, i);
                }

                upperRowControl = lowerRowControl;
            }

            // Redraws limit lines for the signal on the row where an open editor was placed, or on
            // row 0 if none moved.
            searchRow = currentRow;
            KeyValuePair<long, SignalTable> limitPair = signalList.Find(FindRow);
            // Nothing is redrawn when no signal occupies that row.
            if (null != limitPair.Value)
            {
                RedrawAllLimitLines(limitPair);
            }

            // Resumes without an immediate layout, then forces exactly one layout pass for all the
            // changes.
            _detailedChartTableLayoutPanel.ResumeLayout(false);
            _detailedChartTableLayoutPanel.PerformLayout();

        }

        #endregion Drag_n_drop

        /// <summary>
        /// DetailedChartView Remove Curve Limit View Method
        /// </summary>
        private void RemoveCurveLimitView(int row, int signalNumber)
        {
            _detailedChartTableLayoutPanel.Focus();

            foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
            {
                // A row of -1 selects every open editor; otherwise only the entry for that row
                // (key row + 1) and signal number matches.
                if (-1 == row ||
                    (row + 1 == li.Key && signalNumber == li.Value.SignalNumber))
                {
                    DeckWorkspace deckWorkspace = li.Value.LimitViewWorkspace;
                    // Closes each smart part that is a Control and counts down from the number
                    // found at the start; non-Control items are skipped by advancing the
                    // enumerator.
                    int childSmartPartCount = deckWorkspace.SmartParts.Count;

                    IEnumerator ie = deckWorkspace.SmartParts.GetEnumerator();
                    ie.MoveNext();

                    do
                    {
                        Object o = ie.Current;
                        if (o is Control)
                        {
                            deckWorkspace.Close((Control)o);
                            childSmartPartCount--;
                        }
                        else
                            ie.MoveNext();

                    } while (0 < childSmartPartCount);



                    // The editor's container sits in column 1 of row Key - 1; it is emptied and
                    // taken out of the table.
                    Control limitEditorRow = (Control)_detailedChartTableLayoutPanel.GetControlFromPosition(1, li.Key - 1);

                    limitEditorRow.Controls.Clear();

                    _detailedChartTableLayoutPanel.Controls.Remove(limitEditorRow);

                    // Looks up the signal on the editor's row to locate its chart's last diagram
                    // row.
                    searchRow = li.Key - 1;
                    KeyValuePair<long, SignalTable> signalPair = signalList.Find(FindRow);

                    if (null != signalPair.Value)
                    {
                        int diagCount = (int)_diagCount[signalPair.Value.ChartInTable - 1];

                        // Computes the chart's last diagram row as diagCount + Key -
                        // DiagramInChart - 1. For example, Key 5 (row 4) as diagram 2 of 3 gives 3
                        // + 5 - 2 - 1 = 5, which matches a chart starting at row 3.
                        Control lastLimitEditorRow = _detailedChartTableLayoutPanel.GetControlFromPosition(1, (diagCount + (li.Key - signalPair.Value.DiagramInChart)) - 1);

                        // Removes the border placeholder created on that row when the editor was
                        // opened.
                        if (null != lastLimitEditorRow &&
                            lastLimitEditorRow.Name == "LimitEditorContainer")
                        {
                            lastLimitEditorRow.Controls.Clear();

                            _detailedChartTableLayoutPanel.Controls.Remove(lastLimitEditorRow);
                        }
                    }

                    Control rowControl = (Control)_detailedChartTableLayoutPanel.GetControlFromPosition(0, li.Key - 1);

                    // With the editor gone, column 1 is free, so the chart panel is widened back
                    // to both columns.
                    if (rowControl is Panel)
                    {
                        _detailedChartTableLayoutPanel.SetColumnSpan(rowControl, 2);
                    }


                    // Removing all limit lines from chart.
                    foreach (KeyValuePair<long, SignalTable> kvp in signalList)
                    {
                        if (kvp.Key == li.Value.Id)
                        {
                            RemoveAllLimitLines(kvp.Value);
                        }
                    }
                }
            }

            // When everything was closed, the whole list is cleared and the finish button hidden.
            if (-1 == row)
            {
                workspaceList.Clear();
                finishLimitButton.Visible = false;
            }
            else
            {
                // Removes only the first entry matching the row and signal, and hides the finish
                // button once no editor remains.
                foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                {
                    if (row + 1 == li.Key && signalNumber == li.Value.SignalNumber)
                    {
                        workspaceList.Remove(li);
                        break;
                    }
                }

                if (0 == workspaceList.Count)
                {
                    finishLimitButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// DetailedChartView Remove All Limit Lines Method
        /// </summary>
        private void RemoveAllLimitLines(SignalTable sigTable)
        {
            // DiagramSignalNumber is 1-based, so each limit line's slot is cleared at index
            // DiagramSignalNumber - 1.
            foreach (SignalLimitTable slt in sigTable.SignalLimitList)
            {
                sigTable.Diagram.Signals((short)(slt.DiagramSignalNumber - 1)).ClearAll();
            }

            // Drops as many signal slots from the end of the diagram as there are limits, which is
            // where RedrawAllLimitLines appends them.
            sigTable.Diagram.NumSignals = (short)(sigTable.Diagram.NumSignals - sigTable.SignalLimitList.Count);
            // With the list emptied, a later RedrawAllLimitLines for this signal adds no lines.
            sigTable.SignalLimitList.Clear();
            sigTable.Chart.Refresh();
        }

        /// <summary>
        /// DetailedChartView Redraw All Limit Lines Method
        /// </summary>
        private void RedrawAllLimitLines(KeyValuePair<long, SignalTable> kvp)
        {
            AxCTSChart curChart = null;
            TSDIAGRAM curDiagram = null;
            TSSIGNAL curlimitSig = null;

            // Matches the entry with the same key and chart as kvp, so only that signal's diagram
            // receives the lines.
            foreach (KeyValuePair<long, SignalTable> st in signalList)
            {
                if (kvp.Value.ChartInTable == st.Value.ChartInTable &&
                    kvp.Key == st.Key)
                {
                    curChart = st.Value.Chart;
                    curDiagram = st.Value.Diagram;

                    foreach (SignalLimitTable slt in kvp.Value.SignalLimitList)
                    {
                        // Each limit adds one slot at the end of the diagram. For example, a
                        // diagram with 2 signals and 2 limits gains slots 2 and 3 and ends with
                        // NumSignals 4.
                        curDiagram.NumSignals += 1;
                        curlimitSig = curDiagram.Signals((short)(curDiagram.NumSignals - 1));

                        curlimitSig.ClearAll();
                        // Each limit line is drawn dashed, 1 pixel wide, with color 0 and no name,
                        // in the owning signal's Y unit so it sits on the same axis.
                        curlimitSig.ShowName = false;
                        curlimitSig.Type = 1;
                        curlimitSig.Color = 0;
                        curlimitSig.LineStyle = (short)eLineStyle.LS_DashSpace_;
                        curlimitSig.LineWidth = 1;
                        curlimitSig.YUnit = kvp.Value.YAxis.Unit;

                        // Only analog and digital curves get points; a slot for any other type
                        // stays empty.
                        if (eChannelDataType.Analog == st.Value.CurveType ||
                            eChannelDataType.Digital == st.Value.CurveType)
                        {
                            // Two points at x = 0 and x = 1e+99 with the same y value make a
                            // horizontal line at LimitValue across the whole time axis.
                            curlimitSig.SetValue(0, slt.LimitValue);
                            curlimitSig.SetValue(1e+99, slt.LimitValue);
                        } 
                    }

                    // Repaints the chart once after all limit lines for the signal have been
                    // added.
                    curChart.Refresh();
                }
            }


        }

        #region LimitEditor
        /// <summary>
        /// DetailedChartView Launch Curve LimitEditor Method
        /// </summary>
        private void launchCurveLimitEditor(AxCTSChart chart, int diagram, int signalNumber)
        {
            // The single | evaluates both sides; the editor can open when the edit button is
            // enabled or another editor is already open.
            if (true == editLimitButton.Enabled | 0 < workspaceList.Count)
            {
                foreach (KeyValuePair<long, SignalTable> kvp in signalList)
                {
                    // Picks the signal entry that matches the clicked chart, diagram and curve.
                    if (chart == kvp.Value.Chart &&
                        diagram == kvp.Value.DiagramInChart &&
                        signalNumber == kvp.Value.CurveInDiagram)
                    {
                        bool isLimitTableFull = false;
                        bool isLimitEditorFull = false;

                        // When any editor is open, isLimitEditorFull is set and that editor is
                        // closed first, so at most one stays open.
                        if (!isLimitTableFull && 0 < workspaceList.Count)
                        {
                            isLimitEditorFull = true;
                        }

                        if (isLimitTableFull)
                        {
                            break;
                        }

                        if (isLimitEditorFull)
                        {
                            // Only the first open editor is closed. Its deck's first child control
                            // is sent with the entry's Id and Class; the second flag is false
                            // here, unlike the true passed in ReleaseTableLayoutControls.
                            foreach (KeyValuePair<int, LimitInfoViewData> li in workspaceList)
                            {
                                DeckWorkspace deckWorkspace = li.Value.LimitViewWorkspace;

                                IEnumerator ie = deckWorkspace.Controls.GetEnumerator();
                                ie.MoveNext();

                                Object o = ie.Current;

                                if (CloseLimitViewEvent == null) break;
                                CloseLimitViewData closeData = new CloseLimitViewData((Control)o, li.Value.Id, li.Value.Class, false, true);
                                CloseLimitViewEvent(this, new DataEventArgs<CloseLimitViewData>(closeData));
                                break;
                            }
                        }


                        // User control that holds LimitEditor instance
                        DeckWorkspace deckControl = new DeckWorkspace();
                        deckControl.Dock = DockStyle.Fill;
                        // The deck's name carries the 1-based row of the signal.
                        deckControl.Name = "deckWorkspace" + (kvp.Value.Row + 1);

                        // Set data for creation of a new LimitEditor instance
                        LimitInfoViewData li_vd = new LimitInfoViewData();
                        li_vd.LimitViewWorkspace = deckControl;
                        li_vd.Chart = kvp.Value.Chart;
                        // Id is the signal key; RemoveCurveLimitView later matches it to remove
                        // this signal's limit lines.
                        li_vd.Id = kvp.Key;
                        li_vd.SignalNumber = System.Convert.ToInt16(signalNumber);

                        li_vd.Class = kvp.Value.MeasurementClass;

                        // Clean up empty panel and close border.
                        Control closeBorderControl = _detailedChartTableLayoutPanel.GetControlFromPosition(0, kvp.Value.Row);
                        // The chart panel on this row is narrowed to one column so column 1 can
                        // host the editor.
                        if (closeBorderControl is Panel)
                        {
                            Panel closeBorder = (Panel)closeBorderControl;
                            _detailedChartTableLayoutPanel.SetColumnSpan(closeBorder, 1);                            
                        }

                        // Add new table that will hold limit editor control
                        Panel LimitEditorContainer = new Panel();
                        _detailedChartTableLayoutPanel.Controls.Add(LimitEditorContainer, 1, kvp.Value.Row);
                        LimitEditorContainer.BackColor = SystemColors.AppWorkspace;
                        LimitEditorContainer.Location = new System.Drawing.Point(0, 0);
                        LimitEditorContainer.Margin = new Padding(0);
                        LimitEditorContainer.Name = "LimitEditorContainer";
                        LimitEditorContainer.Dock = DockStyle.Fill;
                        LimitEditorContainer.Controls.Add(deckControl);

                        Panel bottomBorder = new Panel();
                        bottomBorder.Height = 1;
                        bottomBorder.Margin = new Padding(0);
                        bottomBorder.BackColor = System.Drawing.Color.Gray;
                        bottomBorder.Dock = DockStyle.Bottom;

                        int diagCount = (int)_diagCount[kvp.Value.ChartInTable - 1];

                        // For a multi-diagram chart opened on a diagram other than the last, the
                        // closing border goes into a separate container on the chart's last row,
                        // Row + diagCount - diagram. For example, Row 4, diagCount 3 and diagram 1
                        // give row 6; otherwise the border goes in the editor's own container.
                        if (1 < diagCount && diagCount != diagram)
                        {
                            Panel LimitEditorBottomContainer = new Panel();
                            _detailedChartTableLayoutPanel.Controls.Add(LimitEditorBottomContainer, 1, kvp.Value.Row + diagCount - diagram);
                            LimitEditorBottomContainer.BackColor = SystemColors.AppWorkspace;
                            LimitEditorBottomContainer.Location = new System.Drawing.Point(0, 0);
                            LimitEditorBottomContainer.Margin = new Padding(0);
                            LimitEditorBottomContainer.Name = "LimitEditorContainer";
                            LimitEditorBottomContainer.Dock = DockStyle.Fill;
                            LimitEditorBottomContainer.Controls.Add(bottomBorder);
                        }
                        else
                        {
                            LimitEditorContainer.Controls.Add(bottomBorder);
                        }


                        // Add new limit editor opening infos tot table.
                        workspaceList.Add(new KeyValuePair<int, LimitInfoViewData>(kvp.Value.Row + 1, li_vd));

                        // Make save button visible after first limit is added.
                        finishLimitButton.Visible = true;
                        // Raises CreateCurveLimitEvent with the view data; li_vd carries
                        // deckControl as the workspace the editor is placed into.
                        CreateCurveLimitEvent(this, new DataEventArgs<LimitInfoViewData>(li_vd));

                        // Stops after the first matching signal, so one call opens at most one
                        // editor.
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// DetailedChartView Send Limit Editor Warning Message Method
        /// </summary>
        private void sendLimitEditorWarningMessage()
        {
            // Shows a modal OK box with the Hand (stop) icon when another limit editor is already
            // open.
            string warningMsg = "Other Limit Editor is already open.";
            string warningTxt = "Limit Editor";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;

            MessageBox.Show(warningMsg, warningTxt, buttons, icon);
        }


        /// <summary>
        /// DetailedChartView Send Close Diagram Warning Message Method
        /// </summary>
        private void sendCloseDiagramWarningMessage()
        {
            // Shows a modal stop-icon box refusing diagram deletion while a formula diagram is
            // being edited.
            string warningMsg = "You cannot delete diagrams from diagram group, when formula diagram editing is in progress.\nClose formula diagram first !";
            string warningTxt = "Close diagram";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;

            MessageBox.Show(warningMsg, warningTxt, buttons, icon);
        }
        #endregion LimitEditor



        #region ListManipulators
        /// <summary>
        /// Method that searches for signal table row that holds wanted signal.
        /// </summary>
        private bool FindRow(KeyValuePair<long, SignalTable> listPair)
        {
            // Predicate for signalList.Find that reads the searchRow field, which must be set just
            // before the call.
            if (searchRow == listPair.Value.Row) return true;
            return false;
        }

        private bool FindFirstSignalInRow(KeyValuePair<long, SignalTable> listPair)
        {
            // Like FindRow, but accepts only the first curve (CurveInDiagram 1) on the searched
            // row.
            if (searchRow == listPair.Value.Row &&
                1 == listPair.Value.CurveInDiagram) return true;
            return false;
        }

        private bool FindRow(FormulaSignalTable fs)
        {
            // Overload for formula entries that compares the row of the formula's underlying
            // signal.
            if (searchRow == fs.Signal.Row) return true;
            return false;
        }

        /// <summary>
        /// Method that searches for signal table ID that holds wanted signal.
        /// </summary>
        private bool FindKey(KeyValuePair<long, SignalTable> listPair)
        {
            // Matches on the signal key held in searchKey.
            if (searchKey == listPair.Key) return true;
            return false;
        }

        private bool FindFirstDiagramInChart(KeyValuePair<long, SignalTable> listPair)
        {
            // Matches the first diagram of searchChart, skipping entries with CurveInDiagram 0, so
            // it finds a diagram that holds a curve.
            if (searchChart == listPair.Value.Chart &&
                1 == listPair.Value.DiagramInChart &&
                0 != listPair.Value.CurveInDiagram) return true;
            return false;
        }

        private bool FindItem(long item)
        {
            // Predicate for long lists that compares against searchItem.
            if (searchItem == item) return true;
            return false;
        }

        /// <summary>
        /// Method that searches for signal table that holds chart, diagram and curve.
        /// Used in formula creation procedure.
        /// </summary>
        private bool FindSignalWithMenuId(KeyValuePair<long, SignalTable> listPair)
        {
            // The single & operators evaluate all three comparisons; chart, diagram number and
            // submenu id must all match.
            if (searchChart == listPair.Value.Chart &
                searchDiagNumber == listPair.Value.DiagramInChart &
                searchMenuId == listPair.Value.SubMenuId) return true;
            return false;
        }

        /// <summary>
        /// Method that searches for signal table that holds chart, diagram and curve.
        /// Used in formula edit procedure.
        /// </summary>
        private bool FindEditFormulaSignalWithMenuId(FormulaSignalTable fs)
        {
            // Same match as FindSignalWithMenuId, but on a formula entry's signal and its
            // SubMenuEditId.
            if (searchChart == fs.Signal.Chart &
                searchDiagNumber == fs.Signal.DiagramInChart &
                searchMenuId == fs.SubMenuEditId) return true;

            return false;
        }
        #endregion ListManipulators
    }
}
