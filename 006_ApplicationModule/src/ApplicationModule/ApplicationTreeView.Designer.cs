namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    partial class ApplicationTreeView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationTreeView));
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_New = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Duplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Test = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageNoseCurves = new System.Windows.Forms.TabPage();
            this.treeViewNoseCurves = new System.Windows.Forms.TreeView();
            this.imageList4NoseCurves = new System.Windows.Forms.ImageList(this.components);
            this.tabPageISDs = new System.Windows.Forms.TabPage();
            this.treeViewISDs = new System.Windows.Forms.TreeView();
            this.imageList4ISDs = new System.Windows.Forms.ImageList(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPagePSRs = new System.Windows.Forms.TabPage();
            this.treeViewPSRs = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_New = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Duplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageNoseCurves.SuspendLayout();
            this.tabPageISDs.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabPagePSRs.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 24);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_New,
            this.toolStripButton_Duplicate,
            this.toolStripButton_Delete});
            this.toolStrip1.Location = new System.Drawing.Point(0, 18);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(414, 24);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton_New
            // 
            this.toolStripButton_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_New.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_New.Image")));
            this.toolStripButton_New.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_New.Name = "toolStripButton_New";
            this.toolStripButton_New.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_New.Text = "New";
            this.toolStripButton_New.Click += new System.EventHandler(this.toolStripButton_New_Click);
            this.toolStripButton_New.Enabled = false;
            // 
            // toolStripButton_Duplicate
            // 
            this.toolStripButton_Duplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Duplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Duplicate.Image")));
            this.toolStripButton_Duplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Duplicate.Name = "toolStripButton_Duplicate";
            this.toolStripButton_Duplicate.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Duplicate.Text = "duplicate";
            this.toolStripButton_Duplicate.Click += new System.EventHandler(this.toolStripButton_Duplicate_Click);
            this.toolStripButton_Duplicate.Enabled = false;
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Delete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Delete.Image")));
            this.toolStripButton_Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Delete.Text = "del";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.toolStripButton_Delete_Click);
            this.toolStripButton_Delete.Enabled = false;
            // 
            // toolStripButton_Test
            // 
            this.toolStripButton_Test.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Test.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Test.Name = "toolStripButton_Test";
            this.toolStripButton_Test.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Test.Text = "Test";
            this.toolStripButton_Test.Click += new System.EventHandler(this.toolStripButton_Test_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(33, 21);
            this.toolStripButton4.Text = "filter";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 24);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(414, 444);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageNoseCurves);
            this.tabControl1.Controls.Add(this.tabPageISDs);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 42);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(414, 402);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.Tag = "";
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageNoseCurves
            // 
            this.tabPageNoseCurves.BackColor = System.Drawing.Color.Fuchsia;
            this.tabPageNoseCurves.Controls.Add(this.treeViewNoseCurves);
            this.tabPageNoseCurves.ForeColor = System.Drawing.Color.Azure;
            this.tabPageNoseCurves.Location = new System.Drawing.Point(4, 22);
            this.tabPageNoseCurves.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageNoseCurves.Name = "tabPageNoseCurves";
            this.tabPageNoseCurves.Size = new System.Drawing.Size(406, 376);
            this.tabPageNoseCurves.TabIndex = 0;
            this.tabPageNoseCurves.Text = "Voltage-stability curves";
            this.tabPageNoseCurves.UseVisualStyleBackColor = true;
            // 
            // treeViewNoseCurves
            // 
            this.treeViewNoseCurves.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewNoseCurves.ImageIndex = 0;
            this.treeViewNoseCurves.ImageList = this.imageList4NoseCurves;
            this.treeViewNoseCurves.Location = new System.Drawing.Point(0, 0);
            this.treeViewNoseCurves.Name = "treeViewNoseCurves";
            this.treeViewNoseCurves.SelectedImageIndex = 0;
            this.treeViewNoseCurves.Size = new System.Drawing.Size(406, 376);
            this.treeViewNoseCurves.TabIndex = 0;
            this.treeViewNoseCurves.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewNoseCurves_MouseUp);
            this.treeViewNoseCurves.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNoseCurves_AfterSelect);
            this.treeViewNoseCurves.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewNoseCurves_MouseDown);
            this.treeViewNoseCurves.MouseHover += new System.EventHandler(this.treeViewNoseCurves_MouseHover);
            this.treeViewNoseCurves.ShowNodeToolTips = true;
            // 
            // imageList4NoseCurves
            // 
            this.imageList4NoseCurves.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList4NoseCurves.ImageStream")));
            this.imageList4NoseCurves.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList4NoseCurves.Images.SetKeyName(0, "Nosecurve.png");
            this.imageList4NoseCurves.Images.SetKeyName(1, "Critical.ico");
            this.imageList4NoseCurves.Images.SetKeyName(2, "Folder.ico");
            // 
            // tabPageISDs
            // 
            this.tabPageISDs.BackColor = System.Drawing.Color.Red;
            this.tabPageISDs.Controls.Add(this.treeViewISDs);
            this.tabPageISDs.ForeColor = System.Drawing.Color.Beige;
            this.tabPageISDs.Location = new System.Drawing.Point(4, 22);
            this.tabPageISDs.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageISDs.Name = "tabPageISDs";
            this.tabPageISDs.Size = new System.Drawing.Size(406, 376);
            this.tabPageISDs.TabIndex = 1;
            this.tabPageISDs.Text = "ISDs";
            this.tabPageISDs.UseVisualStyleBackColor = true;
            // 
            // treeViewISDs
            // 
            this.treeViewISDs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewISDs.ImageIndex = 0;
            this.treeViewISDs.ImageList = this.imageList4ISDs;
            this.treeViewISDs.Location = new System.Drawing.Point(0, 0);
            this.treeViewISDs.Name = "treeViewISDs";
            this.treeViewISDs.SelectedImageIndex = 0;
            this.treeViewISDs.Size = new System.Drawing.Size(406, 376);
            this.treeViewISDs.TabIndex = 0;
            this.treeViewISDs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewISDs_MouseUp);
            this.treeViewISDs.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewISDs_AfterSelect);
            this.treeViewISDs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewISDs_MouseDown);
            this.treeViewISDs.MouseHover += new System.EventHandler(this.treeViewISDs_MouseHover);
            this.treeViewISDs.ShowNodeToolTips = true;
            // 
            // imageList4ISDs
            // 
            this.imageList4ISDs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList4ISDs.ImageStream")));
            this.imageList4ISDs.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList4ISDs.Images.SetKeyName(0, "IslandDetection.png");
            this.imageList4ISDs.Images.SetKeyName(1, "Critical.ico");
            this.imageList4ISDs.Images.SetKeyName(2, "Folder.ico");
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(414, 18);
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
            this.label1.Size = new System.Drawing.Size(124, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Existing Applications";
            // 
            // tabPagePSRs
            // 
            this.tabPagePSRs.BackColor = System.Drawing.Color.Salmon;
            this.tabPagePSRs.Controls.Add(this.treeViewPSRs);
            this.tabPagePSRs.ForeColor = System.Drawing.Color.BlanchedAlmond;
            this.tabPagePSRs.Location = new System.Drawing.Point(4, 22);
            this.tabPagePSRs.Margin = new System.Windows.Forms.Padding(0);
            this.tabPagePSRs.Name = "tabPagePSRs";
            this.tabPagePSRs.Size = new System.Drawing.Size(406, 376);
            this.tabPagePSRs.TabIndex = 2;
            this.tabPagePSRs.Text = "PSRs";
            this.tabPagePSRs.UseVisualStyleBackColor = true;
            // 
            // treeViewPSRs
            // 
            this.treeViewPSRs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewPSRs.ImageIndex = 0;
            this.treeViewPSRs.ImageList = this.imageList4ISDs;
            this.treeViewPSRs.Location = new System.Drawing.Point(0, 0);
            this.treeViewPSRs.Name = "treeViewPSRs";
            this.treeViewPSRs.SelectedImageIndex = 0;
            this.treeViewPSRs.Size = new System.Drawing.Size(406, 376);
            this.treeViewPSRs.TabIndex = 0;
            this.treeViewPSRs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewPSRs_MouseUp);
            this.treeViewPSRs.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewPSRs_AfterSelect);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_New,
            this.toolStripMenuItem_Duplicate,
            this.toolStripMenuItem_Delete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(130, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItem_New
            // 
            this.toolStripMenuItem_New.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_New.Image")));
            this.toolStripMenuItem_New.Name = "toolStripMenuItem_New";
            this.toolStripMenuItem_New.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_New.Text = "New";
            this.toolStripMenuItem_New.Click += new System.EventHandler(this.toolStripMenuItem_New_Click);
            // 
            // toolStripMenuItem_Delete
            // 
            this.toolStripMenuItem_Delete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Delete.Image")));
            this.toolStripMenuItem_Delete.Name = "toolStripMenuItem_Delete";
            this.toolStripMenuItem_Delete.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_Delete.Text = "Delete";
            this.toolStripMenuItem_Delete.Click += new System.EventHandler(this.toolStripMenuItem_Delete_Click);
            // 
            // toolStripMenuItem_Duplicate
            // 
            this.toolStripMenuItem_Duplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Duplicate.Image")));
            this.toolStripMenuItem_Duplicate.Name = "toolStripMenuItem_Duplicate";
            this.toolStripMenuItem_Duplicate.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_Duplicate.Text = "Duplicate";
            this.toolStripMenuItem_Duplicate.Click += new System.EventHandler(this.toolStripMenuItem_Duplicate_Click);
            // 
            // ApplicationTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ApplicationTreeView";
            this.Size = new System.Drawing.Size(414, 444);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageNoseCurves.ResumeLayout(false);
            this.tabPageISDs.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tabPagePSRs.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton_New;
        private System.Windows.Forms.ToolStripButton toolStripButton_Duplicate;
        private System.Windows.Forms.ToolStripButton toolStripButton_Test;
        private System.Windows.Forms.ToolStripButton toolStripButton_Delete;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageNoseCurves;
        private System.Windows.Forms.TabPage tabPageISDs;
        private System.Windows.Forms.TabPage tabPagePSRs;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView treeViewISDs;
        private System.Windows.Forms.TreeView treeViewPSRs;
        private System.Windows.Forms.TreeView treeViewNoseCurves;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_New;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Delete;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Duplicate;
        private System.Windows.Forms.ImageList imageList4ISDs;
        private System.Windows.Forms.ImageList imageList4NoseCurves;
    }
}
