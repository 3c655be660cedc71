/*
 * A WinForms control that shows six curve limits, three upper (Max3 to Max1) and three lower (Min1
 * to Min3), in a grid with a read-only name column, an enable checkbox column and an editable
 * value column. UpdateCurveLimit fills the grid from the current and configured limit lists, with
 * the value-changed handler detached while it writes. A typed value that matches a culture-aware
 * number pattern and differs numerically from the last accepted text is reported through
 * OnLimitChanged. A checkbox click flips the state and is reported the same way. Every report
 * carries one shared NewLimitData object, and the close button publishes CloseLimitViewEvent using
 * data from the control's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule {
    /// <summary>
    /// Smart part view that hands user actions to its presenter and listeners through events. Grid
    /// row order is fixed in the constructor, and every row-to-type switch below relies on it: row
    /// 0 is HIGH_3, row 1 HIGH_2, row 2 HIGH_1, row 3 LOW_1, row 4 LOW_2 and row 5 LOW_3.
    /// </summary>
    [SmartPart]
    public class CurveLimitView : UserControl, ICurveLimitView {
        ILimitService m_LimitService;
        /// <summary>
        /// Set from outside through LimitChanged. CellEndEdit passes its negation to OnCellEdit.
        /// </summary>
        bool m_LimitChanged;
        /// <summary>
        /// Assigned through the Presenter setter. OnLoad and SetFrameColor both use it, so it must
        /// be set before the control loads or is framed.
        /// </summary>
        private CurveLimitViewPresenter _presenter;

        //CloseLimitViewEvent
        [EventPublication("CloseLimitViewEvent", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<CloseLimitViewData>> CloseLimitViewEvent;

        //OnLimitChanged
        public event LimitChangedEventHandler OnLimitChanged;

        //OnCellEdit
        public event CellEditEventHandler OnCellEdit;

        /// <summary>
        /// Write-only setter that the CompositeUI ObjectBuilder fills with the registered
        /// ILimitService when it builds this view.
        /// </summary>
        [ServiceDependency]
        public ILimitService M_LimitService {
            set { m_LimitService = value; }
        }

        /// <summary>
        /// One instance is reused for every OnLimitChanged report, so listeners get the same object
        /// each time and the next report overwrites its fields. MeasurementID is written only in
        /// UpdateCurveLimit.
        /// </summary>
        NewLimitData _newLimit = new NewLimitData();
        /// <summary>
        /// Last accepted value text per row, indexed by grid row 0 to 5. Edits are compared against
        /// it, and rejected input is restored from it.
        /// </summary>
        List<String> _lastTextList = new List<string>();
        /// <summary>
        /// Configured limit text per row, indexed like _lastTextList. It is used only to build the
        /// value cell tooltips.
        /// </summary>
        List<String> _configTextList = new List<string>();

        public CurveLimitView() {
            InitializeComponent();

            // The handler is detached while the names are written, so these writes don't run the
            // value logic. That logic treats any text cell as a value cell with a checkbox to its
            // left, and the name column has no left neighbour.
            this.curveLimitDataGridView.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellValueChanged);
            // Six rows, one per limit type. The names run from Max3 at the top to Min3 at the
            // bottom.
            this.curveLimitDataGridView.RowCount = 6;
            this.curveLimitDataGridView.Rows[0].Cells[0].Value = "Max3";
            this.curveLimitDataGridView.Rows[1].Cells[0].Value = "Max2";
            this.curveLimitDataGridView.Rows[2].Cells[0].Value = "Max1";
            this.curveLimitDataGridView.Rows[3].Cells[0].Value = "Min1";
            this.curveLimitDataGridView.Rows[4].Cells[0].Value = "Min2";
            this.curveLimitDataGridView.Rows[5].Cells[0].Value = "Min3";
            // InitializeComponent already attached this handler once. The -= above followed by
            // this += leaves exactly one subscription.
            this.curveLimitDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellValueChanged);
            this.curveLimitDataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(curveLimitDataGridView_CellBeginEdit);
            this.curveLimitDataGridView.CellEndEdit += new DataGridViewCellEventHandler(curveLimitDataGridView_CellEndEdit);
			
            // Both lists start with six null entries so they can be indexed by row before
            // UpdateCurveLimit runs. A null last text counts as changed on the first valid edit,
            // because the change test in the value handler uses IsNullOrEmpty.
            for (int i = 0; i < 6; i++) {
                _lastTextList.Add(null);
            }

            for (int i = 0; i < 6; i++) {
                _configTextList.Add(null);
            }
        }

        /// <summary>
        /// The presenter is notified before base.OnLoad, so its setup runs before any Load
        /// subscribers run.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            this._presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>
        /// CreateNew makes ObjectBuilder build a fresh presenter for each view. The setter links
        /// the presenter back to this view, which it needs before OnViewReady is called.
        /// </summary>
        [CreateNew]
        public CurveLimitViewPresenter Presenter {
            set {
                this._presenter = value;
                this._presenter.View = this;
            }
        }

        public bool LimitChanged {
            set {
                m_LimitChanged = value;
            }
        }

        /// <summary>
        /// The outer panel shows as a coloured frame because the inner panel is 6 pixels smaller in
        /// each direction (148-142, 175-169) and sits at (3,3), leaving a 3-pixel border on every
        /// side. The skin colour for the inner panel comes from the ISkinObject service in the
        /// presenter's WorkItem, and both sizes replace the taller designer sizes.
        /// </summary>
        public void SetFrameColor(Color frameColor) {
            this.curveLimitOutPanel.Size                = new System.Drawing.Size(148, 175);
            this.curveLimitOutPanel.BackColor           = frameColor;
            this.curveLimitInPanel.Size                 = new System.Drawing.Size(142, 169);
            ISkinObject skin                            = this._presenter.WorkItem.Services.Get<ISkinObject>();
            this.curveLimitInPanel.BackColor            = skin.GetLightButtonBackgoundSkinColor();
            this.curveLimitInPanel.Visible              = true;
            this.curveLimitOutPanel.Visible             = true;
        }

        /// <summary>
        /// set back color of the current cell
        /// </summary>
        /// <param name="limitType">limit type of the row</param>
        /// <param name="newColor">color setted to current cell</param>
        public void SetCheckBoxColor(eLimitType limitType, Color newColor) {
            // Column 1 is the checkbox cell. Types outside the six listed fall to default and
            // change nothing.
            switch (limitType) {
                case eLimitType.HIGH_3:
                    this.curveLimitDataGridView.Rows[0].Cells[1].Style.BackColor = newColor;
                    break;
                case eLimitType.HIGH_2:
                    this.curveLimitDataGridView.Rows[1].Cells[1].Style.BackColor = newColor;
                    break;
                case eLimitType.HIGH_1:
                    this.curveLimitDataGridView.Rows[2].Cells[1].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_1:
                    this.curveLimitDataGridView.Rows[3].Cells[1].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_2:
                    this.curveLimitDataGridView.Rows[4].Cells[1].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_3:
                    this.curveLimitDataGridView.Rows[5].Cells[1].Style.BackColor = newColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// set back color of the current cell
        /// </summary>
        /// <param name="limitType">limit type of the row</param>
        /// <param name="newColor">color setted to current cell</param>
        public void SetTextBoxColor(eLimitType limitType, Color newColor) {
            // Column 2 is the value cell, in the same row order as SetCheckBoxColor.
            switch (limitType) {
                case eLimitType.HIGH_3:
                    this.curveLimitDataGridView.Rows[0].Cells[2].Style.BackColor = newColor;
                    break;
                case eLimitType.HIGH_2:
                    this.curveLimitDataGridView.Rows[1].Cells[2].Style.BackColor = newColor;
                    break;
                case eLimitType.HIGH_1:
                    this.curveLimitDataGridView.Rows[2].Cells[2].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_1:
                    this.curveLimitDataGridView.Rows[3].Cells[2].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_2:
                    this.curveLimitDataGridView.Rows[4].Cells[2].Style.BackColor = newColor;
                    break;
                case eLimitType.LOW_3:
                    this.curveLimitDataGridView.Rows[5].Cells[2].Style.BackColor = newColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each entry in newLimits writes its value text into column 2 and into _lastTextList, and
        /// its Enabled flag into column 1. Only the first configured entry of the same type is
        /// used: its text is stored, and the tooltip is set only when the two values differ. For
        /// example, a new HIGH_2 of 5 with a configured value of 6 makes row 1 show 5 with a
        /// tooltip naming 6. Types missing from newLimits leave their rows untouched.
        /// </summary>
        public void UpdateCurveLimit(Int64 id, List<LimitData> configLimits, List<LimitData> newLimits) {
            // Detached so these programmatic writes are not reported as user edits through
            // OnLimitChanged. It is reattached at the end of the method.
            this.curveLimitDataGridView.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellValueChanged);
            // Every later report from this view carries this measurement id.
            _newLimit.MeasurementID = id;
            foreach (LimitData limitNew in newLimits) {
                switch (limitNew.Type) {
                    case eLimitType.HIGH_3:
                        // The chained assignment makes the shown text and the remembered last text
                        // identical, so an unchanged re-entry of the same value is not reported.
                        this.curveLimitDataGridView.Rows[0].Cells[2].Value = _lastTextList[0] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[0].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.HIGH_3) {
                                _configTextList[0] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[0].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[0] ? "none" : _configTextList[0]);
                                }
                                break;
                            }
                        }
                        break;
                    case eLimitType.HIGH_2:
                        this.curveLimitDataGridView.Rows[1].Cells[2].Value = _lastTextList[1] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[1].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.HIGH_2) {
                                _configTextList[1] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[1].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[1] ? "none" : _configTextList[1]);
                                }
                                break;
                            }
                        }
                        break;
                    case eLimitType.HIGH_1:
                        this.curveLimitDataGridView.Rows[2].Cells[2].Value = _lastTextList[2] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[2].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.HIGH_1) {
                                _configTextList[2] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[2].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[2] ? "none" : _configTextList[2]);
                                }
                                break;
                            }
                        }
                        break;
                    case eLimitType.LOW_1:
                        this.curveLimitDataGridView.Rows[3].Cells[2].Value = _lastTextList[3] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[3].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.LOW_1) {
                                _configTextList[3] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[3].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[3] ? "none" : _configTextList[3]);
                                }
                                break;
                            }
                        }
                        break;
                    case eLimitType.LOW_2:
                        this.curveLimitDataGridView.Rows[4].Cells[2].Value = _lastTextList[4] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[4].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.LOW_2) {
                                _configTextList[4] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[4].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[4] ? "none" : _configTextList[4]);
                                }
                                break;
                            }
                        }
                        break;
                    case eLimitType.LOW_3:
                        this.curveLimitDataGridView.Rows[5].Cells[2].Value = _lastTextList[5] = limitNew.Value.ToString();
                        this.curveLimitDataGridView.Rows[5].Cells[1].Value = limitNew.Enabled;
                        foreach (LimitData limitConfigured in configLimits) {
                            if (limitConfigured.Type == eLimitType.LOW_3) {
                                _configTextList[5] = limitConfigured.Value.ToString();
                                if (limitNew.Value != limitConfigured.Value) {
                                    this.curveLimitDataGridView.Rows[5].Cells[2].ToolTipText = " configured limit \n " + ("" == _configTextList[5] ? "none" : _configTextList[5]);
                                }
                                break;
                            }
                        }
                        break;
                }
            }
            this.curveLimitDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellValueChanged);
        }

        /// <summary>
        /// Runs when a value cell's content changes. Row -1 (the header) is excluded, and the cell
        /// to the left is taken as the row's checkbox.
        /// </summary>
        private void curveLimitDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex != -1 && this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell) {
                DataGridViewTextBoxCell textBoxCell = (DataGridViewTextBoxCell)this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                String text = (string)textBoxCell.Value;
                DataGridViewCheckBoxCell  checkBoxCell = (DataGridViewCheckBoxCell)this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex - 1]; 

                // An empty cell becomes an empty string. The pattern needs at least one digit, so
                // clearing a cell goes to the else branch and brings back the last accepted text.
                if (text == null) {
                    text = "";
                }
                if (IsTextRegular(text)) { 
                    _newLimit.NewValue = Convert.ToDouble(textBoxCell.Value);
                    // The comparison is numeric, not textual. With '.' as the separator, typing
                    // 5.0 over a last text of 5 gives equal numbers, so nothing is reported and
                    // _lastTextList keeps 5.
                    if (string.IsNullOrEmpty(_lastTextList[e.RowIndex]) || (Convert.ToDouble(_lastTextList[e.RowIndex])) != _newLimit.NewValue) {
                        // This marks a value-only change. The state is copied from the checkbox,
                        // which may hold a bool or the strings "true"/"false"; any other content
                        // leaves NewState as the previous report set it.
                        _newLimit.StateChanged = false;
                        _newLimit.ValueChanged = true;
                        if (checkBoxCell.Value is bool) {
                            _newLimit.NewState = (bool)checkBoxCell.Value;
                        } else if (checkBoxCell.Value is string) {
                            if ("false" == (string)checkBoxCell.Value) {
                                _newLimit.NewState = false;
                            } else if ("true" == (string)checkBoxCell.Value) {
                                _newLimit.NewState = true;
                            }
                        }

                        // The row index maps to the limit type in the fixed row order set in the
                        // constructor.
                        switch (e.RowIndex) {
                            case 0:
                                _newLimit.LimitType = eLimitType.HIGH_3;
                                break;
                            case 1:
                                _newLimit.LimitType = eLimitType.HIGH_2;
                                break;
                            case 2:
                                _newLimit.LimitType = eLimitType.HIGH_1;
                                break;
                            case 3:
                                _newLimit.LimitType = eLimitType.LOW_1;
                                break;
                            case 4:
                                _newLimit.LimitType = eLimitType.LOW_2;
                                break;
                            case 5:
                                _newLimit.LimitType = eLimitType.LOW_3;
                                break;
                        }
                        // The accepted text becomes the new baseline, and the tooltip is refreshed
                        // to show the configured value for this row.
                        _lastTextList[e.RowIndex] = (string)textBoxCell.Value;
                        this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = " configured limit \n " + ("" == _configTextList[e.RowIndex] ? "none" : _configTextList[e.RowIndex]);
                        if (_newLimit.ValueChanged) {
                            // Called without a null check, so a handler must be attached to
                            // OnLimitChanged before the user edits a value.
                            this.OnLimitChanged((DataGridViewCell)textBoxCell, _newLimit);
                        }
                    }
                } else {
                    // Invalid input is replaced with the last accepted text. This assignment
                    // raises CellValueChanged again, because the handler is attached.
                    textBoxCell.Value = _lastTextList[e.RowIndex];
                }
            }
        }

        /// <summary>
        /// A click on a checkbox flips its value in code and reports a state-only change. The
        /// reported value is read from the value cell to its right (column + 1), so what is sent is
        /// the text currently shown there.
        /// </summary>
        private void curveLimitDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex != -1 && this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewCheckBoxCell) {
                DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                _newLimit.StateChanged = true;
                _newLimit.ValueChanged = false;
                _newLimit.NewValue = Convert.ToDouble(this.curveLimitDataGridView[e.ColumnIndex + 1, e.RowIndex].Value);
                if (checkBoxCell.Value is bool) {
                    // Example: a checked box (true) becomes false, and false is reported as
                    // NewState. String contents are flipped the same way, and anything else leaves
                    // the cell and NewState unchanged.
                    checkBoxCell.Value = !(bool)checkBoxCell.Value;
                    _newLimit.NewState = (bool)checkBoxCell.Value;
                } else if (checkBoxCell.Value is string) {
                    if ("false" == (string)checkBoxCell.Value) {
                        checkBoxCell.Value = true;
                        _newLimit.NewState = true;
                    } else if ("true" == (string)checkBoxCell.Value) {
                        checkBoxCell.Value = false;
                        _newLimit.NewState = false;
                    }
                }
                // The row-to-type mapping is identical to the one in the value handler.
                switch (e.RowIndex) {
                    case 0:
                        _newLimit.LimitType = eLimitType.HIGH_3;
                        break;
                    case 1:
                        _newLimit.LimitType = eLimitType.HIGH_2;
                        break;
                    case 2:
                        _newLimit.LimitType = eLimitType.HIGH_1;
                        break;
                    case 3:
                        _newLimit.LimitType = eLimitType.LOW_1;
                        break;
                    case 4:
                        _newLimit.LimitType = eLimitType.LOW_2;
                        break;
                    case 5:
                        _newLimit.LimitType = eLimitType.LOW_3;
                        break;
                }
                if (_newLimit.StateChanged) {
                    this.OnLimitChanged((DataGridViewCell)checkBoxCell, _newLimit);
                }
            }
        }

        /// <summary>
        /// A double click on cell content goes through the same toggle-and-report path as a single
        /// click.
        /// </summary>
        private void curveLimitDataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e) {
            this.curveLimitDataGridView_CellContentClick(sender, e);
        }

        /// <summary>
        /// Only value cells can start an edit, because the name column is read-only. The close
        /// button is disabled for the edit's duration, and OnCellEdit, which must have a
        /// subscriber, is raised with true.
        /// </summary>
        private void curveLimitDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
            if (e.RowIndex != -1 && this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell) {
                System.Diagnostics.Trace.WriteLine("Cell Begin Edit");
                this.closeToolStripButton.Enabled = false;
                this.OnCellEdit(sender, true);
            }
        }

        /// <summary>
        /// The close button is enabled again. OnCellEdit receives false when LimitChanged was last
        /// set to true, and true otherwise.
        /// </summary>
        private void curveLimitDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex != -1 && this.curveLimitDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell) {
                System.Diagnostics.Trace.WriteLine("Cell End Edit");
                this.closeToolStripButton.Enabled = true;
                this.OnCellEdit(sender, !m_LimitChanged);
            }
        }


        /// <summary>
        /// The owning view is found by walking up the designer's nesting from the button: tool
        /// strip, header table, main table, inner panel, outer panel, view. These casts only hold
        /// while that nesting stays as InitializeComponent builds it.
        /// </summary>
        private void closeToolStripButton_Click(object sender, EventArgs e) {
            ToolStripButton myToolStripButton = (ToolStripButton)sender;
            ToolStrip myToolStrip = myToolStripButton.Owner;

            TableLayoutPanel myTableLayoutPanel = (TableLayoutPanel)myToolStrip.Parent.Parent;
            Panel myInPanel = (Panel)myTableLayoutPanel.Parent;
            Panel myOutPanel = (Panel)myInPanel.Parent;
            CurveLimitView myCurveLimitView = (CurveLimitView)myOutPanel.Parent;

            // Publishes only when the EventBroker has subscribers. The view's Tag must already
            // hold a CloseLimitViewTagData carrying the measurement id and class.
            if (this.CloseLimitViewEvent != null) {
                CloseLimitViewTagData myTagData =
                        (CloseLimitViewTagData)(myCurveLimitView.Tag);
                CloseLimitViewData myData = new CloseLimitViewData(myCurveLimitView, myTagData.MeasurementId, myTagData.MeasurementClass, false, true);
                this.CloseLimitViewEvent(this, new DataEventArgs<CloseLimitViewData>(myData));
            }
        }

        /// <summary>
        /// Accepts an optional sign, at least one digit, at most one current-culture decimal
        /// separator, and more digits. The separator is escaped inside a character class. With '.',
        /// the inputs "-12", "3.5" and "7." pass, while ".5", "1e3", "1,000" and "" fail.
        /// </summary>
        private bool IsTextRegular(string text) {
            System.Globalization.CultureInfo cInfo = System.Globalization.CultureInfo.CurrentCulture;
            // Only for double or other
            string regularExpresion = @"^[-+]?[0-9]+[\" + cInfo.NumberFormat.NumberDecimalSeparator + "]?[0-9]*$";

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(regularExpresion);
            return reg.IsMatch(text);
        }

        /// <summary>
        /// When disposing, the presenter is disposed together with the designer container, which
        /// owns limitToolTip.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this._presenter != null) {
                    this._presenter.Dispose();
                }

                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel curveLimitOutPanel;
        private System.Windows.Forms.Panel curveLimitInPanel;
        private System.Windows.Forms.ToolTip limitToolTip;
        private System.Windows.Forms.TableLayoutPanel curveLimitTableLayoutPanel;
        private System.Windows.Forms.Label limitLabel;
        private System.Windows.Forms.TableLayoutPanel headerTableLayoutPanel;
        private System.Windows.Forms.DataGridView curveLimitDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn checkBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn textBoxColumn;
        private System.Windows.Forms.ToolStrip closeButtonToolStrip;
        private System.Windows.Forms.ToolStripButton closeToolStripButton;

        /// <summary>
        /// Designer layout. A main table holds the header (a "Limits" label plus the close button)
        /// and the grid. The grid has hidden headers, no user-added or deleted rows, and columns of
        /// width 35 (frozen, read-only name), 25 (checkbox) and 75 (value). CellValueChanged,
        /// CellContentClick, CellContentDoubleClick and the close button's Click are wired here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.curveLimitOutPanel = new System.Windows.Forms.Panel();
            this.curveLimitInPanel = new System.Windows.Forms.Panel();
            this.curveLimitTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.headerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.limitLabel = new System.Windows.Forms.Label();
            this.closeButtonToolStrip = new System.Windows.Forms.ToolStrip();
            this.closeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.curveLimitDataGridView = new System.Windows.Forms.DataGridView();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.textBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.limitToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.curveLimitOutPanel.SuspendLayout();
            this.curveLimitInPanel.SuspendLayout();
            this.curveLimitTableLayoutPanel.SuspendLayout();
            this.headerTableLayoutPanel.SuspendLayout();
            this.closeButtonToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.curveLimitDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // curveLimitOutPanel
            // 
            this.curveLimitOutPanel.Controls.Add(this.curveLimitInPanel);
            this.curveLimitOutPanel.Location = new System.Drawing.Point(4, 4);
            this.curveLimitOutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.curveLimitOutPanel.Name = "curveLimitOutPanel";
            this.curveLimitOutPanel.Size = new System.Drawing.Size(146, 286);
            this.curveLimitOutPanel.TabIndex = 0;
            // 
            // curveLimitInPanel
            // 
            this.curveLimitInPanel.Controls.Add(this.curveLimitTableLayoutPanel);
            this.curveLimitInPanel.Location = new System.Drawing.Point(3, 3);
            this.curveLimitInPanel.Margin = new System.Windows.Forms.Padding(0);
            this.curveLimitInPanel.Name = "curveLimitInPanel";
            this.curveLimitInPanel.Size = new System.Drawing.Size(142, 282);
            this.curveLimitInPanel.TabIndex = 0;
            // 
            // curveLimitTableLayoutPanel
            // 
            this.curveLimitTableLayoutPanel.ColumnCount = 1;
            this.curveLimitTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.curveLimitTableLayoutPanel.Controls.Add(this.headerTableLayoutPanel, 0, 0);
            this.curveLimitTableLayoutPanel.Controls.Add(this.curveLimitDataGridView, 0, 1);
            this.curveLimitTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.curveLimitTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.curveLimitTableLayoutPanel.Name = "curveLimitTableLayoutPanel";
            this.curveLimitTableLayoutPanel.RowCount = 2;
            this.curveLimitTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.curveLimitTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.curveLimitTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.curveLimitTableLayoutPanel.Size = new System.Drawing.Size(142, 282);
            this.curveLimitTableLayoutPanel.TabIndex = 14;
            // 
            // headerTableLayoutPanel
            // 
            this.headerTableLayoutPanel.ColumnCount = 2;
            this.headerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.headerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.headerTableLayoutPanel.Controls.Add(this.limitLabel, 0, 0);
            this.headerTableLayoutPanel.Controls.Add(this.closeButtonToolStrip, 1, 0);
            this.headerTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.headerTableLayoutPanel.Name = "headerTableLayoutPanel";
            this.headerTableLayoutPanel.RowCount = 1;
            this.headerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.headerTableLayoutPanel.Size = new System.Drawing.Size(136, 24);
            this.headerTableLayoutPanel.TabIndex = 0;
            // 
            // limitLabel
            // 
            this.limitLabel.AutoSize = true;
            this.limitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.limitLabel.Location = new System.Drawing.Point(3, 6);
            this.limitLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.limitLabel.Name = "limitLabel";
            this.limitLabel.Size = new System.Drawing.Size(39, 13);
            this.limitLabel.TabIndex = 0;
            this.limitLabel.Text = "Limits";
            // 
            // closeButtonToolStrip
            // 
            this.closeButtonToolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButtonToolStrip.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.closeButtonToolStrip.CanOverflow = false;
            this.closeButtonToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.closeButtonToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.closeButtonToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripButton});
            this.closeButtonToolStrip.Location = new System.Drawing.Point(105, 0);
            this.closeButtonToolStrip.Name = "closeButtonToolStrip";
            this.closeButtonToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.closeButtonToolStrip.Size = new System.Drawing.Size(31, 24);
            this.closeButtonToolStrip.TabIndex = 1;
            this.closeButtonToolStrip.Text = "closeButtonToolStrip";
            // 
            // closeToolStripButton
            // 
            this.closeToolStripButton.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.closeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.closeToolStripButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.closeToolStripButton.Image = global::Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Properties.Resources.WindowClose_br;
            this.closeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.closeToolStripButton.Margin = new System.Windows.Forms.Padding(5, 1, 0, 1);
            this.closeToolStripButton.Name = "closeToolStripButton";
            this.closeToolStripButton.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.closeToolStripButton.Size = new System.Drawing.Size(24, 22);
            this.closeToolStripButton.ToolTipText = "Close limits without save";
            this.closeToolStripButton.Click += new System.EventHandler(this.closeToolStripButton_Click);
            // 
            // curveLimitDataGridView
            // 
            this.curveLimitDataGridView.AllowUserToAddRows = false;
            this.curveLimitDataGridView.AllowUserToDeleteRows = false;
            this.curveLimitDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.curveLimitDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.curveLimitDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.curveLimitDataGridView.ColumnHeadersVisible = false;
            this.curveLimitDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameColumn,
            this.checkBoxColumn,
            this.textBoxColumn});
            this.curveLimitDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.curveLimitDataGridView.Location = new System.Drawing.Point(3, 33);
            this.curveLimitDataGridView.MultiSelect = false;
            this.curveLimitDataGridView.Name = "curveLimitDataGridView";
            this.curveLimitDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.curveLimitDataGridView.RowHeadersVisible = false;
            this.curveLimitDataGridView.RowHeadersWidth = 30;
            this.curveLimitDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.curveLimitDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.curveLimitDataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.curveLimitDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.curveLimitDataGridView.Size = new System.Drawing.Size(136, 246);
            this.curveLimitDataGridView.TabIndex = 1;
            this.curveLimitDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellValueChanged);
            this.curveLimitDataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellContentDoubleClick);
            this.curveLimitDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.curveLimitDataGridView_CellContentClick);
            // 
            // nameColumn
            // 
            this.nameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.nameColumn.Frozen = true;
            this.nameColumn.HeaderText = "Column1";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            this.nameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.nameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.nameColumn.Width = 35;
            // 
            // checkBoxColumn
            // 
            this.checkBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.checkBoxColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxColumn.HeaderText = "Column2";
            this.checkBoxColumn.Name = "checkBoxColumn";
            this.checkBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.checkBoxColumn.Width = 25;
            // 
            // textBoxColumn
            // 
            this.textBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.textBoxColumn.HeaderText = "Column3";
            this.textBoxColumn.Name = "textBoxColumn";
            this.textBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.textBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.textBoxColumn.Width = 75;
            // 
            // limitToolTip
            // 
            this.limitToolTip.AutomaticDelay = 10;
            this.limitToolTip.AutoPopDelay = 10000;
            this.limitToolTip.InitialDelay = 10;
            this.limitToolTip.ReshowDelay = 2;
            this.limitToolTip.ToolTipTitle = "configured limit ";
            this.limitToolTip.UseAnimation = false;
            this.limitToolTip.UseFading = false;
            // 
            // CurveLimitView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.curveLimitOutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CurveLimitView";
            this.Size = new System.Drawing.Size(160, 300);
            this.curveLimitOutPanel.ResumeLayout(false);
            this.curveLimitInPanel.ResumeLayout(false);
            this.curveLimitTableLayoutPanel.ResumeLayout(false);
            this.headerTableLayoutPanel.ResumeLayout(false);
            this.headerTableLayoutPanel.PerformLayout();
            this.closeButtonToolStrip.ResumeLayout(false);
            this.closeButtonToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.curveLimitDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
