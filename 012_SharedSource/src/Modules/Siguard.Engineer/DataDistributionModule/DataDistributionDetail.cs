/*
 * Shows and edits one node of the data-distribution tree in a WinForms panel: either a PDC
 * server's connection settings, or a PMU's station data together with a grid of its measurement
 * channels. The injected presenter fills the view through the ShowInit, ShowPDC, ShowPMU and
 * per-channel row methods. Broker events from the tree are forwarded to it only when they come
 * from the DataDistribution tree. Edits flow back the other way: TextChanged handlers colour
 * invalid or duplicate input with EColors.error, and Leave handlers and grid edits push values to
 * UpdateAfterTextChanged, keyed by the hidden internal server ID and PMU index boxes. The
 * presenter's donotlistentotextchange flag mutes grid callbacks while rows are filled in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.ProjectModule.Types;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    /// <summary>
    /// Implements IDataDistributionDetail as a CompositeUI smart part. The control starts hidden
    /// and becomes visible through ShowInitPMU, ShowInitPDC or when a channel row is added.
    /// </summary>
    [SmartPart]
    public class DataDistributionDetail : UserControl, IDataDistributionDetail
    {
        /// <summary>
        /// Set once through the injected Presenter property. Only dgvChannels_CellValueChanged
        /// checks it for null; every other handler dereferences it directly.
        /// </summary>
        private DataDistributionDetailPresenter _presenter;

        /// <summary>
        /// These are column indexes into dgvChannels, in the order the columns are added in
        /// InitializeComponent (MmID, MmName, PMUDevName, MmType, valueSubstMagn, valueSubstAngle).
        /// Reordering the columns means updating these values.
        /// </summary>
        private const int COL4ID = 0;              // ID
        private const int COL4ChannelName = 1;     // MmName
        private const int COL4MeasurementName = 2; // PMUDevName
        private const int COL4Type = 3;            // MmType
        private const int COL4SubstMagn = 4;       // valueSubstMagn
        private const int COL4SubstAngle = 5;      // valueSubstAngle
        /// <summary>
        /// Grid row under the last right-click, or -1 after any other mouse button or a click
        /// outside the rows. The up, down and delete menu handlers act on this row.
        /// </summary>
        private int current_row_mc = -1;
        /// <summary>
        /// The constructor builds the controls and keeps the panel hidden until the presenter
        /// chooses a display mode.
        /// </summary>
        public DataDistributionDetail()
        {
            InitializeComponent();
            Visible = false;
        }
        /// <summary>
        /// ObjectBuilder creates a new presenter for each view and passes it in here. The setter
        /// links it back through View so the presenter can call the Show methods.
        /// </summary>
        [CreateNew]
        public DataDistributionDetailPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Calls OnViewReady before the base load. The panel is then hidden again, so whatever
        /// either call did to visibility, it ends hidden until a Show method runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
            this.Visible = false;
        }


        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {

        }

        #region ################ IDataDistributionDetail  Private ##################

        #region Variable

        #endregion /Variable

        #region Function

        public void SetWaitCursor()
        {
            // Several handlers below set this cursor themselves before calling into the presenter
            // and do not restore it.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }

        public void ResetWaitCursor()
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Used when neither a PDC server nor a PMU is shown: hides the panel and drops every
        /// channel row.
        /// </summary>
        public void ShowInit()
        {
            Visible = false;
            dgvChannels.Rows.Clear();
        }

        /// <summary>
        /// PMU mode: clears the channel grid and shows it, disables the PDC server fields (they
        /// stay visible but read-only), and shows the station name, nominal frequency and PMU ID
        /// fields with their labels.
        /// </summary>
        public void ShowInitPMU()
        {
            Visible = true;
            dgvChannels.Rows.Clear();
            dgvChannels.Visible = true;
            tblocalIPAddress.Enabled = false;
            tbLocalPort.Enabled = false;
            tbRemoteIPAddress.Enabled = false;
            tbInternalName.Enabled = false;
            tbPDCServerName.Enabled = false;
            tbServerID.Enabled = false;
            tbRemoteIPAddress.Enabled = false;
            cbComType.Enabled = false;
            tbRemotePort4UDPonly.Enabled = false;
            cbRepRate.Enabled = false;

            tbStationName.Visible = true;
            tbFNom.Visible = true;
            lbNominal.Visible = true;

            tbPMUServerID.Visible = true;
            lblStationName.Visible = true;
            lblPmuServerID.Visible = true;
        }

        /// <summary>
        /// PDC server mode, the mirror of ShowInitPMU. It hides the grid without clearing it,
        /// enables the server fields and hides the PMU-only fields and labels.
        /// </summary>
        public void ShowInitPDC()
        {
            Visible = true;
            dgvChannels.Visible = false;
            tblocalIPAddress.Enabled = true;
            tbLocalPort.Enabled = true;
            tbRemoteIPAddress.Enabled = true;
            tbInternalName.Enabled = true;
            tbPDCServerName.Enabled = true;
            tbServerID.Enabled = true;
            tbRemoteIPAddress.Enabled = true;
            cbComType.Enabled = true;
            tbRemotePort4UDPonly.Enabled = true;
            cbRepRate.Enabled = true;

            tbStationName.Visible = false;
            tbFNom.Visible = false;
            lbNominal.Visible = false;

            tbPMUServerID.Visible = false;
            lblStationName.Visible = false;
            lblPmuServerID.Visible = false;
        }
        /// <summary>
        /// Writes each server field and immediately colours it as valid or in error. The internal
        /// server ID is written first because every duplicate check below reads it from
        /// tbInternalPDCServerID. Assigning Text also raises each box's TextChanged handler, which
        /// runs the same check again.
        /// </summary>
        public void ShowPDC(string localip, string localport, string remoteport, string internalname, string pdcservername, string serverid, string remoteipaddress, string comtype, string reprate, string internalPDCServerID)
        {
            this.tbInternalPDCServerID.Text = internalPDCServerID;
            
            this.tblocalIPAddress.Text = localip;
            System.Net.IPAddress result = System.Net.IPAddress.None;
            if (!System.Net.IPAddress.TryParse(this.tblocalIPAddress.Text, out result))
            {
                tblocalIPAddress.BackColor = EColors.error;
            }
            else
            {
                tblocalIPAddress.BackColor = System.Drawing.SystemColors.Window;
            }

            this.tbLocalPort.Text = localport;

            this.tbInternalName.Text = internalname;
            // An empty name is an error. Otherwise the application service decides whether the
            // name is a duplicate; it receives the current server's internal ID together with the
            // name.
            if (this.tbInternalName.Text.Length < 1 || _presenter.ApplicationService.PDCInternalNameIsDuplicate(this.tbInternalName.Text, tbInternalPDCServerID.Text))
            {
                tbInternalName.BackColor = EColors.error;
            }
            else
            {
                tbInternalName.BackColor = System.Drawing.SystemColors.Window;
            }

            this.tbPDCServerName.Text = pdcservername;
            // Same rule as the internal name: empty or reported as a duplicate by the service
            // means the error colour.
            if (this.tbPDCServerName.Text.Length < 1 || _presenter.ApplicationService.PDCServerNameIsDuplicate(this.tbPDCServerName.Text, tbInternalPDCServerID.Text))
            {
                tbPDCServerName.BackColor = EColors.error;
            }
            else
            {
                tbPDCServerName.BackColor = System.Drawing.SystemColors.Window;
            }

            this.tbServerID.Text = serverid;
            // Server ID is checked as text, so the same empty-or-duplicate rule applies, with no
            // numeric parsing here.
            if (this.tbServerID.Text.Length < 1 || _presenter.ApplicationService.PDCServerIDIsDuplicate(this.tbServerID.Text, tbInternalPDCServerID.Text))
            {
                tbServerID.BackColor = EColors.error;
            }
            else
            {
                tbServerID.BackColor = System.Drawing.SystemColors.Window;
            }

            this.tbRemoteIPAddress.Text = remoteipaddress;
            // The remote address uses the same TryParse rule as the local address.
            if (!System.Net.IPAddress.TryParse(this.tbRemoteIPAddress.Text, out result))
            {
                tbRemoteIPAddress.BackColor = EColors.error;
            }
            else
            {
                tbRemoteIPAddress.BackColor = System.Drawing.SystemColors.Window;
            }

            this.cbComType.Text = comtype;
            // Compares against the enum member name, "tcp". For tcp the remote port box and its
            // label are hidden and the port text is left as it was. Any other value, such as "udp"
            // or an empty string, shows them and writes remoteport.
            if (comtype == Siemens.Energy.Siguard.Engineer.Common.Interfaces.PMUDev.eCommTypes.tcp.ToString())
            {
                tbRemotePort4UDPonly.Visible = false;
                lblRemotePort.Visible = false;
            }
            else
            {
                tbRemotePort4UDPonly.Visible = true;
                lblRemotePort.Visible = true;
                tbRemotePort4UDPonly.Text = remoteport;
            }
            this.cbRepRate.Text = reprate;
        }

        /// <summary>
        /// Fills the PMU fields. tbPMUinarray is written first because the server-ID and
        /// station-name duplicate checks pass it, together with the internal server ID, to the
        /// application service.
        /// </summary>
        public void ShowPMU(string stationname, uint ID, int no, uint fnom)
        {
            tbPMUinarray.Text = no.ToString();
            tbPMUServerID.Text = ID.ToString();
            // The ID comes from a uint, so its text is never empty. The colour then depends on the
            // service's duplicate answer for this server and PMU index.
            if (this.tbPMUServerID.Text.Length < 1 || _presenter.ApplicationService.PMUServerIDIsDuplicate(this.tbPMUServerID.Text, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text))
            {
                tbPMUServerID.BackColor = EColors.error;
            }
            else
            {
                tbPMUServerID.BackColor = System.Drawing.SystemColors.Window;
            }

            tbStationName.Text = stationname;
            if (this.tbStationName.Text.Length < 1 || _presenter.ApplicationService.PMUStationNameIsDuplicate(this.tbStationName.Text, tbInternalPDCServerID.Text, this.tbPMUinarray.Text))
            {
                tbStationName.BackColor = EColors.error;
            }
            else
            {
                tbStationName.BackColor = System.Drawing.SystemColors.Window;
            }

            // The nominal frequency is not checked here; assigning Text triggers
            // tbFNom_TextChanged, which applies the integer check.
            tbFNom.Text = fnom.ToString();
        }

        /// <summary>
        /// Appends one grid row per call: the channel number goes to the hidden ID column, along
        /// with the names and substitute values. Editability and colours are then set from the
        /// measurement's channel type. Each cell write raises CellValueChanged, which returns early
        /// only while the presenter's donotlistentotextchange flag is set. Any exception is
        /// reported through ErrorInfoHandler and not rethrown, so the row may stay partly filled.
        /// </summary>
        public void ShowInformation4ThisMeasurementUsingNames(string cname, string type,string substmagn, string substangle, string MeasurementName, int No, uint MeasurementId)
        {
            try
            {
                Visible = true;
                int newRow = dgvChannels.Rows.Add();
                dgvChannels.Rows[newRow].Cells[COL4ID].Value = No.ToString();
                dgvChannels.Rows[newRow].Cells[COL4ChannelName].Value = cname;
                dgvChannels.Rows[newRow].Cells[COL4MeasurementName].Value = MeasurementName;
                dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Value = substmagn;
                dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Value = substangle;


                // A row with no measurement name is marked in error; only a drop onto the
                // Measurement column fills that cell.
                if (String.IsNullOrEmpty(MeasurementName))
                {
                    dgvChannels.Rows[newRow].Cells[COL4MeasurementName].Style.BackColor = EColors.error;
                }

                // The channel type is looked up by measurement ID and decides which cells the user
                // may edit.
                ChannelType ct = _presenter.GetChannelType(MeasurementId);
                switch (ct)
                {
                    // Digital and frequency kinds: the measurement mode is editable and is the
                    // only kind where the type argument is written. The angle substitute is locked
                    // and blanked, the magnitude substitute and channel name are editable, and an
                    // empty channel name is coloured as an error.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Digital:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Freq:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.DFreq:
                        dgvChannels.Rows[newRow].Cells[COL4Type].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Value = type;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Value = string.Empty;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].ReadOnly = false;
                        if (String.IsNullOrEmpty(cname))
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = EColors.error;
                        }
                        else
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = Color.White;
                        }
                        break;
                    // Angle: mode, angle substitute and channel name are locked and grey, and only
                    // the magnitude substitute stays editable. Unlike the magnitude case, the
                    // angle cell keeps the substitute angle written above.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.angle:
                        dgvChannels.Rows[newRow].Cells[COL4Type].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Value = substmagn;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = Color.LightGray;
                        break;
                    // Magnitude: same locking as angle, but the angle substitute is also cleared
                    // to an empty string.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.magnitude:
                        dgvChannels.Rows[newRow].Cells[COL4Type].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Value = string.Empty;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Value = substmagn;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = Color.LightGray;
                        break;
                    // Frequency deviation: mode and angle are locked, the angle is blanked, and
                    // the magnitude and channel name are editable, with an empty name shown as an
                    // error.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.frequencyDeviation:
                        dgvChannels.Rows[newRow].Cells[COL4Type].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Value = substmagn;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Value = "";
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].ReadOnly = false;
                        if (String.IsNullOrEmpty(cname))
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = EColors.error;
                        }
                        else
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = Color.White;
                        }
                        break;
                    // Polar voltage and current phasors are the only kinds where both the
                    // magnitude and angle substitutes stay editable and keep the given values.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_VOLTAGE:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_CURRENT:
                        dgvChannels.Rows[newRow].Cells[COL4Type].ReadOnly = true;
                        dgvChannels.Rows[newRow].Cells[COL4Type].Style.BackColor = Color.LightGray;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].ReadOnly = false;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Style.BackColor = Color.White;
                        dgvChannels.Rows[newRow].Cells[COL4SubstMagn].Value = substmagn;
                        dgvChannels.Rows[newRow].Cells[COL4SubstAngle].Value = substangle;
                        dgvChannels.Rows[newRow].Cells[COL4ChannelName].ReadOnly = false;
                        if (String.IsNullOrEmpty(cname))
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = EColors.error;
                        }
                        else
                        {
                            dgvChannels.Rows[newRow].Cells[COL4ChannelName].Style.BackColor = Color.White;
                        }
                        break;
                    // Undefined and any other type leave the row with the values written above and
                    // the read-only settings inherited from the columns.
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.undefined:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message, "DataDistributionDetail.ShowInformation4ThisMeasurementUsingNames");
            }
        }
        #endregion /Function

        #endregion ################ /IDataDistributionDetail  Private ##################




        #region ################ Event handling Subscriber  Private ##################

        #region Variable

        #endregion /Variable

        #region Function
        /// <summary>
        /// Every tree publishes on this topic. The sender's text is compared with the
        /// DataDistribution tree type name so that events from other trees are ignored. e.Data
        /// carries the node key passed to the presenter.
        /// </summary>
        [EventSubscription("ApplicationDetailsTreeNodeNew")]
        public void OnTreeNodeNew(object sender, EventArgs<string> e)
        {
            if (sender.ToString() != Siemens.Energy.Siguard.Engineer.Common.Library.TreeTypes.DataDistribution.ToString())
            {
                return;
            }

            // The wait cursor is set here and not restored by this handler.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            _presenter.New(e.Data.ToString());
        }

        [EventSubscription("ApplicationDetailsTreeNodeDuplicate")]
        public void OnTreeNodeDuplicate(object sender, EventArgs<string> e)
        {
            if (sender.ToString() != Siemens.Energy.Siguard.Engineer.Common.Library.TreeTypes.DataDistribution.ToString())
            {
                return;
            }
            // Any key that contains the NodeTree.ROOT text anywhere (IndexOf >= 0) is not
            // duplicated, which keeps the root node from being copied.
            if (e.Data.ToString().IndexOf(NodeTree.ROOT) >= 0)
            {
                return;
            }

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            _presenter.Duplicate(e.Data.ToString());
        }

        [EventSubscription("ApplicationDetailsTreeNodeDelete")]
        public void OnTreeNodeDelete(object sender, EventArgs<string> e)
        {
            if (sender.ToString() != Siemens.Energy.Siguard.Engineer.Common.Library.TreeTypes.DataDistribution.ToString())
            {
                return;
            }

            // As with New, the cursor is left as the wait cursor after the presenter call returns.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            _presenter.Delete(e.Data.ToString());
        }

        [EventSubscription("ApplicationDetailsTreeNodeSelected")]
        public void OnTreeNodeSelected(object sender, EventArgs<string> e)
        {
            // Selection is the only tree handler that catches presenter errors and always restores
            // the default cursor afterwards, whether the update succeeded or not.
            if (sender.ToString() != Siemens.Energy.Siguard.Engineer.Common.Library.TreeTypes.DataDistribution.ToString()) { return; }

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                _presenter.UpdateAfterTVSelect(e.Data.ToString());
            }
            catch (Exception ex)
            {
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message, " UpdateAfterTVSelect (DD) ");
            }
            ResetWaitCursor();
        }
        #endregion /Function

        #endregion ################ /Event handling Subscriber  Private ##################




        #region        ################ UI   Private ##################

        #region Variable


        #endregion /Variable

        #region Function
        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        // Allow dropping signals
        private void dgvChannels_DragOver(object sender, DragEventArgs e)
        {

            // Drag coordinates are in screen space, so they are converted to grid client
            // coordinates before the hit test. RowIndex or ColumnIndex is -1 over headers or empty
            // grid area.
            System.Drawing.Point pt = dgvChannels.PointToClient(new System.Drawing.Point(e.X, e.Y));
            int rowindex = dgvChannels.HitTest(pt.X, pt.Y).RowIndex;
            int colindex = dgvChannels.HitTest(pt.X, pt.Y).ColumnIndex;

            // The payload is expected to be the selection of a ListView; only the first selected
            // item is looked at, both here and on drop.
            ListView.SelectedListViewItemCollection selectedItems = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));

            // A copy is allowed only over a data row in the Measurement column, and only when the
            // first item's measurement has one of the listed channel types.
            if ((rowindex > -1) && (colindex == COL4MeasurementName))
            {
                ListViewItemTagData ItemTagData = (ListViewItemTagData)selectedItems[0].Tag;
                ChannelType ct = _presenter.GetChannelType(ItemTagData.MeasurementId);
                switch (ct)
                {
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.frequencyDeviation:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Freq:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_CURRENT:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_VOLTAGE:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Digital:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.angle:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.magnitude:
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.DFreq:
                        e.Effect = DragDropEffects.Copy;
                        break;
                    // Undefined or unlisted types refuse the drop, so DragDrop is not raised for
                    // them.
                    default:
                        e.Effect = DragDropEffects.None;
                        break;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        // A measurement has been dropped on the measurement column of a row.
        // If the row already holds a channel (mc number defined) that number is kept,
        // otherwise a new mc number is created.
        private void dgvChannels_DragDrop(object sender, DragEventArgs e)
        {

            // This repeats the DragOver hit test, because the drop point is again given in screen
            // coordinates.
            System.Drawing.Point pt = dgvChannels.PointToClient(new System.Drawing.Point(e.X, e.Y));
            int rowindex = dgvChannels.HitTest(pt.X, pt.Y).RowIndex;
            int colindex = dgvChannels.HitTest(pt.X, pt.Y).ColumnIndex;

            ListView.SelectedListViewItemCollection selectedItems = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));

            // Drops on any cell pass this test, but only the Measurement column is acted on below.
            if (rowindex > -1 && colindex > -1)
            {
                ListViewItemTagData ItemTagData = (ListViewItemTagData)selectedItems[0].Tag;
                if (colindex == COL4MeasurementName)
                {
                    // Definitive strings only now start setting initial values in the new datagridview row
                    _presenter.donotlistentotextchange = true;

                    // A row whose ID cell is null has never been saved, so the presenter creates a
                    // new channel number for this server and PMU index. Otherwise the stored
                    // number is reused: a row showing "3" keeps channel 3.
                    int mcno = 0;
                    if (dgvChannels.Rows[rowindex].Cells[COL4ID].Value == null)
                    {
                        mcno = _presenter.CreateNewMC(tbInternalPDCServerID.Text, tbPMUinarray.Text);
                    }
                    else
                    {
                        mcno = Convert.ToInt32(dgvChannels.Rows[rowindex].Cells[COL4ID].Value, System.Globalization.CultureInfo.InstalledUICulture);
                    }
                    dgvChannels.Rows[rowindex].Cells[COL4ID].Value = mcno.ToString();
                    // When the target is the grid's last row, a row is added so there is still an
                    // empty row to drop the next measurement on. For example, with 4 rows a drop
                    // on index 3 gives 4 <= 4, so a row is added.
                    if (dgvChannels.Rows.Count <= rowindex + 1)
                    {
                        dgvChannels.Rows.Add();
                    }

                    // The measurement cell shows the name the presenter returns for the dropped
                    // measurement ID, not the list item's text.
                    dgvChannels.Rows[rowindex].Cells[colindex].Value = _presenter.GetNameOfMeasurement(ItemTagData.MeasurementId);

                    ChannelType ct = _presenter.GetChannelType(ItemTagData.MeasurementId);
                    try
                    {
                        switch (ct)
                        {
                            // Same editability rules as ShowInformation4ThisMeasurementUsingNames,
                            // without colours. Only these three kinds and undefined write the type
                            // name into the mode cell.
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Digital:
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.Freq:
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.DFreq:
                                dgvChannels.Rows[rowindex].Cells[COL4Type].Value = ct.ToString();
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].Value = string.Empty;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].ReadOnly = false;
                                break;
                            // An undefined type is reported to the user, then the row is locked
                            // for mode and both substitutes so nothing can be entered for it.
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.undefined:
                                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(" ChannelType.undefined ", "dgvChannels_DragDrop");
                                dgvChannels.Rows[rowindex].Cells[COL4Type].Value = ct.ToString();
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].Value = string.Empty;
                                break;
                            // Angle and magnitude drops also blank the channel name and lock it.
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.angle:
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].Value = string.Empty;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].Value = string.Empty;
                                break;
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.magnitude:
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].Value = string.Empty;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].Value = string.Empty;
                                break;
                            // Frequency deviation keeps the channel name editable and leaves its
                            // current text.
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.frequencyDeviation:
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].Value = string.Empty;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].ReadOnly = false;
                                break;
                            // Phasors open both substitute cells and the channel name, and clear
                            // nothing.
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_VOLTAGE:
                            case Siemens.Energy.Siguard.Engineer.Common.Interfaces.ChannelType.PHASOR_POLAR_CURRENT:
                                dgvChannels.Rows[rowindex].Cells[COL4Type].ReadOnly = true;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstAngle].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4SubstMagn].ReadOnly = false;
                                dgvChannels.Rows[rowindex].Cells[COL4ChannelName].ReadOnly = false;
                                break;
                            default:
                                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(" ChannelType.undefined (default case) ", "dgvChannels_DragDrop");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike the other error reports, this one adds the stack trace to the
                        // message.
                        Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message + ex.StackTrace, "dgvChannels_DragDrop ");
                    }

                    // Start listening to user typing names in the new datagridview row
                    // Due to do this after filling in all....
                    _presenter.donotlistentotextchange = false;

                    // doing this for the user, otherwise the change-event for the text of the first colmn (MmName) will not fire 
                    // as refreshing this form is triggered by any change in this colm! 
                    _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerSingalName, ItemTagData.MeasurementId, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, mcno);
                }
            }
        }

        /// <summary>
        /// Only recolours the box as the user types; nothing is saved until focus leaves
        /// (tbPDCServerName_Leave).
        /// </summary>
        private void tbPDCServerName_TextChanged(object sender, EventArgs e)
        {
            if (tbPDCServerName.Text.Length < 1 || _presenter.ApplicationService.PDCServerNameIsDuplicate(this.tbPDCServerName.Text, this.tbInternalPDCServerID.Text))
            {
                tbPDCServerName.BackColor = EColors.error;
            }
            else
            {
                tbPDCServerName.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Saves the name on focus loss, keyed by internal server ID and PMU index text. The text
        /// is sent as typed, even when it is coloured as an error.
        /// </summary>
        private void tbPDCServerName_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerName, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbPDCServerName.Text);
        }

        /// <summary>
        /// Saves the local address as typed. The TextChanged check only colours the box; it does
        /// not block this call.
        /// </summary>
        private void tblocalIPAddress_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerIPAddr, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tblocalIPAddress.Text);
        }

        /// <summary>
        /// Colours the local address box on every keystroke: partial text such as "10.0." shows as
        /// an error until it parses.
        /// </summary>
        private void tblocalIPAddress_TextChanged(object sender, EventArgs e)
        {
            System.Net.IPAddress result = System.Net.IPAddress.None;
            if (!System.Net.IPAddress.TryParse(this.tblocalIPAddress.Text, out result))
            {
                tblocalIPAddress.BackColor = EColors.error;
            }
            else
            {
                tblocalIPAddress.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Saves the remote address on focus loss, keyed like the other server fields.
        /// </summary>
        private void tbRemoteIPAddress_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerRemoteIPAddr, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbRemoteIPAddress.Text);
        }

        /// <summary>
        /// Same parse-and-colour rule as the local address box.
        /// </summary>
        private void tbRemoteIPAddress_TextChanged(object sender, EventArgs e)
        {
            System.Net.IPAddress result = System.Net.IPAddress.None;
            if (!System.Net.IPAddress.TryParse(this.tbRemoteIPAddress.Text, out result))
            {
                tbRemoteIPAddress.BackColor = EColors.error;
            }
            else
            {
                tbRemoteIPAddress.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Saves the combo text. The list offers the rates from 10 to 60, but the text is sent
        /// without checking that it is one of them.
        /// </summary>
        private void cbRepRate_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerReportingRate, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.cbRepRate.Text);
        }

        private void cbRepRate_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Saves the station name under the PMU key, that is, the server ID together with the PMU
        /// index.
        /// </summary>
        private void tbStationName_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PMUStationName, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbStationName.Text);
        }

        /// <summary>
        /// The station name is an error when empty or when the service reports it as a duplicate
        /// for this server and PMU index.
        /// </summary>
        private void tbStationName_TextChanged(object sender, EventArgs e)
        {
            if (tbStationName.Text.Length < 1 || _presenter.ApplicationService.PMUStationNameIsDuplicate(tbStationName.Text, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text))
            {
                tbStationName.BackColor = EColors.error;
            }
            else
            {
                tbStationName.BackColor = System.Drawing.SystemColors.Window;
            }
        }
        /// <summary>
        /// Saves the nominal frequency text, whatever its validity colour.
        /// </summary>
        private void tbFNom_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PMUNominal, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbFNom.Text);
        }
        /// <summary>
        /// Accepts only whole numbers: "50" passes, while "50.0" or "fifty" is coloured as an
        /// error.
        /// </summary>
        private void tbFNom_TextChanged(object sender, EventArgs e)
        {
            int result = 0;
            if (!Int32.TryParse(tbFNom.Text, out result))
            {
                tbFNom.BackColor = EColors.error;
            }
            else
            {
                tbFNom.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Saves the server ID text on focus loss.
        /// </summary>
        private void tbServerID_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerID, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbServerID.Text);
        }

        /// <summary>
        /// Same empty-or-duplicate rule as ShowPDC applies to the server ID.
        /// </summary>
        private void tbServerID_TextChanged(object sender, EventArgs e)
        {
            if (this.tbServerID.Text.Length < 1 || _presenter.ApplicationService.PDCServerIDIsDuplicate(this.tbServerID.Text, this.tbInternalPDCServerID.Text))
            {
                tbServerID.BackColor = EColors.error;
            }
            else
            {
                tbServerID.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Clears the presenter's mute flag before saving, so later grid edits are forwarded again.
        /// The port text is not validated in this view.
        /// </summary>
        private void tbLocalPort_Leave(object sender, EventArgs e)
        {
            _presenter.donotlistentotextchange = false;
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerPort, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbLocalPort.Text);
        }

        private void tbLocalPort_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Also clears the mute flag before saving the internal name.
        /// </summary>
        private void tbInternalName_Leave(object sender, EventArgs e)
        {
            _presenter.donotlistentotextchange = false;
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerInternalName, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbInternalName.Text);
        }

        /// <summary>
        /// Repeats the empty-or-duplicate check from ShowPDC as the user types.
        /// </summary>
        private void tbInternalName_TextChanged(object sender, EventArgs e)
        {
            if (this.tbInternalName.Text.Length < 1 || _presenter.ApplicationService.PDCInternalNameIsDuplicate(this.tbInternalName.Text, this.tbInternalPDCServerID.Text))
            {
                tbInternalName.BackColor = EColors.error;
            }
            else
            {
                tbInternalName.BackColor = System.Drawing.SystemColors.Window;
            }

        }

        /// <summary>
        /// Saves the communication type and clears the mute flag. The remote-port box is shown or
        /// hidden only by ShowPDC, so it changes only when the presenter calls ShowPDC again.
        /// </summary>
        private void cbComType_Leave(object sender, EventArgs e)
        {
            _presenter.donotlistentotextchange = false;
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerComType, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.cbComType.Text);
        }

        private void cbComType_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the PMU ID under the server and PMU index keys.
        /// </summary>
        private void tbPMUServerID_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PMUServerID, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbPMUServerID.Text);
        }

        /// <summary>
        /// The PMU ID is an error when empty or reported as a duplicate for this server and PMU
        /// index.
        /// </summary>
        private void tbPMUServerID_TextChanged(object sender, EventArgs e)
        {

            if (this.tbPMUServerID.Text.Length < 1 || _presenter.ApplicationService.PMUServerIDIsDuplicate(this.tbPMUServerID.Text, this.tbInternalPDCServerID.Text, tbPMUinarray.Text))
            {
                tbPMUServerID.BackColor = EColors.error;
            }
            else
            {
                tbPMUServerID.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Turns a user edit in the channel grid into one presenter update. The handler returns
        /// early before injection, while programmatic filling is muted, for header rows, and for
        /// the Measurement column (index 2, the same as COL4MeasurementName), which only drops
        /// fill.
        /// </summary>
        private void dgvChannels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_presenter == null)
            {
                return;
            }
            if (_presenter.donotlistentotextchange)
            {
                return;
            }

            DDTypeOfInfo typeofinfo = DDTypeOfInfo.MCTypeOfInfoUndefined;
            string value = null;
            if (e.RowIndex < 0)
            {
                return;
            }

            if (e.ColumnIndex == 2)
            {
                return;
            }
            // check_value is used only to test that a substitute parses as a number; the original
            // text is what gets forwarded.
            double check_value = 0;
            // Channel name: a null or empty cell is coloured as an error, and value then stays
            // null but is still forwarded below.
            if (e.ColumnIndex == COL4ChannelName)
            {
                typeofinfo = DDTypeOfInfo.MCsignalname;
                if (dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                {
                    dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = EColors.error;
                }
                else if (String.IsNullOrEmpty(dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = EColors.error;
                }
                else
                {
                    dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = System.Drawing.SystemColors.Window;
                    value = dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                }
            }
            else if (e.ColumnIndex == COL4Type)
            {
                // The mode cell's text is forwarded unchecked.
                typeofinfo = DDTypeOfInfo.MCMeasurementMode;
                value = dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            }
            else if (e.ColumnIndex == COL4SubstMagn || e.ColumnIndex == COL4SubstAngle)
            {
                // For substitutes, null or empty becomes "" (clearing the value), numeric text
                // such as "12.5" is forwarded as typed, and text such as "x" is coloured as an
                // error and forwarded as null.
                typeofinfo = (e.ColumnIndex == COL4SubstMagn) ? DDTypeOfInfo.MCSubstMagn : DDTypeOfInfo.MCSubstAngle;
                if (dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                {
                    value ="";
                }
                else if (!string.IsNullOrEmpty(dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    if (!Double.TryParse(dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out check_value))
                    {
                        dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = EColors.error;
                    }
                    else
                    {
                        value = dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                        dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = System.Drawing.SystemColors.Window;
                    }
                }
                else
                {
                    value = "";
                }
            }
            // s, s2 and row receive the parsed server ID, PMU index and channel number.
            int s; int s2; int row;
            // all is based on an input of an already defined MC (measurement channel)!
            // to initially create a new row in the datagridview, the method OnDragDrop need to be called!
            if (Int32.TryParse(this.tbInternalPDCServerID.Text, out s) && Int32.TryParse(this.tbPMUinarray.Text, out s2) && dgvChannels.Rows[e.RowIndex].Cells[0].Value != null && Int32.TryParse(dgvChannels.Rows[e.RowIndex].Cells[0].Value.ToString(), out row))
            {
                // The update is sent only when the server ID, PMU index and the row's channel
                // number all parse as integers, so unsaved rows are skipped. The numbers are sent
                // back as text, so "007" becomes "7".
                _presenter.UpdateAfterTextChanged(typeofinfo, s.ToString(), s2.ToString(), value, row);
            }

        }

        /// <summary>
        /// A row removed by the user is deleted in the model only when it had a channel number; a
        /// never-saved row is simply dropped from the grid.
        /// </summary>
        private void dgvChannels_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row.Cells[0].Value == null)
            {
                return;
            }
            int i1;
            int i2;
            int i3;
            if (Int32.TryParse(this.tbInternalPDCServerID.Text, out i1) && Int32.TryParse(this.tbPMUinarray.Text, out i2) && Int32.TryParse(e.Row.Cells[0].Value.ToString(), out i3))
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The wait cursor is set before the delete call and is not restored by this
                // handler.
                _presenter.DeleteMC(i1, i2, i3);
            }
        }

        /// <summary>
        /// Moves the right-clicked channel up. Nothing happens when no row was right-clicked, the
        /// row has no channel number, or the server ID or PMU index is not numeric.
        /// </summary>
        private void upToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (current_row_mc < 0) return;
            if (dgvChannels.Rows[current_row_mc].Cells[0].Value == null) { return; }
            int intInternalPDCServerID;
            int intPMUinarray;
            int intMC;
            if (Int32.TryParse(this.tbInternalPDCServerID.Text, out intInternalPDCServerID) && Int32.TryParse(this.tbPMUinarray.Text, out intPMUinarray) && Int32.TryParse(dgvChannels.Rows[current_row_mc].Cells[0].Value.ToString(), out intMC))
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                _presenter.upMC(intInternalPDCServerID, intPMUinarray, intMC);
            }
        }

        /// <summary>
        /// Mirror of the up action, calling downMC with the same guards.
        /// </summary>
        private void downToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (current_row_mc < 0) return;
            if (dgvChannels.Rows[current_row_mc].Cells[0].Value == null) { return; }
            int intInternalPDCServerID;
            int intPMUinarray;
            int intMC;
            if (Int32.TryParse(this.tbInternalPDCServerID.Text, out intInternalPDCServerID) && Int32.TryParse(this.tbPMUinarray.Text, out intPMUinarray) && Int32.TryParse(dgvChannels.Rows[current_row_mc].Cells[0].Value.ToString(), out intMC))
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                _presenter.downMC(intInternalPDCServerID, intPMUinarray, intMC);
            }
        }

        /// <summary>
        /// Deletes the right-clicked channel through the same DeleteMC path as a user row deletion,
        /// with the same guards as the up and down actions.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (current_row_mc < 0) return;
            if (dgvChannels.Rows[current_row_mc].Cells[0].Value == null){return;}
            int intInternalPDCServerID;
            int intPMUinarray;
            int intMC;
            if (Int32.TryParse(this.tbInternalPDCServerID.Text, out intInternalPDCServerID) && Int32.TryParse(this.tbPMUinarray.Text, out intPMUinarray) && Int32.TryParse(dgvChannels.Rows[current_row_mc].Cells[0].Value.ToString(), out intMC))
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                _presenter.DeleteMC(intInternalPDCServerID, intPMUinarray, intMC);
            }
        }

        /// <summary>
        /// A right-click records the row under the pointer and opens the up/down/delete menu at
        /// that point. Any other button resets the row to -1, so the menu actions apply only to the
        /// most recently right-clicked row.
        /// </summary>
        private void dgvChannels_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            DataGridView.HitTestInfo hittestinfo = dgvChannels.HitTest(e.X, e.Y);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right-click on a header or empty area stores -1; the menu still opens, but its
                // actions then do nothing.
                current_row_mc = hittestinfo.RowIndex;
                contextMenuStrip1.Show(dgvChannels, pt);
            }
            else
            {
                current_row_mc = -1;
            }


        }
        #endregion /Function

        private void lbComType_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the remote port text; the box is visible only when the communication type is not
        /// tcp.
        /// </summary>
        private void tbRemotePort4UDPonly_Leave(object sender, EventArgs e)
        {
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerRemotePort, tbInternalPDCServerID.Text, tbPMUinarray.Text, tbRemotePort4UDPonly.Text);
        }
        #endregion         ################ /UI   Private ##################

        #region Designer generated code

        /// <summary>
        /// Disposing the view also disposes its presenter, then the component container holding the
        /// context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null) _presenter.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row layout: a hidden 18-pixel title strip, a 190-pixel panel of server
        /// and PMU fields, and the channel grid filling the rest. Grid columns are added in the
        /// order the COL4 constants assume. The handler also fills the communication-type and
        /// reporting-rate lists and wires every TextChanged, Leave, drag, mouse and menu handler
        /// used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbNominal = new System.Windows.Forms.Label();
            this.tbFNom = new System.Windows.Forms.TextBox();
            this.tbPMUinarray = new System.Windows.Forms.TextBox();
            this.lblPmuServerID = new System.Windows.Forms.Label();
            this.tbPMUServerID = new System.Windows.Forms.TextBox();
            this.tbStationName = new System.Windows.Forms.TextBox();
            this.lblStationName = new System.Windows.Forms.Label();
            this.lbl = new System.Windows.Forms.Label();
            this.tbInternalName = new System.Windows.Forms.TextBox();
            this.tbInternalPDCServerID = new System.Windows.Forms.TextBox();
            this.tbRemoteIPAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbServerID = new System.Windows.Forms.TextBox();
            this.tbPDCServerName = new System.Windows.Forms.TextBox();
            this.lbServerID = new System.Windows.Forms.Label();
            this.lbPMUName = new System.Windows.Forms.Label();
            this.cbComType = new System.Windows.Forms.ComboBox();
            this.lbComType = new System.Windows.Forms.Label();
            this.cbRepRate = new System.Windows.Forms.ComboBox();
            this.lbRepRate = new System.Windows.Forms.Label();
            this.tbLocalPort = new System.Windows.Forms.TextBox();
            this.lbPort = new System.Windows.Forms.Label();
            this.tblocalIPAddress = new System.Windows.Forms.TextBox();
            this.lbIPAddr = new System.Windows.Forms.Label();
            this.dgvChannels = new System.Windows.Forms.DataGridView();
            this.MmID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PMUDevName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MmType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.valueSubstMagn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueSubstAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.upToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbRemotePort4UDPonly = new System.Windows.Forms.TextBox();
            this.lblRemotePort = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AllowDrop = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgvChannels, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 190F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(478, 337);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(478, 18);
            this.flowLayoutPanel1.TabIndex = 3;
            this.flowLayoutPanel1.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "%SelectedDataDistribution%";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.tbRemotePort4UDPonly);
            this.panel1.Controls.Add(this.lblRemotePort);
            this.panel1.Controls.Add(this.lbNominal);
            this.panel1.Controls.Add(this.tbFNom);
            this.panel1.Controls.Add(this.tbPMUinarray);
            this.panel1.Controls.Add(this.lblPmuServerID);
            this.panel1.Controls.Add(this.tbPMUServerID);
            this.panel1.Controls.Add(this.tbStationName);
            this.panel1.Controls.Add(this.lblStationName);
            this.panel1.Controls.Add(this.lbl);
            this.panel1.Controls.Add(this.tbInternalName);
            this.panel1.Controls.Add(this.tbInternalPDCServerID);
            this.panel1.Controls.Add(this.tbRemoteIPAddress);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbServerID);
            this.panel1.Controls.Add(this.tbPDCServerName);
            this.panel1.Controls.Add(this.lbServerID);
            this.panel1.Controls.Add(this.lbPMUName);
            this.panel1.Controls.Add(this.cbComType);
            this.panel1.Controls.Add(this.lbComType);
            this.panel1.Controls.Add(this.cbRepRate);
            this.panel1.Controls.Add(this.lbRepRate);
            this.panel1.Controls.Add(this.tbLocalPort);
            this.panel1.Controls.Add(this.lbPort);
            this.panel1.Controls.Add(this.tblocalIPAddress);
            this.panel1.Controls.Add(this.lbIPAddr);
            this.panel1.Location = new System.Drawing.Point(3, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(472, 184);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // lbNominal
            // 
            this.lbNominal.AutoSize = true;
            this.lbNominal.Location = new System.Drawing.Point(21, 161);
            this.lbNominal.Name = "lbNominal";
            this.lbNominal.Size = new System.Drawing.Size(95, 13);
            this.lbNominal.TabIndex = 47;
            this.lbNominal.Text = "Nominal frequency";
            // 
            // tbFNom
            // 
            this.tbFNom.Location = new System.Drawing.Point(133, 158);
            this.tbFNom.Name = "tbFNom";
            this.tbFNom.Size = new System.Drawing.Size(105, 20);
            this.tbFNom.TabIndex = 11;
            this.tbFNom.TextChanged += new System.EventHandler(this.tbFNom_TextChanged);
            this.tbFNom.Leave += new System.EventHandler(this.tbFNom_Leave);
            // 
            // tbPMUinarray
            // 
            this.tbPMUinarray.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.tbPMUinarray.Enabled = false;
            this.tbPMUinarray.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbPMUinarray.ForeColor = System.Drawing.Color.Red;
            this.tbPMUinarray.Location = new System.Drawing.Point(275, 161);
            this.tbPMUinarray.Name = "tbPMUinarray";
            this.tbPMUinarray.Size = new System.Drawing.Size(49, 20);
            this.tbPMUinarray.TabIndex = 45;
            this.tbPMUinarray.Visible = false;
            // 
            // lblPmuServerID
            // 
            this.lblPmuServerID.AutoSize = true;
            this.lblPmuServerID.Location = new System.Drawing.Point(293, 158);
            this.lblPmuServerID.Name = "lblPmuServerID";
            this.lblPmuServerID.Size = new System.Drawing.Size(65, 13);
            this.lblPmuServerID.TabIndex = 44;
            this.lblPmuServerID.Text = "log. PMU ID";
            // 
            // tbPMUServerID
            // 
            this.tbPMUServerID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbPMUServerID.Location = new System.Drawing.Point(408, 154);
            this.tbPMUServerID.Name = "tbPMUServerID";
            this.tbPMUServerID.Size = new System.Drawing.Size(97, 20);
            this.tbPMUServerID.TabIndex = 10;
            this.tbPMUServerID.TextChanged += new System.EventHandler(this.tbPMUServerID_TextChanged);
            this.tbPMUServerID.Leave += new System.EventHandler(this.tbPMUServerID_Leave);
            // 
            // tbStationName
            // 
            this.tbStationName.Location = new System.Drawing.Point(133, 131);
            this.tbStationName.Name = "tbStationName";
            this.tbStationName.Size = new System.Drawing.Size(148, 20);
            this.tbStationName.TabIndex = 9;
            this.tbStationName.TextChanged += new System.EventHandler(this.tbStationName_TextChanged);
            this.tbStationName.Leave += new System.EventHandler(this.tbStationName_Leave);
            // 
            // lblStationName
            // 
            this.lblStationName.AutoSize = true;
            this.lblStationName.Location = new System.Drawing.Point(21, 134);
            this.lblStationName.Name = "lblStationName";
            this.lblStationName.Size = new System.Drawing.Size(69, 13);
            this.lblStationName.TabIndex = 41;
            this.lblStationName.Text = "Station name";
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl.Location = new System.Drawing.Point(293, 72);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(71, 13);
            this.lbl.TabIndex = 40;
            this.lbl.Text = "Internal name";
            // 
            // tbInternalName
            // 
            this.tbInternalName.Location = new System.Drawing.Point(408, 69);
            this.tbInternalName.Name = "tbInternalName";
            this.tbInternalName.Size = new System.Drawing.Size(148, 20);
            this.tbInternalName.TabIndex = 6;
            this.tbInternalName.TextChanged += new System.EventHandler(this.tbInternalName_TextChanged);
            this.tbInternalName.Leave += new System.EventHandler(this.tbInternalName_Leave);
            // 
            // tbInternalPDCServerID
            // 
            this.tbInternalPDCServerID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.tbInternalPDCServerID.Enabled = false;
            this.tbInternalPDCServerID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbInternalPDCServerID.ForeColor = System.Drawing.Color.Red;
            this.tbInternalPDCServerID.Location = new System.Drawing.Point(430, 158);
            this.tbInternalPDCServerID.Name = "tbInternalPDCServerID";
            this.tbInternalPDCServerID.Size = new System.Drawing.Size(97, 20);
            this.tbInternalPDCServerID.TabIndex = 38;
            this.tbInternalPDCServerID.Visible = false;
            // 
            // tbRemoteIPAddress
            // 
            this.tbRemoteIPAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRemoteIPAddress.Location = new System.Drawing.Point(133, 69);
            this.tbRemoteIPAddress.Name = "tbRemoteIPAddress";
            this.tbRemoteIPAddress.Size = new System.Drawing.Size(148, 20);
            this.tbRemoteIPAddress.TabIndex = 5;
            this.tbRemoteIPAddress.TextChanged += new System.EventHandler(this.tbRemoteIPAddress_TextChanged);
            this.tbRemoteIPAddress.Leave += new System.EventHandler(this.tbRemoteIPAddress_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(21, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Remote IP address";
            // 
            // tbServerID
            // 
            this.tbServerID.Location = new System.Drawing.Point(408, 16);
            this.tbServerID.Name = "tbServerID";
            this.tbServerID.Size = new System.Drawing.Size(97, 20);
            this.tbServerID.TabIndex = 2;
            this.tbServerID.TextChanged += new System.EventHandler(this.tbServerID_TextChanged);
            this.tbServerID.Leave += new System.EventHandler(this.tbServerID_Leave);
            // 
            // tbPDCServerName
            // 
            this.tbPDCServerName.Location = new System.Drawing.Point(133, 16);
            this.tbPDCServerName.Name = "tbPDCServerName";
            this.tbPDCServerName.Size = new System.Drawing.Size(148, 20);
            this.tbPDCServerName.TabIndex = 1;
            this.tbPDCServerName.TextChanged += new System.EventHandler(this.tbPDCServerName_TextChanged);
            this.tbPDCServerName.Leave += new System.EventHandler(this.tbPDCServerName_Leave);
            // 
            // lbServerID
            // 
            this.lbServerID.AutoSize = true;
            this.lbServerID.Location = new System.Drawing.Point(293, 19);
            this.lbServerID.Name = "lbServerID";
            this.lbServerID.Size = new System.Drawing.Size(74, 13);
            this.lbServerID.TabIndex = 33;
            this.lbServerID.Text = "PDCServer ID";
            // 
            // lbPMUName
            // 
            this.lbPMUName.AutoSize = true;
            this.lbPMUName.Location = new System.Drawing.Point(21, 19);
            this.lbPMUName.Name = "lbPMUName";
            this.lbPMUName.Size = new System.Drawing.Size(89, 13);
            this.lbPMUName.TabIndex = 32;
            this.lbPMUName.Text = "PDCServer name";
            // 
            // cbComType
            // 
            this.cbComType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbComType.FormattingEnabled = true;
            this.cbComType.Items.AddRange(new object[] {
            "tcp",
            "udp"});
            this.cbComType.Location = new System.Drawing.Point(408, 99);
            this.cbComType.Name = "cbComType";
            this.cbComType.Size = new System.Drawing.Size(73, 21);
            this.cbComType.TabIndex = 8;
            this.cbComType.Leave += new System.EventHandler(this.cbComType_Leave);
            this.cbComType.TextChanged += new System.EventHandler(this.cbComType_TextChanged);
            // 
            // lbComType
            // 
            this.lbComType.AutoSize = true;
            this.lbComType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbComType.Location = new System.Drawing.Point(293, 102);
            this.lbComType.Name = "lbComType";
            this.lbComType.Size = new System.Drawing.Size(102, 13);
            this.lbComType.TabIndex = 28;
            this.lbComType.Text = "Communication type";
            this.lbComType.Click += new System.EventHandler(this.lbComType_Click);
            this.lbComType.Leave += new System.EventHandler(this.lbComType_Leave);
            // 
            // cbRepRate
            // 
            this.cbRepRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbRepRate.FormattingEnabled = true;
            this.cbRepRate.Items.AddRange(new object[] {
            "10",
            "12",
            "15",
            "20",
            "25",
            "30",
            "50",
            "60"});
            this.cbRepRate.Location = new System.Drawing.Point(133, 99);
            this.cbRepRate.Name = "cbRepRate";
            this.cbRepRate.Size = new System.Drawing.Size(73, 21);
            this.cbRepRate.TabIndex = 7;
            this.cbRepRate.Leave += new System.EventHandler(this.cbRepRate_Leave);
            this.cbRepRate.TextChanged += new System.EventHandler(this.cbRepRate_TextChanged);
            // 
            // lbRepRate
            // 
            this.lbRepRate.AutoSize = true;
            this.lbRepRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRepRate.Location = new System.Drawing.Point(21, 102);
            this.lbRepRate.Name = "lbRepRate";
            this.lbRepRate.Size = new System.Drawing.Size(74, 13);
            this.lbRepRate.TabIndex = 24;
            this.lbRepRate.Text = "Reporting rate";
            // 
            // tbLocalPort
            // 
            this.tbLocalPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLocalPort.Location = new System.Drawing.Point(408, 42);
            this.tbLocalPort.Name = "tbLocalPort";
            this.tbLocalPort.Size = new System.Drawing.Size(97, 20);
            this.tbLocalPort.TabIndex = 4;
            this.tbLocalPort.TextChanged += new System.EventHandler(this.tbLocalPort_TextChanged);
            this.tbLocalPort.Leave += new System.EventHandler(this.tbLocalPort_Leave);
            // 
            // lbPort
            // 
            this.lbPort.AutoSize = true;
            this.lbPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPort.Location = new System.Drawing.Point(293, 45);
            this.lbPort.Name = "lbPort";
            this.lbPort.Size = new System.Drawing.Size(54, 13);
            this.lbPort.TabIndex = 22;
            this.lbPort.Text = "Local port";
            // 
            // tblocalIPAddress
            // 
            this.tblocalIPAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tblocalIPAddress.Location = new System.Drawing.Point(133, 42);
            this.tblocalIPAddress.Name = "tblocalIPAddress";
            this.tblocalIPAddress.Size = new System.Drawing.Size(148, 20);
            this.tblocalIPAddress.TabIndex = 3;
            this.tblocalIPAddress.TextChanged += new System.EventHandler(this.tblocalIPAddress_TextChanged);
            this.tblocalIPAddress.Leave += new System.EventHandler(this.tblocalIPAddress_Leave);
            // 
            // lbIPAddr
            // 
            this.lbIPAddr.AutoSize = true;
            this.lbIPAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIPAddr.Location = new System.Drawing.Point(21, 45);
            this.lbIPAddr.Name = "lbIPAddr";
            this.lbIPAddr.Size = new System.Drawing.Size(86, 13);
            this.lbIPAddr.TabIndex = 20;
            this.lbIPAddr.Text = "Local IP address";
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowDrop = true;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MmID,
            this.MmName,
            this.PMUDevName,
            this.MmType,
            this.valueSubstMagn,
            this.valueSubstAngle});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.Location = new System.Drawing.Point(3, 211);
            this.dgvChannels.Name = "dgvChannels";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvChannels.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvChannels.Size = new System.Drawing.Size(472, 160);
            this.dgvChannels.TabIndex = 3;
            this.dgvChannels.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvChannels_CellValueChanged);
            this.dgvChannels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvChannels_MouseDown);
            this.dgvChannels.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvChannels_UserDeletedRow);
            this.dgvChannels.DragOver += new System.Windows.Forms.DragEventHandler(this.dgvChannels_DragOver);
            this.dgvChannels.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvChannels_DragDrop);
            // 
            // MmID
            // 
            this.MmID.HeaderText = "ID";
            this.MmID.MaxInputLength = 10;
            this.MmID.Name = "MmID";
            this.MmID.ReadOnly = true;
            this.MmID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MmID.Visible = false;
            // 
            // MmName
            // 
            this.MmName.HeaderText = "Channel Name";
            this.MmName.Name = "MmName";
            this.MmName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PMUDevName
            // 
            this.PMUDevName.HeaderText = "Measurement";
            this.PMUDevName.MaxInputLength = 16;
            this.PMUDevName.Name = "PMUDevName";
            this.PMUDevName.ReadOnly = true;
            this.PMUDevName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MmType
            // 
            this.MmType.HeaderText = "Meas. Mode";
            this.MmType.Items.AddRange(new object[] {
            "S",
            "R",
            "P",
            "",
            " "});
            this.MmType.Name = "MmType";
            this.MmType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // valueSubstMagn
            // 
            this.valueSubstMagn.HeaderText = "Subst Magn";
            this.valueSubstMagn.Name = "valueSubstMagn";
            this.valueSubstMagn.ReadOnly = true;
            this.valueSubstMagn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // valueSubstAngle
            // 
            this.valueSubstAngle.HeaderText = "Subst Angle";
            this.valueSubstAngle.Name = "valueSubstAngle";
            this.valueSubstAngle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem,
            this.downToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(117, 70);
            // 
            // upToolStripMenuItem
            // 
            this.upToolStripMenuItem.Name = "upToolStripMenuItem";
            this.upToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.upToolStripMenuItem.Text = "up";
            this.upToolStripMenuItem.Click += new System.EventHandler(this.upToolStripMenuItem_Click);
            // 
            // downToolStripMenuItem
            // 
            this.downToolStripMenuItem.Name = "downToolStripMenuItem";
            this.downToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.downToolStripMenuItem.Text = "down";
            this.downToolStripMenuItem.Click += new System.EventHandler(this.downToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // tbRemotePort4UDPonly
            // 
            this.tbRemotePort4UDPonly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRemotePort4UDPonly.Location = new System.Drawing.Point(408, 128);
            this.tbRemotePort4UDPonly.Name = "tbRemotePort4UDPonly";
            this.tbRemotePort4UDPonly.Size = new System.Drawing.Size(97, 20);
            this.tbRemotePort4UDPonly.TabIndex = 48;
            this.tbRemotePort4UDPonly.Leave += new System.EventHandler(this.tbRemotePort4UDPonly_Leave);
            // 
            // lblRemotePort
            // 
            this.lblRemotePort.AutoSize = true;
            this.lblRemotePort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRemotePort.Location = new System.Drawing.Point(293, 131);
            this.lblRemotePort.Name = "lblRemotePort";
            this.lblRemotePort.Size = new System.Drawing.Size(114, 13);
            this.lblRemotePort.TabIndex = 49;
            this.lblRemotePort.Text = "Remote port (UDP only)";
            // 
            // DataDistributionDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.Controls.Add(this.tableLayoutPanel1);
            this.ForeColor = System.Drawing.Color.Red;
            this.Name = "DataDistributionDetail";
            this.Size = new System.Drawing.Size(478, 337);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Owns components created with it, such as the context menu; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbServerID;
        private System.Windows.Forms.TextBox tbPDCServerName;
        private System.Windows.Forms.Label lbServerID;
        private System.Windows.Forms.Label lbPMUName;
        private System.Windows.Forms.ComboBox cbComType;
        private System.Windows.Forms.Label lbComType;
        private System.Windows.Forms.ComboBox cbRepRate;
        private System.Windows.Forms.Label lbRepRate;
        private System.Windows.Forms.TextBox tbLocalPort;
        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.TextBox tblocalIPAddress;
        private System.Windows.Forms.Label lbIPAddr;
        private System.Windows.Forms.DataGridView dgvChannels;
        private System.Windows.Forms.TextBox tbRemoteIPAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbl;
        private System.Windows.Forms.TextBox tbInternalName;
        /// <summary>
        /// Hidden, disabled box that holds the current server's internal ID. Every duplicate check
        /// and presenter update reads its text as the server key.
        /// </summary>
        private System.Windows.Forms.TextBox tbInternalPDCServerID;
        private System.Windows.Forms.TextBox tbPMUServerID;
        private System.Windows.Forms.TextBox tbStationName;
        private System.Windows.Forms.Label lblStationName;
        private System.Windows.Forms.Label lblPmuServerID;
        /// <summary>
        /// Hidden, disabled box that holds the PMU's index within its server, written by ShowPMU.
        /// It is the second key in all updates, so PDC-only views pass whatever text it holds.
        /// </summary>
        private System.Windows.Forms.TextBox tbPMUinarray;
        private System.Windows.Forms.Label lbNominal;
        private System.Windows.Forms.TextBox tbFNom;
        /// <summary>
        /// Hidden, read-only ID column that holds the channel number. A null value marks a row that
        /// has never been saved.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn MmID;
        private System.Windows.Forms.DataGridViewTextBoxColumn MmName;
        /// <summary>
        /// Read-only measurement column; it is filled only by a drop or by
        /// ShowInformation4ThisMeasurementUsingNames, and edits to it are ignored.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn PMUDevName;
        private System.Windows.Forms.DataGridViewComboBoxColumn MmType;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueSubstMagn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueSubstAngle;
        /// <summary>
        /// The up/down/delete menu, opened from dgvChannels_MouseDown on a right-click.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem upToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.TextBox tbRemotePort4UDPonly;
        private System.Windows.Forms.Label lblRemotePort;
        #endregion

        /// <summary>
        /// Wired to the communication-type label's Leave event. It clears the mute flag and saves
        /// the remote-port box's text under PDCServerRemotePort, the same update that
        /// tbRemotePort4UDPonly_Leave sends.
        /// </summary>
        private void lbComType_Leave(object sender, EventArgs e)
        {
            _presenter.donotlistentotextchange = false;
            _presenter.UpdateAfterTextChanged(DDTypeOfInfo.PDCServerRemotePort, this.tbInternalPDCServerID.Text, this.tbPMUinarray.Text, this.tbRemotePort4UDPonly.Text);
        }

    }
}
