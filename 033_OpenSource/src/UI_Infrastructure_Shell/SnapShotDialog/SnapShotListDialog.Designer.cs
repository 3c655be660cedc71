namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    partial class SnapShotListDialog
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lvTimeSlices = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colFrom = new System.Windows.Forms.ColumnHeader();
            this.colTo = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvTimeSlices
            // 
            this.lvTimeSlices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colFrom,
            this.colTo});
            this.lvTimeSlices.FullRowSelect = true;
            this.lvTimeSlices.HideSelection = false;
            this.lvTimeSlices.Location = new System.Drawing.Point(12, 12);
            this.lvTimeSlices.MultiSelect = false;
            this.lvTimeSlices.Name = "lvTimeSlices";
            this.lvTimeSlices.Size = new System.Drawing.Size(456, 180);
            this.lvTimeSlices.TabIndex = 0;
            this.lvTimeSlices.View = System.Windows.Forms.View.Details;
            this.lvTimeSlices.SelectedIndexChanged += new System.EventHandler(this.lvTimeSlices_SelectedIndexChanged);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 150;
            // 
            // colFrom
            // 
            this.colFrom.Text = "From";
            this.colFrom.Width = 150;
            // 
            // colTo
            // 
            this.colTo.Text = "To";
            this.colTo.Width = 150;
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(312, 203);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(393, 203);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SnapShotListDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lvTimeSlices);
            this.Name = "SnapShotListDialog";
            this.Size = new System.Drawing.Size(480, 238);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvTimeSlices;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colFrom;
        private System.Windows.Forms.ColumnHeader colTo;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
