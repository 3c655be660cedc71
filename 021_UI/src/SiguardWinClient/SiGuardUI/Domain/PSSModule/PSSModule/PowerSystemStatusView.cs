/*
 * Hosts the PSS chart and a left-hand control panel, and exposes both to a presenter. Clicks,
 * chart selection and range changes, resizes and day changes are forwarded as parameterless
 * events. The presenter pushes state back through properties that mostly pass straight through to
 * PSSChartControl. The presenter is created on injection, told the view is ready on Load and
 * disposed with the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Domain.PSSModule.Properties;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.PSSModule
{
    /// <summary>
    /// The power system status: the PSS curve with its limit, range selector and locator (PSSChartControl), and
    /// beside it the PSS title bar (coloured by the server state), the online/offline and simulation buttons,
    /// rewind and play for the replay and the day picker.
    /// </summary>
    [SmartPart]
    public class PowerSystemStatusView : UserControl, IPowerSystemStatusView
    {
        private PowerSystemStatusViewPresenter _presenter;
        private double _limit;
        private string _name;
        /// <summary>
        /// Set while DateSelection writes the picker, so that write is not reported as a user day
        /// change.
        /// </summary>
        private bool _settingDate;

        private Panel _controlPanel = new Panel();
        private Label _titleLabel = new Label();
        private Button _realTimeButton = new Button();
        private Button _simulationButton = new Button();
        private ToolStrip _replayToolStrip = new ToolStrip();
        private ToolStripButton _rewindButton = new ToolStripButton("Rewind", Resources.FindFirst);
        private ToolStripButton _playButton = new ToolStripButton("Play", Resources.FindNext);
        private DateTimePicker _datePicker = new DateTimePicker();
        private PSSChartControl _chart = new PSSChartControl();

        public event VoidHandler UI_OnResolutionChanged;
        public event VoidHandler UI_OnSelectionChanging;
        public event VoidHandler UI_OnRangeChanged;
        public event VoidHandler UI_OnDayChanged;
        public event VoidHandler UI_OnToogleRealTime;
        public event VoidHandler UI_OnPlayPressed;
        public event VoidHandler UI_OnRewindPressed;
        public event VoidHandler UI_OnToggleSimulation;

        public PowerSystemStatusView()
        {
            InitializeComponent();
            // The chart background is chosen once, at construction.
            _chart.CreateCTSChart = (short)CTSCellBackGroundColor.DIAGRAM_LIGHT_COLOR_GREY;
        }

        /// <summary>
        /// CreateNew gives each view its own presenter, and the view attaches itself as that
        /// presenter's View.
        /// </summary>
        [CreateNew]
        public PowerSystemStatusViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// With docking, the control added last is docked first. So the panel stacks the title,
        /// real-time button, simulation button, replay strip and date picker from the top down. The
        /// panel is added after the chart, so it takes the left 140 pixels and the chart fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.Height = 22;
            _titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            _titleLabel.BackColor = Color.LightGray;
            _realTimeButton.Dock = DockStyle.Top;
            _simulationButton.Dock = DockStyle.Top;
            _simulationButton.Enabled = false;
            _simulationButton.Text = "Start simulation";
            _replayToolStrip.Dock = DockStyle.Top;
            _replayToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _replayToolStrip.Font = Font;
            _replayToolStrip.Items.AddRange(new ToolStripItem[] { _rewindButton, _playButton });
            _datePicker.Dock = DockStyle.Top;
            _datePicker.Format = DateTimePickerFormat.Short;
            _controlPanel.Dock = DockStyle.Left;
            _controlPanel.Width = 140;
            _controlPanel.Controls.AddRange(new Control[] { _datePicker, _replayToolStrip, _simulationButton, _realTimeButton, _titleLabel });
            _chart.Dock = DockStyle.Fill;

            _realTimeButton.Click += delegate { Raise(UI_OnToogleRealTime); };
            _simulationButton.Click += delegate { Raise(UI_OnToggleSimulation); };
            _rewindButton.Click += delegate { Raise(UI_OnRewindPressed); };
            _playButton.Click += delegate { Raise(UI_OnPlayPressed); };
            _datePicker.ValueChanged += delegate { if (!_settingDate) Raise(UI_OnDayChanged); };
            _chart.SelectionChangingHandler = delegate { Raise(UI_OnSelectionChanging); };
            _chart.TimeRangeChangedHandler = delegate { Raise(UI_OnRangeChanged); };
            _chart.SizeChanged += delegate
            {
                _chart.AdjustCalendarControl();
                Raise(UI_OnResolutionChanged);
            };

            Controls.Add(_chart);
            Controls.Add(_controlPanel);
            Name = "PowerSystemStatusView";
            Size = new Size(1024, 160);
            ResumeLayout(false);
        }

        /// <summary>
        /// An event with no subscribers is null, so it is skipped instead of invoked.
        /// </summary>
        private static void Raise(VoidHandler handler)
        {
            if (handler != null)
                handler();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter is set up before base.OnLoad raises the Load event to other handlers.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed only on explicit disposal. Setting it to null makes a
            // second Dispose skip it.
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
                _presenter = null;
            }
            base.Dispose(disposing);
        }

        #region IPowerSystemStatusView Members

        public double PSSLimit
        {
            get { return _limit; }
            set
            {
                // Keeps the limit for the getter and also redraws the chart limit and its legend.
                _limit = value;
                _chart.PSSLimit = value;
                _chart.AdjustLegend(value);
            }
        }

        public string PSSName
        {
            get { return _name; }
            set
            {
                _name = value;
                _titleLabel.Text = value;
                _chart.PSSName = value;
            }
        }

        public SignalColor PSSColors
        {
            set { _chart.SetPSSColors(value); }
        }

        public int Resolution
        {
            get { return _chart.Resolution; }
        }

        public int SelectorIndex
        {
            get { return _chart.RangeSelector; }
            set { _chart.RangeSelector = value; }
        }

        public double RangeLeft
        {
            get { return _chart.RangeLeft; }
            set { _chart.RangeLeft = value; }
        }

        public double RangeRight
        {
            get { return _chart.RangeRight; }
            set { _chart.RangeRight = value; }
        }

        public double SelectionLeft
        {
            get { return _chart.LeftSelector; }
            set { _chart.LeftSelector = value; }
        }

        public double SelectionRight
        {
            get { return _chart.RightSelector; }
            set { _chart.RightSelector = value; }
        }

        public double SelectionCurrent
        {
            get { return _chart.CurrentTimeSelector; }
            set { _chart.CurrentTimeSelector = value; }
        }

        /// <summary>The picked day with the time of day of the range start, in UTC seconds.</summary>
        public double DateSelection
        {
            // The picker holds local time; it is converted to a UTC seconds value here and back to
            // local in the setter.
            get { return SiguardTimeConverter.UtcDoubleFromLocalDateTime(_datePicker.Value); }
            set
            {
                // Assigning Value raises ValueChanged when the value differs; the flag stops that
                // from raising UI_OnDayChanged.
                _settingDate = true;
                _datePicker.Value = SiguardTimeConverter.UtcDateTimeFromUtcDouble(value).ToLocalTime();
                _settingDate = false;
            }
        }

        public bool DatePickerEnabled
        {
            set { _datePicker.Enabled = value; }
        }

        public bool SimulationEnabled
        {
            set { _simulationButton.Enabled = value; }
        }

        /// <summary>Online the selection follows the present: rewind and play only replay offline.</summary>
        public void SetRealTime(bool isRealTime, string toggleButtonLabel)
        {
            // While real time is on, rewind and play are disabled.
            _realTimeButton.Text = toggleButtonLabel;
            _rewindButton.Enabled = !isRealTime;
            _playButton.Enabled = !isRealTime;
        }

        public void SetSimulation(SignalColor sigColor, string toggleSimulationLabel)
        {
            _simulationButton.Text = toggleSimulationLabel;
            _chart.SetPSSColors(sigColor);
        }

        public void SetPlaying(bool isPlaying)
        {
            // Swaps both the label and the icon, so the button shows the action a click will take
            // next.
            _playButton.Text = isPlaying ? "Pause" : "Play";
            _playButton.Image = isPlaying ? Resources.Pause : Resources.FindNext;
        }

        public void ColorTitleBar(Color color)
        {
            _titleLabel.BackColor = color;
        }

        public void ClearCurveData()
        {
            _chart.ClearPSSCurve();
        }

        public void UpdateCurveData(List<IxChannelData> ctsValues)
        {
            _chart.PSSCurveData = ctsValues;
        }

        public void DeletePSSChart()
        {
            _chart.RemoveCTSChart();
        }

        #endregion
    }
}
