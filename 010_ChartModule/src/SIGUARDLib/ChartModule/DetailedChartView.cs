/*
 * Manages the favorites layout and the formula editor of a detailed chart view. The favorites
 * helpers check a saved layout against the measurements that currently exist, prune what is gone,
 * and map 1-based chart, diagram and curve positions onto signal tables and row numbers. The
 * formula helpers build input panels from drag-and-drop and typed text, using an italic font as
 * the marker for a field that is still unfilled. Once no italic field is left on a panel, the
 * formula is built and either registered or its controls are removed. The delegates stored through
 * the callback setters must be set before any formula drag starts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

using AxCTSChartLib2_10_PQA;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region private functions

        #region favorites specific private functions
        /// <summary>
        /// Finds the signal that sigTable points at through its 1-based ChartInTable,
        /// DiagramInChart and CurveInDiagram positions, and copies that signal's Y-axis limits and
        /// mode into sigTable. For example, ChartInTable 2, DiagramInChart 1 and CurveInDiagram 3
        /// select the third signal of the first diagram of the second chart. If no position
        /// matches, sigTable is left unchanged.
        /// </summary>
        private void SetYAxisFavorites(SignalTable sigTable)
        {
            foreach (Chart c in _favData.Charts)
            {
                // Positions are 1-based, so IndexOf, which is 0-based, gets one added before the
                // compare.
                if (sigTable.ChartInTable == _favData.Charts.IndexOf(c) + 1)
                {
                    foreach (Diagram d in c.Diagrams)
                    {
                        if (sigTable.DiagramInChart == (c.Diagrams.IndexOf(d) + 1))
                        {
                            foreach (Signal s in d.Signals)
                            {
                                if (sigTable.CurveInDiagram == (d.Signals.IndexOf(s) + 1))
                                {
                                    sigTable.YAxisMin = s.YAxis.Min;
                                    sigTable.YAxisMax = s.YAxis.Max;

                                    // Maps the stored mode text to the enum. The compare is
                                    // case-sensitive, and any unknown or misspelled text falls
                                    // back to MAXIMIZED.
                                    switch (s.YAxis.AxisMode)
                                    {
                                        case "maximized":
                                            sigTable.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
                                            break;
                                        case "maximized_aligned":
                                            sigTable.YAxisSetting = YAxisSettingsEnum.MAXIMIZED_ALIGNED;
                                            break;
                                        case "dynamic":
                                            sigTable.YAxisSetting = YAxisSettingsEnum.DYNAMIC;
                                            break;
                                        case "dynamic_aligned":
                                            sigTable.YAxisSetting = YAxisSettingsEnum.DYNAMIC_ALIGNED;
                                            break;
                                        case "manual":
                                            sigTable.YAxisSetting = YAxisSettingsEnum.MANUAL;
                                            break;
                                        default:
                                            sigTable.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
                                            break;
                                    }
                                    // Each break stops at the first match on its level. A matching
                                    // chart or diagram ends the search even when nothing below it
                                    // matched.
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Removes not existing signals (not existing in the database) out of a favorites object
        /// </summary>
        /// <param name="fav">favorites object</param>
        private void BuildValidFav(DetChartView fav)
        {
            // Each pass removes at most one item and then leaves every loop. Removing from a List
            // while a foreach is still walking it would throw on the next step, so the do-while
            // starts the walk again until a whole pass removes nothing.
            bool signalFound = false; // only true if a missing signal, an empty diagram or an empty chart was removed from the fav-object

            do
            {
                signalFound = false;

                foreach (Chart c in fav.Charts)
                {
                    foreach (Diagram d in c.Diagrams)
                    {
                        foreach (Signal s in d.Signals)  // for each signal...
                        {
                            // Every check goes through GetMeasurementData, which fetches the
                            // measurement list again. With many signals, the fetch happens once
                            // per signal per pass.
                            if (s.MeasId != -1 && GetMeasurementData(s.MeasId) == null) // -1 should only be the outputsignal of a formula
                            {
                                d.Signals.Remove(s);    // remove signal from Diagram
                                signalFound = true;
                                break;
                            }
                        }
                        // This also catches a diagram that was empty before the pass, and a
                        // diagram just emptied by the removal above. Such a removal in turn can
                        // empty the chart, and the check further down handles that.
                        if (d.Signals.Count == 0)       // if no signal is left, delete the diagram
                        {
                            c.Diagrams.Remove(d);
                            signalFound = true;
                        }

                        if (signalFound)
                            break;
                    }
                    // A chart is removed only after its diagrams are handled in the same pass. A
                    // pruned favorite can end up with no charts at all.
                    if (c.Diagrams.Count == 0)          // if no diagram is left, delete the chart
                    {
                        fav.Charts.Remove(c);
                        signalFound = true;
                    }

                    if (signalFound)
                        break;
                }
            } while (signalFound);
        }

        /// <summary>
        /// gets measurement data from database
        /// </summary>
        /// <param name="id">measurement id</param>
        /// <returns>measurement data or, if not existing, null</returns>
        private IChartMeasurement GetMeasurementData(long id)
        {
            // Calls the _fn6 delegate and keeps its result in _measurementsList on every lookup.
            // The search below is a linear scan that returns the first item with an equal ID.
            _measurementsList = _fn6();
            foreach (IChartMeasurement meas in _measurementsList)
            {
                if(meas.ID == id)
                    return meas;
            }
            //measurement not found in database
            return null;
        }

        /// <summary>
        /// Returns the number of diagram rows taken by all charts that come before chart in
        /// chartList. For charts with 2, 3 and 1 diagrams, the third chart starts at row 5. If
        /// chart is not in the list, IndexOf gives -1 and the result is 0.
        /// </summary>
        private int GetRow(List<Chart> chartList, Chart chart)
        {
            int rows = 0;
            foreach (Chart c in chartList)
            {
                if (chartList.IndexOf(c) < chartList.IndexOf(chart))
                    rows += c.Diagrams.Count;
            }
            return rows;
        }

        /// <summary>
        /// Returns the 0-based index of diag inside the list entry equal to chart. It is 0 when
        /// chart is not in chartList and -1 when diag does not belong to that chart. The sig
        /// argument does not enter the result. Adding this to GetRow gives an absolute row.
        /// </summary>
        private int GetRowOffset(List<Chart> chartList, Chart chart, Diagram diag, Signal sig)
        {
            int row = 0;
            foreach (Chart c in chartList)
            {
                if (chartList.IndexOf(c) == chartList.IndexOf(chart))
                {
                    row = c.Diagrams.IndexOf(diag);
                }
            }
            return row;
        }
        #endregion favorites specific private functions

        #region formula specific private functions

        /// <summary>
        /// Opens a new single-diagram chart for a formula result, hosted in panel p, and adds it to
        /// chartList with the dropped item and its row.
        /// </summary>
        private void createFormulaChart(ListViewItem item, int row, System.Windows.Forms.Panel p)
        {
            // increment to new chart index
            _chartCount++;

            // _diagCount is indexed by chart number minus one. It must already hold exactly
            // _chartCount - 1 entries, so that the placeholder added here lands at the new chart's
            // index and can then be set to one diagram.
            _diagCount.Add(null); // feeding the new index chart flag with dummy data
            _diagCount[_chartCount - 1] = 1;

            AxCTSChart chart = new AxCTSChart();
            // The handler is attached before the control goes into the panel, so it is already in
            // place when the chart is parented.
            chart.HandleExists += new EventHandler(axCTSChart_HandleExists);
            p.Controls.Add(chart);

            ChartTable temp = new ChartTable();
            temp.Chart = chart;
            temp.Panel = p;
            List<ListViewItem> tmlist = new List<ListViewItem>();
            tmlist.Add(item);
            temp.Items = tmlist;
            temp.Row = row;

            // The data type comes from the text of the item's third column, compared with the enum
            // names. Text that matches none of them is treated as analog, in both the panel name
            // and the curve type.
            if (SSIManagedLibrary.eChannelDataType.Phasor.ToString() == item.SubItems[2].Text)
            {
                p.Name = ChartPanelTypeEnum.PHASOR_FORMULA.ToString();
                temp.CurveType = SSIManagedLibrary.eChannelDataType.Phasor;
            }
            else if (SSIManagedLibrary.eChannelDataType.Analog.ToString() == item.SubItems[2].Text)
            {
                p.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                temp.CurveType = SSIManagedLibrary.eChannelDataType.Analog;
            }
            else if (SSIManagedLibrary.eChannelDataType.Digital.ToString() == item.SubItems[2].Text)
            {
                p.Name = ChartPanelTypeEnum.DIGITAL_FORMULA.ToString();
                temp.CurveType = SSIManagedLibrary.eChannelDataType.Digital;
            }
            else
            {
                p.Name = ChartPanelTypeEnum.ANALOG_FORMULA.ToString();
                temp.CurveType = SSIManagedLibrary.eChannelDataType.Analog;
            }

            chartList.Add(temp);

        }

        /// <summary>
        /// Stores the delegate that formula drag checks use to look up function data by id. _fn1 is
        /// called without a null check in formulaDropBox_DragEnter, so it must be set first.
        /// </summary>
        public void FormulaDataCallback(FormDataCallback fn)
        {
            _fn1 = fn;
        }

        public void FormulaMeasurementDataCallback(FormMeasurementDataCallback fn)
        {
            _fn2 = fn;
        }

        public void FormulaUnitCallback(FormUnitCallback fn)
        {
            _fn3 = fn;
        }

        #region DraopBox EventHandlers
        /// <summary>
        /// Decides whether a list item may be dropped on a formula parameter field. The effect
        /// starts at None, so every path that does not reach an explicit accept refuses the drop.
        /// </summary>
        private void formulaDropBox_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            ListView.SelectedListViewItemCollection selItem = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            if (selItem == null || selItem.Count == 0)
                return;
            ListViewItem item = selItem[0];
            // Only items whose Name is a CLASS_A or CLASS_B channel class can be dropped; any
            // other item is refused.
            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                if (sender is Label)
                {
                    Label l = (Label)sender;
                    // The field's Tag must hold FormulaLabelTagData, and its Name must be the
                    // number of the parameter. That number indexes the function's TypeInfos.
                    FormulaLabelTagData fltd = (FormulaLabelTagData)l.Tag;

                    IxFunctionData fd = _fn1(fltd.FunctionId);
                    if (fd != null)
                    {
                        if (fd.TypeInfos[Convert.ToInt32(l.Name)].Type == FormulaTypeEnum.Any)
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(l.Name)].Type == FormulaTypeEnum.Phasor)
                        {
                            // A Phasor parameter also accepts Digital items. The item's second
                            // column holds its formula type.
                            if (FormulaTypeEnum.Phasor.ToString() == item.SubItems[1].Text || FormulaTypeEnum.Digital.ToString() == item.SubItems[1].Text)
                            {
                                e.Effect = DragDropEffects.Copy;
                                return;
                            }
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(l.Name)].Type == FormulaTypeEnum.Digital)
                        {
                            if (FormulaTypeEnum.Digital.ToString() == item.SubItems[1].Text)
                            {
                                e.Effect = DragDropEffects.Copy;
                                return;
                            }
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(l.Name)].Type == FormulaTypeEnum.Analog)
                        {
                            // An Analog parameter needs the item's unit, in the third column, to
                            // equal the parameter's unit, unless that unit is "?", which accepts
                            // any unit. For example, a slot with unit "?" takes any analog item,
                            // while a slot with unit "A" takes only items whose third column reads
                            // "A".
                            if (FormulaTypeEnum.Analog.ToString() == item.SubItems[1].Text
                                && (fd.TypeInfos[Convert.ToInt32(l.Name)].Unit == "?"
                                    || fd.TypeInfos[Convert.ToInt32(l.Name)].Unit == item.SubItems[2].Text)
                                )
                            {
                                e.Effect = DragDropEffects.Copy;
                                return;
                            }
                        }
                    }
                }
                else if (sender is TextBox)
                {
                    TextBox t = (TextBox)sender;
                    FormulaLabelTagData fltd = (FormulaLabelTagData)t.Tag;

                    IxFunctionData fd = _fn1(fltd.FunctionId);
                    if (fd != null)
                    {
                        // Same rules as the Label branch above, applied to a TextBox field that
                        // also accepts typed input.
                        if (fd.TypeInfos[Convert.ToInt32(t.Name)].Type == FormulaTypeEnum.Any)
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(t.Name)].Type == FormulaTypeEnum.Phasor)
                        {
                            if (FormulaTypeEnum.Phasor.ToString() == item.SubItems[1].Text || FormulaTypeEnum.Digital.ToString() == item.SubItems[1].Text)
                            {
                                e.Effect = DragDropEffects.Copy;
                                return;
                            }
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(t.Name)].Type == FormulaTypeEnum.Digital)
                        {
                            if (FormulaTypeEnum.Digital.ToString() == item.SubItems[1].Text)
                            {
                                e.Effect = DragDropEffects.Copy;
                                return;
                            }
                        }
                        else if (fd.TypeInfos[Convert.ToInt32(t.Name)].Type == FormulaTypeEnum.Analog)
                        {
                            if (FormulaTypeEnum.Analog.ToString() == item.SubItems[1].Text)
                            {
                                if (fd.TypeInfos[Convert.ToInt32(t.Name)].Unit == "?" || fd.TypeInfos[Convert.ToInt32(t.Name)].Unit == item.SubItems[2].Text)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the target field with the dropped measurement. If that completes the panel, it
        /// builds and registers the formula. The drag-enter check has already limited which items
        /// can arrive here.
        /// </summary>
        private void formulaDropBox_DragDrop(object sender, DragEventArgs e)
        {
            ListView.SelectedListViewItemCollection selItem = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            ListViewItem item = selItem[0];
            ListViewItemTagData tagdata = (ListViewItemTagData)item.Tag;
            Panel p = new Panel();

            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                if (sender is Label) //dropped table rectangle (Label)
                {
                    Label l = (Label)sender;
                    // The regular font clears the italic "unfilled" marker that IsFormulaFinished
                    // looks for.
                    l.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    l.Text = item.SubItems[0].Text;
                    FormulaLabelTagData temp = (FormulaLabelTagData)l.Tag;
                    temp.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                    temp.MeasurementId = tagdata.MeasurementId;
                    temp.UnitId = tagdata.UnitId;
                    // The tag is written back after it is changed, so the update holds even if
                    // FormulaLabelTagData is a value type.
                    l.Tag = temp;
                    // The formula panel is the field's direct parent, and completeness is checked
                    // over its child controls.
                    p = (Panel)l.Parent;
                }
                else if (sender is TextBox)
                {
                    TextBox t = (TextBox)sender;
                    t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    t.Text = item.SubItems[0].Text;
                    FormulaLabelTagData temp = (FormulaLabelTagData)t.Tag;
                    temp.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                    temp.MeasurementId = tagdata.MeasurementId;
                    temp.UnitId = tagdata.UnitId;
                    t.Tag = temp;
                    p = (Panel)t.Parent;
                }
                if (IsFormulaFinished(p)) // formula complete
                {
                    // setFormulaSignal collects the panel's inputs, and setFormulaCurve evaluates
                    // them. A null Value in the result means the formula was rejected. Key is the
                    // id of the new result measurement.
                    FormulaSignalTable formula = setFormulaSignal(p, null);
                    KeyValuePair<long, SignalTable> fresult = setFormulaCurve(p, formula, false);
                    if (fresult.Value != null) // formula is valid, process it
                    {
                        formula.FormulaMeasurementId = fresult.Key;
                        formula.Signal = fresult.Value;

                        // Only a valid formula gets a context-menu entry and a place in
                        // formulaSignalList.
                        createContextMenuEntry(formula);
                        formulaSignalList.Add(formula);
                    }
                    else
                    {
                        // An invalid formula has its input controls removed from the panel instead
                        // of being kept half-built.
                        removeFormulaUserControls(p);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Variant for editing an existing formula. It updates the field's text and measurement tag
        /// but leaves the font as it is, and it never rebuilds or registers the formula, so the
        /// caller must do that.
        /// </summary>
        private void formulaDropBox_DragDropAfterModify(object sender, DragEventArgs e)
        {
            ListView.SelectedListViewItemCollection selItem = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            ListViewItem item = selItem[0];
            ListViewItemTagData tagdata = (ListViewItemTagData)item.Tag;
            Panel p = new Panel();

            if (eChannelDataClass.CLASS_A.ToString() == item.Name || eChannelDataClass.CLASS_B.ToString() == item.Name)
            {
                if (sender is Label) //dropped table rectangle (Label)
                {
                    Label l = (Label)sender;
                    l.Text = item.SubItems[0].Text;
                    FormulaLabelTagData temp = (FormulaLabelTagData)l.Tag;
                    temp.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                    temp.MeasurementId = tagdata.MeasurementId;
                    temp.UnitId = tagdata.UnitId;
                    l.Tag = temp;
                    p = (Panel)l.Parent;
                }
                else if (sender is TextBox)
                {
                    TextBox t = (TextBox)sender;
                    t.Text = item.SubItems[0].Text;
                    FormulaLabelTagData temp = (FormulaLabelTagData)t.Tag;
                    temp.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                    temp.MeasurementId = tagdata.MeasurementId;
                    temp.UnitId = tagdata.UnitId;
                    t.Tag = temp;
                    p = (Panel)t.Parent;
                }
            }
        }

        /// <summary>
        /// An italic font means the box shows a placeholder hint. Entering the box clears the hint
        /// and switches to the regular font so the user types into an empty field.
        /// </summary>
        private void formulaTextBox_Enter(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;

            if (true == t.Font.Italic)
            {
                t.Text = "";
                t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            }
        }

        /// <summary>
        /// Checks a typed field when focus leaves it. Boxes numbered 1 and up are parameters, and
        /// box 0 is the result name. A negative number matches neither branch and nothing happens.
        /// </summary>
        private void formulaTextBox_Leave(object sender, EventArgs e)
        {
            Panel p = new Panel();

            if (sender is TextBox)
            {
                TextBox t = (TextBox)sender;
                p = (Panel)t.Parent;
                if (0 < Convert.ToInt32(t.Name)) // no unit UserControl
                {
                    FormulaLabelTagData ltd = (FormulaLabelTagData)t.Tag;

                    // Text accepted by IsTextRegular turns the parameter into a constant factor.
                    // The measurement and unit ids are reset to 0 so no earlier dropped
                    // measurement stays linked.
                    if (IsTextRegular(t.Text) == true)
                    {
                        ltd.ParameterType = ParamTypeEnum.FACTOR;
                        ltd.MeasurementId = 0;
                        ltd.UnitId = 0;
                        t.Tag = ltd;

                        if (IsFormulaFinished(p) == true) // formula complete
                        {
                            // The handler detaches itself before building, so leaving this box
                            // again does not build and register the same formula a second time.
                            t.Leave -= formulaTextBox_Leave;

                            FormulaSignalTable formula = setFormulaSignal(p, null);
                            KeyValuePair<long, SignalTable> fresult = setFormulaCurve(p, formula, false);
                            if (fresult.Value != null) // formula is valid, process it
                            {
                                formula.FormulaMeasurementId = fresult.Key;
                                formula.Signal = fresult.Value;

                                createContextMenuEntry(formula);
                                formulaSignalList.Add(formula);
                            }
                            else
                            {
                                removeFormulaUserControls(p);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Rejected text brings back the italic hint, which keeps the panel counted
                        // as unfinished. The hint mentions dragging only when the box accepts
                        // drops.
                        t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        if (t.AllowDrop == true)
                            t.Text = "Enter value or drag & drop measurement";
                        else
                            t.Text = "Enter value";
                    }
                }
                else if (Convert.ToInt32(t.Name) == 0)
                {
                    // Any non-empty text is taken as the result name. Apart from the required
                    // fields being regular, there is no other check.
                    if (0 != t.Text.Length)
                    {
                        if (IsFormulaFinished(p) == true) // formula complete
                        {
                            t.Leave -= formulaTextBox_Leave;

                            FormulaSignalTable formula = setFormulaSignal(p, null);
                            KeyValuePair<long, SignalTable> fresult = setFormulaCurve(p, formula, false);
                            if (fresult.Value != null) // formula is valid, process it
                            {
                                formula.FormulaMeasurementId = fresult.Key;
                                formula.Signal = fresult.Value;

                                createContextMenuEntry(formula);
                                formulaSignalList.Add(formula);
                            }
                            else
                            {
                                removeFormulaUserControls(p);
                                return;
                            }
                        }
                    }
                    else
                    {
                        t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        // Restores the result-name hint in italic, so an empty name keeps the
                        // formula from counting as complete.
                        t.Text = "  Enter result name";
                    }
                }
            }
        }

        /// <summary>
        /// Editing variant of the leave handler. It updates the tag or puts back the hint, but
        /// never rebuilds the formula and never detaches itself.
        /// </summary>
        private void formulaTextBox_LeaveAfterModify(object sender, EventArgs e)
        {
            Panel p = new Panel();
            if (sender is TextBox)
            {
                TextBox t = (TextBox)sender;
                p = (Panel)t.Parent;
                if (0 < Convert.ToInt32(t.Name)) // no unit UserControl
                {
                    FormulaLabelTagData ltd = (FormulaLabelTagData)t.Tag;

                    if (IsTextRegular(t.Text) == true)
                    {
                        ltd.ParameterType = ParamTypeEnum.FACTOR;
                        ltd.MeasurementId = 0;
                        ltd.UnitId = 0;
                        t.Tag = ltd;
                    }
                    else
                    {
                        t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        if (t.AllowDrop == true)
                            t.Text = "Enter value or drag & drop measurement";
                        else
                            t.Text = "Enter value";
                    }
                }
                else if (Convert.ToInt32(t.Name) == 0)
                {
                    if (0 == t.Text.Length)
                    {
                        t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        t.Text = "  Enter result name";
                    }
                }
            }
        }

        /// <summary>
        /// Turns Return into Tab so that pressing Enter moves focus on and fires the Leave handlers
        /// that check the field. Marking the key as handled stops the Return character itself from
        /// being processed.
        /// </summary>
        private void formulaTextBox_KeyDown(object sender, KeyPressEventArgs e)
        {
            if ('\r' == e.KeyChar)
            {
                SendKeys.Send("{TAB}");
                e.Handled = true;
            }
        }
        #endregion DraopBox EventHandlers

        /// <summary>
        /// Returns false as soon as any direct child control of the panel uses an italic font,
        /// which marks an unfilled hint. A panel with no child controls counts as finished. Nested
        /// children are not checked.
        /// </summary>
        private bool IsFormulaFinished(Panel p)
        {
            foreach (Control c in p.Controls)
            {
                if (c.Font.Italic == true)
                    return false;
            }
            return true;
        }
        #endregion formula specific private functions
        #endregion private functions
    }
}
