/*
 * Lets the user edit a phasor trail setting in a modal dialog. InitializeTrailData loads an
 * existing PhasorTrailData into a checkbox and a 1–60 second spin box. OK builds a new
 * PhasorTrailData with the loaded workspace name, raises PhasorTrailSettingEvent with it and
 * closes with DialogResult.OK; Cancel closes without publishing. InitializeTrailData has to run
 * before OK is pressed, because OK reads the stored data.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.PhasorTrailDialogForm
{
    /// <summary>
    /// Dialog for the phasor trail of a detailed chart view: on or off, and how many seconds it shows.
    /// OK publishes the settings as PhasorTrailSettingEvent.
    /// </summary>
    public class PhasorTrailDialogForm : Form
    {
        #region Members
        /// <summary>
        /// Set by InitializeTrailData; OK only reads its WorkspaceName from it.
        /// </summary>
        private PhasorTrailData _trailData;
        private CheckBox _enabledBox;
        private NumericUpDown _secondsBox;
        private Button _okButton;
        private Button _cancelButton;
        #endregion

        /// <summary>
        /// Event signalling the new phasor trail settings of a detailed chart view
        /// </summary>
        [EventPublication("PhasorTrailSettingEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<PhasorTrailData>> PhasorTrailSettingEvent;

        public PhasorTrailDialogForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._enabledBox = new CheckBox();
            this._secondsBox = new NumericUpDown();
            this._okButton = new Button();
            this._cancelButton = new Button();
            this._enabledBox.Text = "Show phasor trail";
            this._enabledBox.Location = new System.Drawing.Point(12, 12);
            this._enabledBox.AutoSize = true;
            this._enabledBox.CheckedChanged += delegate { this._secondsBox.Enabled = this._enabledBox.Checked; };
            Label secondsLabel = new Label() { Text = "Trail length (seconds):", Location = new System.Drawing.Point(12, 44), AutoSize = true };
            this._secondsBox.Location = new System.Drawing.Point(150, 42);
            this._secondsBox.Minimum = 1;
            this._secondsBox.Maximum = 60;
            this._okButton.Text = "OK";
            this._okButton.Location = new System.Drawing.Point(60, 80);
            this._okButton.Click += new EventHandler(okButton_Click);
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Location = new System.Drawing.Point(145, 80);
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { this._enabledBox, secondsLabel, this._secondsBox, this._okButton, this._cancelButton });
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new System.Drawing.Size(240, 115);
            this.Text = "Phasor trail";
        }

        /// <summary>
        /// Shows the current phasor trail settings of a detailed chart view.
        /// </summary>
        public void InitializeTrailData(PhasorTrailData trailData)
        {
            _trailData = trailData;
            // Clamped because NumericUpDown.Value throws outside Minimum..Maximum: Seconds 0 shows
            // 1, Seconds 120 shows 60.
            this._secondsBox.Value = Math.Max(this._secondsBox.Minimum, Math.Min(this._secondsBox.Maximum, trailData.Seconds));
            this._enabledBox.Checked = trailData.Enabled;
            // Set directly because CheckedChanged does not fire when Checked keeps its value, e.g.
            // false on a new form.
            this._secondsBox.Enabled = trailData.Enabled;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            PhasorTrailData data = new PhasorTrailData();
            data.WorkspaceName = _trailData.WorkspaceName;
            data.Enabled = this._enabledBox.Checked;
            // Value lies in 1–60, so the cast to short keeps it unchanged.
            data.Seconds = (short)this._secondsBox.Value;
            if (PhasorTrailSettingEvent != null)
            {
                PhasorTrailSettingEvent(this, new DataEventArgs<PhasorTrailData>(data));
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
