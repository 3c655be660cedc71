/*
 * Shows nose-curve charts and manages calculated (formula) signals inside a Windows Forms chart
 * view. createNoseCurveChart adds an unconfigured chart control to a panel and records it in
 * chartList. initializeNoseCurveChart then sets up that control with one diagram and two point
 * signals and registers both in signalList under the nose curve id, with curve indexes 1 and 2.
 * UpdateNoseCurve and UpdateOperationPoint find their target signal by that id and curve index.
 * For formula signals, modifyFormulaSignal reads the edit panel's controls into ordered parameter
 * and unit lists, and the context-menu helpers keep the diagram menu labels in step with
 * formulaSignalList.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AxCTSChartLib2_10_PQA;
    using CTSChartLib2_10_PQA;
    using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
    using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
    using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

    /// <summary>
    /// This is the client view representation of the detailed charts.
    /// </summary>
#pragma warning disable SA1001 // Commas should be spaced correctly
#pragma warning disable SA1602 // Enumeration items should be documented
    public partial class DetailedChartView : UserControl, IDetailedChartView
#pragma warning restore SA1602 // Enumeration items should be documented
#pragma warning restore SA1001 // Commas should be spaced correctly
    {
        /// <summary>
        /// Carried in the Tag of the parameter controls on a formula edit panel;
        /// modifyFormulaSignal unboxes it from every parameter TextBox and from every numbered
        /// Label that has a Tag.
        /// </summary>
        private struct FormulaLabelTagData
        {
            public int FunctionId;
            /// <summary>
            /// Decides how a TextBox is read: MEASUREMENT_ID keeps the text as a name, and any
            /// other value treats the text as a numeric factor.
            /// </summary>
            public ParamTypeEnum ParameterType;
            /// <summary>
            /// Copied into ParamData.ParamMeasID for measurement parameters and ignored for
            /// factors.
            /// </summary>
            public long MeasurementId;
            /// <summary>
            /// Goes into the unit list at the parameter's position; factors always contribute unit
            /// 0 instead.
            /// </summary>
            public int UnitId;
        }

        #region Private Methods

        #region Signal Calculated

        /// <summary>
        /// This function updates the formula signal.
        /// </summary>
        /// <param name="fs">For this signal the data are to be changed.</param>
        private void modifyFormulaSignal(FormulaSignalTable fs)
        {
            // Get the data from the edit window
            Panel parPanel = (Panel)fs.Signal.Chart.Parent;
            // Keys are parameter positions parsed from control names, so the controls can be
            // visited in any order and sorted afterwards.
            var parList = new List<KeyValuePair<int, ParamData>>();
            var unitList = new List<KeyValuePair<int, int>>();
            // Control naming rules: the TextBox named "0" holds the signal name, other TextBoxes
            // are editable parameters named by their 1-based position, and Labels other than "-1"
            // and "0" that carry a Tag are fixed measurement parameters.
            foreach (Control c in parPanel.Controls)
            {
                if (c is TextBox && "0" == c.Name)
                {
                    fs.MeasurementName = c.Text;
                }
                else if (c is TextBox)
                {
                    var par = new ParamData();
                    int unitId = 0;
                    // Unboxing to a struct requires the Tag to be a FormulaLabelTagData; a null or
                    // differently typed Tag makes this cast throw.
                    var tagData = (FormulaLabelTagData)c.Tag;

                    if (tagData.ParameterType == ParamTypeEnum.MEASUREMENT_ID)
                    {
                        par.ParamType = ParamTypeEnum.MEASUREMENT_ID;
                        par.ParamName = c.Text;
                        par.ParamMeasID = tagData.MeasurementId;
                        par.ParamFactor = 0;
                        unitId = tagData.UnitId;
                    }
                    else
                    {
                        par.ParamType = ParamTypeEnum.FACTOR;
                        par.ParamName = string.Empty;
                        par.ParamMeasID = 0;
                        par.ParamFactor = System.Convert.ToDouble(c.Text);
                        unitId = 0;
                    }

                    // The control name must parse as an integer position; the same key is used in
                    // both lists so each parameter and its unit stay aligned after sorting.
                    parList.Add(new KeyValuePair<int, ParamData>(
                        System.Convert.ToInt32(c.Name), par));
                    unitList.Add(new KeyValuePair<int, int>(
                        System.Convert.ToInt32(c.Name), unitId));
                }
                else if (
                    (c is Label) &&
                    ("-1" != c.Name) &&
                    ("0" != c.Name) &&
                    (null != c.Tag))
                {
                    var par = new ParamData();
                    // The null check on Tag above protects this unboxing; labels without a Tag are
                    // skipped entirely.
                    var tagData = (FormulaLabelTagData)c.Tag;
                    par.ParamType = ParamTypeEnum.MEASUREMENT_ID;
                    par.ParamName = c.Text;
                    par.ParamMeasID = tagData.MeasurementId;
                    par.ParamFactor = 0;
                    int unit = tagData.UnitId;
                    parList.Add(new KeyValuePair<int, ParamData>(
                        System.Convert.ToInt32(c.Name), par));
                    unitList.Add(new KeyValuePair<int, int>(
                        System.Convert.ToInt32(c.Name), unit));
                }
            }

            List<ParamData> parList2;
            // Turns the position-keyed pairs into a dense list: keys 2, 3, 1 with values B, C, A
            // give [A, B, C].
            parList2 = this.SortParameterMeasurementList(parList);
            fs.ParameterList = parList2;

            List<int> unitList2;
            unitList2 = this.SortParameterUnitList(unitList);
            fs.UnitList = unitList2;

            // When no function data is returned, ParameterList and UnitList are still replaced but
            // the result unit fields keep their previous values.
            IxFunctionData fd = this._fn1(fs.FuncId);
            if (fd != null)
            {
                // A function whose first type info names a concrete unit fixes the result unit;
                // Any or No_Unit means the unit depends on the inputs and is derived from the
                // sorted unit list instead.
                if ((UnitEnum.Any != fd.TypeInfos[0].UnitName) &&
                    (UnitEnum.No_Unit != fd.TypeInfos[0].UnitName))
                {
                    fs.UnitId = (int)fd.TypeInfos[0].UnitName;
                    fs.UnitName = fd.TypeInfos[0].Unit;
                }
                else
                {
                    // This must run after fs.UnitList is assigned above, because GetResultUnitId
                    // works from that list.
                    fs.UnitId = FormulaUnitCalc.GetResultUnitId(fs.FuncId, fs.UnitList);
                    fs.UnitName = this.GetResultUnitName(fs.UnitId);
                }
            }
        }

        /// <summary>
        /// This function creates the context menu entrys for the calculated signals.
        /// </summary>
        /// <param name="fs">For this signal the context menu will be created.</param>
        private void createContextMenuEntry(FormulaSignalTable fs)
        {
            // Get a new contextMenuID
            // And get the first contextMenu to modifie
            this.searchRow = fs.Signal.Row;
            short menuID;
            // Every menu id below comes from this signal's ContextMenuHandler; GetMenuId is called
            // once per entry to add.
            ContextMenuHandler cmH = fs.Signal.ContextMenu;

            // Search if this diagram already contains a formula signal
            // In this case we can't add the separate menu entry
            bool alreadyExists = false;
            // Any entry sharing the diagram counts, including fs itself if it was added to
            // formulaSignalList before this call, which also suppresses the top-level entries.
            foreach (FormulaSignalTable sig in this.formulaSignalList)
            {
                if (sig.Signal.Diagram == fs.Signal.Diagram)
                {
                    alreadyExists = true;
                    break;
                }
            }

            // Add a new context menu entry for edit only if there is no edit entry yet
            if (false == alreadyExists)
            {
                // A zero id is treated as no id being available: the entry is not added and
                // fs.MenuEditId keeps its old value.
                menuID = cmH.GetMenuId();
                if (0 != menuID)
                {
                    fs.Signal.Diagram.AddContextMenuStrings(menuID, "Edit calculated signals");
                    fs.MenuEditId = menuID;
                }

                // Add a new context menu entry for save only if there is no save entry yet
                menuID = cmH.GetMenuId();
                if (0 != menuID)
                {
                    fs.Signal.Diagram.AddContextMenuStrings(menuID, "Save calculated signals");
                    fs.MenuSaveId = menuID;
                }
            }

            // Add a new submenu in the edit subentry
            menuID = cmH.GetMenuId();
            if (0 != menuID)
            {
                fs.Signal.Diagram.AddContextSubMenuStrings(
                    menuID,
                    1, fs.MeasurementName);
                fs.SubMenuEditId = menuID;
            }

            // Add a new submenu in the save subentry
            menuID = cmH.GetMenuId();
            if (0 != menuID)
            {
                fs.Signal.Diagram.AddContextSubMenuStrings(
                    menuID,
                    2, fs.MeasurementName);
                fs.SubMenuSaveId = menuID;
            }
        }

        /// <summary>
        /// This function modifies the context menu entrys for the calculated signals.
        /// </summary>
        /// <param name="fs">For this signal the context menu will be modified.</param>
        private void modifyContextMenuEntry(FormulaSignalTable fs)
        {
            // Relabels the signal's edit, save and own sub-entries with fs.MeasurementName, which
            // modifyFormulaSignal takes from the TextBox named "0"; the labels show a new name
            // only after that method has run.
            fs.Signal.Diagram.ModifyContextMenuStrings(fs.SubMenuEditId, fs.MeasurementName);
            fs.Signal.Diagram.ModifyContextMenuStrings(fs.SubMenuSaveId, fs.MeasurementName);
            fs.Signal.Diagram.ModifyContextMenuStrings(fs.Signal.SubMenuId, fs.MeasurementName);
        }

        /// <summary>
        /// This function removes all formula signals in this row.
        /// </summary>
        /// <param name="deletedRow">Remove all signals in this row.</param>
        private void RemoveElementsFromFormulaSignalList(int deletedRow)
        {
            // Create a new list and add all formula signals except the ones that
            // are in the given row
            var formSigList2 = new List<FormulaSignalTable>(this.formulaSignalList);
            // The loop walks the old list while removing from the copy, because removing from a
            // List during its own foreach throws InvalidOperationException.
            foreach (FormulaSignalTable fs in this.formulaSignalList)
            {
                if (deletedRow == fs.Signal.Row)
                {
                    formSigList2.Remove(fs);
                }
            }

            // The field now points to a new list object; any code still holding the old list
            // reference keeps seeing the removed signals.
            this.formulaSignalList = formSigList2;
        }

        /// <summary>
        /// This function removes the given formula signal.
        /// </summary>
        /// <param name="fs">Remove this signal.</param>
        private void RemoveElementsFromFormulaSignalList(FormulaSignalTable fs)
        {
            // Removes only the first matching entry and does nothing if fs is not in the list.
            this.formulaSignalList.Remove(fs);
        }

        /// <summary>
        /// Sort the list from 1 to bigger values (3,1,7,6->1,3,6,7).
        /// </summary>
        /// <param name="parList">Given list.</param>
        /// <returns>Sorted list.</returns>
        private List<ParamData> SortParameterMeasurementList(List<KeyValuePair<int, ParamData>> parList)
        {
            List<ParamData> parList2 = new List<ParamData>();
            // Pre-fills the list with placeholder ParamData objects so the position-based
            // assignments below can index into it.
            for (int i = 0; i < parList.Count; i++)
            {
                parList2.Add(new ParamData());
            }

            foreach (var par in parList)
            {
                // Keys must run from 1 to Count with each appearing once: a key of 0 or above
                // Count throws ArgumentOutOfRangeException, and a duplicate overwrites one slot
                // and leaves another as an empty placeholder.
                parList2[par.Key - 1] = par.Value;
            }

            return parList2;
        }

        /// <summary>
        /// Sort the list from 1 to bigger values (3,1,7,6->1,3,6,7).
        /// </summary>
        /// <param name="unitList">Given list.</param>
        /// <returns>Sorted list.</returns>
        private List<int> SortParameterUnitList(List<KeyValuePair<int, int>> unitList)
        {
            List<int> unitList2 = new List<int>();
            for (int i = 0; i < unitList.Count; i++)
            {
                // Pre-fills with 0 so that slots which no key fills end up with unit id 0.
                unitList2.Add(0);
            }

            foreach (var par in unitList)
            {
                // Same 1-based position rule as SortParameterMeasurementList; with keys 2, 1 and
                // units 7, 4 the result is [4, 7].
                unitList2[par.Key - 1] = par.Value;
            }

            return unitList2;
        }

        /// <summary>
        /// This function returns the name of the unit with the given id.
        /// </summary>
        /// <param name="id">Search for the unit with this id.</param>
        /// <returns>Name of the unit with the given id.</returns>
        private string GetResultUnitName(int id)
        {
            // Delegates the lookup entirely to _fn3.
            return this._fn3(id);
        }
        #endregion Signal Calculated

        /// <summary>
        /// This function checks if the formula id is a valid measurement id.
        /// If there is an already existing signal it is not valid.
        /// </summary>
        /// <param name="formulaMeasId">Given measurement id.</param>
        /// <returns>True: The id is valid; False: The id is not valid.</returns>
        private bool CheckFormulaMeasurementId(long formulaMeasId)
        {
            // Linear scan over all keys in signalList; an empty list makes any id valid, and an id
            // that is already in use, such as a nose curve id, is rejected.
            foreach (var sig in this.signalList)
            {
                if (formulaMeasId == sig.Key)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function checks if the formula signal is the last signal in the diagram.
        /// </summary>
        /// <param name="formSigTab">The formula signal to check.</param>
        /// <returns>True: This is the last signal in the diagram; False: The
        /// formula signal is not in the diagram or more than one signal in the diagram.</returns>
        private bool IsLastFormulaInDiagram(FormulaSignalTable formSigTab)
        {
            foreach (FormulaSignalTable sig in this.formulaSignalList)
            {
                // Another formula signal in the same diagram means fs is not the last one;
                // comparing the chart signals keeps fs from counting against itself.
                if ((sig.Signal.Diagram == formSigTab.Signal.Diagram) &&
                    (sig.Signal.Signal != formSigTab.Signal.Signal))
                {
                    return false;
                }
            }

            // Also true when formSigTab is not in formulaSignalList at all.
            return true;
        }

        /// <summary>
        /// Shows the given message in an error message box.
        /// </summary>
        /// <param name="message">The message to show.</param>
        private void sendInvalidFormulaIdWarningMessage(string message)
        {
            const string MESSAGE_CAPTION = "SIGUARD PDP UI";
            const MessageBoxButtons BUTTONS = MessageBoxButtons.OK;
            MessageBoxIcon ICONINFORMATION = MessageBoxIcon.Error;

            // Shows a modal box that blocks the calling thread until the user presses OK.
            MessageBox.Show(message, MESSAGE_CAPTION, BUTTONS, ICONINFORMATION);
        }

        #endregion Private Methods

        #region Public Methods and Operators

        /// <summary>Sets the function pointer for the nose curve data callback.</summary>
        /// <param name="fn">The callback function that retrieves nose curve data.</param>
        public void NoseCurvesDataCallback(NoseCurveDataCallback fn)
        {
            // initializeNoseCurveChart calls this delegate to fetch the curve limits, so it has to
            // be set before any nose curve chart is initialized; otherwise that call throws
            // NullReferenceException.
            this._fn4 = fn;
        }

        /// <summary>
        /// Updates the nose curve with new values.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="noseCurveValues">The nose curve values.</param>
        /// <param name="invalid"><c>true</c> if invalid.</param>
        public void UpdateNoseCurve(long id, double[,] noseCurveValues, bool invalid)
        {
            try
            {
                TSSIGNAL signal = null;

                foreach (var kvp in this.signalList)
                {
                    // Curve index 1 is the nose curve signal registered by
                    // initializeNoseCurveChart, and index 2 is the operation point handled by
                    // UpdateOperationPoint.
                    if (kvp.Key == id && 1 == kvp.Value.CurveInDiagram)
                    {
                        AxCTSChart chart = kvp.Value.Chart;
                        signal = kvp.Value.Signal;
                        TSDIAGRAM diagram = kvp.Value.Diagram;

                        // An empty array leaves the existing curve and its invalid marks
                        // untouched.
                        if (noseCurveValues.Length > 0)
                        {
                            // Clears the old points and both kinds of invalid-x marks first, so
                            // only the new data and marks remain.
                            signal.ClearAll();
                            signal.RemoveAllInvalidX();
                            signal.RemoveAllDrawInvalidX();
                            if (invalid)
                            {
                                // Length of a two-dimensional array counts all elements, so with
                                // two columns Length / 2 is the row count: a 5x2 array has Length
                                // 10 and gives 5 iterations.
                                for (int j = 0; j < noseCurveValues.Length / 2; j++)
                                {
                                    // Each row's column 1 value is passed as the x value to mark
                                    // as invalid.
                                    signal.AddInvalidX(noseCurveValues[j, 1]);
                                    signal.DrawInvalidX(noseCurveValues[j, 1]);
                                }

                                // Both branches load the same array; the invalid flag only decides
                                // whether the marks are added first.
                                signal.SetValueArray(0, noseCurveValues);
                            }
                            else
                            {
                                signal.SetValueArray(0, noseCurveValues);
                            }
                        }
                    }
                }
            }
            catch (AccessViolationException aex)
            {
                Console.WriteLine(aex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Updates the operation point.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="operationPower">The operation power.</param>
        /// <param name="operationVoltage">The operation voltage.</param>
        public void UpdateOperationPoint(long id, double operationPower, double operationVoltage)
        {
            try
            {
                AxCTSChart chart = null;
                TSSIGNAL signal = null;
                TSAXIS yAxis = null;
                int w = 0;
                int z = 0;
                int x = 0;
                int y = 0;

                foreach (var kvp in this.signalList)
                {
                    if (kvp.Key == id && 2 == kvp.Value.CurveInDiagram)
                    {
                        chart = kvp.Value.Chart;
                        signal = kvp.Value.Signal;
                        yAxis = kvp.Value.YAxis;

                        // Reads the diagram window rectangle into z, w, x and y; their differences
                        // scale the cross below.
                        chart.GetCTSDiagramsWindowRect(0, ref z, ref w, ref x, ref y);

                        // Each arm of the marker spans one fortieth of the axis range: an axis
                        // from 0 to 400 gives unitY 10.
                        double unitY = (yAxis.End - yAxis.Begin) / 40;
                        // The x step is one fortieth of the x range scaled by (y - w) / (x - z);
                        // with an x range of -100 to 100, y - w of 200 and x - z of 400 it is 5 *
                        // 0.5 = 2.5.
                        double unitX = ((chart.XEnd - chart.XBegin) / 40) * (y - w) / (x - z);
                        // Points 0 and 1 lie left and right of the operation point, point 2 is its
                        // center, and points 3 and 4 lie below and above it, so the point signal
                        // draws a plus-shaped marker.
                        signal.SetData(0, operationPower - unitX, operationVoltage);
                        signal.SetData(1, operationPower + unitX, operationVoltage);
                        signal.SetData(2, operationPower, operationVoltage);
                        signal.SetData(3, operationPower, operationVoltage - unitY);
                        signal.SetData(4, operationPower, operationVoltage + unitY);

                        // Redraws the chart so the moved marker shows at once.
                        chart.Refresh();
                    }
                }
            }
            catch (AccessViolationException aex)
            {
                Console.WriteLine(aex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Configures the chart control created by createNoseCurveChart and registers its two
        /// signals in signalList, where the two update methods look them up by the nose curve id
        /// and a curve index of 1 or 2.
        /// </summary>
        private void initializeNoseCurveChart(ListViewItem item, int row, AxCTSChart axCTSChart)
        {
            // The item's Tag must be a ListViewItemTagData, or this cast throws.
            var tag = (ListViewItemTagData)item.Tag;
            // The curve's maximum power and voltage returned here set the axis ranges below.
            INoseCurve noseCurve = this._fn4(tag.NoseCurveId);

            // chartCTSChart
            ((System.ComponentModel.ISupportInitialize)axCTSChart).BeginInit();
            axCTSChart.Dock = DockStyle.Top;
            axCTSChart.Height = this._rowHeight;
            axCTSChart.Location = new System.Drawing.Point(0, 0);
            // The control stays hidden while it is configured and is shown only after EndInit.
            axCTSChart.Visible = false;
            axCTSChart.Name = "axCTSChart";
            axCTSChart.TabIndex = 0;
            axCTSChart.Caption = string.Empty;
            axCTSChart.NumDiagrams = 1;
            axCTSChart.NumSignals = 2;

            axCTSChart.ShowXScrollbar = false;
            axCTSChart.ShowYScrollbar = false;

            axCTSChart.ShowXGridLines = true;
            // The x range is symmetric around zero: a MaxPower of 500 gives -500 to 500.
            axCTSChart.XBegin = -noseCurve.MaxPower;
            axCTSChart.XEnd = noseCurve.MaxPower;
            axCTSChart.XMin = axCTSChart.XBegin;
            axCTSChart.XMax = axCTSChart.XEnd;
            axCTSChart.XName = string.Empty;
            axCTSChart.XUnit = "W";
            axCTSChart.Cursor1Enabled = false;
            axCTSChart.Cursor2Enabled = false;
            axCTSChart.MaintainFontAspectRatio = true;

            // Adapt chart background color to Skin Settings
            short skinColorId = CTSChartPropertyValues.CELL_BACKGROUND_THEMA;
            // With no skin service registered, the default themed background id is kept.
            ISkinObject skin = this._presenter.WorkItem.Services.Get<ISkinObject>();
            if (skin != null)
            {
                // Compares the Name of the skin's button background color with two fixed strings;
                // any other value keeps the default background.
                if ("ffc0c0ff" == skin.GetNormalButtonBackgoundSkinColor().Name)
                {
                    skinColorId = CTSChartPropertyValues.CELL_BACKGROUND_SIEMENS_ORANGE;
                }
                else if ("ffb2b2b2" == skin.GetNormalButtonBackgoundSkinColor().Name)
                {
                    skinColorId = CTSChartPropertyValues.CELL_BACKGROUND_SIEMENS_GRAY;
                }
            }

            axCTSChart.CellBackGround = skinColorId;
            axCTSChart.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            axCTSChart.LegendPos = CTSChartPropertyValues.LEGEND_POSITION_BOTTOM;
            axCTSChart.Language = CTSChartPropertyValues.CTSCHT_LANGUAGE_ENGLISH;

            // Disable context menu of AxCTSChart component
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_ZOOM, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_SCROLL, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_LANGUAGE, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_PROPERTIES, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_SCALABLE, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_SIGNALTOOL, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_PRINT, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_COPY, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_GRID, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_SIGNALNAME, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_CURSORS, false);
            // Every built-in context menu entry of the control is disabled except the information
            // entry.
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_INFORMATION, true);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_DISABLE, false);
            axCTSChart.set_ContextEnabled(CTSChartPropertyValues.CONTEXTMENU_UNITSELECTOR, false);

            TSDIAGRAM diagram = axCTSChart.Diagram(CTSChartPropertyValues.FIRST_DIAGRAM);
            diagram.ShowName = false;
            diagram.MinimumHeight = CTSChartPropertyValues.MIN_DIAGRAM_HEIGHT;
            diagram.RelativeSize = 1;
            diagram.EnableXAxis = true;
            diagram.Legend = true;
            diagram.XAxisType = CTSChartPropertyValues.AXIS_TYPE_NUMERIC;
            diagram.AutoScale = true;
            diagram.ShowXGridLines = true;
            diagram.NumSignals = 2;
            TSAXIS xAxis = diagram.XAxis();
            xAxis.Enable = true;
            xAxis.ScaleUnit = true;
            xAxis.AutoScaling = true;
            xAxis.Begin = axCTSChart.XBegin;
            xAxis.End = axCTSChart.XEnd;
            xAxis.Min = xAxis.Begin;
            xAxis.Max = xAxis.End;
            xAxis.Name = string.Empty;
            xAxis.Separator = string.Empty;
            xAxis.Unit = "W";
            // The second y axis is disabled but gets the same range; it is stored as the YAxis of
            // the operation point entry.
            diagram.NumYAxis = 2;
            TSAXIS yAxis1 = diagram.YAxis(0);
            yAxis1.Enable = true;
            yAxis1.Begin = 0;
            yAxis1.End = noseCurve.MaxVoltage;
            yAxis1.AutoScaling = true;
            yAxis1.ShowGridLines = true;
            yAxis1.ShowPolarGrid = false;
            yAxis1.ScaleUnit = true;
            yAxis1.Name = string.Empty;
            yAxis1.Separator = string.Empty;
            yAxis1.Unit = "V";
            TSAXIS yAxis2 = diagram.YAxis(1);
            yAxis2.Enable = false;
            yAxis2.Begin = 0;
            yAxis2.End = noseCurve.MaxVoltage;
            yAxis2.AutoScaling = true;
            yAxis2.ShowGridLines = true;
            yAxis2.ShowPolarGrid = false;
            yAxis2.ScaleUnit = true;
            yAxis2.Name = string.Empty;
            yAxis2.Separator = string.Empty;
            yAxis2.Unit = "V";

            // signal1
            TSSIGNAL signal1 = diagram.Signals(CTSChartPropertyValues.FIRST_SIGNAL);
            // The first signal draws the nose curve and the second draws the operation point
            // marker.
            diagram.AddSignal(signal1);
            signal1.Type = CTSChartPropertyValues.SIGNAL_TYPE_POINTS;
            signal1.ClearAll();
            signal1.LineWidth = CTSChartPropertyValues.LINE_WIDTH_DEFAULT;
            signal1.Color = (uint)System.Drawing.ColorTranslator.ToWin32(Constants.DefaultChartSettings.SignalColors[0]);
            signal1.Style = CTSChartPropertyValues.SIGNAL_LINE_STYLE_DEFAULT;
            signal1.YUnit = "V";
            signal1.Name = item.SubItems[0].Text;
            signal1.Multicoloured = CTSChartPropertyValues.SIGNAL_MULTI_COLOR_DISABLED;
            signal1.Silhouette = CTSChartPropertyValues.SIGNAL_SILHOUETTE_OFF;
            signal1.Interactive = CTSChartPropertyValues.SIGNAL_INTERACTIVE_ENABLED;
            signal1.VisibleInGraph = true;
            signal1.VisibleInLegend = true;

            // signal2
            TSSIGNAL signal2 = diagram.Signals(CTSChartPropertyValues.SECOND_SIGNAL);
            diagram.AddSignal(signal2);
            signal2.Type = CTSChartPropertyValues.SIGNAL_TYPE_POINTS;
            signal2.ClearAll();
            signal2.LineWidth = 2;
            signal2.Color = (uint)System.Drawing.ColorTranslator.ToWin32(Constants.DefaultChartSettings.OperationalPointHorizontalLineColor);
            signal2.Style = CTSChartPropertyValues.SIGNAL_LINE_STYLE_DEFAULT;
            signal2.YUnit = "V";
            signal2.Name = "Operation Point";
            signal2.ShowName = false;
            signal2.Multicoloured = CTSChartPropertyValues.SIGNAL_MULTI_COLOR_DISABLED;
            signal2.Silhouette = CTSChartPropertyValues.SIGNAL_SILHOUETTE_OFF;
            signal2.Interactive = CTSChartPropertyValues.SIGNAL_INTERACTIVE_ENABLED;
            signal2.VisibleInGraph = true;
            signal2.VisibleInLegend = true;

            ((System.ComponentModel.ISupportInitialize)axCTSChart).EndInit();
            axCTSChart.Visible = true;
            axCTSChart.Refresh();

            // First table entry, for the nose curve signal.
            var charTable = new SignalTable();
            charTable.MeasurementId = tag.NoseCurveId;
            charTable.DetailedChartWorkspaceName = this.Parent.Name;
            charTable.Row = row;
            charTable.CurveType = SSIManagedLibrary.eChannelDataType.Nose;
            // Uses the _chartCount value that createNoseCurveChart has already incremented for
            // this chart.
            charTable.ChartInTable = this._chartCount;
            charTable.DiagramInChart = 1;
            // Takes the 1 that createNoseCurveChart stored for this row, which is the index
            // UpdateNoseCurve looks for.
            charTable.CurveInDiagram = Convert.ToInt32(this._curveCount[row]);
            charTable.Chart = axCTSChart;
            charTable.Diagram = diagram;
            charTable.YAxis = yAxis1;
            charTable.YMin = null;
            charTable.YMax = null;
            charTable.YAxisEnabled = yAxis1.Enable;
            charTable.YAxisSetting = YAxisSettingsEnum.MAXIMIZED;
            charTable.YAxisMin = yAxis1.Begin;
            charTable.YAxisMax = yAxis1.End;
            charTable.Unit = yAxis1.Unit;
            charTable.Signal = signal1;
            charTable.SignalLimitList = new System.Collections.Generic.List<SignalLimitTable>();
            this.signalList.Add(new System.Collections.Generic.KeyValuePair<long, SignalTable>(tag.NoseCurveId, charTable));
            // Moves the row's curve counter to 2 so the operation point entry gets the index
            // UpdateOperationPoint looks for.
            this._curveCount[row] = 2;

            var charTable2 = new SignalTable();
            charTable2.MeasurementId = tag.NoseCurveId;
            charTable2.DetailedChartWorkspaceName = this.Parent.Name;
            charTable2.Row = row;
            charTable2.CurveType = SSIManagedLibrary.eChannelDataType.Nose;
            charTable2.ChartInTable = this._chartCount;
            charTable2.DiagramInChart = 1;
            charTable2.CurveInDiagram = Convert.ToInt32(this._curveCount[row]);
            charTable2.Chart = axCTSChart;
            charTable2.Diagram = diagram;
            charTable2.YAxis = yAxis2;
            charTable2.Signal = signal2;
            charTable2.YMin = null;
            charTable2.YMax = null;
            charTable2.SignalLimitList = new System.Collections.Generic.List<SignalLimitTable>();
            this.signalList.Add(new System.Collections.Generic.KeyValuePair<long, SignalTable>(tag.NoseCurveId, charTable2));
        }

        #endregion

        private void createNoseCurveChart(ListViewItem item, int row, Panel p)
        {
            var tag = (ListViewItemTagData)item.Tag;
            // Increments _chartCount, then appends a slot to _diagCount and writes 1 into slot
            // _chartCount - 1; this assumes _diagCount had exactly one slot per earlier chart.
            this._chartCount++;
            this._diagCount.Add(null);
            this._diagCount[this._chartCount - 1] = 1;
            // initializeNoseCurveChart reads this as the curve index of its first signal.
            this._curveCount[row] = 1;
            this.createReportButton.Enabled = true;

            // create ChartModule
            AxCTSChart newAxCTSChart = new AxCTSChart();
            // The control is only created and added here; diagrams, signals and axes are
            // configured in initializeNoseCurveChart.
            newAxCTSChart.HandleExists += this.axCTSChart_HandleExists;
            p.Controls.Add(newAxCTSChart);

            // build the chart table
            var chartTable = new ChartTable();
            chartTable.Chart = newAxCTSChart;
            chartTable.Panel = p;
            var tmpItems = new System.Collections.Generic.List<ListViewItem>();
            tmpItems.Add(item);
            chartTable.Items = tmpItems;
            chartTable.Row = row;
            chartTable.CurveType = SSIManagedLibrary.eChannelDataType.Nose;

            // name the panel
            p.Name = ChartPanelTypeEnum.VOLTAGE_STABILITY.ToString();

            // Registers the chart with its panel, row and list item in chartList.
            this.chartList.Add(chartTable);
        }
    }
}
