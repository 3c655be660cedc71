namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    partial class ChannelDataProviderCacheView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripLabel _providerLabel;
        private System.Windows.Forms.ToolStripComboBox _providerBox;
        private System.Windows.Forms.ToolStripButton _refreshButton;
        private System.Windows.Forms.SplitContainer _split;
        private System.Windows.Forms.ListBox _channelList;
        private System.Windows.Forms.TableLayoutPanel _extends;
        private System.Windows.Forms.TextBox _channelName;
        private System.Windows.Forms.TextBox _channelType;
        private System.Windows.Forms.TextBox _timeStamps;
        private System.Windows.Forms.TextBox _timeFrom;
        private System.Windows.Forms.TextBox _timeTo;
        private System.Windows.Forms.ListBox _samples;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    Siemens.Energy.Siguard.UI.Domain.Services.TraceModule.ChannelDataProviderCacheViewPresenter presenter = _presenter;
                    _presenter = null;
                    presenter.OnCloseView();
                    presenter.Dispose();
                }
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
            this._refreshButton = new System.Windows.Forms.ToolStripButton();
            this._split = new System.Windows.Forms.SplitContainer();
            this._channelList = new System.Windows.Forms.ListBox();
            this._extends = new System.Windows.Forms.TableLayoutPanel();
            this._channelName = new System.Windows.Forms.TextBox();
            this._channelType = new System.Windows.Forms.TextBox();
            this._timeStamps = new System.Windows.Forms.TextBox();
            this._timeFrom = new System.Windows.Forms.TextBox();
            this._timeTo = new System.Windows.Forms.TextBox();
            this._samples = new System.Windows.Forms.ListBox();
            this._toolStrip.SuspendLayout();
            this._split.Panel1.SuspendLayout();
            this._split.Panel2.SuspendLayout();
            this._split.SuspendLayout();
            this._extends.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._providerLabel, this._providerBox, this._refreshButton });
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
            // _refreshButton
            // 
            this._refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._refreshButton.Name = "_refreshButton";
            this._refreshButton.Text = "Refresh";
            this._refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // _split
            // 
            this._split.Dock = System.Windows.Forms.DockStyle.Fill;
            this._split.Name = "_split";
            this._split.Panel1.Controls.Add(this._channelList);
            this._split.Panel2.Controls.Add(this._samples);
            this._split.Panel2.Controls.Add(this._extends);
            this._split.SplitterDistance = 220;
            // 
            // _channelList
            // 
            this._channelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._channelList.IntegralHeight = false;
            this._channelList.Name = "_channelList";
            this._channelList.SelectedIndexChanged += new System.EventHandler(this.channelList_SelectedIndexChanged);
            // 
            // _extends
            // 
            this._extends.AutoSize = true;
            this._extends.ColumnCount = 2;
            this._extends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._extends.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._extends.Controls.Add(new System.Windows.Forms.Label() { Text = "Channel", AutoSize = true }, 0, 0);
            this._extends.Controls.Add(this._channelName, 1, 0);
            this._extends.Controls.Add(new System.Windows.Forms.Label() { Text = "Class, Type", AutoSize = true }, 0, 1);
            this._extends.Controls.Add(this._channelType, 1, 1);
            this._extends.Controls.Add(new System.Windows.Forms.Label() { Text = "TimeStamps", AutoSize = true }, 0, 2);
            this._extends.Controls.Add(this._timeStamps, 1, 2);
            this._extends.Controls.Add(new System.Windows.Forms.Label() { Text = "From", AutoSize = true }, 0, 3);
            this._extends.Controls.Add(this._timeFrom, 1, 3);
            this._extends.Controls.Add(new System.Windows.Forms.Label() { Text = "To", AutoSize = true }, 0, 4);
            this._extends.Controls.Add(this._timeTo, 1, 4);
            this._extends.Dock = System.Windows.Forms.DockStyle.Top;
            this._extends.Name = "_extends";
            this._extends.RowCount = 5;
            this._channelName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._channelName.Name = "_channelName";
            this._channelName.ReadOnly = true;
            this._channelType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._channelType.Name = "_channelType";
            this._channelType.ReadOnly = true;
            this._timeStamps.Dock = System.Windows.Forms.DockStyle.Fill;
            this._timeStamps.Name = "_timeStamps";
            this._timeStamps.ReadOnly = true;
            this._timeFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._timeFrom.Name = "_timeFrom";
            this._timeFrom.ReadOnly = true;
            this._timeTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._timeTo.Name = "_timeTo";
            this._timeTo.ReadOnly = true;
            // 
            // _samples
            // 
            this._samples.Dock = System.Windows.Forms.DockStyle.Fill;
            this._samples.HorizontalScrollbar = true;
            this._samples.IntegralHeight = false;
            this._samples.Name = "_samples";
            // 
            // ChannelDataProviderCacheView
            // 
            this.Controls.Add(this._split);
            this.Controls.Add(this._toolStrip);
            this.Name = "ChannelDataProviderCacheView";
            this.Size = new System.Drawing.Size(800, 500);
            this.Text = "CacheExplorer";
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._extends.ResumeLayout(false);
            this._extends.PerformLayout();
            this._split.Panel1.ResumeLayout(false);
            this._split.Panel2.ResumeLayout(false);
            this._split.Panel2.PerformLayout();
            this._split.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
