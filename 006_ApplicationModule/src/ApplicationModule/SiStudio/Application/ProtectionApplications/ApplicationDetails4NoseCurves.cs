using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
  /// <summary>
  /// Details of a voltage stability (nose) curve: its name, type (1 PMU on a line or 2 PMUs on a
  /// bus), power and voltage limits, the voltages and currents it uses (dropped from the list of
  /// available measurements) and, for a line, the line parameters.
  /// </summary>
  [SmartPart]
  public class ApplicationDetails4NoseCurves : UserControl, IApplicationDetails4NoseCurves
  {
    /// <summary>
    /// Injected through Presenter, which must happen before the control loads; Dispose disposes it
    /// along with the view.
    /// </summary>
    private ApplicationDetails4NoseCurvesPresenter _presenter;

    /// <summary>The ID of the curve shown; null while none is shown.</summary>
    private string _id;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.RadioButton radioBtn1PMU;
    private System.Windows.Forms.RadioButton radioBtn2PMU;
    private System.Windows.Forms.TextBox tbPmax;
    private System.Windows.Forms.TextBox tbUmax;
    private System.Windows.Forms.TextBox tbVI;
    private System.Windows.Forms.TextBox tbCI;
    private System.Windows.Forms.TextBox tbVO;
    private System.Windows.Forms.TextBox tbCO;
    private System.Windows.Forms.TextBox tbR;
    private System.Windows.Forms.TextBox tbX;
    private System.Windows.Forms.TextBox tbG;
    private System.Windows.Forms.TextBox tbB;

    public ApplicationDetails4NoseCurves()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
        // Dereferenced without a check, so the presenter must already be set; it is told before
        // base.OnLoad raises Load.
        _presenter.OnViewReady();
        base.OnLoad(e);
    }

    #region gLeit Handlers

    [EventSubscription("ApplicationDetailsTreeNodeSelected")]
    private void OnTreeNodeSelected(Object sender, EventArgs<string> e)
    {
        // Only events whose sender's text equals the nose curve tree type are handled, and any
        // other sender returns at once; the new, delete and duplicate handlers below use the same
        // check.
        if (sender.ToString() != TreeTypes.NOSECURVE.ToString())
            return;

        _presenter.UpdateAfterTVSelect(e.Data);
        ResetWaitCursor();
    }

    [EventSubscription("ApplicationDetailsTreeNodeNew")]
    private void OnTreeNodeNew(Object sender, EventArgs<string> e)
    {
        if (sender.ToString() != TreeTypes.NOSECURVE.ToString())
            return;

        _presenter.NewNoseCurve(e.Data);
    }

    [EventSubscription("ApplicationDetailsTreeNodeDelete")]
    private void OnTreeNodeDelete(Object sender, EventArgs<string> e)
    {
        if (sender.ToString() != TreeTypes.NOSECURVE.ToString())
            return;

        _presenter.DeleteNoseCurve(e.Data);
    }

    [EventSubscription("ApplicationDetailsTreeNodeDuplicate")]
    private void OnTreeNodeDuplicate(Object sender, EventArgs<string> e)
    {
        if (sender.ToString() != TreeTypes.NOSECURVE.ToString())
            return;

        _presenter.DuplicateNoseCurve(e.Data);
    }
    #endregion

    #region xgMeths

    public void SetWaitCursor()
    {
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }

    public void ResetWaitCursor()
    {
        this.Cursor = System.Windows.Forms.Cursors.Default;
    }

    public void ShowInit(TreeTypes tt)
    {
        // Clearing _id first makes the edit handlers ignore input until a curve is shown; text
        // boxes are emptied, but the radio buttons keep their state.
        _id = null;
        tableLayoutPanel1.Enabled = false;
        foreach (Control control in tableLayoutPanel1.Controls)
        {
            if (control is TextBox)
                control.Text = "";
        }
    }

    public void Show1PMUusingNames(uint id, string Name, double Pmax, double Umax, string VIRefIDname,
                string CIRefIDname, double BMicroSiemens, double GMicroSiemens, double XOhm, double ROhm)
    {
        // Values use the invariant culture, so 0.5 shows as "0.5" in any locale.
        ShowCurve(true, Name, Pmax, Umax, VIRefIDname, CIRefIDname);
        tbB.Text = BMicroSiemens.ToString(CultureInfo.InvariantCulture);
        tbG.Text = GMicroSiemens.ToString(CultureInfo.InvariantCulture);
        tbX.Text = XOhm.ToString(CultureInfo.InvariantCulture);
        tbR.Text = ROhm.ToString(CultureInfo.InvariantCulture);
        // _id is set only after the fields are filled, so the explicit TextChanged call re-checks
        // the name against this curve's ID, which the automatic call during ShowCurve did not yet
        // have.
        _id = id.ToString(CultureInfo.InvariantCulture);
        tbName_TextChanged(tbName, EventArgs.Empty);
    }

    public void Show2PMUusingNames(uint id, string Name, double Pmax, double Umax, string VIRefIDname,
                string CIRefIDname, string VORefIDname, string CORefIDname)
    {
        ShowCurve(false, Name, Pmax, Umax, VIRefIDname, CIRefIDname);
        tbVO.Text = VORefIDname;
        tbCO.Text = CORefIDname;
        _id = id.ToString(CultureInfo.InvariantCulture);
        tbName_TextChanged(tbName, EventArgs.Empty);
    }

    private void ShowCurve(bool line, string Name, double Pmax, double Umax, string VIRefIDname, string CIRefIDname)
    {
        tbName.Text = Name;
        radioBtn1PMU.Checked = line;
        radioBtn2PMU.Checked = !line;
        tbPmax.Text = Pmax.ToString(CultureInfo.InvariantCulture);
        tbUmax.Text = Umax.ToString(CultureInfo.InvariantCulture);
        tbVI.Text = VIRefIDname;
        tbCI.Text = CIRefIDname;
        // Outgoing voltage and current belong only to the bus case, and line parameters only to
        // the line case; for example, line = true enables R, X, G and B and disables VO and CO.
        tbVO.Enabled = tbCO.Enabled = !line;
        tbR.Enabled = tbX.Enabled = tbG.Enabled = tbB.Enabled = line;
        tableLayoutPanel1.Enabled = true;
    }

    #endregion

    #region xgCTRLmeths

    private void tbName_TextChanged(object sender, EventArgs e)
    {
        // An empty name is always marked; a duplicate name is detected only once _id is set.
        tbName.BackColor = tbName.Text.Length < 1 || (_id != null && _presenter.NameIsDuplicate(tbName.Text, _id))
            ? EColors.error : System.Drawing.SystemColors.Window;
    }

    /// <summary>
    /// A name that another curve has already is refused (it stays marked and is not taken over).
    /// </summary>
    private void tbName_Leave(object sender, EventArgs e)
    {
        // Checks again here rather than relying on the colour, so a duplicate name is not passed
        // to the presenter.
        if (_id != null && !_presenter.NameIsDuplicate(tbName.Text, _id))
            _presenter.UpdateAfterTextChanged(_id, NoseCurveTypeOfInfo.Name, tbName.Text);
    }

    private void value_Leave(object sender, EventArgs e)
    {
        // Shared by Pmax, Umax, R, X, G and B: the Tag says which value changed, and the text is
        // passed unparsed.
        if (_id != null)
            _presenter.UpdateAfterTextChanged(_id, (NoseCurveTypeOfInfo)((Control)sender).Tag, ((Control)sender).Text);
    }

    private void radioBtn2PMU_CheckedChanged(object sender, EventArgs e)
    {
        // Only radioBtn2PMU has a handler: both buttons sit in the same container, so switching
        // either one changes its Checked state. The type is sent as the enum name, e.g. "NC2PMU".
        if (_id != null)
            _presenter.UpdateAfterTextChanged(_id, NoseCurveTypeOfInfo.Type, (radioBtn2PMU.Checked ? NoseCurve.NCType.NC2PMU : NoseCurve.NCType.NC1PMU).ToString());
    }

    private void measurement_DragEnter(object sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.Copy;
    }

    /// <summary>
    /// Drop of a measurement onto a voltage or current: taken over only if its unit suits.
    /// </summary>
    private void measurement_DragDrop(object sender, DragEventArgs e)
    {
        // Expects the selected items of a ListView; any other data gives null and the drop is
        // ignored. Only the first selected item is used.
        ListView.SelectedListViewItemCollection dragInfo = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
        if (_id == null || dragInfo == null || dragInfo.Count == 0)
            return;

        ProjectModule.Types.ListViewItemTagData dragInfoTagData = (ProjectModule.Types.ListViewItemTagData)dragInfo[0].Tag;
        NoseCurveTypeOfInfo etype = (NoseCurveTypeOfInfo)((Control)sender).Tag;
        // AllowDragAndDrop compares the field's kind, from its Tag, with the item's unit. The
        // measurement ID goes to the presenter, and this handler does not set the box text.
        if (ApplicationDetails4NoseCurvesPresenter.AllowDragAndDrop(etype, dragInfoTagData.UnitId))
            _presenter.UpdateAfterTextChanged(_id, etype, dragInfoTagData.MeasurementId);
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (null != _presenter) _presenter.Dispose();
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Adds a labelled field as a row of the table.
    /// </summary>
    private TextBox AddField(string label, NoseCurveTypeOfInfo etype, bool measurement)
    {
        TextBox textBox = new TextBox();
        textBox.Name = "tb" + etype;
        textBox.Tag = etype;
        textBox.Dock = DockStyle.Fill;
        if (measurement)
        {
            // Measurement fields cannot be typed in and change only by drag and drop.
            textBox.ReadOnly = true;
            textBox.AllowDrop = true;
            textBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.measurement_DragEnter);
            textBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.measurement_DragDrop);
        }
        else if (etype != NoseCurveTypeOfInfo.Name)
        {
            // Name is skipped because InitializeComponent gives it its own TextChanged and Leave
            // handlers with the duplicate check.
            textBox.Leave += new System.EventHandler(this.value_Leave);
        }
        Label text = new Label();
        text.AutoSize = true;
        text.Anchor = AnchorStyles.Left;
        text.Text = label;
        // Adding the label before the box fills one row of the two-column table, with the label in
        // the fixed 150 pixel column and the box in the stretching one.
        this.tableLayoutPanel1.Controls.Add(text);
        this.tableLayoutPanel1.Controls.Add(textBox);
        return textBox;
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        this.label1 = new System.Windows.Forms.Label();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.radioBtn1PMU = new System.Windows.Forms.RadioButton();
        this.radioBtn2PMU = new System.Windows.Forms.RadioButton();
        this.flowLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // flowLayoutPanel1
        // 
        this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
        this.flowLayoutPanel1.Controls.Add(this.label1);
        this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        this.flowLayoutPanel1.Size = new System.Drawing.Size(468, 18);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
        this.label1.Name = "label1";
        this.label1.Text = "Application Voltage Stability Curve";
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.ColumnCount = 2;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.AutoSize = true;
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.tableLayoutPanel1.Enabled = false;
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
        this.tbName = AddField("Name", NoseCurveTypeOfInfo.Name, false);
        this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
        this.tbName.Leave += new System.EventHandler(this.tbName_Leave);
        this.tableLayoutPanel1.Controls.Add(this.radioBtn1PMU);
        this.tableLayoutPanel1.Controls.Add(this.radioBtn2PMU);
        this.tbPmax = AddField("Pmax [MW]", NoseCurveTypeOfInfo.Pmax, false);
        this.tbUmax = AddField("Umax [kV]", NoseCurveTypeOfInfo.Umax, false);
        this.tbVI = AddField("Voltage in", NoseCurveTypeOfInfo.VI, true);
        this.tbCI = AddField("Current in", NoseCurveTypeOfInfo.CI, true);
        this.tbVO = AddField("Voltage out", NoseCurveTypeOfInfo.VO, true);
        this.tbCO = AddField("Current out", NoseCurveTypeOfInfo.CO, true);
        this.tbR = AddField("Line R [Ohm]", NoseCurveTypeOfInfo.R, false);
        this.tbX = AddField("Line X [Ohm]", NoseCurveTypeOfInfo.X, false);
        this.tbG = AddField("Line G [uS]", NoseCurveTypeOfInfo.G, false);
        this.tbB = AddField("Line B [uS]", NoseCurveTypeOfInfo.B, false);
        // 
        // radioBtn1PMU
        // 
        this.radioBtn1PMU.AutoSize = true;
        this.radioBtn1PMU.Checked = true;
        this.radioBtn1PMU.Name = "radioBtn1PMU";
        this.radioBtn1PMU.Text = "1 PMU (line)";
        // 
        // radioBtn2PMU
        // 
        this.radioBtn2PMU.AutoSize = true;
        this.radioBtn2PMU.Name = "radioBtn2PMU";
        this.radioBtn2PMU.Text = "2 PMUs (bus)";
        this.radioBtn2PMU.CheckedChanged += new System.EventHandler(this.radioBtn2PMU_CheckedChanged);
        // 
        // ApplicationDetails4NoseCurves
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.flowLayoutPanel1);
        this.Name = "ApplicationDetails4NoseCurves";
        this.Size = new System.Drawing.Size(468, 534);
        this.flowLayoutPanel1.ResumeLayout(false);
        this.flowLayoutPanel1.PerformLayout();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion

    [CreateNew]
    public ApplicationDetails4NoseCurvesPresenter Presenter
    {
        get { return _presenter; }
        set
        {
            _presenter = value;
            // The back reference lets the presenter reach this view.
            _presenter.View = this;
        }
    }
  }
}
