/*
 * A user control that shows and edits the settings of a power swing recognition application,
 * driven by a presenter that the object builder injects. Project-explorer tree events arrive
 * through the event broker. Each handler drops events whose sender text differs from
 * TreeTypes.ApplicationProtection4PSR and passes the node string to the presenter. The presenter
 * calls back the Show* methods to fill the text boxes, check boxes and the input and mode grids.
 * The Presenter property must be set before the control loads, because OnLoad calls into the
 * presenter. Dragging measurement list-view items onto the input grid stores their measurement ids
 * after a unit check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
  /// <summary>
  /// Registered as a smart part so the composite UI can show it in a workspace; it implements
  /// IApplicationDetails4PSRs, the view contract the presenter talks to.
  /// </summary>
  [SmartPart]
  public class ApplicationDetails4PSRs : UserControl, IApplicationDetails4PSRs
  {
    
    /// <summary>
    /// Null until the Presenter setter runs; every handler and OnLoad dereference it without a
    /// check.
    /// </summary>
    private ApplicationDetails4PSRsPresenter             _presenter;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel panelLower;
    private System.Windows.Forms.Panel panelUpper;
    private System.Windows.Forms.CheckBox cbISD4PSR;
    private System.Windows.Forms.CheckBox cbPSRaktiv;
    private System.Windows.Forms.Label LNamePSR;
    private System.Windows.Forms.TextBox TBnamePSR;
    private System.Windows.Forms.CheckBox cbPSRsaktiv;
    private System.Windows.Forms.Label LName;
    private System.Windows.Forms.TextBox TBNamePSRs;
    private System.Windows.Forms.RadioButton radioBtnPhaseAngle;
    private System.Windows.Forms.RadioButton radioBtnActivePower;
    private System.Windows.Forms.DataGridView dgvInput;
    private System.Windows.Forms.DataGridViewTextBoxColumn Inputs;
    private System.Windows.Forms.DataGridViewTextBoxColumn Voltage;
    private System.Windows.Forms.DataGridViewTextBoxColumn Current;
    private System.Windows.Forms.NumericUpDown numericUpDownModes;
    private System.Windows.Forms.Label LNoOfModes;
    private System.Windows.Forms.Label LOutputs;
    private System.Windows.Forms.DataGridView dgvModes;
    private System.Windows.Forms.CheckBox cbISD4Job;
    private System.Windows.Forms.CheckBox cbJobActive;
    private System.Windows.Forms.Label LNameJob;
    private System.Windows.Forms.TextBox TBnameJob;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private System.Windows.Forms.DataGridViewCheckBoxColumn Active;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbL3;
    private System.Windows.Forms.DataGridViewTextBoxColumn L3;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbL2;
    private System.Windows.Forms.DataGridViewTextBoxColumn L2;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbL1;
    private System.Windows.Forms.DataGridViewTextBoxColumn L1;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbH1;
    private System.Windows.Forms.DataGridViewTextBoxColumn H1;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbH2;
    private System.Windows.Forms.DataGridViewTextBoxColumn H2;
    private System.Windows.Forms.DataGridViewCheckBoxColumn cbH3;
    private System.Windows.Forms.DataGridViewTextBoxColumn H3;

      /// <summary>
      /// Only builds the controls; property injection of the presenter happens after construction,
      /// so the presenter must not be used here.
      /// </summary>
      public ApplicationDetails4PSRs()
    {
      InitializeComponent();
      

    }

    protected override void OnLoad(EventArgs e)
    {
        // Runs before base.OnLoad, so the presenter fills the controls before any Load event
        // handlers attached to this control run.
        _presenter.OnViewReady();
        base.OnLoad(e);             
    }

    private void ApplicatonDetails_Load(object sender, EventArgs e)
    {
    }

    private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
    {

    }

    #region gLeit Handlers

    //      -------------------------------------------------------------------------------------------
    /// <summary>
    /// Signal: Treenode in Tree View 'Project Explorer' selected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Das Message Object im Format (TreeNode + "|" + FileName)</param>
    ///         -------------------------------------------------------------------------------------------
    [EventSubscription("ApplicationDetailsTreeNodeSelected")]
    private void OnTreeNodeSelected(Object sender, EventArgs<string> e)
    {
        // ---- default ----
        ShowInit(TreeTypes.ApplicationProtectionISD);

        // ShowInit has already hidden the control by this point, so a selection of any other tree
        // type leaves this view hidden. The sender is matched by its ToString text against the
        // enum name.
        if (sender.ToString() != TreeTypes.ApplicationProtection4PSR.ToString())
            return;



        try
        {
            // Exceptions are shown in a dialog and not rethrown, so a failed update does not
            // escape the event broker and the cursor reset below still runs.
            _presenter.UpdateAfterTVSelect(e.Data.ToString());
        }
        catch (Exception ex)
        {
            ErrorInfoHandler.Show(ex.Message,
                                   " UpdateAfterTVSelect (ISD) ");
        }


        // Reached after both success and a caught failure; it also clears a wait cursor left by
        // OnTreeNodeDuplicate or SetWaitCursor.
        ResetWaitCursor();
    }

    //      -------------------------------------------------------------------------------------------
    /// <summary>
    /// Signal: Neuer Knoten im 'Project Explorer' angelegt
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    ///         -------------------------------------------------------------------------------------------
    [EventSubscription("ApplicationDetailsTreeNodeNew")]
    private void OnTreeNodeNew(Object sender, EventArgs<string> e)
    {
        // ---- default --
        if (sender.ToString() != TreeTypes.ApplicationProtection4PSR.ToString())
            return;


        // A new node for this tree type is only logged under the ApplicationModule category; the
        // view and presenter are not changed.
        var logEntry = new LogEntry();
        logEntry.Categories.Add("ApplicationModule");
        logEntry.Message = "ApplicationDetails4PSRSs OnTreeNodeNew " + e.Data.ToString();
        Logger.Write(logEntry);
    }

    //      -------------------------------------------------------------------------------------------
    /// <summary>
    /// Signal: Treenode 'Delete' im 'Project Explorer'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    ///         -------------------------------------------------------------------------------------------
    [EventSubscription("ApplicationDetailsTreeNodeDelete")]
    private void OnTreeNodeDelete(Object sender, EventArgs<string> e)
    {
        // ---- default --
        if (sender.ToString() != TreeTypes.ApplicationProtection4PSR.ToString())
            return;

        try
        {
            // The node string is passed through unchanged; the presenter decides what is deleted.
            _presenter.DeletePSR(e.Data.ToString());
        }
        catch (Exception ex)
        {
            ErrorInfoHandler.Show(" Severe Error in ApplicationDetails4PSRs " +
                                   ex.Message,
                                   "OnTreeNodeDelete");
        }
    }

    //      -------------------------------------------------------------------------------------------
    /// <summary>
    /// Signal: Treenode 'Duplicate' im 'Project Explorer'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    ///         -------------------------------------------------------------------------------------------
    [EventSubscription("ApplicationDetailsTreeNodeDuplicate")]
    private void OnTreeNodeDuplicate(Object sender, EventArgs<string> e)
    {
        // ---- default --
        if (sender.ToString() != TreeTypes.ApplicationProtection4PSR.ToString())
            return;

        // IndexOf is a substring test, so any node string that contains NodeTree.ROOT anywhere,
        // not only the root itself, is not duplicated.
        if (e.Data.ToString().IndexOf(Common.Library.NodeTree.ROOT)>=0)
            return;

        try
        {
            // The wait cursor stays until ResetWaitCursor is called, for example by the next tree
            // selection; this handler does not restore it on success or failure.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            _presenter.DuplicatePSR(e.Data.ToString());
        }
        catch (Exception ex)
        {
            ErrorInfoHandler.Show("Severe Error in ApplicationDetails4PSRs " +
                                  ex.Message,
                                  "OnTreeNodeDuplicate");
        }
    }
     #endregion    
    
    #region xgMeths

    /// <summary>
    /// set Cursor Appearance to Wait
    /// </summary>
    public void SetWaitCursor()
    {
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
    }

    /// <summary>
    /// set Cursor Appearance to Default
    /// </summary>
    public void ResetWaitCursor()
    {
        this.Cursor = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// The tree type argument is ignored; the call only hides the control.
    /// </summary>
    public void ShowInit(TreeTypes tt)
    {
        this.Visible = false;
    }

    /// <summary>
    /// Fills the fields for the whole group and for the selected item. cbPSRsaktiv is not set here.
    /// </summary>
    public void ShowGeneralInformation4thisPSR(string Name4ALL_PSRs, 
                                                string NamePSR,
                                                bool bIsActivePSR,
                                                bool bIsEnabledISD4PSR
                                                )
    {
        this.TBNamePSRs.Text = Name4ALL_PSRs;
        this.TBnamePSR.Text = NamePSR;
        this.cbISD4PSR.Checked = bIsEnabledISD4PSR;
        this.cbPSRaktiv.Checked = bIsActivePSR;
    }

    public void ShowGeneralInformation4thisJob(string Name4Job,
                                                bool bIsEnabledISD4Job,
                                                bool bIsActiveJob,
                                                bool bActivePower
                                                )
    {
        TBnameJob.Text = Name4Job;
        cbJobActive.Checked = bIsActiveJob;
        cbISD4Job.Checked = bIsEnabledISD4Job;
        radioBtnActivePower.Checked = bActivePower;
        // Both buttons are set explicitly. A change of radioBtnPhaseAngle.Checked also raises its
        // CheckedChanged handler, which sets the same header.
        radioBtnPhaseAngle.Checked = !bActivePower;

        // Repeats the handler's mapping so the header is right even when the radio state did not
        // change and no event fired. true gives "Current" and false gives "Voltage".
        Current.HeaderText = (bActivePower) ? "Current" : "Voltage";


    }

    /// <summary>
    /// Appends one row per call and never clears the grid, so repeated calls add rows. Values go to
    /// columns 0 to 2: Inputs, Voltage and Current.
    /// </summary>
    public void ShowInput(string sInput, uint Voltage, uint VoltageOrCurrent)
    {
        int idx = dgvInput.Rows.Add();
        dgvInput.Rows[idx].Cells[0].Value = sInput;
        dgvInput.Rows[idx].Cells[1].Value = Voltage;
        dgvInput.Rows[idx].Cells[2].Value = VoltageOrCurrent;
    }

    /// <summary>
    /// Column layout of dgvModes: 0 Mode, 1 Type, 2 Name, 3 Active (left unset here), then check
    /// box and value pairs for Min3, Min2, Min1, Max1, Max2 and Max3. arrayactive[i] goes to column
    /// 4+2i and HL[i] to column 5+2i; for example, i=3 fills 10 (cbH1) and 11 (Max1). Both arrays
    /// need at least six elements, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public void ShowOutput(string modeNr, string PhysType, string Name, double[] HL, bool[] arrayactive)
    {
          int idx = dgvModes.Rows.Add();
          dgvModes.Rows[idx].Cells[0].Value = modeNr;
          dgvModes.Rows[idx].Cells[1].Value = PhysType;
          dgvModes.Rows[idx].Cells[2].Value = Name;
          dgvModes.Rows[idx].Cells[4].Value = arrayactive[0];
          dgvModes.Rows[idx].Cells[6].Value = arrayactive[1]; 
          dgvModes.Rows[idx].Cells[8].Value = arrayactive[2]; 
          dgvModes.Rows[idx].Cells[10].Value = arrayactive[3];
          dgvModes.Rows[idx].Cells[12].Value = arrayactive[4];
          dgvModes.Rows[idx].Cells[14].Value = arrayactive[5];
          dgvModes.Rows[idx].Cells[5].Value = HL[0];
          dgvModes.Rows[idx].Cells[7].Value = HL[1]; 
          dgvModes.Rows[idx].Cells[9].Value = HL[2]; 
          dgvModes.Rows[idx].Cells[11].Value = HL[3]; 
          dgvModes.Rows[idx].Cells[13].Value = HL[4]; 
          dgvModes.Rows[idx].Cells[15].Value = HL[5];
    }

    #endregion     
    
    #region xgCTRLmeths

    
    
    /// <summary>
    /// Drop of a measurement onto an input cell: taken over only if its unit
    /// suits the target column (voltage, or voltage/current depending on the selected mode)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgvInput_DragDrop(object sender, DragEventArgs e)
    {

        // Only drops carrying a ListView.SelectedListViewItemCollection are used; other data
        // formats give null and the drop is ignored.
        ListView.SelectedListViewItemCollection dragInfo = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));

        if (dragInfo == null || dragInfo.Count == 0)
            return;

        // DragEventArgs gives screen coordinates, and HitTest needs client coordinates. Outside a
        // cell, for example on the header row, RowIndex or ColumnIndex is -1.
        Point cp = dgvInput.PointToClient(new Point(e.X, e.Y));


        int rowI = dgvInput.HitTest(cp.X, cp.Y).RowIndex;
        int columnI = dgvInput.HitTest(cp.X, cp.Y).ColumnIndex;

        // columnI > 0 also rejects the read-only Inputs column 0.
        if (rowI > -1 & columnI > 0)
        {


            // Only the first dragged item is taken; its Tag must be a ListViewItemTagData, or the
            // cast throws.
            ProjectModule.Types.ListViewItemTagData dragInfoTagData = (ProjectModule.Types.ListViewItemTagData)dragInfo[0].Tag;

            // Column 1 takes only measurements whose unit passes the presenter's voltage check;
            // rejected drops leave the cell unchanged without a message.
            if (columnI == 1)   // nur voltage
            {
                if (ApplicationDetails4PSRsPresenter.AllowDragAndDropVoltage(dragInfoTagData.UnitId))
                {
                    dgvInput.Rows[rowI].Cells[columnI].Value = dragInfoTagData.MeasurementId;

                }
            }
            else if (columnI == 2) //Voltage or current je nach selektiertem Mode
            {
                // The unit check for column 2 follows the radio buttons. With Phase Angle selected
                // it checks for voltage, otherwise for current, matching the header text set by
                // radioBtnPhaseAngle_CheckedChanged.
                bool bUsingVoltage = radioBtnPhaseAngle.Checked;

                if (bUsingVoltage)
                {
                    if (ApplicationDetails4PSRsPresenter.AllowDragAndDropVoltage(dragInfoTagData.UnitId))
                    {
                        dgvInput.Rows[rowI].Cells[columnI].Value = dragInfoTagData.MeasurementId;

                    }

                }
                else
                {
                    if (ApplicationDetails4PSRsPresenter.AllowDragAndDropCurrent(dragInfoTagData.UnitId))
                    {
                        dgvInput.Rows[rowI].Cells[columnI].Value = dragInfoTagData.MeasurementId;

                    }

                }

            }
        }
    }
          

    private void dgvInput_DragEnter(object sender, DragEventArgs e)
    {
        // Accepts every drag regardless of its data; all filtering happens in dgvInput_DragDrop.
        e.Effect = DragDropEffects.Copy;
    }

    /// <summary>
    /// Only this button has a handler. The two buttons share panelUpper and exclude each other, so
    /// this event fires on every switch in either direction.
    /// </summary>
    private void radioBtnPhaseAngle_CheckedChanged(object sender, EventArgs e)
    {
        if (radioBtnPhaseAngle.Checked)
        {
            Current.HeaderText = "Voltage";
 
        }
        else
        {
             Current.HeaderText = "Current";
        }
    }
    #endregion  

      /// <summary>
      /// The view disposes its presenter, so the presenter lives as long as this control.
      /// </summary>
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
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
          this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
          this.label1 = new System.Windows.Forms.Label();
          this.panelLower = new System.Windows.Forms.Panel();
          this.dgvModes = new System.Windows.Forms.DataGridView();
          this.numericUpDownModes = new System.Windows.Forms.NumericUpDown();
          this.LNoOfModes = new System.Windows.Forms.Label();
          this.LOutputs = new System.Windows.Forms.Label();
          this.panelUpper = new System.Windows.Forms.Panel();
          this.cbISD4Job = new System.Windows.Forms.CheckBox();
          this.cbJobActive = new System.Windows.Forms.CheckBox();
          this.LNameJob = new System.Windows.Forms.Label();
          this.TBnameJob = new System.Windows.Forms.TextBox();
          this.dgvInput = new System.Windows.Forms.DataGridView();
          this.Inputs = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.Voltage = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.Current = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.radioBtnPhaseAngle = new System.Windows.Forms.RadioButton();
          this.radioBtnActivePower = new System.Windows.Forms.RadioButton();
          this.cbISD4PSR = new System.Windows.Forms.CheckBox();
          this.cbPSRaktiv = new System.Windows.Forms.CheckBox();
          this.LNamePSR = new System.Windows.Forms.Label();
          this.TBnamePSR = new System.Windows.Forms.TextBox();
          this.cbPSRsaktiv = new System.Windows.Forms.CheckBox();
          this.LName = new System.Windows.Forms.Label();
          this.TBNamePSRs = new System.Windows.Forms.TextBox();
          this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.Active = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.cbL3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.L3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.cbL2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.L2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.cbL1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.L1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.cbH1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.H1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.cbH2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.H2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.cbH3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
          this.H3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
          this.tableLayoutPanel1.SuspendLayout();
          this.flowLayoutPanel1.SuspendLayout();
          this.panelLower.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.dgvModes)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.numericUpDownModes)).BeginInit();
          this.panelUpper.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.dgvInput)).BeginInit();
          this.SuspendLayout();
          // 
          // tableLayoutPanel1
          // 
          this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.tableLayoutPanel1.AutoSize = true;
          this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
          this.tableLayoutPanel1.ColumnCount = 1;
          this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
          this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
          this.tableLayoutPanel1.Controls.Add(this.panelLower, 0, 2);
          this.tableLayoutPanel1.Controls.Add(this.panelUpper, 0, 1);
          this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
          this.tableLayoutPanel1.Name = "tableLayoutPanel1";
          this.tableLayoutPanel1.RowCount = 3;
          this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
          this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
          this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
          this.tableLayoutPanel1.Size = new System.Drawing.Size(369, 403);
          this.tableLayoutPanel1.TabIndex = 4;
          this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
          // 
          // flowLayoutPanel1
          // 
          this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
          this.flowLayoutPanel1.Controls.Add(this.label1);
          this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.flowLayoutPanel1.Location = new System.Drawing.Point(1, 1);
          this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
          this.flowLayoutPanel1.Name = "flowLayoutPanel1";
          this.flowLayoutPanel1.Size = new System.Drawing.Size(367, 18);
          this.flowLayoutPanel1.TabIndex = 3;
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
          this.label1.Location = new System.Drawing.Point(3, 2);
          this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(219, 13);
          this.label1.TabIndex = 0;
          this.label1.Text = "Application Power Swing Recognition";
          // 
          // panelLower
          // 
          this.panelLower.AutoSize = true;
          this.panelLower.Controls.Add(this.dgvModes);
          this.panelLower.Controls.Add(this.numericUpDownModes);
          this.panelLower.Controls.Add(this.LNoOfModes);
          this.panelLower.Controls.Add(this.LOutputs);
          this.panelLower.Dock = System.Windows.Forms.DockStyle.Fill;
          this.panelLower.Location = new System.Drawing.Point(4, 224);
          this.panelLower.Name = "panelLower";
          this.panelLower.Size = new System.Drawing.Size(361, 175);
          this.panelLower.TabIndex = 5;
          // 
          // dgvModes
          // 
          this.dgvModes.AllowDrop = true;
          this.dgvModes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.dgvModes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
          this.dgvModes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.Active,
            this.cbL3,
            this.L3,
            this.cbL2,
            this.L2,
            this.cbL1,
            this.L1,
            this.cbH1,
            this.H1,
            this.cbH2,
            this.H2,
            this.cbH3,
            this.H3});
          this.dgvModes.Location = new System.Drawing.Point(0, 39);
          this.dgvModes.Name = "dgvModes";
          this.dgvModes.Size = new System.Drawing.Size(361, 97);
          this.dgvModes.TabIndex = 24;
          // 
          // numericUpDownModes
          // 
          this.numericUpDownModes.Location = new System.Drawing.Point(221, 17);
          this.numericUpDownModes.Name = "numericUpDownModes";
          this.numericUpDownModes.Size = new System.Drawing.Size(50, 20);
          this.numericUpDownModes.TabIndex = 23;
          // 
          // LNoOfModes
          // 
          this.LNoOfModes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.LNoOfModes.AutoSize = true;
          this.LNoOfModes.BackColor = System.Drawing.SystemColors.Control;
          this.LNoOfModes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LNoOfModes.Location = new System.Drawing.Point(96, 17);
          this.LNoOfModes.Name = "LNoOfModes";
          this.LNoOfModes.Size = new System.Drawing.Size(78, 13);
          this.LNoOfModes.TabIndex = 22;
          this.LNoOfModes.Text = "No of modes";
          this.LNoOfModes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // LOutputs
          // 
          this.LOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.LOutputs.AutoSize = true;
          this.LOutputs.BackColor = System.Drawing.SystemColors.Control;
          this.LOutputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LOutputs.Location = new System.Drawing.Point(24, 17);
          this.LOutputs.Name = "LOutputs";
          this.LOutputs.Size = new System.Drawing.Size(51, 13);
          this.LOutputs.TabIndex = 21;
          this.LOutputs.Text = "Outputs";
          this.LOutputs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // panelUpper
          // 
          this.panelUpper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.panelUpper.Controls.Add(this.cbISD4Job);
          this.panelUpper.Controls.Add(this.cbJobActive);
          this.panelUpper.Controls.Add(this.LNameJob);
          this.panelUpper.Controls.Add(this.TBnameJob);
          this.panelUpper.Controls.Add(this.dgvInput);
          this.panelUpper.Controls.Add(this.radioBtnPhaseAngle);
          this.panelUpper.Controls.Add(this.radioBtnActivePower);
          this.panelUpper.Controls.Add(this.cbISD4PSR);
          this.panelUpper.Controls.Add(this.cbPSRaktiv);
          this.panelUpper.Controls.Add(this.LNamePSR);
          this.panelUpper.Controls.Add(this.TBnamePSR);
          this.panelUpper.Controls.Add(this.cbPSRsaktiv);
          this.panelUpper.Controls.Add(this.LName);
          this.panelUpper.Controls.Add(this.TBNamePSRs);
          this.panelUpper.Location = new System.Drawing.Point(4, 23);
          this.panelUpper.Name = "panelUpper";
          this.panelUpper.Size = new System.Drawing.Size(361, 194);
          this.panelUpper.TabIndex = 6;
          // 
          // cbISD4Job
          // 
          this.cbISD4Job.AutoSize = true;
          this.cbISD4Job.Location = new System.Drawing.Point(310, 68);
          this.cbISD4Job.Name = "cbISD4Job";
          this.cbISD4Job.Size = new System.Drawing.Size(44, 17);
          this.cbISD4Job.TabIndex = 24;
          this.cbISD4Job.Text = "ISD";
          this.cbISD4Job.UseVisualStyleBackColor = true;
          // 
          // cbJobActive
          // 
          this.cbJobActive.AutoSize = true;
          this.cbJobActive.Location = new System.Drawing.Point(249, 69);
          this.cbJobActive.Name = "cbJobActive";
          this.cbJobActive.Size = new System.Drawing.Size(55, 17);
          this.cbJobActive.TabIndex = 23;
          this.cbJobActive.Text = "Active";
          this.cbJobActive.UseVisualStyleBackColor = true;
          // 
          // LNameJob
          // 
          this.LNameJob.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.LNameJob.AutoSize = true;
          this.LNameJob.BackColor = System.Drawing.SystemColors.Control;
          this.LNameJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LNameJob.Location = new System.Drawing.Point(24, 71);
          this.LNameJob.Name = "LNameJob";
          this.LNameJob.Size = new System.Drawing.Size(39, 13);
          this.LNameJob.TabIndex = 22;
          this.LNameJob.Text = "Name";
          this.LNameJob.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // TBnameJob
          // 
          this.TBnameJob.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)));
          this.TBnameJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.TBnameJob.Location = new System.Drawing.Point(82, 67);
          this.TBnameJob.Name = "TBnameJob";
          this.TBnameJob.Size = new System.Drawing.Size(150, 20);
          this.TBnameJob.TabIndex = 21;
          // 
          // dgvInput
          // 
          this.dgvInput.AllowDrop = true;
          this.dgvInput.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
          this.dgvInput.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Inputs,
            this.Voltage,
            this.Current});
          this.dgvInput.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.dgvInput.Location = new System.Drawing.Point(0, 116);
          this.dgvInput.Name = "dgvInput";
          this.dgvInput.Size = new System.Drawing.Size(361, 78);
          this.dgvInput.TabIndex = 20;
          this.dgvInput.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvInput_DragEnter);
          this.dgvInput.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvInput_DragDrop);
          // 
          // Inputs
          // 
          this.Inputs.HeaderText = "Inputs";
          this.Inputs.Name = "Inputs";
          this.Inputs.ReadOnly = true;
          // 
          // Voltage
          // 
          this.Voltage.HeaderText = "Voltage";
          this.Voltage.Name = "Voltage";
          // 
          // Current
          // 
          this.Current.HeaderText = "Current";
          this.Current.Name = "Current";
          // 
          // radioBtnPhaseAngle
          // 
          this.radioBtnPhaseAngle.AutoSize = true;
          this.radioBtnPhaseAngle.Checked = true;
          this.radioBtnPhaseAngle.Location = new System.Drawing.Point(138, 93);
          this.radioBtnPhaseAngle.Name = "radioBtnPhaseAngle";
          this.radioBtnPhaseAngle.Size = new System.Drawing.Size(85, 17);
          this.radioBtnPhaseAngle.TabIndex = 19;
          this.radioBtnPhaseAngle.TabStop = true;
          this.radioBtnPhaseAngle.Text = "Phase Angle";
          this.radioBtnPhaseAngle.UseVisualStyleBackColor = true;
          this.radioBtnPhaseAngle.CheckedChanged += new System.EventHandler(this.radioBtnPhaseAngle_CheckedChanged);
          // 
          // radioBtnActivePower
          // 
          this.radioBtnActivePower.AutoSize = true;
          this.radioBtnActivePower.Location = new System.Drawing.Point(44, 93);
          this.radioBtnActivePower.Name = "radioBtnActivePower";
          this.radioBtnActivePower.Size = new System.Drawing.Size(88, 17);
          this.radioBtnActivePower.TabIndex = 18;
          this.radioBtnActivePower.Text = "Active Power";
          this.radioBtnActivePower.UseVisualStyleBackColor = true;
          // 
          // cbISD4PSR
          // 
          this.cbISD4PSR.AutoSize = true;
          this.cbISD4PSR.Location = new System.Drawing.Point(311, 42);
          this.cbISD4PSR.Name = "cbISD4PSR";
          this.cbISD4PSR.Size = new System.Drawing.Size(44, 17);
          this.cbISD4PSR.TabIndex = 17;
          this.cbISD4PSR.Text = "ISD";
          this.cbISD4PSR.UseVisualStyleBackColor = true;
          // 
          // cbPSRaktiv
          // 
          this.cbPSRaktiv.AutoSize = true;
          this.cbPSRaktiv.Location = new System.Drawing.Point(250, 43);
          this.cbPSRaktiv.Name = "cbPSRaktiv";
          this.cbPSRaktiv.Size = new System.Drawing.Size(55, 17);
          this.cbPSRaktiv.TabIndex = 15;
          this.cbPSRaktiv.Text = "Active";
          this.cbPSRaktiv.UseVisualStyleBackColor = true;
          // 
          // LNamePSR
          // 
          this.LNamePSR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.LNamePSR.AutoSize = true;
          this.LNamePSR.BackColor = System.Drawing.SystemColors.Control;
          this.LNamePSR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LNamePSR.Location = new System.Drawing.Point(24, 43);
          this.LNamePSR.Name = "LNamePSR";
          this.LNamePSR.Size = new System.Drawing.Size(39, 13);
          this.LNamePSR.TabIndex = 16;
          this.LNamePSR.Text = "Name";
          this.LNamePSR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // TBnamePSR
          // 
          this.TBnamePSR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)));
          this.TBnamePSR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.TBnamePSR.Location = new System.Drawing.Point(82, 39);
          this.TBnamePSR.Name = "TBnamePSR";
          this.TBnamePSR.Size = new System.Drawing.Size(150, 20);
          this.TBnamePSR.TabIndex = 14;
          // 
          // cbPSRsaktiv
          // 
          this.cbPSRsaktiv.AutoSize = true;
          this.cbPSRsaktiv.Location = new System.Drawing.Point(249, 15);
          this.cbPSRsaktiv.Name = "cbPSRsaktiv";
          this.cbPSRsaktiv.Size = new System.Drawing.Size(55, 17);
          this.cbPSRsaktiv.TabIndex = 12;
          this.cbPSRsaktiv.Text = "Active";
          this.cbPSRsaktiv.UseVisualStyleBackColor = true;
          // 
          // LName
          // 
          this.LName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.LName.AutoSize = true;
          this.LName.BackColor = System.Drawing.SystemColors.Control;
          this.LName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.LName.Location = new System.Drawing.Point(23, 15);
          this.LName.Name = "LName";
          this.LName.Size = new System.Drawing.Size(39, 13);
          this.LName.TabIndex = 13;
          this.LName.Text = "Name";
          this.LName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // TBNamePSRs
          // 
          this.TBNamePSRs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)));
          this.TBNamePSRs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.TBNamePSRs.Location = new System.Drawing.Point(81, 11);
          this.TBNamePSRs.Name = "TBNamePSRs";
          this.TBNamePSRs.Size = new System.Drawing.Size(150, 20);
          this.TBNamePSRs.TabIndex = 11;
          // 
          // dataGridViewTextBoxColumn1
          // 
          this.dataGridViewTextBoxColumn1.HeaderText = "Mode";
          this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
          this.dataGridViewTextBoxColumn1.ReadOnly = true;
          this.dataGridViewTextBoxColumn1.Width = 80;
          // 
          // dataGridViewTextBoxColumn2
          // 
          this.dataGridViewTextBoxColumn2.HeaderText = "Type";
          this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
          this.dataGridViewTextBoxColumn2.Width = 80;
          // 
          // dataGridViewTextBoxColumn3
          // 
          this.dataGridViewTextBoxColumn3.HeaderText = "Name";
          this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
          // 
          // Active
          // 
          this.Active.DividerWidth = 5;
          this.Active.HeaderText = "Active";
          this.Active.Name = "Active";
          this.Active.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.Active.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.Active.Width = 50;
          // 
          // cbL3
          // 
          this.cbL3.HeaderText = "";
          this.cbL3.Name = "cbL3";
          this.cbL3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbL3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbL3.Width = 30;
          // 
          // L3
          // 
          this.L3.HeaderText = "Min3";
          this.L3.Name = "L3";
          this.L3.Width = 50;
          // 
          // cbL2
          // 
          this.cbL2.HeaderText = "";
          this.cbL2.Name = "cbL2";
          this.cbL2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbL2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbL2.Width = 30;
          // 
          // L2
          // 
          this.L2.HeaderText = "Min2";
          this.L2.Name = "L2";
          this.L2.Width = 50;
          // 
          // cbL1
          // 
          this.cbL1.HeaderText = "";
          this.cbL1.Name = "cbL1";
          this.cbL1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbL1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbL1.Width = 30;
          // 
          // L1
          // 
          this.L1.HeaderText = "Min1";
          this.L1.Name = "L1";
          this.L1.Width = 50;
          // 
          // cbH1
          // 
          this.cbH1.HeaderText = "";
          this.cbH1.Name = "cbH1";
          this.cbH1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbH1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbH1.Width = 30;
          // 
          // H1
          // 
          this.H1.HeaderText = "Max1";
          this.H1.Name = "H1";
          this.H1.Width = 50;
          // 
          // cbH2
          // 
          this.cbH2.HeaderText = "";
          this.cbH2.Name = "cbH2";
          this.cbH2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbH2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbH2.Width = 30;
          // 
          // H2
          // 
          this.H2.HeaderText = "Max2";
          this.H2.Name = "H2";
          this.H2.Width = 50;
          // 
          // cbH3
          // 
          this.cbH3.HeaderText = "";
          this.cbH3.Name = "cbH3";
          this.cbH3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
          this.cbH3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
          this.cbH3.Width = 30;
          // 
          // H3
          // 
          this.H3.HeaderText = "Max3";
          this.H3.Name = "H3";
          this.H3.Width = 50;
          // 
          // ApplicationDetails4PSRs
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.tableLayoutPanel1);
          this.Name = "ApplicationDetails4PSRs";
          this.Size = new System.Drawing.Size(369, 403);
          this.Load += new System.EventHandler(this.ApplicatonDetails_Load);
          this.tableLayoutPanel1.ResumeLayout(false);
          this.tableLayoutPanel1.PerformLayout();
          this.flowLayoutPanel1.ResumeLayout(false);
          this.flowLayoutPanel1.PerformLayout();
          this.panelLower.ResumeLayout(false);
          this.panelLower.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.dgvModes)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.numericUpDownModes)).EndInit();
          this.panelUpper.ResumeLayout(false);
          this.panelUpper.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.dgvInput)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

      }
      #endregion

      /// <summary>
      /// CreateNew makes the object builder build a fresh presenter and assign it here. The setter
      /// links the presenter back to this view, so assigning null throws.
      /// </summary>
      [CreateNew]
      public ApplicationDetails4PSRsPresenter Presenter
      {
          get { return _presenter; }
          set
          {
              _presenter = value;
              _presenter.View = this;
          }
      }
  }
}
