/*
 * Part of a WinForms chart view that converts its live chart state into a DetChartView favorite
 * and rebuilds charts from one. It also holds helpers for timestamp lookup, diagram hit-testing,
 * value throttling and phasor trail sizing. Saving walks signalList and fills Chart, Diagram and
 * Signal slots at the 1-based positions each SignalTable records, with slot counts taken from
 * _chartCount, _diagCount and _curveCount. Restoring starts in SetDetailedChartViewFavorites,
 * which stores the favorite in _favData and recreates the first signal of one chart by simulating
 * a drop on that chart's panel through emptyPanel_DragDrop. CreateSignalsFromFavorites then adds
 * that chart's other signals and calls back with the next chart index until _chartCount reaches
 * the favorite's chart count, then shows the panel and restores its scroll position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

using CTSChartLib2_10_PQA;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region Members

        /// <summary>
        /// Reads the searchChart, searchDiagNumber and searchMenuId fields rather than parameters,
        /// so these must be assigned before each call; it returns true only when all three equal
        /// the entry's chart, diagram and sub-menu save id.
        /// </summary>
        private bool FindSaveFormulaSignalWithMenuId(FormulaSignalTable fs)
        {
            if (this.searchChart == fs.Signal.Chart
                && this.searchDiagNumber == fs.Signal.DiagramInChart
                && this.searchMenuId == fs.SubMenuSaveId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts an optional sign, at least one digit, at most one current-culture decimal
        /// separator, then optional digits; with "." as separator "-12.5" and "12." match, while
        /// ".5", "1e3" and "" do not.
        /// </summary>
        private bool IsTextRegular(string text)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            // The separator is backslash-escaped inside the character class so a culture separator
            // such as "." is matched literally rather than as "any character".
            string pattern = @"^[-+]?[0-9]+[\" + ci.NumberFormat.NumberDecimalSeparator + "]?[0-9]*$";
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(pattern);
            return re.IsMatch(text);
        }

        /// <summary>
        /// Clossest-Timestamp-Search with binary strategy<br>
        /// Return the position of the clossest timestamp to _currentTime in measValues
        /// </summary>
        /// <param name="_currentTime"></param>
        /// <param name="measValues"></param>
        /// <returns></returns>
        private int GetClosestTimestampIndex(double _currentTime, IList<IxChannelData> measValues)
        {
            // Expects at least one entry with timestamps in ascending order. a and b bracket the
            // search, and the loop halves the range until they are adjacent; for times 0,10,20,30
            // and _currentTime 25, pos goes 2 then 3, and the step back below turns 3 into 2. The
            // result is the last timestamp not later than _currentTime, index 0 when it precedes
            // all of them, and Count-1 when it follows all of them.
            int pos = 0;
            int a = 0;
            int b = measValues.Count;

            do
            {
                pos = (b + a) / 2;

                if (_currentTime < measValues[pos].dTime)
                {
                    b = pos;
                }
                else
                {
                    a = pos;
                }
            } while (b - a > 1);

            // The last midpoint may be the upper bound, which lies after _currentTime, so this
            // step moves back to the lower neighbour.
            if (_currentTime < measValues[pos].dTime && pos > 0)
                --pos;

            return pos;
        }

        /// <summary>
        /// Each diagram's own height is compared with y, not a running sum. With heights 50 and 80
        /// and y=60, diagram 0 is passed because 60&gt;50 and 1 is returned. A height of 0, which
        /// getDiagramHeight reports on any failure, also stops the walk and that index is returned.
        /// </summary>
        private int GetDropDiagram(AxCTSChartLib2_10_PQA.AxCTSChart chart, int y)
        {
            /// Calculate drop diagram number
            short i = 0;
            int h = getDiagramHeight(chart, i);
            while (y > h && h > 0)
            {
                ++i;
                h = getDiagramHeight(chart, i);
            }

            return i;
        }

        #endregion

        /// <summary>
        /// Get diagram height
        /// </summary>
        /// <param name="ctsChart">CTSChart</param>
        /// <param name="diagNum">Diagram Number</param>
        /// <returns>height of given diagram or 0 if error occurs</returns>
        private int getDiagramHeight(AxCTSChartLib2_10_PQA.AxCTSChart ctsChart, short diagNum)
        {
            int xPos = 0, yPos = 0, xDim = 0, yDim = 0;
            // Any exception from the chart control is swallowed and reported as height 0, and
            // GetDropDiagram treats 0 as the end of its search.
            try
            {
                ctsChart.GetCTSDiagramsWindowRect(diagNum, ref xPos, ref yPos, ref xDim, ref yDim);
                return yDim;
            }
            catch
            {
                return 0;
            }

        }

        /// <summary>
        /// check value in SignalTable, it will return true if diff is more than 1 second
        /// </summary>
        /// <param name="signal"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        private bool SendValueToChart(CTSChartLib2_10_PQA.TSSIGNAL signal, long timestamp)
        {
            // Only the first signalList entry holding this signal is checked. For example, with
            // LastTimestamp 5,000,000, a timestamp of 5,999,999 gives false and 6,000,000 gives
            // true. A signal not in the list gives false, and LastTimestamp is not updated here.
            foreach (KeyValuePair<long, SignalTable> item in this.signalList)
            {
                if (signal == item.Value.Signal)
                {
                    if (timestamp - item.Value.LastTimestamp >= /*sec*/1 * (1000 /*ms*/ * 1000 /*us*/))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        private bool fixValueInFormulaParameters(FormulaSignalTable fs)
        {
            // Returns true when any FACTOR parameter sits anywhere but the final position; a
            // FACTOR only as the last entry, or an empty list, gives false.
            foreach (ParamData param in fs.ParameterList)
            {
                if (ParamTypeEnum.FACTOR == param.ParamType && param != fs.ParameterList.Last())
                {
                    return true;
                }
            }
            return false;
        }

        private void sendFormulaNotSavedMessage()
        {
            string messageBoxText = "Calculated measurements with constant parameters cannot be saved.";
            string caption = "SIGUARD - PDP";
            MessageBoxButtons button = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Hand;
            // Modal OK box with the Hand icon; the caller blocks until the user closes it.
            MessageBox.Show(messageBoxText, caption, button, icon);
        }

        private short getTrailPointsNumber(int sec, double timenow, double timelast)
        {
            double measuringTime = timenow - timelast;
            // Scales sec by 1e7 divided by the elapsed time; for sec=5 and a difference of
            // 1,000,000 this gives 5 * 10 = 50 points.
            double result = sec * (10 * 1e+6 / measuringTime);
            
            // The result is rounded up, so any fractional point counts as a whole one, and it is
            // capped at 300.
            return Math.Min((short)300, (short)Math.Ceiling(result));
        }

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on an explicit Dispose, with the presenter released before
            // the designer components, and the base class is always called last.
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chartOverlayTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.chartToolBar = new System.Windows.Forms.ToolStrip();
            this.createDummyChartButton = new System.Windows.Forms.ToolStripButton();
            this.scaleDownChartButton = new System.Windows.Forms.ToolStripButton();
            this.scaleUpChartButton = new System.Windows.Forms.ToolStripButton();
            this.setPhasorTrailButton = new System.Windows.Forms.ToolStripButton();
            this.editLimitButton = new System.Windows.Forms.ToolStripButton();
            this.createReportButton = new System.Windows.Forms.ToolStripButton();
            this.finishLimitButton = new System.Windows.Forms.ToolStripButton();
            this.btnToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chartOverlayTableLayoutPanel.SuspendLayout();
            this.chartToolBar.SuspendLayout();
            this.SuspendLayout();
            //
            // chartOverlayTableLayoutPanel
            //
            this.chartOverlayTableLayoutPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.chartOverlayTableLayoutPanel.ColumnCount = 1;
            this.chartOverlayTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.chartOverlayTableLayoutPanel.Controls.Add(this.chartToolBar, 0, 0);
            this.chartOverlayTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartOverlayTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.chartOverlayTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.chartOverlayTableLayoutPanel.Name = "chartOverlayTableLayoutPanel";
            this.chartOverlayTableLayoutPanel.RowCount = 2;
            this.chartOverlayTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.chartOverlayTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.chartOverlayTableLayoutPanel.Size = new System.Drawing.Size(400, 200);
            this.chartOverlayTableLayoutPanel.TabIndex = 2;
            //
            // chartToolBar
            //
            this.chartToolBar.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.chartToolBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.chartToolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.chartToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.createDummyChartButton,
                this.scaleDownChartButton,
                this.scaleUpChartButton,
                this.setPhasorTrailButton,
                this.editLimitButton,
                this.createReportButton,
                this.finishLimitButton});
            this.chartToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.chartToolBar.Location = new System.Drawing.Point(0, 0);
            this.chartToolBar.Name = "chartToolBar";
            this.chartToolBar.Padding = new System.Windows.Forms.Padding(0);
            this.chartToolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.chartToolBar.Size = new System.Drawing.Size(400, 30);
            this.chartToolBar.TabIndex = 1;
            //
            // createDummyChartButton
            //
            this.createDummyChartButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.createDummyChartButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.AddLineChart;
            this.createDummyChartButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.createDummyChartButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createDummyChartButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.createDummyChartButton.Name = "createDummyChartButton";
            this.createDummyChartButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.createDummyChartButton.Size = new System.Drawing.Size(24, 22);
            this.createDummyChartButton.Text = "createDummyChart";
            this.createDummyChartButton.ToolTipText = "Add empty line chart";
            this.createDummyChartButton.Click += new System.EventHandler(this.createDummyChartButton_Click);
            //
            // scaleDownChartButton
            //
            this.scaleDownChartButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scaleDownChartButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ScaleDown;
            this.scaleDownChartButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scaleDownChartButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.scaleDownChartButton.Name = "scaleDownChartButton";
            this.scaleDownChartButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.scaleDownChartButton.Size = new System.Drawing.Size(24, 22);
            this.scaleDownChartButton.Text = "scaleDownChart";
            this.scaleDownChartButton.ToolTipText = "Size all charts down";
            this.scaleDownChartButton.Click += new System.EventHandler(this.scaleDownChartButton_Click);
            //
            // scaleUpChartButton
            //
            this.scaleUpChartButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scaleUpChartButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ScaleUp;
            this.scaleUpChartButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scaleUpChartButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.scaleUpChartButton.Name = "scaleUpChartButton";
            this.scaleUpChartButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.scaleUpChartButton.Size = new System.Drawing.Size(24, 22);
            this.scaleUpChartButton.Text = "scaleUpChart";
            this.scaleUpChartButton.ToolTipText = "Size all charts up";
            this.scaleUpChartButton.Click += new System.EventHandler(this.scaleUpChartButton_Click);
            //
            // setPhasorTrailButton
            //
            this.setPhasorTrailButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.setPhasorTrailButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ChangePhasorTrail;
            this.setPhasorTrailButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.setPhasorTrailButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.setPhasorTrailButton.Name = "setPhasorTrailButton";
            this.setPhasorTrailButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.setPhasorTrailButton.Size = new System.Drawing.Size(24, 22);
            this.setPhasorTrailButton.Text = "setPhasorTrail";
            this.setPhasorTrailButton.ToolTipText = "Set phasor trail";
            this.setPhasorTrailButton.Click += new System.EventHandler(this.setPhasorTrailButton_Click);
            //
            // editLimitButton
            //
            this.editLimitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editLimitButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.LimitDialog;
            this.editLimitButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.editLimitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editLimitButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.editLimitButton.Name = "editLimitButton";
            this.editLimitButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.editLimitButton.Size = new System.Drawing.Size(24, 22);
            this.editLimitButton.Text = "editLimit";
            this.editLimitButton.ToolTipText = "Edit limits";
            this.editLimitButton.Click += new System.EventHandler(this.editLimitButton_Click);
            //
            // createReportButton
            //
            this.createReportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.createReportButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.Report;
            this.createReportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createReportButton.Margin = new System.Windows.Forms.Padding(3, 4, 0, 4);
            this.createReportButton.Name = "createReportButton";
            this.createReportButton.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.createReportButton.Size = new System.Drawing.Size(24, 22);
            this.createReportButton.Text = "createReport";
            this.createReportButton.ToolTipText = "Create report";
            this.createReportButton.Visible = false;
            this.createReportButton.Click += new System.EventHandler(this.createReportButton_Click);
            //
            // finishLimitButton
            //
            this.finishLimitButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.finishLimitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.finishLimitButton.Enabled = false;
            this.finishLimitButton.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.CompleteLimitEditing;
            this.finishLimitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.finishLimitButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.finishLimitButton.Name = "finishLimitButton";
            this.finishLimitButton.Size = new System.Drawing.Size(23, 22);
            this.finishLimitButton.Text = "finishLimit";
            this.finishLimitButton.ToolTipText = "Save all changed limits";
            this.finishLimitButton.Visible = false;
            this.finishLimitButton.Click += new System.EventHandler(this.finishLimitButton_Click);
            //
            // DetailedChartView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartOverlayTableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DetailedChartView";
            this.Size = new System.Drawing.Size(400, 200);
            this.chartOverlayTableLayoutPanel.ResumeLayout(false);
            this.chartOverlayTableLayoutPanel.PerformLayout();
            this.chartToolBar.ResumeLayout(false);
            this.chartToolBar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Gets/Sets the presenter of this View
        /// </summary>
        [CreateNew]
        public DetailedChartViewPresenter Presenter
        {
            set
            {
                // Set-only and marked CreateNew, so the builder supplies a fresh presenter; the
                // back-reference assigned next is how the presenter reaches this view.
                _presenter = value;
                _presenter.View = this;
            }
        }

        public DetChartView FavoriteSettings
        {
            get
            {
                // Reading builds a new snapshot each time, while writing restores starting from
                // chart index 0.
                return GetDetailedChartViewFavorites();
            }
            set
            {
                SetDetailedChartViewFavorites(value, 0);
            }
        }

        public void MeasurementsCallback(MeasCallback fn)
        {
            // Only stored here; nothing in this part of the class invokes _fn6.
            _fn6 = fn;
        }

        private DetChartView GetDetailedChartViewFavorites()
        {
            DetChartView fav = new DetChartView();

            // When charts exist but no signal was placed on any of them, the last applied favorite
            // is returned unchanged instead of an empty snapshot.
            if (signalList.Count == 0 && chartList.Count != 0)
            {
                return _favData;
            }

            fav.ChartHeight = _rowHeight;
            // WinForms reports AutoScrollPosition with negative coordinates, so the magnitude is
            // stored and is set back as a positive value on restore.
            fav.ScrollBarYPos = Math.Abs(_detailedChartTableLayoutPanel.AutoScrollPosition.Y);

            /// Phasor Trail
            fav.PhasorTrail.Enabled = this.phasorTrailData.Enabled;
            fav.PhasorTrail.Seconds = this.phasorTrailData.Seconds;

            ///! fill Charts
            Chart[] fvcha = new Chart[_chartCount];
            // Pads the fresh favorite with one null slot per chart so each signal can place its
            // chart by index.
            if (fav.Charts.Count != fvcha.Length)
            {
                fav.Charts.AddRange(fvcha.ToList());
            }

            foreach (KeyValuePair<long, SignalTable> kp in signalList)
            {
                SignalTable sigTable = kp.Value;

                // ChartInTable is 1-based; a slot is created only the first time a signal of that
                // chart is seen, so that first signal's curve type decides the panel type.
                Chart fvcha_pos = fav.Charts[sigTable.ChartInTable - 1];
                if (fvcha_pos == null)
                {
                    fvcha_pos = new Chart();
                    if (eChannelDataType.Analog == sigTable.CurveType || eChannelDataType.Digital == sigTable.CurveType)
                        fvcha_pos.ChartPanelType = "Analog";
                    else if (eChannelDataType.Phasor == sigTable.CurveType)
                        fvcha_pos.ChartPanelType = "Phasor";
                    else if (eChannelDataType.Nose == sigTable.CurveType)
                        fvcha_pos.ChartPanelType = "VoltageStability";
                    else fvcha_pos.ChartPanelType = "Analog";
                }

                // _diagCount is indexed by the 0-based chart, and the padding happens only while
                // the chart's diagram list does not yet match that count.
                Diagram[] fvdia = new Diagram[(int)_diagCount[(int)sigTable.ChartInTable - 1]];
                if (fvcha_pos.Diagrams.Count != fvdia.Length)
                {
                    fvcha_pos.Diagrams.AddRange(fvdia.ToList());
                }

                Diagram fvdia_pos = fvcha_pos.Diagrams[sigTable.DiagramInChart - 1];
                if (fvdia_pos == null)
                {
                    fvdia_pos = new Diagram();
                }
                FillDiagram(ref fvdia_pos, sigTable);
                fvcha_pos.Diagrams[sigTable.DiagramInChart - 1] = fvdia_pos;
                // Written back because fvcha_pos may have been created just above and is not yet
                // in the list.
                fav.Charts[sigTable.ChartInTable - 1] = fvcha_pos;
            }

            return fav;
        }
        /// <summary>
        /// fv: _tmpFavCha
        /// </summary>
        private void FillDiagram(ref Diagram diag, SignalTable sigTable)
        {
            diag.LegendPos = "right";

            Signal[] fvsig;
            // _curveCount entries are looked up by the signal's row; a null entry still yields one
            // signal slot.
            if (_curveCount[sigTable.Row] == null)
            {
                fvsig = new Signal[1];
            }
            else
            {
                fvsig = new Signal[(int)_curveCount[(int)sigTable.Row]];
            }

            if (diag.Signals.Count != fvsig.Length)
            {
                diag.Signals.AddRange(fvsig.ToList());
            }
            Signal diasig;
            // CurveInDiagram is 1-based; a value of 0 or less places the signal in the first slot.
            if (0 < sigTable.CurveInDiagram)
            {
                diasig = diag.Signals[sigTable.CurveInDiagram - 1];
                if (diasig == null)
                {
                    diasig = new Signal();
                }
                FillSignal(ref diasig, sigTable);
                diag.Signals[sigTable.CurveInDiagram - 1] = diasig;
            }
            else
            {
                Signal diasig2 = diag.Signals[0];
                if (diasig2 == null)
                {
                    diasig2 = new Signal();
                }
                FillSignal(ref diasig2, sigTable);
                diag.Signals[0] = diasig2;
            }
        }
        /// <summary>
        /// fv: _tmpFavSgl
        /// </summary>
        private void FillSignal(ref Signal sig, SignalTable sigTable)
        {
            // Replaces whatever the slot held with a new Signal, so earlier content is discarded
            // and only this table's values remain.
            sig = new Signal();
            sig.MeasId = sigTable.MeasurementId;

            sig.YAxis = new YAxisData();
            // The axis mode is stored as the lower-cased enum name.
            sig.YAxis.AxisMode = sigTable.YAxisSetting.ToString().ToLower();
            sig.YAxis.Min = sigTable.YAxisMin;
            sig.YAxis.Max = sigTable.YAxisMax;

            sig.FormulaParameters = new List<ParamData>();
            // CLASS_C measurements get a parameter list with one null entry; other classes get an
            // empty list.
            if (eChannelDataClass.CLASS_C == sigTable.MeasurementClass)
            {
                ParamData[] fv = new ParamData[1];
                if (sig.FormulaParameters.Count != fv.Length)
                {
                    sig.FormulaParameters.AddRange(fv.ToList());
                }
                for (short i = 0; i < fv.Length; ++i)
                {
                }
            }
        }
        private void FillFormula(ref ParamData formula, SignalTable sigTable)
        {
        }

        private void SetDetailedChartViewFavorites(DetChartView fav, int chartIdx)
        {
            // The favorite is validated, then kept in _favData, which CreateSignalsFromFavorites
            // reads and the getter may return.
            this.BuildValidFav(fav);
            this._favData = fav;
            this._rowHeight = fav.ChartHeight;

            // Only the first signal of the first diagram of chart chartIdx is restored here; the
            // rest come from CreateSignalsFromFavorites.
            if (fav.Charts.Count != 0) /// favorites are loaded
            {
                Chart fvcha = fav.Charts[chartIdx];
                if (fvcha != null)
                {
                    Diagram fvdia = fav.Charts[chartIdx].Diagrams[0];
                    /// no chart wanted
                    if (-1 == (long)fvdia.Signals[0].MeasId)
                    {
                        // A first MeasId of -1 means an empty chart, which is created through the
                        // same handler as the toolbar button, with fav passed as sender.
                        createDummyChartButton_Click(fav, new EventArgs());
                        return;
                    }

                    /// create an new signal
                    ListViewItem listViewItem = null;
                    Signal fvsig = fvdia.Signals[0];
                    /// the signal is actually present
                    if ("Analog" == fvcha.ChartPanelType
                        || "Digital" == fvcha.ChartPanelType
                        || "Phasor" == fvcha.ChartPanelType
                        )
                    {
                        // Signals carrying formula parameters are skipped, so no item is built and
                        // nothing is dropped for them.
                        if (fvsig.FormulaParameters == null)
                        {
                            IChartMeasurement meas = GetMeasurementData(fvsig.MeasId);
                            if (meas != null)
                            {
                                listViewItem = new ListViewItem();
                                // Columns are name, panel type, unit, and an empty fourth column;
                                // a measurement without a unit type shows "Binary".
                                String[] str = { meas.Name, fvcha.ChartPanelType.ToString(), "", "" };
                                if (meas.UType != null)
                                {
                                    str[2] = meas.UType.Unit;
                                }
                                else
                                {
                                    str[2] = "Binary";
                                }
                                str[3] = "";
                                listViewItem = new ListViewItem(str);
                                ListViewItemTagData tag = new ListViewItemTagData();
                                tag.MeasurementId = fvsig.MeasId;
                                tag.LoadedFromFavorites = true;
                                // RowOffset and LoadedFromFavorites in the tag carry the saved
                                // position to the drop handler.
                                tag.RowOffset = GetRowOffset(fav.Charts, fvcha, fvdia, fvsig);
                                listViewItem.Tag = tag;
                                listViewItem.Name = meas.Class.ToString();
                            }
                        }
                    }
                    else if ("VoltageStability" == fvcha.ChartPanelType)
                    {
                        INoseCurve ncurve = _fn4(fvsig.MeasId);
                        if (ncurve != null)
                        {
                            listViewItem = new ListViewItem();
                            String[] str = { ncurve.NoseCurveName, "", "", "" };
                            listViewItem = new ListViewItem(str);
                            ListViewItemTagData tag = new ListViewItemTagData();
                            tag.NoseCurveId = fvsig.MeasId;
                            tag.LoadedFromFavorites = true;
                            tag.RowOffset = GetRowOffset(fav.Charts, fvcha, fvdia, fvsig);
                            listViewItem.Tag = tag;
                            listViewItem.Name = eChannelDataClass.VOLTAGE_STABILITY_APP.ToString();
                        }
                    }

                    if (null != listViewItem)
                    {
                        // The target panel sits in column 0 of the row GetRow computes for this
                        // chart, and the synthetic Copy drop reuses the handler a user drop would
                        // reach.
                        int row = GetRow(fav.Charts, fvcha);
                        Panel panel = (Panel)_detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
                        // simulate a drag'n'drop
                        DataObject d = new DataObject(listViewItem);
                        DragEventArgs e = new DragEventArgs(d, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                        emptyPanel_DragDrop(panel, e);
                    }
                }
            }
        }

        private void CreateSignalsFromFavorites()
        {
            /// create the other charts
            Chart fvcha = _favData.Charts[_chartCount - 1];
            foreach (Diagram fvdia in fvcha.Diagrams)
            {
                foreach (Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.Signal fvsig in fvdia.Signals)
                {
                    // Diagram 0, signal 0 is skipped; every other signal in the chart is dropped
                    // onto the same panel.
                    if (fvcha.Diagrams.IndexOf(fvdia) == 0 && fvdia.Signals.IndexOf(fvsig) == 0)
                    {
                        /// signal 0:0 is already created with the previous hook
                    }
                    else
                    {
                        /// create an new signal
                        ListViewItem listViewItem;
                        /// the signal is actually present
                        if ("Analog" == fvcha.ChartPanelType
                            || "Digital" == fvcha.ChartPanelType
                            || "Phasor" == fvcha.ChartPanelType
                            )
                        {
                            listViewItem = new ListViewItem();
                            IChartMeasurement meas = GetMeasurementData(fvsig.MeasId);
                            if (meas != null)
                            {
                                String[] str = { meas.Name, fvcha.ChartPanelType.ToString(), "", "" };
                                if (meas.UType != null)
                                {
                                    str[2] = meas.UType.Unit;
                                }
                                else
                                {
                                    str[2] = "Binary";
                                }
                                str[3] = "";
                                listViewItem = new ListViewItem(str);
                                ListViewItemTagData tag = new ListViewItemTagData();
                                tag.MeasurementId = fvsig.MeasId;
                                tag.LoadedFromFavorites = true;
                                tag.RowOffset = GetRowOffset(_favData.Charts, fvcha, fvdia, fvsig);
                                listViewItem.Tag = tag;
                                listViewItem.Name = meas.Class.ToString();
                            }

                            int row = GetRow(_favData.Charts, fvcha);
                            Panel panel = (Panel)_detailedChartTableLayoutPanel.GetControlFromPosition(0, row);
                            // simulate a drag'n'drop
                            DataObject d = new DataObject(listViewItem);
                            DragEventArgs e = new DragEventArgs(d, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                            emptyPanel_DragDrop(panel, e);
                        }
                    }
                }
            }
            // _chartCount equals the next 0-based chart index, so each pass restores one more
            // chart; with three saved charts this repeats for indexes 1 and 2 and then takes the
            // else branch.
            if (_chartCount < _favData.Charts.Count)
            {
                // Each call runs BuildValidFav again and reassigns _favData before creating the
                // next chart.
                this.SetDetailedChartViewFavorites(_favData, _chartCount); return;
            }
            else
            {
                _detailedChartTableLayoutPanel.Show();
                _detailedChartTableLayoutPanel.Focus();
                // Showing the panel and restoring its scroll position happen only once, after the
                // last chart is rebuilt.
                _detailedChartTableLayoutPanel.AutoScrollPosition = new Point(0, Math.Abs(_favData.ScrollBarYPos));
            }
        }
    }
}
