/*
 * Builds and handles an in-panel form for defining or editing a formula curve in a chart row.
 * DrawFormula lays out an empty form and RedrawFormula a form pre-filled from an existing
 * FormulaSignalTable with OK and Cancel buttons, both placing controls by diagram row using
 * _rowHeight. Each control's Name encodes its role (-1 formula title, 0 result name, 1..n
 * parameter rows, n+1 buttons), and its Tag carries the function id or a FormulaLabelTagData
 * describing the parameter. okButton_Click reads those Names and Tags back, resets invalid inputs
 * to their prompt text, and, once every box passes, either rebuilds the formula through
 * FinishFormulaModify or removes the form. cancelButton_Click removes the form and turns the
 * panel's Name from a formula panel type back to its base chart type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#region CBM - timer sync
using System.Timers;
#endregion
using CTSChartLib2_10_PQA;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        /// <summary>
        /// Adds an empty formula entry form to panel p for the diagram row diagramNumber
        /// (zero-based), with one row per entry of funcData.TypeInfos. Nothing is added when _fn1
        /// returns null for funcId.
        /// </summary>
        private void DrawFormula(Panel p, int diagramNumber, int funcId)
        {
            IxFunctionData funcData = _fn1(funcId);
            

            if (funcData != null)
            {
                // The diagram row is stored as a string in the panel's Tag, replacing whatever Tag
                // the panel held before.
                p.Tag = diagramNumber.ToString();
                // This one FormulaLabelTagData instance becomes the Tag of every parameter input
                // created in the second loop below, so all those controls share the same object
                // rather than each holding its own copy.
                FormulaLabelTagData tagData = new FormulaLabelTagData();

                
                Label lblFormulaName = new Label();
                p.Controls.Add(lblFormulaName);
                // Name "-1" marks the title row; okButton_Click only inspects TextBoxes, so this
                // label's Name is never parsed there.
                lblFormulaName.Name = "-1";
                lblFormulaName.Tag = funcId;
                // Rows are laid out from the top of the diagram's band: for example, with
                // _rowHeight 300 and diagramNumber 1 the title sits at y = 300 + 150 - 70 = 380,
                // the result-name row at 410 and the first parameter row at 440. _rowHeight / 2 is
                // integer division, so odd heights round down.
                lblFormulaName.Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 40 - 30));
                lblFormulaName.Size = new Size(370, 20);
                lblFormulaName.TabIndex = 0;
                lblFormulaName.UseMnemonic = false;               
                lblFormulaName.Text = "  Formula : " + funcData.Description;
                lblFormulaName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblFormulaName.BringToFront();
                
                Label lblResultName = new Label();
                p.Controls.Add(lblResultName);
                // Name "0" identifies the result-name row; okButton_Click treats a TextBox named 0
                // as the result name and any positive Name as a parameter.
                lblResultName.Name = "0";
                lblResultName.Tag = funcId;
                lblResultName.Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 40));
                lblResultName.Size = new Size(120, 20);
                lblResultName.TabIndex = 1;
                lblResultName.UseMnemonic = false;
                lblResultName.Text = "  Measurement name : ";
                lblResultName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblResultName.BringToFront();
                               
                TextBox txtResultName = new TextBox();
                p.Controls.Add(txtResultName);
                // The Tag is the plain int funcId rather than a FormulaLabelTagData, which is why
                // okButton_Click casts the Tag only for boxes with a positive Name.
                txtResultName.Name = "0";
                txtResultName.Tag = funcId;
                txtResultName.Location = new Point(180, diagramNumber * _rowHeight + (_rowHeight / 2 - 40));
                txtResultName.Size = new Size(250, 20);
                txtResultName.TabIndex = 1;
                txtResultName.TextAlign = HorizontalAlignment.Left;
                // The italic font plus the prompt text mark an unfilled field; okButton_Click
                // restores this same style and prompt when the entry is rejected.
                txtResultName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                txtResultName.Text = "  Enter result name";
                txtResultName.BringToFront();
                txtResultName.Enter += new EventHandler(formulaTextBox_Enter);
                txtResultName.Leave += new EventHandler(formulaTextBox_Leave);
                txtResultName.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);

                // One caption label is created per TypeInfos entry; lblText is a reused buffer
                // holding the seven pieces of a measurement caption before they are concatenated.
                Label[] lblParameter = new Label[funcData.TypeInfos.Count];
                string[] lblText = new string[7];
                
                for (int count = 0; count < funcData.TypeInfos.Count; count++)       
                {
                    lblParameter[count] = new Label();
                    p.Controls.Add(lblParameter[count]);
                    lblParameter[count].Name = (count + 1).ToString();
                    lblParameter[count].Tag = null;
                    // Parameter rows are 30 pixels apart, starting 30 below the result-name row;
                    // row count is at y = diagramNumber * _rowHeight + _rowHeight / 2 - 10 + 30 *
                    // count, so with _rowHeight 300 and diagramNumber 0 row 2 is at 200.
                    lblParameter[count].Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                    lblParameter[count].Size = new System.Drawing.Size(170, 20);
                    lblParameter[count].TabIndex = count + 2;                    
                    lblParameter[count].UseMnemonic = false;
                    

                    // Caption row count describes TypeInfos[count + 1], so entry 0 gets no caption
                    // of its own. This test keeps count + 1 in range, and the final row, which has
                    // no following entry, becomes the factor row. With three entries, rows 0 and 1
                    // read "Measurement 1" and "Measurement 2" and row 2 reads "Factor".
                    if ((funcData.TypeInfos.Count - 1) > count)
                    {
                        lblText[0] = "  Measurement ";
                        lblText[1] = (count + 1).ToString();
                        lblText[2] = "  [ ";
                        // The caption is built as "  Measurement n  [ type, unit ] : ", using the
                        // enum name of the parameter's type and its unit string.
                        lblText[3] = funcData.TypeInfos[count + 1].Type.ToString();
                        lblText[4] = ", ";
                        lblText[5] = funcData.TypeInfos[count + 1].Unit;
                        lblText[6] = " ] : ";
                        lblParameter[count].Text = String.Concat(lblText);
                    }
                    else
                    {
                        lblParameter[count].Text = "  Factor : ";
                    }
                    lblParameter[count].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lblParameter[count].BringToFront();
                }

                // Chooses the input control for each row in the same order as the captions, placed
                // 230 pixels from the left beside its caption. The first matching branch wins: the
                // last row is always the factor box, then frequency parameters, then digital
                // parameters without unit, and everything else becomes a drop-only label.
                for (int count = 0; count < funcData.TypeInfos.Count; count++)        
                {
                    // The factor row is checked first so that the TypeInfos[count + 1] lookups in
                    // the later branches are never reached for the last index.
                    if ((funcData.TypeInfos.Count - 1) == count)
                    {
                        TextBox txtFactor = new TextBox();                        
                        txtFactor.Text = "Enter value";                        
                        txtFactor.Name  = (count + 1).ToString();
                        tagData.FunctionId = funcId;                        
                        txtFactor.Tag = tagData;
                        txtFactor.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtFactor.Size = new System.Drawing.Size(200, 20);
                        txtFactor.TabIndex = count + 2;
                        txtFactor.TextAlign = HorizontalAlignment.Left;
                        txtFactor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));                        
                        // The factor box accepts typed values only; it subscribes to no drag
                        // events.
                        txtFactor.AllowDrop = false;
                        txtFactor.Enter += new EventHandler(formulaTextBox_Enter);
                        txtFactor.Leave += new EventHandler(formulaTextBox_Leave);                        
                        txtFactor.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        p.Controls.Add(txtFactor);
                        txtFactor.BringToFront();
                    }                    
                    else if (funcData.TypeInfos[count + 1].UnitName == UnitEnum.Frequency)
                    {
                        TextBox txtFactor = new TextBox();                        
                        txtFactor.Text = "Enter value";                        
                        txtFactor.Name  = (count + 1).ToString();
                        tagData.FunctionId = funcId;                        
                        txtFactor.Tag = tagData;
                        txtFactor.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtFactor.Size = new System.Drawing.Size(200, 20);
                        txtFactor.TabIndex = count + 2;
                        txtFactor.TextAlign = HorizontalAlignment.Left;
                        txtFactor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));                        
                        txtFactor.AllowDrop = false;
                        txtFactor.Enter += new EventHandler(formulaTextBox_Enter);
                        txtFactor.Leave += new EventHandler(formulaTextBox_Leave);                        
                        txtFactor.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        p.Controls.Add(txtFactor);
                        txtFactor.BringToFront();
                    }
                    else if (funcData.TypeInfos[count + 1].Type == FormulaTypeEnum.Digital && funcData.TypeInfos[count + 1].UnitName == UnitEnum.No_Unit)
                    {
                        TextBox txtParameter = new TextBox();
                        txtParameter.Text = "Enter value or drag & drop measurement";
                        txtParameter.Name = (count + 1).ToString();
                        tagData.FunctionId = funcId;
                        txtParameter.Tag = tagData;
                        txtParameter.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtParameter.Size = new System.Drawing.Size(200, 20);
                        txtParameter.TabIndex = count + 2;
                        txtParameter.TextAlign = HorizontalAlignment.Left;
                        txtParameter.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                        txtParameter.AllowDrop = true;
                        txtParameter.Enter += new EventHandler(formulaTextBox_Enter);
                        txtParameter.Leave += new EventHandler(formulaTextBox_Leave);
                        txtParameter.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        txtParameter.DragEnter += new DragEventHandler(formulaDropBox_DragEnter);
                        txtParameter.DragDrop += new DragEventHandler(formulaDropBox_DragDrop);
                        p.Controls.Add(txtParameter);
                        txtParameter.BringToFront();
                    }
                    else
                    {
                        Label lblDropTarget = new Label();
                        lblDropTarget.Text = "drag & drop measurement";
                        lblDropTarget.Name = (count + 1).ToString();
                        tagData.FunctionId = funcId;
                        lblDropTarget.Tag = tagData;
                        lblDropTarget.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        lblDropTarget.Size = new System.Drawing.Size(200, 20);
                        lblDropTarget.TabIndex = count + 2;                       
                        lblDropTarget.UseMnemonic = false;
                        lblDropTarget.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        lblDropTarget.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                        lblDropTarget.AllowDrop = true;
                        lblDropTarget.DragEnter += new DragEventHandler(formulaDropBox_DragEnter);
                        lblDropTarget.DragDrop += new DragEventHandler(formulaDropBox_DragDrop);
                        p.Controls.Add(lblDropTarget);
                        lblDropTarget.BringToFront();
                    }
                }
                // After all the new controls have been brought to the front, any child Panels are
                // raised again so they stay above the form controls.
                foreach (Control c in p.Controls)  //StatusLabels do not come to the front by Parent.Bringtofront()
                {
                    if (c is Panel)
                    {
                        Panel statuslabel = (Panel)c;
                        statuslabel.BringToFront();
                    }
                }
            }
        }


       
        /// <summary>
        /// Rebuilds the formula form for an existing formula so it can be edited. The layout
        /// matches DrawFormula, but the fields show the values stored in fs, leaving a field uses
        /// formulaTextBox_LeaveAfterModify, drops use formulaDropBox_DragDropAfterModify, and OK
        /// and Cancel buttons are added.
        /// </summary>
        private void RedrawFormula(FormulaSignalTable fs)
        {
            // The panel is the parent of the signal's chart control and must be a Panel or the
            // cast throws.
            Panel p = (Panel)fs.Signal.Chart.Parent;
            // DiagramInChart is one-based while the layout uses a zero-based row: DiagramInChart 1
            // draws at row 0, the top band of the panel.
            int diagramNumber = fs.Signal.DiagramInChart - 1;
            int funcId = fs.FuncId;
            IxFunctionData funcData = _fn1(funcId);

            if (funcData != null)
            {

                p.Tag = diagramNumber.ToString();
                // As in DrawFormula, this instance is shared by the inputs created below. Each
                // branch overwrites its fields, and the last assignment is what every control
                // sharing it sees, until the drop-label branch replaces tagData with a fresh
                // instance.
                FormulaLabelTagData tagData = new FormulaLabelTagData();
                

                Label lblFormulaName = new Label();
                p.Controls.Add(lblFormulaName);
                lblFormulaName.Name = "-1";
                lblFormulaName.Tag = funcId;
                lblFormulaName.Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 40 - 30));
                lblFormulaName.Size = new Size(370, 20);
                lblFormulaName.TabIndex = 0;
                lblFormulaName.UseMnemonic = false;                
                lblFormulaName.Text = "  Formula : " + funcData.Description;
                lblFormulaName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblFormulaName.BringToFront();
                
                Label lblResultName = new Label();
                p.Controls.Add(lblResultName);
                lblResultName.Name = "0";
                lblResultName.Tag = funcId;
                lblResultName.Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 40));
                lblResultName.Size = new Size(120, 20);
                lblResultName.TabIndex = 1;
                lblResultName.UseMnemonic = false;
                lblResultName.Text = "  Measurement name : ";
                lblResultName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lblResultName.BringToFront();
                
                
                TextBox txtResultName = new TextBox();
                p.Controls.Add(txtResultName);
                txtResultName.Name = "0";
                txtResultName.Tag = funcId;
                txtResultName.Location = new Point(180, diagramNumber * _rowHeight + (_rowHeight / 2 - 40));
                txtResultName.Size = new Size(250, 20);
                txtResultName.TabIndex = 1;
                txtResultName.TextAlign = HorizontalAlignment.Left;
                // The stored result name is shown in the regular font, since the field already
                // holds a value.
                txtResultName.Text = fs.MeasurementName;
                txtResultName.BringToFront();
                txtResultName.Enter += new EventHandler(formulaTextBox_Enter);
                txtResultName.Leave += new EventHandler(formulaTextBox_LeaveAfterModify);
                txtResultName.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                
                Label[] lblParameter = new Label[funcData.TypeInfos.Count];
                string[] lblText = new string[7];
                
                for (int count = 0; count < funcData.TypeInfos.Count; count++)       
                {
                    lblParameter[count] = new Label();
                    p.Controls.Add(lblParameter[count]);
                    lblParameter[count].Name = (count + 1).ToString();
                    lblParameter[count].Tag = null;
                    lblParameter[count].Location = new Point(60, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                    lblParameter[count].Size = new System.Drawing.Size(170, 20);
                    lblParameter[count].TabIndex = count + 2;                    
                    lblParameter[count].UseMnemonic = false;

                    if ((funcData.TypeInfos.Count - 1) > count)
                    {
                        lblText[0] = "  Measurement ";
                        lblText[1] = (count + 1).ToString();
                        lblText[2] = "  [ ";
                        lblText[3] = funcData.TypeInfos[count + 1].Type.ToString();
                        lblText[4] = ", ";
                        lblText[5] = funcData.TypeInfos[count + 1].Unit;
                        lblText[6] = " ] : ";
                        lblParameter[count].Text = String.Concat(lblText);
                    }
                    else
                    {
                        lblParameter[count].Text = "  Factor : ";
                    }
                    lblParameter[count].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lblParameter[count].BringToFront();
                }                
                #region generate text boxes and labels
                for (int count = 0; count < funcData.TypeInfos.Count; count++)
                {
                    if ((funcData.TypeInfos.Count - 1) == count)
                    {
                        TextBox txtFactor = new TextBox();
                        // fs.ParameterList is indexed by the row number count while TypeInfos is
                        // indexed by count + 1. ParameterList must therefore have at least
                        // TypeInfos.Count entries, and UnitList must cover every row that holds a
                        // measurement.
                        txtFactor.Text = fs.ParameterList[count].ParamFactor.ToString();
                        txtFactor.Name = (count + 1).ToString();                        
                        tagData.FunctionId = funcId;
                        // The factor row's tag is reset to a plain factor with no measurement and
                        // no unit, matching what okButton_Click writes for accepted typed values.
                        tagData.ParameterType = ParamTypeEnum.FACTOR;
                        tagData.MeasurementId = 0;
                        tagData.UnitId = 0;
                        txtFactor.Tag = tagData;
                        txtFactor.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtFactor.Size = new System.Drawing.Size(200, 20);
                        txtFactor.TabIndex = count + 2;                        
                        txtFactor.AllowDrop = false;
                        txtFactor.Enter += new EventHandler(formulaTextBox_Enter);
                        txtFactor.Leave += new EventHandler(formulaTextBox_LeaveAfterModify);
                        txtFactor.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        p.Controls.Add(txtFactor);
                        txtFactor.BringToFront();
                    }
                    else if (funcData.TypeInfos[count + 1].UnitName == UnitEnum.Frequency)
                    {
                        TextBox txtFactor = new TextBox();
                        txtFactor.Text = fs.ParameterList[count].ParamFactor.ToString();
                        txtFactor.Name = (count + 1).ToString();                        
                        tagData.FunctionId = funcId;
                        tagData.ParameterType = ParamTypeEnum.FACTOR;
                        tagData.MeasurementId = 0;
                        tagData.UnitId = 6;
                        txtFactor.Tag = tagData;
                        txtFactor.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtFactor.Size = new System.Drawing.Size(200, 20);
                        txtFactor.TabIndex = count + 2;
                        txtFactor.TextAlign = HorizontalAlignment.Left;
                        txtFactor.AllowDrop = false;
                        txtFactor.Enter += new EventHandler(formulaTextBox_Enter);
                        txtFactor.Leave += new EventHandler(formulaTextBox_LeaveAfterModify);
                        txtFactor.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        p.Controls.Add(txtFactor);
                        txtFactor.BringToFront();
                    }
                    else if (funcData.TypeInfos[count + 1].Type == FormulaTypeEnum.Digital && funcData.TypeInfos[count + 1].UnitName == UnitEnum.No_Unit)
                    {
                        TextBox txtParameter = new TextBox();
                        txtParameter.Name = (count + 1).ToString();                        
                        tagData.FunctionId = funcId;
                        // A row that previously held a dropped measurement shows the measurement
                        // name and keeps its id and unit in the tag; otherwise it shows the stored
                        // factor as text and the tag is reset to a plain factor.
                        if (fs.ParameterList[count].ParamType == ParamTypeEnum.MEASUREMENT_ID)
                        {
                            txtParameter.Text = fs.ParameterList[count].ParamName;
                            tagData.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                            tagData.MeasurementId = fs.ParameterList[count].ParamMeasID;
                            tagData.UnitId = fs.UnitList[count];
                        }                        
                        else
                        {
                            txtParameter.Text = fs.ParameterList[count].ParamFactor.ToString();
                            tagData.ParameterType = ParamTypeEnum.FACTOR;
                            tagData.MeasurementId = 0;
                            tagData.UnitId = 0;
                        }
                        txtParameter.Tag = tagData;
                        txtParameter.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        txtParameter.Size = new System.Drawing.Size(200, 20);
                        txtParameter.TabIndex = count + 2;
                        txtParameter.TextAlign = HorizontalAlignment.Left;
                        txtParameter.AllowDrop = true;
                        txtParameter.Enter += new EventHandler(formulaTextBox_Enter);
                        txtParameter.Leave += new EventHandler(formulaTextBox_LeaveAfterModify);
                        txtParameter.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyDown);
                        txtParameter.DragEnter += new DragEventHandler(formulaDropBox_DragEnter);
                        txtParameter.DragDrop += new DragEventHandler(formulaDropBox_DragDropAfterModify);
                        p.Controls.Add(txtParameter);
                        txtParameter.BringToFront();
                    }
                    else
                    {
                        Label lblDropTarget = new Label();
                        lblDropTarget.Text = fs.ParameterList[count].ParamName;
                        lblDropTarget.Name = (count + 1).ToString();
                        // A new tag object is created here, so each drop-only label keeps its own
                        // measurement id and unit. Controls created after this point share the new
                        // object.
                        tagData = new FormulaLabelTagData();
                        tagData.FunctionId = funcId;
                        tagData.ParameterType = ParamTypeEnum.MEASUREMENT_ID;
                        tagData.MeasurementId = fs.ParameterList[count].ParamMeasID;
                        tagData.UnitId = fs.UnitList[count];
                        lblDropTarget.Tag = tagData;
                        lblDropTarget.Location = new Point(230, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * count);
                        lblDropTarget.Size = new System.Drawing.Size(200, 20);
                        lblDropTarget.TabIndex = count + 2;                        
                        lblDropTarget.UseMnemonic = false;
                        lblDropTarget.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;                       
                        lblDropTarget.AllowDrop = true;
                        lblDropTarget.DragEnter += new DragEventHandler(formulaDropBox_DragEnter);
                        lblDropTarget.DragDrop += new DragEventHandler(formulaDropBox_DragDropAfterModify);
                        p.Controls.Add(lblDropTarget);
                        lblDropTarget.BringToFront();
                    }
                }

                #endregion  
                
                // OK sits in the row after the last parameter; with three TypeInfos entries,
                // diagram row 0 and _rowHeight 300 it is at y = 150 - 10 + 90 = 230. Its Tag
                // carries fs, which is how okButton_Click knows it is finishing an edit rather
                // than a new formula.
                Button ok = new Button();
                p.Controls.Add(ok);
                // OK and Cancel both take Name TypeInfos.Count + 1. They are Buttons, so
                // okButton_Click never parses these Names.
                ok.Name = (funcData.TypeInfos.Count + 1).ToString();
                ok.Tag = fs;
                ok.Location = new Point(280, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * funcData.TypeInfos.Count);
                ok.Size = new Size(60, 20);
                ok.TabIndex = funcData.TypeInfos.Count + 2;                
                ok.UseMnemonic = false;
                ok.Text = "OK";
                ok.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
                ok.BringToFront();
                ok.Click += new EventHandler(okButton_Click);

                Button cancel = new Button();
                p.Controls.Add(cancel);
                cancel.Name = (funcData.TypeInfos.Count + 1).ToString();
                // Cancel's Tag is the int 0, not a FormulaSignalTable; cancelButton_Click does not
                // read it.
                cancel.Tag = 0;
                cancel.Location = new Point(370, diagramNumber * _rowHeight + (_rowHeight / 2 - 10) + 30 * funcData.TypeInfos.Count);
                cancel.Size = new Size(60, 20);
                cancel.TabIndex = funcData.TypeInfos.Count + 3;                
                cancel.UseMnemonic = false;
                cancel.Text = "Cancel";
                cancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;                
                cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
                cancel.BringToFront();
                cancel.Click += new EventHandler(cancelButton_Click);
                foreach (Control c in p.Controls)  //StatusLabels do not come to the front by Parent.Bringtofront()
                {
                    if (c is Panel)
                    {
                        Panel statuslabel = (Panel)c;
                        statuslabel.BringToFront();
                    }
                }                
            }      
        }

        /// <summary>
        /// Validates every TextBox on the OK button's panel and completes the formula only when all
        /// of them pass. Any failure sets isComplete to false but the loop still visits every
        /// remaining box, so all invalid fields get their prompt text restored in one click.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Button ok = (Button)sender;
            Panel p = (Panel)ok.Parent;
            bool isComplete = true;
            foreach (Control c in p.Controls)
            {
                if (c is TextBox)
                {
                    TextBox tb = (TextBox)c;
                    // Every TextBox on the panel must have a numeric Name, or Convert.ToInt32
                    // throws a FormatException. Positive Names are parameter rows and 0 is the
                    // result-name row; other controls such as labels and buttons are skipped by
                    // the type test.
                    if (0 < Convert.ToInt32(tb.Name))
                    {
                        // Parameter boxes always carry a FormulaLabelTagData Tag, so this cast
                        // holds for boxes created by DrawFormula or RedrawFormula.
                        FormulaLabelTagData formulaTag = (FormulaLabelTagData)tb.Tag;
                        // Text accepted by IsTextRegular is recorded as a plain factor value,
                        // clearing any measurement id and unit held in the tag.
                        if (IsTextRegular(tb.Text))
                        {
                            formulaTag.ParameterType = ParamTypeEnum.FACTOR;
                            formulaTag.MeasurementId = 0;
                            formulaTag.UnitId = 0;
                            tb.Tag = formulaTag;
                            if (IsFormulaFinished(p))
                            {
                                // Removing the handler with a new delegate works because delegates
                                // compare equal by target and method. For boxes from
                                // RedrawFormula, which subscribed formulaTextBox_LeaveAfterModify
                                // instead, this removal does nothing.
                                tb.Leave -= new EventHandler(formulaTextBox_Leave);                                
                            }
                            else
                            {
                                isComplete = false;
                            }
                        }
                        else
                        {
                            // A rejected parameter is reset to the italic prompt; boxes that
                            // accept drops get the longer prompt, matching the text they were
                            // created with.
                            isComplete = false;
                            tb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                            if (tb.AllowDrop)
                            {
                                tb.Text = "Enter value or drag & drop measurement";
                            }
                            else
                            {
                                tb.Text = "Enter value";
                            }
                        }
                    }
                    else if (Convert.ToInt32(tb.Name) == 0)
                    {
                        if (tb.Text.Length != 0)
                        {
                            if (IsFormulaFinished(p))
                            {
                                tb.Leave -= new EventHandler(formulaTextBox_Leave);
                            }
                            else
                            {
                                isComplete = false;
                            }
                        }
                        else
                        {
                            // An empty result name is replaced by the same italic prompt that
                            // DrawFormula writes.
                            isComplete = false;
                            tb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                            tb.Text = "  Enter result name";
                        }
                    }
                }
            }
            // Only when every box passed is the form acted on. An OK button whose Tag holds a
            // FormulaSignalTable goes through FinishFormulaModify; a null Tag only removes the
            // form controls.
            if (isComplete)
            {
                // The cast succeeds for null and for a FormulaSignalTable; any other Tag type
                // would throw here.
                FormulaSignalTable fs = (FormulaSignalTable)ok.Tag;
                if (fs != null)
                {
                    FinishFormulaModify(fs, p);
                }
                else
                {
                    removeFormulaUserControls(p);
                }
            }
        }

        /// <summary>
        /// Discards the form on the Cancel button's panel without changing the formula, then turns
        /// the panel's type Name back from a formula type to its base type.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Button cancel = (Button)sender;
            Panel p = (Panel)cancel.Parent;
            removeFormulaUserControls(p);

            // ANALOG_FORMULA becomes ANALOG, DIGITAL_FORMULA becomes DIGITAL and PHASOR_FORMULA
            // becomes PHASOR. Any other Name, including a panel already named with a base type, is
            // set to ANALOG.
            if (ChartPanelTypeEnum.ANALOG_FORMULA.ToString() == p.Name) { p.Name = ChartPanelTypeEnum.ANALOG.ToString(); }
            else if (ChartPanelTypeEnum.DIGITAL_FORMULA.ToString() == p.Name) { p.Name = ChartPanelTypeEnum.DIGITAL.ToString(); }
            else if (ChartPanelTypeEnum.PHASOR_FORMULA.ToString() == p.Name) { p.Name = ChartPanelTypeEnum.PHASOR.ToString(); }
            else { p.Name = ChartPanelTypeEnum.ANALOG.ToString(); }
        }

        /// <summary>
        /// Replaces an existing formula curve with one built from the edited form on pan. The old
        /// curve's subscriptions and signal-list entries are taken away first, using the old row
        /// and measurement id held in fs before fsNew supersedes it.
        /// </summary>
        private void FinishFormulaModify(FormulaSignalTable fs, Panel pan)
        {
            UnsubscribeMeasurements(fs.Signal.Row, fs.FormulaMeasurementId);
            RemoveElementsFromSignalList(fs.Signal.Row, fs.FormulaMeasurementId);


            // fsNew is built from the controls on pan together with the old fs, so the form must
            // still be on the panel at this point.
            FormulaSignalTable fsNew = setFormulaSignal(pan, fs);
            // The returned pair holds the new formula's measurement id as Key and its signal as
            // Value; a null Value means no curve was produced.
            KeyValuePair<long, SignalTable> pair = setFormulaCurve(pan, fsNew, true);
            SignalTable sig = pair.Value;
            if (sig != null)
            {
                // The new signal takes over the old signal's context menu and menu ids, and
                // modifyContextMenuEntry then updates that entry to point at fsNew.
                sig.ContextMenu = fs.Signal.ContextMenu;
                sig.MenuId = fs.Signal.MenuId;
                sig.SubMenuId = fs.Signal.SubMenuId;
                fsNew.FormulaMeasurementId = pair.Key;
                fsNew.Signal = sig;
                modifyContextMenuEntry(fsNew);
                
            }
            else
            {
                // When no signal comes back, only the form controls are removed; the old curve's
                // subscriptions and list entries stay removed.
                removeFormulaUserControls(pan);
            }

        }
    }
}
