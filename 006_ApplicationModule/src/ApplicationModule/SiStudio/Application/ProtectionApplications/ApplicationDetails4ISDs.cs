/*
 * Edits an islanding detection (ISD) through its presenter. Tree events from the broker are shared
 * by all application kinds, so each handler acts only when the sender's text equals the ISD tree
 * type. The _id field gates every edit. ShowInit clears it, and ShowGeneralInformation4thisISD
 * sets it only after the controls are filled. Change events raised while the view fills itself
 * therefore never reach the presenter. Text boxes report on Leave and check boxes on
 * CheckedChanged, each passing the ISDsTypeOfInfo held in its Tag. Sites are edited in the grid
 * and by dropping measurements onto it.
 */
using System;
using System.Drawing;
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
  /// Details of an islanding detection (ISD): its name and activation, the limits and hold times of
  /// its frequency job (f) and frequency change job (df/dt), and its sites with their f and df/dt
  /// measurements, which are dropped from the list of available measurements.
  /// </summary>
  [SmartPart]
  public class ApplicationDetails4ISDs : UserControl, IApplicationDetails4ISDs
  {
    /// <summary>
    /// Created by CompositeUI through the Presenter property, whose setter links the presenter back
    /// to this view.
    /// </summary>
    private ApplicationDetails4ISDsPresenter _presenter;

    /// <summary>The ID of the ISD shown; null while none is shown.</summary>
    private string _id;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel panelUpper;
    private System.Windows.Forms.Label LName;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.CheckBox cbMain;
    private System.Windows.Forms.GroupBox groupBoxF;
    private System.Windows.Forms.CheckBox cbF;
    private System.Windows.Forms.CheckBox cbFWarning;
    private System.Windows.Forms.TextBox tbFWarning;
    private System.Windows.Forms.Label LFError;
    private System.Windows.Forms.TextBox tbFError;
    private System.Windows.Forms.Label LFHoldTime;
    private System.Windows.Forms.TextBox tbFHoldTime;
    private System.Windows.Forms.GroupBox groupBoxDfDt;
    private System.Windows.Forms.CheckBox cbDfDt;
    private System.Windows.Forms.Label LDfDtWarning;
    private System.Windows.Forms.TextBox tbDfDtWarning;
    private System.Windows.Forms.Label LDfDtHoldTime;
    private System.Windows.Forms.TextBox tbDfDtHoldTime;
    private System.Windows.Forms.DataGridView dgvSites;
    private System.Windows.Forms.DataGridViewTextBoxColumn Site;
    private System.Windows.Forms.DataGridViewCheckBoxColumn SiteActive;
    private System.Windows.Forms.DataGridViewTextBoxColumn F;
    private System.Windows.Forms.DataGridViewTextBoxColumn DfDt;
    private System.Windows.Forms.Button buttonDeleteSite;

    public ApplicationDetails4ISDs()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
        // The presenter is told before base.OnLoad raises Load, so the presenter must already be
        // injected by then.
        _presenter.OnViewReady();
        base.OnLoad(e);
    }

    #region gLeit Handlers

    /// <summary>
    /// Signal: tree node selected; shows the ISD whose ID is the node's tag
    /// </summary>
    [EventSubscription("ApplicationDetailsTreeNodeSelected")]
    private void OnTreeNodeSelected(Object sender, EventArgs<string> e)
    {
        // Events from other application kinds have a different sender text and are ignored.
        if (sender.ToString() != TreeTypes.ISD.ToString())
            return;

        _presenter.UpdateAfterTVSelect(e.Data);
        // Returns the cursor to default after the ISD is shown, clearing any wait cursor set
        // through SetWaitCursor.
        ResetWaitCursor();
    }

    [EventSubscription("ApplicationDetailsTreeNodeNew")]
    private void OnTreeNodeNew(Object sender, EventArgs<string> e)
    {
        if (sender.ToString() != TreeTypes.ISD.ToString())
            return;

        _presenter.NewISD(e.Data);
    }

    [EventSubscription("ApplicationDetailsTreeNodeDelete")]
    private void OnTreeNodeDelete(Object sender, EventArgs<string> e)
    {
        // Tags that contain NodeTree.ROOT anywhere are not deleted.
        if (sender.ToString() != TreeTypes.ISD.ToString() || e.Data.IndexOf(NodeTree.ROOT) >= 0)
            return;

        _presenter.DeleteISD(e.Data);
    }

    [EventSubscription("ApplicationDetailsTreeNodeDuplicate")]
    private void OnTreeNodeDuplicate(Object sender, EventArgs<string> e)
    {
        // Tags that contain NodeTree.ROOT anywhere are not duplicated.
        if (sender.ToString() != TreeTypes.ISD.ToString() || e.Data.IndexOf(NodeTree.ROOT) >= 0)
            return;

        _presenter.DuplicateISD(e.Data);
    }

    [EventSubscription("ApplicationDetailsTest")]
    private void OnTest(Object sender, EventArgs<string> e)
    {
        if (sender.ToString() != TreeTypes.ISD.ToString())
            return;

        _presenter.Test(e.Data);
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
        // _id is cleared first, so the CheckedChanged and TextChanged events raised by clearing
        // the controls stop before reaching the presenter. The empty name still turns the name box
        // to the error color.
        _id = null;
        panelUpper.Enabled = false;
        buttonDeleteSite.Enabled = false;
        tbName.Text = tbFWarning.Text = tbFError.Text = tbFHoldTime.Text = tbDfDtWarning.Text = tbDfDtHoldTime.Text = "";
        cbMain.Checked = cbF.Checked = cbFWarning.Checked = cbDfDt.Checked = false;
        dgvSites.Rows.Clear();
    }

    public void ShowInformation4thisSiteusingNames(uint SiteID, bool IsActive, string fName, string dfdtName)
    {
        // Values follow the column order Site, SiteActive, F, DfDt.
        dgvSites.Rows.Add(SiteID, IsActive, fName, dfdtName);
    }

    public void ShowGeneralInformation4thisISD(uint id, string Name, bool IsActive, bool dfdtActive,
                bool fActive, bool fErrorActive, bool fWarningActive, bool dfdtWarningActive,
                double fWarning, double fError, double dfdtWarning, double fHoldTime, double dfdtHoldTime)
    {
        tbName.Text = Name;
        cbMain.Checked = IsActive;
        cbF.Checked = fActive;
        cbFWarning.Checked = fWarningActive;
        tbFWarning.Text = fWarning.ToString(CultureInfo.InvariantCulture);
        tbFError.Text = fError.ToString(CultureInfo.InvariantCulture);
        tbFHoldTime.Text = fHoldTime.ToString(CultureInfo.InvariantCulture);
        cbDfDt.Checked = dfdtActive;
        tbDfDtWarning.Text = dfdtWarning.ToString(CultureInfo.InvariantCulture);
        tbDfDtHoldTime.Text = dfdtHoldTime.ToString(CultureInfo.InvariantCulture);
        panelUpper.Enabled = true;
        buttonDeleteSite.Enabled = true;
        // Assigned last, while _id is still null from ShowInit, so the check box events raised
        // while filling are dropped.
        _id = id.ToString(CultureInfo.InvariantCulture);
        // The TextChanged raised when the name was set ran with _id null and skipped the duplicate
        // check, so the check runs again now.
        tbName_TextChanged(tbName, EventArgs.Empty);
    }

    #endregion

    #region xgCTRLmeths

    private void tbName_TextChanged(object sender, EventArgs e)
    {
        // The duplicate check runs only while an ISD is shown; an empty name is always marked.
        tbName.BackColor = tbName.Text.Length < 1 || (_id != null && _presenter.NameIsDuplicate(tbName.Text, _id))
            ? EColors.error : System.Drawing.SystemColors.Window;
    }

    /// <summary>
    /// A name that another ISD has already is refused (it stays marked and is not taken over).
    /// </summary>
    private void tbName_Leave(object sender, EventArgs e)
    {
        if (_id != null && !_presenter.NameIsDuplicate(tbName.Text, _id))
            _presenter.UpdateAfterTextChanged(_id, ISDsTypeOfInfo.Name, tbName.Text);
    }

    private void value_Leave(object sender, EventArgs e)
    {
        // The raw text goes to the presenter with the kind held in the box's Tag; parsing is left
        // to the presenter, and an unchanged value is sent on each Leave.
        if (_id != null)
            _presenter.UpdateAfterTextChanged(_id, (ISDsTypeOfInfo)((Control)sender).Tag, ((Control)sender).Text);
    }

    private void checkBox_CheckedChanged(object sender, EventArgs e)
    {
        // The kind comes from the box's Tag, set in InitializeComponent.
        if (_id != null)
            _presenter.UpdateAfterCBChanged(_id, (ISDsTypeOfInfo)((Control)sender).Tag, ((CheckBox)sender).Checked);
    }

    private void dgvSites_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        // A check box cell stays dirty until the cell is left; committing at once makes
        // CellValueChanged fire on the click itself.
        if (dgvSites.IsCurrentCellDirty)
            dgvSites.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void dgvSites_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        // Only the Active column of a data row is passed on; header cells and read-only columns
        // are skipped.
        if (_id == null || e.RowIndex < 0 || e.ColumnIndex != SiteActive.Index)
            return;
        DataGridViewRow row = dgvSites.Rows[e.RowIndex];
        // The site is identified by the ID in its Site cell.
        _presenter.UpdateAfterCBChanged(_id, ISDsTypeOfInfo.site_is_active, Convert.ToUInt32(row.Cells[Site.Index].Value), Convert.ToBoolean(row.Cells[SiteActive.Index].Value));
    }

    private void buttonDeleteSite_Click(object sender, EventArgs e)
    {
        if (_id != null && dgvSites.CurrentRow != null)
            _presenter.DeleteSite(_id, Convert.ToString(dgvSites.CurrentRow.Cells[Site.Index].Value, CultureInfo.InvariantCulture));
    }

    private void dgvSites_DragEnter(object sender, DragEventArgs e)
    {
        // Any drag is accepted on entry; the data is filtered only on drop.
        e.Effect = DragDropEffects.Copy;
    }

    /// <summary>
    /// Drop of a measurement onto a site: a frequency becomes the site's f measurement, a frequency
    /// change its df/dt measurement; dropped below the sites it makes a new site.
    /// </summary>
    private void dgvSites_DragDrop(object sender, DragEventArgs e)
    {
        ListView.SelectedListViewItemCollection dragInfo = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
        if (_id == null || dragInfo == null || dragInfo.Count == 0)
            return;

        // Only the first dragged item is used.
        ProjectModule.Types.ListViewItemTagData dragInfoTagData = (ProjectModule.Types.ListViewItemTagData)dragInfo[0].Tag;
        ISDsTypeOfInfo etype;
        // The f test runs first, so a unit accepted by both checks becomes the f measurement.
        if (ApplicationDetails4ISDsPresenter.AllowDragAndDropf(dragInfoTagData.UnitId))
            etype = ISDsTypeOfInfo.site_f;
        else if (ApplicationDetails4ISDsPresenter.AllowDragAndDropdfdt(dragInfoTagData.UnitId))
            etype = ISDsTypeOfInfo.site_df_dt;
        else
            return;

        Point cp = dgvSites.PointToClient(new Point(e.X, e.Y));
        // HitTest gives -1 below the last row or on the header; such a drop asks the presenter for
        // a new site ID.
        int rowI = dgvSites.HitTest(cp.X, cp.Y).RowIndex;
        uint siteId = rowI < 0 ? (uint)_presenter.GenerateID4Site(_id) : Convert.ToUInt32(dgvSites.Rows[rowI].Cells[Site.Index].Value);
        _presenter.UpdateAfterTextChanged(_id, etype, siteId, dragInfoTagData.MeasurementId);
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The presenter is disposed together with the view that created it.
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
        this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        this.label1 = new System.Windows.Forms.Label();
        this.panelUpper = new System.Windows.Forms.Panel();
        this.LName = new System.Windows.Forms.Label();
        this.tbName = new System.Windows.Forms.TextBox();
        this.cbMain = new System.Windows.Forms.CheckBox();
        this.groupBoxF = new System.Windows.Forms.GroupBox();
        this.cbF = new System.Windows.Forms.CheckBox();
        this.cbFWarning = new System.Windows.Forms.CheckBox();
        this.tbFWarning = new System.Windows.Forms.TextBox();
        this.LFError = new System.Windows.Forms.Label();
        this.tbFError = new System.Windows.Forms.TextBox();
        this.LFHoldTime = new System.Windows.Forms.Label();
        this.tbFHoldTime = new System.Windows.Forms.TextBox();
        this.groupBoxDfDt = new System.Windows.Forms.GroupBox();
        this.cbDfDt = new System.Windows.Forms.CheckBox();
        this.LDfDtWarning = new System.Windows.Forms.Label();
        this.tbDfDtWarning = new System.Windows.Forms.TextBox();
        this.LDfDtHoldTime = new System.Windows.Forms.Label();
        this.tbDfDtHoldTime = new System.Windows.Forms.TextBox();
        this.dgvSites = new System.Windows.Forms.DataGridView();
        this.Site = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.SiteActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.F = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DfDt = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.buttonDeleteSite = new System.Windows.Forms.Button();
        this.flowLayoutPanel1.SuspendLayout();
        this.panelUpper.SuspendLayout();
        this.groupBoxF.SuspendLayout();
        this.groupBoxDfDt.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvSites)).BeginInit();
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
        this.label1.Text = "Application Islanding Detection";
        // 
        // panelUpper
        // 
        this.panelUpper.Controls.Add(this.LName);
        this.panelUpper.Controls.Add(this.tbName);
        this.panelUpper.Controls.Add(this.cbMain);
        this.panelUpper.Controls.Add(this.groupBoxF);
        this.panelUpper.Controls.Add(this.groupBoxDfDt);
        this.panelUpper.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelUpper.Enabled = false;
        this.panelUpper.Name = "panelUpper";
        this.panelUpper.Size = new System.Drawing.Size(468, 170);
        // 
        // LName
        // 
        this.LName.AutoSize = true;
        this.LName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LName.Location = new System.Drawing.Point(10, 13);
        this.LName.Name = "LName";
        this.LName.Text = "Name";
        // 
        // tbName
        // 
        this.tbName.Location = new System.Drawing.Point(60, 10);
        this.tbName.Name = "tbName";
        this.tbName.Size = new System.Drawing.Size(200, 20);
        this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
        this.tbName.Leave += new System.EventHandler(this.tbName_Leave);
        // 
        // cbMain
        // 
        this.cbMain.AutoSize = true;
        this.cbMain.Location = new System.Drawing.Point(280, 12);
        this.cbMain.Name = "cbMain";
        this.cbMain.Tag = ISDsTypeOfInfo.active;
        this.cbMain.Text = "Active";
        this.cbMain.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
        // 
        // groupBoxF
        // 
        this.groupBoxF.Controls.Add(this.cbF);
        this.groupBoxF.Controls.Add(this.cbFWarning);
        this.groupBoxF.Controls.Add(this.tbFWarning);
        this.groupBoxF.Controls.Add(this.LFError);
        this.groupBoxF.Controls.Add(this.tbFError);
        this.groupBoxF.Controls.Add(this.LFHoldTime);
        this.groupBoxF.Controls.Add(this.tbFHoldTime);
        this.groupBoxF.Location = new System.Drawing.Point(10, 40);
        this.groupBoxF.Name = "groupBoxF";
        this.groupBoxF.Size = new System.Drawing.Size(220, 125);
        this.groupBoxF.Text = "Frequency f";
        // 
        // cbF
        // 
        this.cbF.AutoSize = true;
        this.cbF.Location = new System.Drawing.Point(10, 18);
        this.cbF.Name = "cbF";
        this.cbF.Tag = ISDsTypeOfInfo.high2_static;
        this.cbF.Text = "Active";
        this.cbF.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
        // 
        // cbFWarning
        // 
        this.cbFWarning.AutoSize = true;
        this.cbFWarning.Location = new System.Drawing.Point(10, 44);
        this.cbFWarning.Name = "cbFWarning";
        this.cbFWarning.Tag = ISDsTypeOfInfo.high1_static;
        this.cbFWarning.Text = "Warning [Hz]";
        this.cbFWarning.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
        // 
        // tbFWarning
        // 
        this.tbFWarning.Location = new System.Drawing.Point(130, 42);
        this.tbFWarning.Name = "tbFWarning";
        this.tbFWarning.Size = new System.Drawing.Size(80, 20);
        this.tbFWarning.Tag = ISDsTypeOfInfo.warning_static;
        this.tbFWarning.Leave += new System.EventHandler(this.value_Leave);
        // 
        // LFError
        // 
        this.LFError.AutoSize = true;
        this.LFError.Location = new System.Drawing.Point(27, 71);
        this.LFError.Name = "LFError";
        this.LFError.Text = "Error [Hz]";
        // 
        // tbFError
        // 
        this.tbFError.Location = new System.Drawing.Point(130, 68);
        this.tbFError.Name = "tbFError";
        this.tbFError.Size = new System.Drawing.Size(80, 20);
        this.tbFError.Tag = ISDsTypeOfInfo.error_static;
        this.tbFError.Leave += new System.EventHandler(this.value_Leave);
        // 
        // LFHoldTime
        // 
        this.LFHoldTime.AutoSize = true;
        this.LFHoldTime.Location = new System.Drawing.Point(27, 97);
        this.LFHoldTime.Name = "LFHoldTime";
        this.LFHoldTime.Text = "Hold time [s]";
        // 
        // tbFHoldTime
        // 
        this.tbFHoldTime.Location = new System.Drawing.Point(130, 94);
        this.tbFHoldTime.Name = "tbFHoldTime";
        this.tbFHoldTime.Size = new System.Drawing.Size(80, 20);
        this.tbFHoldTime.Tag = ISDsTypeOfInfo.time_static;
        this.tbFHoldTime.Leave += new System.EventHandler(this.value_Leave);
        // 
        // groupBoxDfDt
        // 
        this.groupBoxDfDt.Controls.Add(this.cbDfDt);
        this.groupBoxDfDt.Controls.Add(this.LDfDtWarning);
        this.groupBoxDfDt.Controls.Add(this.tbDfDtWarning);
        this.groupBoxDfDt.Controls.Add(this.LDfDtHoldTime);
        this.groupBoxDfDt.Controls.Add(this.tbDfDtHoldTime);
        this.groupBoxDfDt.Location = new System.Drawing.Point(240, 40);
        this.groupBoxDfDt.Name = "groupBoxDfDt";
        this.groupBoxDfDt.Size = new System.Drawing.Size(220, 125);
        this.groupBoxDfDt.Text = "Frequency change df/dt";
        // 
        // cbDfDt
        // 
        this.cbDfDt.AutoSize = true;
        this.cbDfDt.Location = new System.Drawing.Point(10, 18);
        this.cbDfDt.Name = "cbDfDt";
        this.cbDfDt.Tag = ISDsTypeOfInfo.high1_dynamic;
        this.cbDfDt.Text = "Active";
        this.cbDfDt.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
        // 
        // LDfDtWarning
        // 
        this.LDfDtWarning.AutoSize = true;
        this.LDfDtWarning.Location = new System.Drawing.Point(27, 45);
        this.LDfDtWarning.Name = "LDfDtWarning";
        this.LDfDtWarning.Text = "Warning [Hz/s]";
        // 
        // tbDfDtWarning
        // 
        this.tbDfDtWarning.Location = new System.Drawing.Point(130, 42);
        this.tbDfDtWarning.Name = "tbDfDtWarning";
        this.tbDfDtWarning.Size = new System.Drawing.Size(80, 20);
        this.tbDfDtWarning.Tag = ISDsTypeOfInfo.warning_dynamic;
        this.tbDfDtWarning.Leave += new System.EventHandler(this.value_Leave);
        // 
        // LDfDtHoldTime
        // 
        this.LDfDtHoldTime.AutoSize = true;
        this.LDfDtHoldTime.Location = new System.Drawing.Point(27, 71);
        this.LDfDtHoldTime.Name = "LDfDtHoldTime";
        this.LDfDtHoldTime.Text = "Hold time [s]";
        // 
        // tbDfDtHoldTime
        // 
        this.tbDfDtHoldTime.Location = new System.Drawing.Point(130, 68);
        this.tbDfDtHoldTime.Name = "tbDfDtHoldTime";
        this.tbDfDtHoldTime.Size = new System.Drawing.Size(80, 20);
        this.tbDfDtHoldTime.Tag = ISDsTypeOfInfo.time_dynamic;
        this.tbDfDtHoldTime.Leave += new System.EventHandler(this.value_Leave);
        // 
        // dgvSites
        // 
        this.dgvSites.AllowDrop = true;
        this.dgvSites.AllowUserToAddRows = false;
        this.dgvSites.AllowUserToDeleteRows = false;
        this.dgvSites.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvSites.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Site,
            this.SiteActive,
            this.F,
            this.DfDt});
        this.dgvSites.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvSites.Name = "dgvSites";
        this.dgvSites.RowHeadersVisible = false;
        this.dgvSites.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.dgvSites.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvSites_CurrentCellDirtyStateChanged);
        this.dgvSites.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSites_CellValueChanged);
        this.dgvSites.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvSites_DragEnter);
        this.dgvSites.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvSites_DragDrop);
        // 
        // Site
        // 
        this.Site.HeaderText = "Site";
        this.Site.Name = "Site";
        this.Site.ReadOnly = true;
        this.Site.Width = 50;
        // 
        // SiteActive
        // 
        this.SiteActive.HeaderText = "Active";
        this.SiteActive.Name = "SiteActive";
        this.SiteActive.Width = 50;
        // 
        // F
        // 
        this.F.HeaderText = "f [Hz]";
        this.F.Name = "F";
        this.F.ReadOnly = true;
        this.F.Width = 170;
        // 
        // DfDt
        // 
        this.DfDt.HeaderText = "df/dt [Hz/s]";
        this.DfDt.Name = "DfDt";
        this.DfDt.ReadOnly = true;
        this.DfDt.Width = 170;
        // 
        // buttonDeleteSite
        // 
        this.buttonDeleteSite.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.buttonDeleteSite.Enabled = false;
        this.buttonDeleteSite.Name = "buttonDeleteSite";
        this.buttonDeleteSite.Size = new System.Drawing.Size(468, 23);
        this.buttonDeleteSite.Text = "Delete site";
        this.buttonDeleteSite.Click += new System.EventHandler(this.buttonDeleteSite_Click);
        // 
        // ApplicationDetails4ISDs
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.dgvSites);
        this.Controls.Add(this.buttonDeleteSite);
        this.Controls.Add(this.panelUpper);
        this.Controls.Add(this.flowLayoutPanel1);
        this.Name = "ApplicationDetails4ISDs";
        this.Size = new System.Drawing.Size(468, 534);
        this.flowLayoutPanel1.ResumeLayout(false);
        this.flowLayoutPanel1.PerformLayout();
        this.panelUpper.ResumeLayout(false);
        this.panelUpper.PerformLayout();
        this.groupBoxF.ResumeLayout(false);
        this.groupBoxF.PerformLayout();
        this.groupBoxDfDt.ResumeLayout(false);
        this.groupBoxDfDt.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvSites)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// CreateNew gives each view its own presenter. The setter must run before OnLoad, which calls
    /// the presenter.
    /// </summary>
    [CreateNew]
    public ApplicationDetails4ISDsPresenter Presenter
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
