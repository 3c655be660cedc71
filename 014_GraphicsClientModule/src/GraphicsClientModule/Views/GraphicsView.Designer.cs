namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    partial class GraphicsView
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.SmartPartGraphicElement = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.SmartPartGraphicGeo = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.SmartPartGraphicProps = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.SmartPartGraphicElementType = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.smartPartPlaceholder4 = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.SmartPartGraphicElement);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(800, 600);
            this.splitContainer1.SplitterDistance = 123;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 0;
            // 
            // SmartPartGraphicElement
            // 
            this.SmartPartGraphicElement.BackColor = System.Drawing.Color.Transparent;
            this.SmartPartGraphicElement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartPartGraphicElement.Location = new System.Drawing.Point(0, 0);
            this.SmartPartGraphicElement.Margin = new System.Windows.Forms.Padding(0);
            this.SmartPartGraphicElement.Name = "SmartPartGraphicElement";
            this.SmartPartGraphicElement.Size = new System.Drawing.Size(123, 600);
            this.SmartPartGraphicElement.SmartPartName = null;
            this.SmartPartGraphicElement.TabIndex = 0;
            this.SmartPartGraphicElement.Text = "smartPartPlaceholder1";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer2.Size = new System.Drawing.Size(674, 600);
            this.splitContainer2.SplitterDistance = 513;
            this.splitContainer2.SplitterWidth = 2;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.SmartPartGraphicGeo);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.SmartPartGraphicProps);
            this.splitContainer3.Size = new System.Drawing.Size(513, 600);
            this.splitContainer3.SplitterDistance = 403;
            this.splitContainer3.SplitterWidth = 2;
            this.splitContainer3.TabIndex = 0;
            // 
            // SmartPartGraphicGeo
            // 
            this.SmartPartGraphicGeo.BackColor = System.Drawing.Color.Transparent;
            this.SmartPartGraphicGeo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartPartGraphicGeo.Location = new System.Drawing.Point(0, 0);
            this.SmartPartGraphicGeo.Margin = new System.Windows.Forms.Padding(0);
            this.SmartPartGraphicGeo.Name = "SmartPartGraphicGeo";
            this.SmartPartGraphicGeo.Size = new System.Drawing.Size(513, 403);
            this.SmartPartGraphicGeo.SmartPartName = null;
            this.SmartPartGraphicGeo.TabIndex = 0;
            this.SmartPartGraphicGeo.Text = "smartPartPlaceholder2";
            // 
            // SmartPartGraphicProps
            // 
            this.SmartPartGraphicProps.BackColor = System.Drawing.Color.Transparent;
            this.SmartPartGraphicProps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartPartGraphicProps.Location = new System.Drawing.Point(0, 0);
            this.SmartPartGraphicProps.Margin = new System.Windows.Forms.Padding(0);
            this.SmartPartGraphicProps.Name = "SmartPartGraphicProps";
            this.SmartPartGraphicProps.Size = new System.Drawing.Size(513, 195);
            this.SmartPartGraphicProps.SmartPartName = null;
            this.SmartPartGraphicProps.TabIndex = 0;
            this.SmartPartGraphicProps.Text = "smartPartPlaceholder4";
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.SmartPartGraphicElementType);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.smartPartPlaceholder4);
            this.splitContainer4.Size = new System.Drawing.Size(159, 600);
            this.splitContainer4.SplitterDistance = 168;
            this.splitContainer4.TabIndex = 0;
            // 
            // SmartPartGraphicElementType
            // 
            this.SmartPartGraphicElementType.BackColor = System.Drawing.Color.Transparent;
            this.SmartPartGraphicElementType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SmartPartGraphicElementType.Location = new System.Drawing.Point(0, 0);
            this.SmartPartGraphicElementType.Margin = new System.Windows.Forms.Padding(0);
            this.SmartPartGraphicElementType.Name = "SmartPartGraphicElementType";
            this.SmartPartGraphicElementType.Size = new System.Drawing.Size(159, 168);
            this.SmartPartGraphicElementType.SmartPartName = null;
            this.SmartPartGraphicElementType.TabIndex = 1;
            this.SmartPartGraphicElementType.Text = "smartPartPlaceholder3";
            // 
            // smartPartPlaceholder4
            // 
            this.smartPartPlaceholder4.BackColor = System.Drawing.Color.Transparent;
            this.smartPartPlaceholder4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smartPartPlaceholder4.Location = new System.Drawing.Point(0, 0);
            this.smartPartPlaceholder4.Name = "smartPartPlaceholder4";
            this.smartPartPlaceholder4.Size = new System.Drawing.Size(159, 428);
            this.smartPartPlaceholder4.SmartPartName = null;
            this.smartPartPlaceholder4.TabIndex = 0;
            this.smartPartPlaceholder4.Text = "smartPartPlaceholder4";
            // 
            // GraphicsView
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "GraphicsView";
            this.Size = new System.Drawing.Size(800, 600);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder SmartPartGraphicElement;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder SmartPartGraphicGeo;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder SmartPartGraphicProps;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder SmartPartGraphicElementType;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder4;
    }
}
