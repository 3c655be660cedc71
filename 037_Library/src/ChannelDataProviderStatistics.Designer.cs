namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    partial class ChannelDataProviderStatistics
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripLabel _dataProviderLabel;
        private System.Windows.Forms.ToolStripComboBox _dataProviderBox;
        private System.Windows.Forms.TableLayoutPanel _fields;
        private System.Windows.Forms.ListBox _messages;
        private System.Windows.Forms.TextBox _context;
        private System.Windows.Forms.TextBox _busy;
        private System.Windows.Forms.TextBox _newChannelSize;
        private System.Windows.Forms.TextBox _newChannelUpdate;
        private System.Windows.Forms.TextBox _bufferChannels;
        private System.Windows.Forms.TextBox _bufferTimeStamps;
        private System.Windows.Forms.TextBox _bufferTimeTo;
        private System.Windows.Forms.TextBox _bufferTimeFrom;
        private System.Windows.Forms.TextBox _cacheUpdate;
        private System.Windows.Forms.TextBox _cacheChannels;
        private System.Windows.Forms.TextBox _cacheTimeStamps;
        private System.Windows.Forms.TextBox _cacheTimeTo;
        private System.Windows.Forms.TextBox _cacheTimeFrom;
        private System.Windows.Forms.TextBox _currentRequestFrom;
        private System.Windows.Forms.TextBox _currentRequestTo;
        private System.Windows.Forms.TextBox _currentRequestRes;
        private System.Windows.Forms.TextBox _currentRequestPerm;
        private System.Windows.Forms.TextBox _countRequests;
        private System.Windows.Forms.TextBox _perfNewContainer;
        private System.Windows.Forms.TextBox _perfProcess;
        private System.Windows.Forms.TextBox _perfFormula;
        private System.Windows.Forms.TextBox _perfBuffer;
        private System.Windows.Forms.TextBox _perfCache;
        private System.Windows.Forms.TextBox _perfDispatch;
        private System.Windows.Forms.TextBox _perfLatency;
        private System.Windows.Forms.TextBox _perfLastDispatch;
        private System.Windows.Forms.TextBox _leftSide;
        private System.Windows.Forms.TextBox _leftLocator;
        private System.Windows.Forms.TextBox _rightSide;
        private System.Windows.Forms.TextBox _rightLocator;
        private System.Windows.Forms.TextBox _openEvents;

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
                    Siemens.Energy.Siguard.UI.Domain.Services.TraceModule.ChannelDataProviderStatisticsPresenter presenter = _presenter;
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
            this._dataProviderLabel = new System.Windows.Forms.ToolStripLabel();
            this._dataProviderBox = new System.Windows.Forms.ToolStripComboBox();
            this._fields = new System.Windows.Forms.TableLayoutPanel();
            this._messages = new System.Windows.Forms.ListBox();
            this._context = new System.Windows.Forms.TextBox();
            this._busy = new System.Windows.Forms.TextBox();
            this._newChannelSize = new System.Windows.Forms.TextBox();
            this._newChannelUpdate = new System.Windows.Forms.TextBox();
            this._bufferChannels = new System.Windows.Forms.TextBox();
            this._bufferTimeStamps = new System.Windows.Forms.TextBox();
            this._bufferTimeTo = new System.Windows.Forms.TextBox();
            this._bufferTimeFrom = new System.Windows.Forms.TextBox();
            this._cacheUpdate = new System.Windows.Forms.TextBox();
            this._cacheChannels = new System.Windows.Forms.TextBox();
            this._cacheTimeStamps = new System.Windows.Forms.TextBox();
            this._cacheTimeTo = new System.Windows.Forms.TextBox();
            this._cacheTimeFrom = new System.Windows.Forms.TextBox();
            this._currentRequestFrom = new System.Windows.Forms.TextBox();
            this._currentRequestTo = new System.Windows.Forms.TextBox();
            this._currentRequestRes = new System.Windows.Forms.TextBox();
            this._currentRequestPerm = new System.Windows.Forms.TextBox();
            this._countRequests = new System.Windows.Forms.TextBox();
            this._perfNewContainer = new System.Windows.Forms.TextBox();
            this._perfProcess = new System.Windows.Forms.TextBox();
            this._perfFormula = new System.Windows.Forms.TextBox();
            this._perfBuffer = new System.Windows.Forms.TextBox();
            this._perfCache = new System.Windows.Forms.TextBox();
            this._perfDispatch = new System.Windows.Forms.TextBox();
            this._perfLatency = new System.Windows.Forms.TextBox();
            this._perfLastDispatch = new System.Windows.Forms.TextBox();
            this._leftSide = new System.Windows.Forms.TextBox();
            this._leftLocator = new System.Windows.Forms.TextBox();
            this._rightSide = new System.Windows.Forms.TextBox();
            this._rightLocator = new System.Windows.Forms.TextBox();
            this._openEvents = new System.Windows.Forms.TextBox();
            this._toolStrip.SuspendLayout();
            this._fields.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._dataProviderLabel, this._dataProviderBox });
            this._toolStrip.Name = "_toolStrip";
            // 
            // _dataProviderLabel
            // 
            this._dataProviderLabel.Name = "_dataProviderLabel";
            this._dataProviderLabel.Text = "ChannelDataProvider:";
            // 
            // _dataProviderBox
            // 
            this._dataProviderBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._dataProviderBox.Name = "_dataProviderBox";
            this._dataProviderBox.Size = new System.Drawing.Size(200, 25);
            // 
            // _fields
            // 
            this._fields.AutoSize = true;
            this._fields.ColumnCount = 6;
            for (int i = 0; i < 3; i++)
            {
                this._fields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
                this._fields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            }
            this._fields.Dock = System.Windows.Forms.DockStyle.Top;
            this._fields.Name = "_fields";
            this.addField("Context", this._context);
            this.addField("Busy", this._busy);
            this.addField("New Channel Size", this._newChannelSize);
            this.addField("New Channel Update", this._newChannelUpdate);
            this.addField("Buffer Channels", this._bufferChannels);
            this.addField("Buffer Time Stamps", this._bufferTimeStamps);
            this.addField("Buffer Time To", this._bufferTimeTo);
            this.addField("Buffer Time From", this._bufferTimeFrom);
            this.addField("Cache Update", this._cacheUpdate);
            this.addField("Cache Channels", this._cacheChannels);
            this.addField("Cache Time Stamps", this._cacheTimeStamps);
            this.addField("Cache Time To", this._cacheTimeTo);
            this.addField("Cache Time From", this._cacheTimeFrom);
            this.addField("Current Request From", this._currentRequestFrom);
            this.addField("Current Request To", this._currentRequestTo);
            this.addField("Current Request Res", this._currentRequestRes);
            this.addField("Current Request Perm", this._currentRequestPerm);
            this.addField("Count Requests", this._countRequests);
            this.addField("Perf New Container", this._perfNewContainer);
            this.addField("Perf Process", this._perfProcess);
            this.addField("Perf Formula", this._perfFormula);
            this.addField("Perf Buffer", this._perfBuffer);
            this.addField("Perf Cache", this._perfCache);
            this.addField("Perf Dispatch", this._perfDispatch);
            this.addField("Perf Latency", this._perfLatency);
            this.addField("Perf Last Dispatch", this._perfLastDispatch);
            this.addField("Left Side", this._leftSide);
            this.addField("Left Locator", this._leftLocator);
            this.addField("Right Side", this._rightSide);
            this.addField("Right Locator", this._rightLocator);
            this.addField("Open Events", this._openEvents);
            // 
            // _messages
            // 
            this._messages.Dock = System.Windows.Forms.DockStyle.Fill;
            this._messages.HorizontalScrollbar = true;
            this._messages.IntegralHeight = false;
            this._messages.Name = "_messages";
            // 
            // ChannelDataProviderStatistics
            // 
            this.Controls.Add(this._messages);
            this.Controls.Add(this._fields);
            this.Controls.Add(this._toolStrip);
            this.Name = "ChannelDataProviderStatistics";
            this.Size = new System.Drawing.Size(900, 600);
            this.Text = "ChannelDataProvider";
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._fields.ResumeLayout(false);
            this._fields.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Adds a read-only field with its caption in the next free cell pair of the field table.
        /// </summary>
        private void addField(string caption, System.Windows.Forms.TextBox box)
        {
            int index = this._fields.Controls.Count / 2;
            box.Dock = System.Windows.Forms.DockStyle.Fill;
            box.ReadOnly = true;
            this._fields.Controls.Add(new System.Windows.Forms.Label() { Text = caption, AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left }, index % 3 * 2, index / 3);
            this._fields.Controls.Add(box, index % 3 * 2 + 1, index / 3);
        }

        #endregion
    }
}
