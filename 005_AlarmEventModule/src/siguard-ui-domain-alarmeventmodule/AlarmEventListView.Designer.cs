using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    partial class AlarmListView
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
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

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
            this.eventList = new AlarmEventList();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.eventList)).BeginInit();
            this.SuspendLayout();
            // 
            // eventList
            // 
            this.eventList.AllowUserToAddRows = false;
            this.eventList.AllowUserToDeleteRows = false;
            this.eventList.AllowUserToOrderColumns = true;
            this.eventList.AllowUserToResizeRows = false;
            this.eventList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.eventList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eventList.CurrentLocator = ((long)(0));
            this.eventList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventList.DragDropIndicatorColumnIndex = -1;
            this.eventList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.eventList.LeftLocator = ((long)(0));
            this.eventList.LeftTimeFrame = ((long)(0));
            this.eventList.Location = new System.Drawing.Point(0, 0);
            this.eventList.LocatorColumnIndex = 0;
            this.eventList.LocatorState = AlarmEventList.LocatorStates.None;
            this.eventList.Name = "eventList";
            this.eventList.RightLocator = ((long)(0));
            this.eventList.RightTimeFrame = ((long)(0));
            this.eventList.RowHeadersVisible = false;
            this.eventList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.eventList.Size = new System.Drawing.Size(835, 530);
            this.eventList.SortOrderDirection = System.ComponentModel.ListSortDirection.Descending;
            this.eventList.Suspended = false;
            this.eventList.TabIndex = 0;
            this.eventList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.eventList_CellFormatting);
            this.eventList.Busy += new BusyEventHandler(this.eventList_Busy);
            this.eventList.Sorted += new System.EventHandler(this.eventList_Sorted);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = HelpProviderHelper.HelpNamespace;
            this.helpProvider1.SetHelpKeyword(this, "DESCRIPTIONTOPIC31.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            // 
            // AlarmListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eventList);
            this.Name = "AlarmListView";
            this.helpProvider1.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(835, 530);
            this.Load += new System.EventHandler(this.EventListView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.eventList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AlarmEventList eventList;
        private System.Windows.Forms.HelpProvider helpProvider1;
    }
}
