namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    partial class EventDataTrace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer _split;
        private System.Windows.Forms.ListView _values;
        private System.Windows.Forms.ListBox _events;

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
                    Siemens.Energy.Siguard.UI.Domain.Services.TraceModule.EventDataTracePresenter presenter = _presenter;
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
            this._split = new System.Windows.Forms.SplitContainer();
            this._values = new System.Windows.Forms.ListView();
            this._events = new System.Windows.Forms.ListBox();
            this._split.Panel1.SuspendLayout();
            this._split.Panel2.SuspendLayout();
            this._split.SuspendLayout();
            this.SuspendLayout();
            // 
            // _split
            // 
            this._split.Dock = System.Windows.Forms.DockStyle.Fill;
            this._split.Name = "_split";
            this._split.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this._split.Panel1.Controls.Add(this._values);
            this._split.Panel2.Controls.Add(this._events);
            this._split.SplitterDistance = 250;
            // 
            // _values
            // 
            this._values.Columns.Add("Key", 200);
            this._values.Columns.Add("Value", 400);
            this._values.Dock = System.Windows.Forms.DockStyle.Fill;
            this._values.FullRowSelect = true;
            this._values.Name = "_values";
            this._values.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._values.View = System.Windows.Forms.View.Details;
            // 
            // _events
            // 
            this._events.Dock = System.Windows.Forms.DockStyle.Fill;
            this._events.HorizontalScrollbar = true;
            this._events.IntegralHeight = false;
            this._events.Name = "_events";
            // 
            // EventDataTrace
            // 
            this.Controls.Add(this._split);
            this.Name = "EventDataTrace";
            this.Size = new System.Drawing.Size(700, 500);
            this.Text = "Event Trace";
            this._split.Panel1.ResumeLayout(false);
            this._split.Panel2.ResumeLayout(false);
            this._split.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
