/*
 * Shows the measurement limits in an editing dialog with Close and Save buttons, working through
 * the injected limit service. InitializeLimitData fills the grid from the service. Save has the
 * service finish the limit values before closing. Closing by either button tells the service the
 * editor has closed, then publishes LimitChangedEvent with ApplyAll after Save or CancelAll
 * otherwise. The service must be injected before any of these run.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor
{
    /// <summary>
    /// Limit editor window: the table limits of the measurements in a LimitDataGridView.
    /// Save persists the changed limits (limit service FinishLimitValues).
    /// </summary>
    public class LimitEditor : Form
    {
        private ILimitService m_LimitService;
        /// <summary>
        /// The status published when the form closes; it stays CancelAll unless Save ran first.
        /// </summary>
        private eLimitStatus _closeStatus = eLimitStatus.CancelAll;

        //event to indicate the end of the limit editing (the charts take limits again)
        [EventPublication("LimitChangedEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<eLimitStatus>> LimitChangedEvent;

        [ServiceDependency]
        public ILimitService M_LimitService
        {
            set { m_LimitService = value; }
        }

        public LimitEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// fill the grid with the limits of the selected measurements (of all, if none is selected)
        /// </summary>
        public void InitializeLimitData()
        {
            // Passes 0 when CheckSelectedMeasurementList is true and 1 otherwise; the same choice
            // is made when the curve limit presenter loads its data.
            limitDataGridView.UpdateTableLimit(m_LimitService, m_LimitService.CheckSelectedMeasurementList ? 0 : 1);
        }

        public bool CloseButtonEnabled
        {
            set { closeButton.Enabled = value; }
        }

        /// <summary>
        /// Save starts disabled (see InitializeComponent) and only this setter enables it.
        /// </summary>
        public bool SaveButtonsEnabled
        {
            set { saveButton.Enabled = value; }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            m_LimitService.FinishLimitValues();
            // Must be set before Close, because Close raises OnFormClosed, which publishes this
            // value.
            _closeStatus = eLimitStatus.ApplyAll;
            Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The service is told first, so it knows the editor has closed before subscribers
            // react to LimitChangedEvent.
            m_LimitService.LimitEditorClosed();
            if (LimitChangedEvent != null)
                LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(_closeStatus));
            base.OnFormClosed(e);
        }

        private TableLayoutPanel limitEditorTableLayoutPanel;
        private LimitDataGridView limitDataGridView;
        private FlowLayoutPanel buttonFlowLayoutPanel;
        private Button closeButton;
        private Button saveButton;

        /// <summary>
        /// The grid takes all remaining height and the buttons get a fixed 35-pixel row;
        /// RightToLeft flow puts Close at the far right with Save to its left.
        /// </summary>
        private void InitializeComponent()
        {
            this.limitEditorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.limitDataGridView = new Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor.LimitDataGridView();
            this.buttonFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.closeButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.limitEditorTableLayoutPanel.SuspendLayout();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // limitEditorTableLayoutPanel
            // 
            this.limitEditorTableLayoutPanel.ColumnCount = 1;
            this.limitEditorTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.limitEditorTableLayoutPanel.Controls.Add(this.limitDataGridView, 0, 0);
            this.limitEditorTableLayoutPanel.Controls.Add(this.buttonFlowLayoutPanel, 0, 1);
            this.limitEditorTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.limitEditorTableLayoutPanel.Name = "limitEditorTableLayoutPanel";
            this.limitEditorTableLayoutPanel.RowCount = 2;
            this.limitEditorTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.limitEditorTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            // 
            // limitDataGridView
            // 
            this.limitDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.limitDataGridView.Name = "limitDataGridView";
            // 
            // buttonFlowLayoutPanel
            // 
            this.buttonFlowLayoutPanel.Controls.Add(this.closeButton);
            this.buttonFlowLayoutPanel.Controls.Add(this.saveButton);
            this.buttonFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";
            // 
            // closeButton
            // 
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // LimitEditor
            // 
            this.ClientSize = new System.Drawing.Size(1103, 601);
            this.Controls.Add(this.limitEditorTableLayoutPanel);
            this.Name = "LimitEditor";
            this.ShowInTaskbar = false;
            this.Text = "Limit Editor";
            this.limitEditorTableLayoutPanel.ResumeLayout(false);
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
