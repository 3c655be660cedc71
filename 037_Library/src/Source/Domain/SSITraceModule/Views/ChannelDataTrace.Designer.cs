namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    partial class ChannelDataTrace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripLabel _providerLabel;
        private System.Windows.Forms.ToolStripComboBox _providerBox;
        private System.Windows.Forms.ListView _channelList;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                unsubscribe();
                if (components != null)
                {
                    components.Dispose();
                }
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
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._providerLabel = new System.Windows.Forms.ToolStripLabel();
            this._providerBox = new System.Windows.Forms.ToolStripComboBox();
            this._channelList = new System.Windows.Forms.ListView();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._providerLabel, this._providerBox });
            this._toolStrip.Name = "_toolStrip";
            // 
            // _providerLabel
            // 
            this._providerLabel.Name = "_providerLabel";
            this._providerLabel.Text = "ChannelDataProvider:";
            // 
            // _providerBox
            // 
            this._providerBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._providerBox.Name = "_providerBox";
            this._providerBox.Size = new System.Drawing.Size(200, 25);
            this._providerBox.SelectedIndexChanged += new System.EventHandler(this.providerBox_SelectedIndexChanged);
            // 
            // _channelList
            // 
            this._channelList.Columns.Add("Id", 60);
            this._channelList.Columns.Add("Name", 160);
            this._channelList.Columns.Add("Time", 160);
            this._channelList.Columns.Add("Value", 400);
            this._channelList.Columns.Add("Received", 80);
            this._channelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._channelList.FullRowSelect = true;
            this._channelList.Name = "_channelList";
            this._channelList.View = System.Windows.Forms.View.Details;
            // 
            // ChannelDataTrace
            // 
            this.Controls.Add(this._channelList);
            this.Controls.Add(this._toolStrip);
            this.Name = "ChannelDataTrace";
            this.Size = new System.Drawing.Size(800, 400);
            this.Text = "Channel Trace";
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
