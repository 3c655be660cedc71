/*
 * Hosts a chart area and a collapsible measurement panel side by side in a split container, with a
 * narrow column on the right holding a toggle button and a rotated caption. The injected presenter
 * is linked to this view through the Presenter setter, and OnLoad tells it the view is ready so it
 * can apply saved settings through FavoriteSettings. Width changes of the layout table raise
 * OnSizeChangedEvent only when the width really differs, and ChartViewWidth reports the current
 * width. Each instance takes a name suffix from the static counter set through WsCount before
 * construction, so several views and their workspaces can get distinct names.
 */
using SCSFContrib.CompositeUI.WinForms.SmartPartInfos;

using Infr = Siemens.Energy.Siguard.UI.Infrastructure;
using Iface = Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Library = Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Svc = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    [SmartPart]
    public class ChartView : UserControl, IChartView, ISmartPartInfoProvider
    {
        #region Members

        private Svc.IChartService m_ChartService;
        /// <summary>
        /// Last width seen for the layout table; starting at 1000 means the first size change to
        /// any other width, such as the designer's 800, is reported.
        /// </summary>
        private Int32 _panelWidth = 1000;
        /// <summary>
        /// Shared by all instances and only read by the constructor, so views created without
        /// setting WsCount in between get the same suffix.
        /// </summary>
        private static int _wsCount;
        private ChartViewPresenter _presenter;
        private System.ComponentModel.IContainer components;

        #endregion
            
        #region Properties
        [ServiceDependency]
        public Svc.IChartService M_ChartService
        {
            set
            {
                m_ChartService = value;
            }
        }

        #endregion

        #region Events

        public event SizeChangedEventHandler OnSizeChangedEvent;

        #endregion

        #region Constructor

        public ChartView()
        {
            InitializeComponent();
            // Set after InitializeComponent, which sets Panel2MinSize to 0, so these limits take
            // effect; the FavoriteSettings setter uses them to bound a restored splitter position.
            ChartSplitContainer.Panel1MinSize = 100;
            ChartSplitContainer.Panel2MinSize = 150;
            // InitializeComponent has already set the name to ChartView, so this overwrites it;
            // with WsCount set to 2 beforehand the names become ChartView2,
            // DetailedChartWorkspace2 and PropertyListWorkspace2.
            this.Name = "ChartView" + _wsCount.ToString();
            _detailedChartWorkspace.Name = "DetailedChartWorkspace" + _wsCount.ToString();
            _propertyWorkspace.Name = "PropertyListWorkspace" + _wsCount.ToString();
        }

        #endregion

        #region OnLoad

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Lets the presenter load saved favorites once the control is loaded; _presenter must
            // already have been injected through Presenter.
            _presenter.OnViewReady();           
            ISkinObject skinObject = _presenter.WorkItem.Services.Get<ISkinObject>();
        }

        #endregion

        #region Controller Event handler

        private void MeasurementBtn_Click(object sender, EventArgs e)
        {
            // The button image follows the collapsed state, the same pairing the FavoriteSettings
            // setter uses.
            if (!ChartSplitContainer.Panel2Collapsed)
            {
                ChartSplitContainer.Panel2Collapsed = true;
                MeasurementBtn.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ObjectClose;
            }
            else
            {
                ChartSplitContainer.Panel2Collapsed = false;
                MeasurementBtn.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ColumnsHide;
            }
        }

        private void ChartTableLayoutPanel_Resize(object sender, EventArgs e)
        {
            // Height-only changes are not reported; the stored width is updated before raising, so
            // a handler reading ChartViewWidth sees the same value.
            if (_panelWidth != ChartTableLayoutPanel.Size.Width)
            {
                _panelWidth = ChartTableLayoutPanel.Size.Width;
                if (OnSizeChangedEvent != null)
                {
                    OnSizeChangedEvent();
                }
            }
        }

        #endregion

        #region IxChartView  implementation

        public Int32 ChartViewWidth
        {
            get
            {
                // Reading this also refreshes _panelWidth, so a later size change is compared
                // against the width last reported.
                _panelWidth = ChartTableLayoutPanel.Size.Width;
                return _panelWidth;
            }
        }

        public String ChartViewName
        {
            get
            {
                return Name;
            }
        }

        public Svc.Types.MeasList FavoriteSettings
        {
            get
            {
                return new Svc.Types.MeasList()
                {
                    Collapsed = ChartSplitContainer.Panel2Collapsed,
                    Width = ChartSplitContainer.SplitterDistance,
                };
            }
            set
            {
                Svc.Types.MeasList measList = value;
                ChartSplitContainer.Panel2Collapsed = measList.Collapsed;
                MeasurementBtn.Image = measList.Collapsed
                    ? global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ObjectClose
                    : global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ColumnsHide;

                // Only a width that keeps both panels at their minimum sizes is applied; for a
                // 772-wide container with a 4-pixel splitter the range is 100 to 618, so 616 is
                // applied and 700 is ignored, leaving the splitter where it is.
                if (measList.Width >= ChartSplitContainer.Panel1MinSize && measList.Width <= ChartSplitContainer.Width - ChartSplitContainer.SplitterWidth - ChartSplitContainer.Panel2MinSize)
                {
                    ChartSplitContainer.SplitterDistance = measList.Width;
                }
            }
        }

        internal DeckWorkspace DetailedChartWorkspace
        {
            get { return this._detailedChartWorkspace; }
        }

        internal DeckWorkspace PropertyWorkspace
        {
            get { return this._propertyWorkspace; }
        }

	#endregion

	#region  ISmartPartInfoProvider implementation

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Any requested info type whose name contains Dock gets the docking variant, filling
            // the middle area with a 900 by 500 floating size; every other type gets a plain
            // SmartPartInfo with the same title and description.
            if (smartPartInfoType.Name.Contains("Dock"))
            {
                SiguardDockPanelSmartPartInfo smpI = new SiguardDockPanelSmartPartInfo();
                smpI.Title = "Chart View";
                smpI.Description = "Siguard Chart View";
                smpI.DockingType = DockingType.Fill;
                smpI.SiguardDockType = eSiguardDocType.Middle;
                smpI.SmartPartType = eSiguardSmartPartType.Normal;
                smpI.FloatWidth = 900;
                smpI.FloatHeight = 500;
                return smpI;
            }
            else
            {
                return new SmartPartInfo()
                {
                    Title = "Chart View",
                    Description = "Siguard Chart View"
                };
            }
        }
	
        #endregion

        #region
        public static int WsCount
        {
            set { _wsCount = value; }
        }
        #endregion

        #region
        protected override void Dispose(bool disposing)
        {
            // The presenter and designer components are released only on an explicit dispose,
            // before the base class releases the control.
            if (disposing)
            {
                if (this._presenter != null)
                {
                    this._presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel ChartTableLayoutPanel;
        private System.Windows.Forms.SplitContainer ChartSplitContainer;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _detailedChartWorkspace;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _propertyWorkspace;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button MeasurementBtn;
        private CustomControl.OrientAbleTextControls.OrientedTextLabel orientedTextLabel1;
        private System.Windows.Forms.HelpProvider helpProvider1;

        /// <summary>
        /// A two-column table puts the split container in the stretching column and a 28-pixel
        /// column with the toggle button and vertical caption on the right; the chart workspace
        /// fills Panel1 and the property workspace fills Panel2.
        /// </summary>
        private void InitializeComponent()
        {
            this.ChartTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ChartSplitContainer = new System.Windows.Forms.SplitContainer();
            this._detailedChartWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this._propertyWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.MeasurementBtn = new System.Windows.Forms.Button();
            this.orientedTextLabel1 = new CustomControl.OrientAbleTextControls.OrientedTextLabel();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.ChartTableLayoutPanel.SuspendLayout();
            this.ChartSplitContainer.Panel1.SuspendLayout();
            this.ChartSplitContainer.Panel2.SuspendLayout();
            this.ChartSplitContainer.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ChartTableLayoutPanel
            // 
            this.ChartTableLayoutPanel.AutoSize = true;
            this.ChartTableLayoutPanel.BackColor = global::System.Drawing.SystemColors.Control;
            this.ChartTableLayoutPanel.ColumnCount = 2;
            this.ChartTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this.ChartTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 28F));
            this.ChartTableLayoutPanel.Controls.Add(this.ChartSplitContainer, 0, 0);
            this.ChartTableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.ChartTableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.ChartTableLayoutPanel.Location = new global::System.Drawing.Point(0, 0);
            this.ChartTableLayoutPanel.Name = "ChartTableLayoutPanel";
            this.ChartTableLayoutPanel.RowCount = 1;
            this.ChartTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this.ChartTableLayoutPanel.Size = new global::System.Drawing.Size(800, 200);
            this.ChartTableLayoutPanel.TabIndex = 3;
            this.ChartTableLayoutPanel.SizeChanged += new global::System.EventHandler(this.ChartTableLayoutPanel_Resize);
            // 
            // ChartSplitContainer
            // 
            this.ChartSplitContainer.BackColor = global::System.Drawing.SystemColors.Control;
            this.ChartSplitContainer.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.ChartSplitContainer.Location = new global::System.Drawing.Point(0, 0);
            this.ChartSplitContainer.Margin = new global::System.Windows.Forms.Padding(0);
            this.ChartSplitContainer.Name = "ChartSplitContainer";
            // 
            // ChartSplitContainer.Panel1
            // 
            this.ChartSplitContainer.Panel1.BackColor = global::System.Drawing.SystemColors.Control;
            this.ChartSplitContainer.Panel1.Controls.Add(this._detailedChartWorkspace);
            // 
            // ChartSplitContainer.Panel2
            // 
            this.ChartSplitContainer.Panel2.BackColor = global::System.Drawing.SystemColors.Control;
            this.ChartSplitContainer.Panel2.Controls.Add(this._propertyWorkspace);
            this.ChartSplitContainer.Panel2MinSize = 0;
            this.ChartSplitContainer.Size = new global::System.Drawing.Size(772, 200);
            this.ChartSplitContainer.SplitterDistance = 616;
            this.ChartSplitContainer.TabIndex = 1;
            // 
            // _detailedChartWorkspace
            // 
            this._detailedChartWorkspace.BackColor = global::System.Drawing.SystemColors.Control;
            this._detailedChartWorkspace.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._detailedChartWorkspace.Location = new global::System.Drawing.Point(0, 0);
            this._detailedChartWorkspace.Name = "_detailedChartWorkspace";
            this._detailedChartWorkspace.Size = new global::System.Drawing.Size(616, 200);
            this._detailedChartWorkspace.TabIndex = 0;
            this._detailedChartWorkspace.Text = "DetailedChartWorkspace";
            // 
            // _propertyWorkspace
            // 
            this._propertyWorkspace.BackColor = global::System.Drawing.SystemColors.Control;
            this._propertyWorkspace.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._propertyWorkspace.Location = new global::System.Drawing.Point(0, 0);
            this._propertyWorkspace.Name = "_propertyWorkspace";
            this._propertyWorkspace.Size = new global::System.Drawing.Size(152, 200);
            this._propertyWorkspace.TabIndex = 1;
            this._propertyWorkspace.Text = "PropertyWorkspace";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = global::System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.MeasurementBtn);
            this.flowLayoutPanel1.Controls.Add(this.orientedTextLabel1);
            this.flowLayoutPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.flowLayoutPanel1.Location = new global::System.Drawing.Point(775, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new global::System.Drawing.Size(22, 194);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // MeasurementBtn
            // 
            this.MeasurementBtn.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.MeasurementBtn.BackColor = global::System.Drawing.SystemColors.Control;
            this.MeasurementBtn.FlatAppearance.BorderSize = 0;
            this.MeasurementBtn.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this.MeasurementBtn.Image = global::Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties.Resources.ColumnsHide;
            this.MeasurementBtn.Location = new global::System.Drawing.Point(0, 0);
            this.MeasurementBtn.Margin = new global::System.Windows.Forms.Padding(0);
            this.MeasurementBtn.Name = "MeasurementBtn";
            this.MeasurementBtn.Size = new global::System.Drawing.Size(22, 23);
            this.MeasurementBtn.TabIndex = 0;
            this.MeasurementBtn.UseVisualStyleBackColor = false;
            this.MeasurementBtn.Click += new global::System.EventHandler(this.MeasurementBtn_Click);
            // 
            // orientedTextLabel1
            // 
            this.orientedTextLabel1.Anchor = global::System.Windows.Forms.AnchorStyles.Top;
            this.orientedTextLabel1.BackColor = global::System.Drawing.SystemColors.Control;
            this.orientedTextLabel1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.orientedTextLabel1.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.orientedTextLabel1.Location = new global::System.Drawing.Point(3, 23);
            this.orientedTextLabel1.Name = "orientedTextLabel1";
            this.orientedTextLabel1.RotationAngle = ((double)(90));
            this.orientedTextLabel1.Size = new global::System.Drawing.Size(19, 244);
            this.orientedTextLabel1.TabIndex = 1;
            this.orientedTextLabel1.Text = "Measurements,  applications  and  formulas";
            this.orientedTextLabel1.TextDirection = CustomControl.OrientAbleTextControls.Direction.Clockwise;
            this.orientedTextLabel1.TextOrientation = CustomControl.OrientAbleTextControls.Orientation.Rotate;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = Iface.HelpProviderHelper.HelpNamespace;
            this.helpProvider1.SetHelpNavigator(this, global::System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider1.SetHelpKeyword(this, "DESCRIPTIONTOPIC28.htm");
            // 
            // ChartView
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.ChartTableLayoutPanel);
            this.Font = new global::System.Drawing.Font("Arial", 8F);
            this.Margin = new global::System.Windows.Forms.Padding(0);
            this.Name = "ChartView";
            this.Size = new global::System.Drawing.Size(800, 200);
            this.ChartTableLayoutPanel.ResumeLayout(false);
            this.ChartSplitContainer.Panel1.ResumeLayout(false);
            this.ChartSplitContainer.Panel2.ResumeLayout(false);
            this.ChartSplitContainer.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        [CreateNew]
        public ChartViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                // Setting the presenter's View here is what gives the presenter access to this
                // view's events and properties.
                this._presenter.View = this;
            }
        }

        public void ShowInDetailedChartWorkspace(Control smartPart)
        {
            // Shows the given control in the deck workspace inside Panel1.
            this.DetailedChartWorkspace.Show(smartPart);
        }
    }
}
