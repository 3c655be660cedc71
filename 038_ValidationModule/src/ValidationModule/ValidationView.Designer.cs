namespace Siemens.Energy.Siguard.Engineer.ValidationModule
{
    partial class ValidationView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.panelSeparator = new System.Windows.Forms.Panel();
            this.buttonOpenClosePanel = new System.Windows.Forms.Button();
            this.labelValidationState = new System.Windows.Forms.Label();
            this.labelErrors = new System.Windows.Forms.Label();
            this.labelWarnings = new System.Windows.Forms.Label();
            this.labelInfos = new System.Windows.Forms.Label();
            this.View_Message = new System.Windows.Forms.ListView();
            this.panelSeparator.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSeparator
            // 
            this.panelSeparator.Controls.Add(this.buttonOpenClosePanel);
            this.panelSeparator.Controls.Add(this.labelValidationState);
            this.panelSeparator.Controls.Add(this.labelErrors);
            this.panelSeparator.Controls.Add(this.labelWarnings);
            this.panelSeparator.Controls.Add(this.labelInfos);
            this.panelSeparator.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSeparator.Location = new System.Drawing.Point(0, 0);
            this.panelSeparator.Name = "panelSeparator";
            this.panelSeparator.Size = new System.Drawing.Size(800, 28);
            this.panelSeparator.TabIndex = 0;
            this.panelSeparator.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSeparator_Paint);
            // 
            // buttonOpenClosePanel
            // 
            this.buttonOpenClosePanel.Location = new System.Drawing.Point(2, 2);
            this.buttonOpenClosePanel.Name = "buttonOpenClosePanel";
            this.buttonOpenClosePanel.Size = new System.Drawing.Size(90, 23);
            this.buttonOpenClosePanel.TabIndex = 0;
            this.buttonOpenClosePanel.Text = "Validation";
            this.buttonOpenClosePanel.UseVisualStyleBackColor = true;
            this.buttonOpenClosePanel.Click += new System.EventHandler(this.buttonOpenClosePanel_Click);
            // 
            // labelValidationState
            // 
            this.labelValidationState.Location = new System.Drawing.Point(100, 7);
            this.labelValidationState.Name = "labelValidationState";
            this.labelValidationState.Size = new System.Drawing.Size(200, 15);
            this.labelValidationState.TabIndex = 1;
            // 
            // labelErrors
            // 
            this.labelErrors.Location = new System.Drawing.Point(310, 7);
            this.labelErrors.Name = "labelErrors";
            this.labelErrors.Size = new System.Drawing.Size(100, 15);
            this.labelErrors.TabIndex = 2;
            this.labelErrors.Text = "Errors : 0";
            // 
            // labelWarnings
            // 
            this.labelWarnings.Location = new System.Drawing.Point(420, 7);
            this.labelWarnings.Name = "labelWarnings";
            this.labelWarnings.Size = new System.Drawing.Size(100, 15);
            this.labelWarnings.TabIndex = 3;
            this.labelWarnings.Text = "Warnings : 0";
            // 
            // labelInfos
            // 
            this.labelInfos.Location = new System.Drawing.Point(530, 7);
            this.labelInfos.Name = "labelInfos";
            this.labelInfos.Size = new System.Drawing.Size(100, 15);
            this.labelInfos.TabIndex = 4;
            this.labelInfos.Text = "Infos : 0";
            // 
            // View_Message
            // 
            this.View_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View_Message.Location = new System.Drawing.Point(0, 28);
            this.View_Message.MultiSelect = false;
            this.View_Message.Name = "View_Message";
            this.View_Message.Size = new System.Drawing.Size(800, 122);
            this.View_Message.TabIndex = 1;
            this.View_Message.UseCompatibleStateImageBehavior = false;
            this.View_Message.View = System.Windows.Forms.View.List;
            // 
            // ValidationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.View_Message);
            this.Controls.Add(this.panelSeparator);
            this.Name = "ValidationView";
            this.Size = new System.Drawing.Size(800, 150);
            this.panelSeparator.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelSeparator;
        private System.Windows.Forms.Button buttonOpenClosePanel;
        private System.Windows.Forms.Label labelValidationState;
        private System.Windows.Forms.Label labelErrors;
        private System.Windows.Forms.Label labelWarnings;
        private System.Windows.Forms.Label labelInfos;
        private System.Windows.Forms.ListView View_Message;
    }
}
