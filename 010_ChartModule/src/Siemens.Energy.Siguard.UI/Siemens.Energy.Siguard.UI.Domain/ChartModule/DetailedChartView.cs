/*
 * Hosts a chart view as a smart part: a user control with a toolbar and an overlay table into
 * which the constructor inserts a scrollable two-column table, whose first row is an empty panel
 * that accepts drag and drop. The presenter is told when the control loads and is registered with
 * the event broker through RegisterView. Shared lists keyed by measurement id or by table row
 * (signalList, workspaceList, _diagCount, _curveCount) tie charts, curves and limit editors to
 * their table cells. DeleteCurveLimitView uses them to tear a limit editor out of the table and
 * clear the channel's limit lines. Broker subscriptions apply y-axis settings and switch toolbar
 * buttons by limit status, and ClearCurve empties the signal data of one channel.
 */
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    [SmartPart]
    public partial class DetailedChartView : UserControl, IDetailedChartView
    {
        #region member variables
        // Used to scale range
        private int _rowHeight = 300;

        // TimeMarkerView
        // used to determine whether or not markers and overlays should be updated.
        // defaulted to visible = true
        private bool _timeMarkerVisible = true;

        // Holds all x-value of Charts starting position
        private System.Collections.ArrayList _curveCount = new System.Collections.ArrayList();
        // Holds number of curves in every Chart
        private System.Collections.ArrayList _diagCount = new System.Collections.ArrayList();

        // Holds Begin time of all Charts
        private double _chartTimeBegin;
        // Holds End time of all Charts
        private double _chartTimeEnd;
        // Holds current time for starting row time marker
        private double _currentTime;
        private int _chartCount;

        // Holds all channel ids, displayname, a shared Chart array and connection for dynamical recordings
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>> signalList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>>();
        // Holds all y-axis managed clones
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>> yAxisList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>>();
        // Holds Chart limits with row number as key index
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.LimitInfoViewData>> workspaceList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.LimitInfoViewData>>();

        private System.Collections.Generic.List<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.FormulaSignalTable> formulaSignalList = new System.Collections.Generic.List<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.FormulaSignalTable>();
        // Holds all Chart clones
        private System.Collections.Generic.List<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.ChartTable> chartList = new System.Collections.Generic.List<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.ChartTable>();
        // to send chartscale event
        private System.Collections.Generic.List<Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IChartMeasurement> _measurementsList;

		// holds the last paint event - used to avoid that we call paint more often than we want
		private System.DateTime sendEventTimer = new System.DateTime();
		
		// used for phasortrail
        private Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.PhasorTrailData phasorTrailData = new Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.PhasorTrailData();

		
		//holds data for fav-chart view
        private Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.DetChartView _favData = new Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.DetChartView();
        #endregion

        #region class members
        // Is chart's instance created or not
        private bool chartCreateBusy;
        // ScrollPosition
        private System.Drawing.Point _ScrollPos;
        /// <summary>
        /// Because this field is static, every instance of the view shares it, and each
        /// StartDropThread call replaces the reference held from an earlier call.
        /// </summary>
        private static System.Threading.Thread s_dropThread;
        /// <summary>
        /// Static like s_dropThread, so StartResizeThread on any instance overwrites the reference
        /// to the previous resize thread.
        /// </summary>
        private static System.Threading.Thread s_resizeThread;
        private bool moveUp;

        /// <summary>
        /// OnLoad and RegisterView both dereference this field, so it must hold a presenter before
        /// the control loads or before registration is requested.
        /// </summary>
        private DetailedChartViewPresenter _presenter;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _detailedChartTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel chartOverlayTableLayoutPanel;
        private System.Windows.Forms.ToolTip btnToolTip;
        private System.Windows.Forms.ToolStrip chartToolBar;
        private System.Windows.Forms.ToolStripButton createDummyChartButton;
        private System.Windows.Forms.ToolStripButton scaleDownChartButton;
        private System.Windows.Forms.ToolStripButton scaleUpChartButton;
        private System.Windows.Forms.ToolStripButton setPhasorTrailButton;
        private System.Windows.Forms.ToolStripButton editLimitButton;
        private System.Windows.Forms.ToolStripButton createReportButton;
        private System.Windows.Forms.ToolStripButton finishLimitButton;
        #endregion

        #region class events

        /// <summary>
        /// Event signalling that a new curve was added to the chart
        /// </summary>
        [EventPublication("AddCurveEvent", PublicationScope.WorkItem)]
        public event System.EventHandler<DataEventArgs<long>> AddCurveEvent;
        /// <summary>
        /// Event signalling that a curve limit was created
        /// </summary>
        [EventPublication("CreateCurveLimitEvent", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.LimitInfoViewData>> CreateCurveLimitEvent;
        /// <summary>
        /// Event signalling that a curve limit dialog was closed
        /// </summary>
        [EventPublication("CloseLimitViewEvent", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.CloseLimitViewData>> CloseLimitViewEvent;
        /// <summary>
        /// Event signalling that a curve limit editor should be called
        /// </summary>
        [EventPublication("CallLimitEditorEvent", PublicationScope.Global)]
        public event System.EventHandler<System.EventArgs> CallLimitEditorEvent;
        /// <summary>
        /// Event signalling that a curve limit has been finished
        /// </summary>
        [EventPublication("FinishCurveLimitEvent", PublicationScope.Global)]
        public event System.EventHandler<System.EventArgs> FinishCurveLimitEvent;
        /// <summary>
        /// Event signalling that a axis settings dialog should be called
        /// </summary>
        [EventPublication("CallAxisDialogEvent", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>>>> CallAxisDialogEvent;
        /// <summary>
        /// Event signalling that a phasor trail dialog should be called
		/// </summary>
        [EventPublication("CallPhasorTrailDialogEvent", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.PhasorTrailData>> CallPhasorTrailDialogEvent;

        /// <summary>
        /// Event signalling the current time has changed.
        /// </summary>
        [EventPublication("CurrentTimeChangedByChartView", PublicationScope.Global)]
        public event System.EventHandler<DataEventArgs<Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.LocatorInformation>> ChartLocatorChanged;

        public event RemoveCurveEventHandler OnRemoveCurveEvent;

        public event FormulaMeasurementEventHandler OnSaveFormulaMeasurementEvent;
        #endregion

        public DetailedChartView()
        {
            // Must run first: it creates the designer controls, including
            // chartOverlayTableLayoutPanel, which the next lines add the chart table to.
            InitializeComponent();
			
           _detailedChartTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            // The chart table is built in code and placed at column 0, row 1 of the overlay table.
            chartOverlayTableLayoutPanel.Controls.Add(_detailedChartTableLayoutPanel,0,1);
			// Set the backcolor of the main-chart-table:
            _detailedChartTableLayoutPanel.AutoScroll = true;
            _detailedChartTableLayoutPanel.AutoScrollMargin = new System.Drawing.Size(20, 20);
            this._detailedChartTableLayoutPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this._detailedChartTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.None;
            this._detailedChartTableLayoutPanel.ColumnCount = 2;
            // Percent columns share whatever width the absolute columns leave over, so this single
            // percent column takes all the width except the fixed 160 pixels, whatever the panel
            // width is at this point.
            this._detailedChartTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, _detailedChartTableLayoutPanel.Width));
            // Column 1 is the fixed 160-pixel side column; DeleteCurveLimitView later looks up
            // limit editor containers in this column.
            this._detailedChartTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));

            
	
            this._detailedChartTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._detailedChartTableLayoutPanel.Location = new System.Drawing.Point(0, 24);
            this._detailedChartTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._detailedChartTableLayoutPanel.Name = "_detailedChartTableLayoutPanel";
            this._detailedChartTableLayoutPanel.RowCount = 1;
            // Only the initial row gets this fixed 200-pixel height; _rowHeight (300) is a
            // separate value kept for scaling.
            this._detailedChartTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			// Scroll and size changes of the chart table are routed to handlers of this view,
			// which are wired here because the table is not created by the designer.
			this._detailedChartTableLayoutPanel.Scroll += new ScrollEventHandler(_detailedChartTableLayoutPanel_Scroll);
            this._detailedChartTableLayoutPanel.SizeChanged += new System.EventHandler(_detailedChartTableLayoutPanel_Resize);

            // The empty panel fills row 0 across both columns and serves as the drop target when
            // no chart occupies that row.
            System.Windows.Forms.Panel emptyPanel = new System.Windows.Forms.Panel();
            _detailedChartTableLayoutPanel.Controls.Add(emptyPanel, 0, 0);
            this._detailedChartTableLayoutPanel.SetColumnSpan(emptyPanel, 2);
            emptyPanel.Dock = DockStyle.Fill;
            emptyPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            emptyPanel.Location = new System.Drawing.Point(0, 0);
            emptyPanel.Margin = new System.Windows.Forms.Padding(0);
            // The name is set to the EMPTY enum value's text, so the panel can be recognised by
            // its name rather than by its position.
            emptyPanel.Name = Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.ChartPanelTypeEnum.EMPTY.ToString();
            // _curveCount gets a null entry next to the empty panel. The list is later handed to
            // the y-axis handler in OnChartScalingEvent, so code that reads it has to tolerate
            // this null.
            this._curveCount.Add(null);
            // AllowDrop must be true, or the DragEnter, DragOver and DragDrop handlers wired below
            // are never raised.
            emptyPanel.AllowDrop = true;
            emptyPanel.DragEnter += new DragEventHandler(emptyPanel_DragEnter);
            emptyPanel.DragDrop += new DragEventHandler(emptyPanel_DragDrop);
            emptyPanel.DragOver += new DragEventHandler(emptyPanel_DragOver);
        }
		
		protected override void OnLoad(System.EventArgs e)
        {
            // The presenter is notified before base.OnLoad, so its work finishes before any Load
            // event subscribers run.
            _presenter.OnViewReady();
            base.OnLoad(e);
            // Copies the view's workspace name into the phasor trail data, the type that
            // CallPhasorTrailDialogEvent carries.
            phasorTrailData.WorkspaceName = WorkspaceName;
        }
        #region view methods
		/// <summary>
        /// Register the DetailedChartViewPresenter with PubSub event broker
        /// </summary>
        public void RegisterView()
        {
            // Registration with the event broker is delegated entirely to the presenter.
            this._presenter.Register();
        }
        #endregion;

        #region local functions
        // Methods
        // Start panelDrag thread
        private void StartDropThread()
        {
            // MovePanel runs on a new thread, not the UI thread, so any control access inside it
            // has to be marshalled back to the UI thread. A new Thread is a foreground thread by
            // default, so it keeps the process alive until MovePanel returns.
            System.Threading.ThreadStart move = new System.Threading.ThreadStart(this.MovePanel);
            s_dropThread = new System.Threading.Thread(move);
            s_dropThread.Name = "MovePanel";
            s_dropThread.Start();
        }
        // Start resize thread
        private void StartResizeThread()
        {
            // RepositionButtons likewise runs on its own foreground thread, named so it can be
            // identified while debugging.
            System.Threading.ThreadStart reposiBtn = new System.Threading.ThreadStart(this.RepositionButtons);
            s_resizeThread = new System.Threading.Thread(reposiBtn);
            s_resizeThread.Name = "RepositionButtons";
            s_resizeThread.Start();

        }

        /// <summary>
        /// Sets the limit-lines callback
        /// </summary>
        public void LimitLinesCallback(LimLinesCallback fn) { this._fn5 = fn; }

        /// <summary>
        /// Holds the delegate passed to LimitLinesCallback. It is null until that method is called,
        /// and each call replaces it.
        /// </summary>
        private LimLinesCallback _fn5;

        /// <summary>
        /// List.Find accepts only a one-argument predicate, so the values to match are stored in
        /// these fields first. DeleteCurveLimitView, for example, sets searchRow just before
        /// calling signalList.Find(FindRow).
        /// </summary>
        private int searchRow;
        private long searchKey;
        private AxCTSChartLib2_10_PQA.AxCTSChart searchChart;
        private long searchItem;
        private int searchDiagNumber;
        private int searchMenuId;

        // Delete curve dialog
        /// <summary>
        /// The next function <code>method DeleteCurveLimitView</code> deletes the curve limit dialog view
        ///  shown in the chart-window
       /// </summary>
        public void DeleteCurveLimitView(Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.CloseLimitViewData clvData)
        {
   		
            // clvData and its SmartPart are dereferenced without checks, so both must be non-null.
            System.Windows.Forms.Control clvDataSmartPart = clvData.SmartPart;
          
            // The table cleanup only runs when the dialog is hosted in a DeckWorkspace. Otherwise
            // the method goes straight to removing the channel's limit lines below.
            if (clvDataSmartPart.Parent != null && (clvDataSmartPart.Parent) is DeckWorkspace)
            {
                DeckWorkspace deckWorkspace = (DeckWorkspace)(clvDataSmartPart.Parent);
                foreach (System.Collections.Generic.KeyValuePair<int, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.LimitInfoViewData> k in workspaceList)
                {
                    // Entries are matched by workspace reference. The matched entry is removed and
                    // the loop breaks at once, because continuing to enumerate after List.Remove
                    // would throw InvalidOperationException.
                    if (k.Value.LimitViewWorkspace == deckWorkspace)
                    {
						// Close and destroy DeckWorkspace
						this._detailedChartTableLayoutPanel.Focus();
                        // The smart part is closed in its workspace before the workspace's
                        // container is taken out of the table.
                        deckWorkspace.Close(clvDataSmartPart);
                        // Remove from TableLayout
                        System.Windows.Forms.Control cntrl = _detailedChartTableLayoutPanel.GetControlFromPosition(1, k.Key - 1);
                        cntrl.Controls.Clear();
                        _detailedChartTableLayoutPanel.Controls.Remove(cntrl);
                        // Remove Curve limit dialog
                        searchRow = k.Key - 1;
                        // searchRow now holds the zero-based row that FindRow reads. If no signal
                        // matches, Find returns a default pair whose Value is null, which the next
                        // check catches.
                        System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable> pair = signalList.Find(FindRow);
                        if (pair.Value != null)
                        {
                            // ChartInTable is one-based, so chart 1 reads _diagCount[0]. The value
                            // fetched there is used as a row number.
                            int diagRow = (int)_diagCount[(pair.Value.ChartInTable - 1)];
                            // The row is computed as diagRow + Key - DiagramInChart - 1. For
                            // example, diagRow 5, Key 4 and DiagramInChart 2 give row 6 in column
                            // 1.
                            System.Windows.Forms.Control clvForDelete = _detailedChartTableLayoutPanel.GetControlFromPosition(1, diagRow + k.Key - pair.Value.DiagramInChart - 1);
                            // The name check makes sure only a limit editor container is removed
                            // from that cell, and never a chart or another control.
                            if (clvForDelete != null && clvForDelete.Name == "LimitEditorContainer")
                            {
                                clvForDelete.Controls.Clear();
                                _detailedChartTableLayoutPanel.Controls.Remove(clvForDelete);
                            }
                        }
                        // Reset column span
                        System.Windows.Forms.Control panel = _detailedChartTableLayoutPanel.GetControlFromPosition(0, k.Key - 1);
                        if (panel is System.Windows.Forms.Panel)
                        {
                            // With the side cell emptied, the left panel spans both columns again,
                            // like the empty panel built in the constructor.
                            _detailedChartTableLayoutPanel.SetColumnSpan(panel, 2);
                        }
                        // Remove from list
                        workspaceList.Remove(k);
                        // Leave loop
                        break;

                    }
                }

                // The finish button is hidden only when no limit editor workspaces remain.
                if (workspaceList.Count == 0)
                {
                    this.finishLimitButton.Visible = false;
                }
            }

            // Remove all limitlines for that channel
            foreach (System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable> pair in signalList)
            {
                // This pass runs whether or not a DeckWorkspace was found. Since signalList is a
                // plain list of pairs, every entry carrying the measurement id is handled, not
                // just the first.
                if (pair.Key == clvData.MeasurementId)
                {
                    // With CTSChartHandling set, the lines are removed from an existing chart
                    // through RemoveAllLimitLines. Otherwise only the signal's stored limit list
                    // is emptied.
                    if (clvData.CTSChartHandling)
                    {
                        if (pair.Value.Chart != null)
                        {
                            RemoveAllLimitLines(pair.Value);
                        }
                    }
                    else
                    {
                        pair.Value.SignalLimitList.Clear();
                    }
                }

            }

        }
        #endregion

        #region callbackmethod for yAxisSetting
        /// <summary>
        /// The method <code>OnChartScalingEvent</code> applies the received y-axis settings to the charts
        /// </summary>
        [EventSubscription("ChartScalingEvent", ThreadOption.UserInterface)]
        public void OnChartScalingEvent(object sender,
        DataEventArgs<System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>>> eventArgs)
		   
        {
            // This local hides the yAxisList field, so the received settings are passed on without
            // being stored in the view.
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable>> yAxisList = eventArgs.Data;
            Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView.YAxisSettingHandler yAS = new Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.AxisDialogView.YAxisSettingHandler();
            // A new handler is created for each event and applies the received settings against
            // the view's signalList and _curveCount. ThreadOption.UserInterface makes the broker
            // call this method on the UI thread, so chart controls can be touched directly.
            yAS.SetYAxis(this.signalList, yAxisList, _curveCount);
        }
        #endregion
           /// <summary>
        /// The next method <code>OnLimitChanged</code> shows the limit-status of the selected Chart
        /// </summary>
        [EventSubscription("LimitChangedEvent", ThreadOption.UserInterface)]
        public void OnLimitChangedEvent(object sender,
            DataEventArgs<Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus> eventArgs)
        {
            // The edit button is disabled first, and only the cases that set it to true enable it
            // again. NO_LIMIT, NEW_POINT_CREATED, TWO_POINTS and unlisted statuses therefore leave
            // it disabled.
            this.editLimitButton.Enabled = false;
			
            Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus status = eventArgs.Data;
            // The finish button is only changed by the cases that assign it. NO_LIMIT,
            // CREATED_VERTICAL and the default case keep its previous enabled state.
            switch (status)
            {
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.NO_LIMIT:
                    break;
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.NEW_POINT_CREATED:
                    this.finishLimitButton.Enabled = false;
                    break;
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.TWO_POINTS:
                    // Two points are enough to complete a limit, so finishing becomes possible
                    // while editing stays disabled.
                    this.finishLimitButton.Enabled = true;
                    break;
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.CREATED_VERTICAL:
                    this.editLimitButton.Enabled = true;
                    break;
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.EDIT_VERTICAL:
                    this.editLimitButton.Enabled = true;
                    this.finishLimitButton.Enabled = false;
                    break;
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.FINISH_VERTICAL:
                    this.editLimitButton.Enabled = true;
                    this.finishLimitButton.Enabled = true;
                    break;
                // the measurement limit module's states once its curve limit views are closed or finished
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.CloseCurveLimit:
                // These five statuses all end with editing enabled and finishing disabled.
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.LimitEditorLaunched:
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.ApplyAll:
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.CancelAll:
                case Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.eLimitStatus.CREATED_CURVE:
                    this.editLimitButton.Enabled = true;
                    this.finishLimitButton.Enabled = false;
                    break;
                default:
                    break;
            }

        }

        // Save objects callback
        private FormDataCallback _fn1;
        // Save muliple frm objects callback
        private FormMeasurementDataCallback _fn2;
        // Set unitstring callback
        private FormUnitCallback _fn3;
        // Save multiple curve colour data objects callback
        private NoseCurveDataCallback _fn4;
        // Refresh values callback
        private MeasCallback _fn6;

        /// <summary>
        /// Clears a curve, can be used when periodically fetching data
        /// </summary>
        public void ClearCurve(long id)
        {
            // Every exception is caught and written to the console, so the caller never sees a
            // failure. Because the loop is inside the try, a failure on one entry stops the
            // processing of the entries after it.
            try
            {
                foreach (System.Collections.Generic.KeyValuePair<long, Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.SignalTable> pair in signalList)
                {
                    // Every entry with the requested id is cleared, because signalList may hold
                    // more than one pair with the same key.
                    if (pair.Key == id)
                    {
                        // Analog and digital curves are only emptied, which means the data and
                        // both invalid-X lists are removed. Curve types other than these and
                        // Phasor are left untouched.
                        if (Siemens.Energy.Siguard.UI.SSIManagedLibrary.eChannelDataType.Analog == pair.Value.CurveType ||
                            Siemens.Energy.Siguard.UI.SSIManagedLibrary.eChannelDataType.Digital == pair.Value.CurveType)
                        {
                            // normal analog and digital curves just need the signal to be cleared
                            pair.Value.Signal.ClearAll();
                            pair.Value.Signal.RemoveAllInvalidX();
                            pair.Value.Signal.RemoveAllDrawInvalidX();
                        }
                        else if (Siemens.Energy.Siguard.UI.SSIManagedLibrary.eChannelDataType.Phasor == pair.Value.CurveType)
                        {
                            // for phasors, we must also refresh the chart
                            pair.Value.Signal.ClearAll();
                            pair.Value.Signal.RemoveAllInvalidX();
                            pair.Value.Signal.RemoveAllDrawInvalidX();
                            // Phasor curves also need the chart redrawn. A missing Chart here
                            // would end in the general catch below, which prints the message and
                            // stops the loop.
                            pair.Value.Chart.Refresh();
                        }

                    }
                }

            }
            catch (System.AccessViolationException ave)
            {
                // Only the exception message is written to the console. The stack trace and the
                // exception itself are discarded.
                System.Console.WriteLine(ave.Message);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
