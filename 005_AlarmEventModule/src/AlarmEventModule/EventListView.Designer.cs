namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    partial class EventListView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private AlarmEventList eventList;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Label lblMaxElementCountWarning;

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
                    _presenter.Dispose();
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
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.lblMaxElementCountWarning = new System.Windows.Forms.Label();
            this.eventList = new AlarmEventList();
            ((System.ComponentModel.ISupportInitialize)(this.eventList)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = Siemens.Energy.Siguard.UI.Infrastructure.Interface.HelpProviderHelper.HelpNamespace;
            this.helpProvider1.SetHelpKeyword(this, "DESCRIPTIONTOPIC32.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            // 
            // lblMaxElementCountWarning
            // 
            this.lblMaxElementCountWarning.BackColor = System.Drawing.SystemColors.Info;
            this.lblMaxElementCountWarning.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMaxElementCountWarning.Location = new System.Drawing.Point(0, 514);
            this.lblMaxElementCountWarning.Name = "lblMaxElementCountWarning";
            this.lblMaxElementCountWarning.Size = new System.Drawing.Size(835, 16);
            this.lblMaxElementCountWarning.TabIndex = 1;
            this.lblMaxElementCountWarning.Text = "Maximum element count reached";
            this.lblMaxElementCountWarning.Visible = false;
            // 
            // eventList
            // 
            this.eventList.AllowUserToAddRows = false;
            this.eventList.AllowUserToDeleteRows = false;
            this.eventList.AllowUserToOrderColumns = true;
            this.eventList.AllowUserToResizeRows = false;
            this.eventList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.eventList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eventList.CurrentLocator = 0L;
            this.eventList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventList.DragDropIndicatorColumnIndex = -1;
            this.eventList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.eventList.LeftLocator = 0L;
            this.eventList.LeftTimeFrame = 0L;
            this.eventList.Location = new System.Drawing.Point(0, 0);
            this.eventList.LocatorColumnIndex = 0;
            this.eventList.LocatorState = AlarmEventList.LocatorStates.ShowCurrent;
            this.eventList.Name = "eventList";
            this.eventList.RightLocator = 0L;
            this.eventList.RightTimeFrame = 0L;
            this.eventList.RowHeadersVisible = false;
            this.eventList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.eventList.Size = new System.Drawing.Size(835, 514);
            this.eventList.SortOrderDirection = System.ComponentModel.ListSortDirection.Descending;
            this.eventList.Suspended = false;
            this.eventList.TabIndex = 0;
            this.eventList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.eventList_CellFormatting);
            this.eventList.Busy += new BusyEventHandler(this.eventList_Busy);
            // 
            // EventListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eventList);
            this.Controls.Add(this.lblMaxElementCountWarning);
            this.Name = "EventListView";
            this.helpProvider1.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(835, 530);
            this.Load += new System.EventHandler(this.EventListView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.eventList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
