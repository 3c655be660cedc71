/*
 * Builds one table row per curve, with a label, a scaling mode box and minimum and maximum boxes,
 * from the list given to InitializeAxisData, which must be called before OK. OK checks every
 * manual row, then writes the modes and ranges into the same SignalTable objects and publishes the
 * whole list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.AxisDialogForm
{
    /// <summary>
    /// Dialog for the y axis scaling of the curves of one diagram: per curve the mode and, for manual scaling,
    /// the range. OK publishes the settings as ChartScalingEvent.
    /// </summary>
    public class AxisDialogForm : Form
    {
        #region Members
        private List<KeyValuePair<long, SignalTable>> _axisData;
        /// <summary>
        /// Parallel lists: entry i of each belongs to _axisData[i].
        /// </summary>
        private readonly List<ComboBox> _modeBoxes = new List<ComboBox>();
        private readonly List<TextBox> _minBoxes = new List<TextBox>();
        private readonly List<TextBox> _maxBoxes = new List<TextBox>();
        private TableLayoutPanel _layoutPanel;
        private Button _okButton;
        private Button _cancelButton;
        #endregion

        /// <summary>
        /// Event signalling the new y axis settings of the curves
        /// </summary>
        [EventPublication("ChartScalingEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<List<KeyValuePair<long, SignalTable>>>> ChartScalingEvent;

        public AxisDialogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Header labels fill row 0. Cancel closes through its DialogResult without publishing, and
        /// Enter triggers OK's checks.
        /// </summary>
        private void InitializeComponent()
        {
            this._layoutPanel = new TableLayoutPanel();
            this._okButton = new Button();
            this._cancelButton = new Button();
            this._layoutPanel.Dock = DockStyle.Fill;
            this._layoutPanel.ColumnCount = 4;
            this._layoutPanel.RowCount = 1;
            this._layoutPanel.AutoScroll = true;
            this._layoutPanel.Controls.Add(new Label() { Text = "Curve", AutoSize = true }, 0, 0);
            this._layoutPanel.Controls.Add(new Label() { Text = "Scaling", AutoSize = true }, 1, 0);
            this._layoutPanel.Controls.Add(new Label() { Text = "Minimum", AutoSize = true }, 2, 0);
            this._layoutPanel.Controls.Add(new Label() { Text = "Maximum", AutoSize = true }, 3, 0);
            this._okButton.Text = "OK";
            this._okButton.Click += new EventHandler(okButton_Click);
            this._cancelButton.Text = "Cancel";
            this._cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Height = 32;
            buttonPanel.Controls.Add(this._cancelButton);
            buttonPanel.Controls.Add(this._okButton);
            this.Controls.Add(this._layoutPanel);
            this.Controls.Add(buttonPanel);
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(520, 220);
            this.Text = "Y axis settings";
        }

        /// <summary>
        /// Shows the curves of a diagram with their current y axis settings.
        /// </summary>
        public void InitializeAxisData(List<KeyValuePair<long, SignalTable>> axisData)
        {
            _axisData = axisData;
            foreach (KeyValuePair<long, SignalTable> pair in axisData)
            {
                SignalTable signal = pair.Value;
                ComboBox modeBox = new ComboBox();
                modeBox.DropDownStyle = ComboBoxStyle.DropDownList;
                modeBox.Items.AddRange(new object[] { "Maximized", "Maximized aligned", "Dynamic", "Dynamic aligned", "Manual" });
                // The combo index is cast to and from YAxisSettingsEnum, so the item order must
                // match the enum values; NONE is shown as index 0.
                modeBox.SelectedIndex = YAxisSettingsEnum.NONE == signal.YAxisSetting ? 0 : (int)signal.YAxisSetting;
                TextBox minBox = new TextBox() { Text = signal.YAxisMin.ToString(CultureInfo.CurrentCulture) };
                TextBox maxBox = new TextBox() { Text = signal.YAxisMax.ToString(CultureInfo.CurrentCulture) };
                // The delegate captures this row's boxes, so each mode box enables only its own
                // range.
                modeBox.SelectedIndexChanged += delegate { minBox.Enabled = maxBox.Enabled = YAxisSettingsEnum.MANUAL == (YAxisSettingsEnum)modeBox.SelectedIndex; };
                minBox.Enabled = maxBox.Enabled = YAxisSettingsEnum.MANUAL == signal.YAxisSetting;

                // RowCount++ yields the old count, so the first curve lands in row 1 under the
                // header and RowCount becomes 2.
                int row = this._layoutPanel.RowCount++;
                this._layoutPanel.Controls.Add(new Label() { Text = signal.Signal == null ? "" : signal.Signal.Name + " [" + signal.Unit + "]", AutoSize = true }, 0, row);
                this._layoutPanel.Controls.Add(modeBox, 1, row);
                this._layoutPanel.Controls.Add(minBox, 2, row);
                this._layoutPanel.Controls.Add(maxBox, 3, row);
                _modeBoxes.Add(modeBox);
                _minBoxes.Add(minBox);
                _maxBoxes.Add(maxBox);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // All rows are checked before any is written, so a bad row leaves every curve
            // unchanged. For example, min "5" and max "5" is rejected because min >= max.
            for (int i = 0; i < _axisData.Count; i++)
            {
                double min, max;
                if (YAxisSettingsEnum.MANUAL == (YAxisSettingsEnum)_modeBoxes[i].SelectedIndex &&
                    (!double.TryParse(_minBoxes[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out min) ||
                     !double.TryParse(_maxBoxes[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out max) || min >= max))
                {
                    MessageBox.Show("Enter a minimum below the maximum.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            for (int i = 0; i < _axisData.Count; i++)
            {
                YAxisSettingsEnum setting = (YAxisSettingsEnum)_modeBoxes[i].SelectedIndex;
                if (YAxisSettingsEnum.MANUAL == setting)
                {
                    // Cannot fail here because the first loop parsed the same text; rows that are
                    // not manual keep their old range.
                    _axisData[i].Value.YAxisMin = double.Parse(_minBoxes[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture);
                    _axisData[i].Value.YAxisMax = double.Parse(_maxBoxes[i].Text, NumberStyles.Float, CultureInfo.CurrentCulture);
                }
                _axisData[i].Value.YAxisSetting = setting;
            }
            if (ChartScalingEvent != null)
            {
                ChartScalingEvent(this, new DataEventArgs<List<KeyValuePair<long, SignalTable>>>(_axisData));
            }
            // Set before Close so that ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
