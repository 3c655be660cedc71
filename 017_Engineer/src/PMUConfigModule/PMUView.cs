/*
 * Windows Forms screen for editing PMU devices and the logical PMUs under them: a tree on the
 * left, and on the right a detail panel (name, ID, address, ports, rate, communication type,
 * timeout) above a measurements grid. Control events become calls on PMUViewPresenter, which is
 * injected through the Presenter property and is handed this view in return. Data comes back in
 * through the IPMUView members (SetConfigData, UpdatePMUDevsPMUsInfo, SetPMUsGridCellBgColor) and
 * the IdxPMU/IdxPMUDev setters. Each edit field runs the same cycle: TextChanged clears its
 * highlight, Validated parses the text and either paints errorColor or forwards the value, and
 * UpdatePMUDevsPMUsInfo repaints it from the error bitmasks. EnablePMUDevsPMUsProperties then
 * decides which fields and commands are usable, based on the tree selection and idxPMUDev. The
 * presenter must be set before OnLoad, because OnLoad, VisibleChanged and every command handler
 * use it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.ProjectService;

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule
{
    /// <summary>
    /// The SmartPart attribute and ISmartPartInfoProvider let a CompositeUI workspace host this
    /// control and ask for its title through GetSmartPartInfo.
    /// </summary>
    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
    public class PMUView : UserControl, IPMUView, ISmartPartInfoProvider
    {

        #region Declarations
        
        /// <summary>
        /// Sentinel index meaning no device is in focus. idxPMUDev is compared against it before
        /// any cd.PMUDevs lookup, since -1 is not a usable list index.
        /// </summary>
        private const int magicNoPMUDevPMU = -1;

        /// <summary>
        /// Background for a field whose bit is set in a validation bitmask; SetTextBoxBgColor and
        /// SetComboBoxBgColor apply it.
        /// </summary>
        private static readonly Color warnColor = Color.FromArgb(0xFF, 0xC1, 0xCF);
        /// <summary>
        /// Background for text that failed to parse. It holds the same ARGB value as warnColor, so
        /// on screen the two states look alike.
        /// </summary>
        private static readonly Color errorColor = Color.FromArgb(0xFF, 0xC1, 0xCF);

        const char DeleteChar = '\b';

        /// <summary>
        /// Shared style instances. SetPMUsGridCellBgColor assigns the same object to many cells, so
        /// changing one of these styles recolours every cell that uses it.
        /// </summary>
        private DataGridViewCellStyle dgvCellStyleOK = new DataGridViewCellStyle();
        private DataGridViewCellStyle dgvCellStyleWarn = new DataGridViewCellStyle();
        private DataGridViewCellStyle dgvCellStyleError = new DataGridViewCellStyle();

        /// <summary>
        /// tbTimeout_Validated and UpdateUDPPort both index into this object with idxPMUDev.
        /// SetConfigData replaces it.
        /// </summary>
        private IConfigData cd = new ConfigData();
        
        /// <summary>
        /// Last bitmask returned by ValidatePMUDev in tbTimeout_Validated; only its Timeout bit is
        /// read here.
        /// </summary>
        private short PMUDevErrorStatus;

        private int idxPMU = magicNoPMUDevPMU;
        /// <summary>
        /// Index into cd.PMUDevs of the device in focus, or magicNoPMUDevPMU. It is set from
        /// outside through IdxPMUDev.
        /// </summary>
        private int idxPMUDev = magicNoPMUDevPMU;

        /// <summary>
        /// Backing field for UserChangedPMUDevInfo. It is false only while UpdatePMUDevsPMUsInfo is
        /// filling the controls.
        /// </summary>
        private bool _userChangedPMUDevInfo;

        private PMUViewPresenter _presenter;
        #endregion

        #region Constructor

        public PMUView()
        {
            InitializeComponent();
            dgvCellStyleOK.BackColor = Color.White;
            dgvCellStyleWarn.BackColor = warnColor;
            dgvCellStyleError.BackColor = errorColor;
            // Starts in the 'user is editing' state. UpdatePMUDevsPMUsInfo clears the flag for the
            // length of its fill and then sets it back.
            UserChangedPMUDevInfo = true;
        }

        #endregion

        #region Mothods

        /// <summary>
        /// The presenter fills the view before the base class raises Load, so Load subscribers see
        /// populated controls. If _presenter was never injected, this throws
        /// NullReferenceException.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();

            base.OnLoad(e);
        }

        /// <summary>
        /// Builds whichever ISmartPartInfo type the host requests, using its parameterless
        /// constructor, and titles it "PMU". A type with no such constructor, or one that does not
        /// implement ISmartPartInfo, makes the call throw.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo smartPartInfo = ((ISmartPartInfo)(Activator.CreateInstance(smartPartInfoType)));

            smartPartInfo.Title = "PMU";

            return smartPartInfo;
        }

        /// <summary>
        /// Names are forwarded as typed, with no parse step, so even an empty name reaches the
        /// presenter. sender tells the presenter which field changed.
        /// </summary>
        private void tbPMUDevName_Validated(object sender, EventArgs e)
        {
            _presenter.OnPMUDevInfoChanged<string>(sender, tbPMUDevName.Text);
        }

        /// <summary>
        /// Validated fires after focus leaves the box (Tab, a click, or the Enter handling below).
        /// Text outside the Int16 range, e.g. "40000", fails TryParse and only paints the box
        /// errorColor, leaving the model untouched. "1234" is passed on as 1234.
        /// </summary>
        private void tbPMUDevID_Validated(object sender, EventArgs e)
        {
            short newVal;

            if (!Int16.TryParse(tbPMUDevID.Text, out newVal))
            {
                tbPMUDevID.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<short>(sender, newVal);
            }
        }

        /// <summary>
        /// No KeyPress filter is attached to this box, since addresses need dots.
        /// IPAddress.TryParse alone decides: text such as "abc" only paints errorColor, and a
        /// parsed address is forwarded as an IPAddress.
        /// </summary>
        private void tbIPAddr_Validated(object sender, EventArgs e)
        {
            IPAddress newVal;

            if (!IPAddress.TryParse(tbIPAddr.Text, out newVal))
            {
                tbIPAddr.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<IPAddress>(sender, newVal);
            }
        }

        /// <summary>
        /// The remote port is parsed as UInt16, so 0 to 65535 pass and "70000" fails. Pasted text
        /// bypasses the digit-only KeyPress filter, so this parse is still the check that counts.
        /// </summary>
        private void tbPort_Validated(object sender, EventArgs e)
        {
            ushort newVal;

            if (!UInt16.TryParse(tbPort.Text, out newVal))
            {
                tbPort.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<ushort>(sender, newVal);
            }
        }

        /// <summary>
        /// Besides forwarding the value, this handler re-runs the device validation and repaints
        /// just this box from the Timeout bit. A rejected timeout therefore shows warnColor without
        /// a full UpdatePMUDevsPMUsInfo.
        /// </summary>
        private void tbTimeout_Validated(object sender, EventArgs e)
        {
            short newVal;

            if (!short.TryParse(tbTimeout.Text, out newVal))
            {
                tbTimeout.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<short>(sender, newVal);

                // The re-check needs a real device index; with the sentinel -1 the PMUDevs lookup
                // would fail.
                if (idxPMUDev != magicNoPMUDevPMU)
                {
                    // This reads from cd, so it reflects the new timeout only if cd is the same
                    // configuration object the forwarded value ended up in.
                    PMUDevErrorStatus = cd.PMUDevs[idxPMUDev].ValidatePMUDev();
                    SetTextBoxBgColor(tbTimeout, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.Timeout);
                }
            }
        }

        /// <summary>
        /// The local UDP port uses the same UInt16 rule as the remote port: 0 to 65535 are
        /// forwarded, anything else is only coloured.
        /// </summary>
        private void tbUDPPort_Validated(object sender, EventArgs e)
        {
            ushort newVal;

            if (!UInt16.TryParse(tbUDPPort.Text, out newVal))
            {
                tbUDPPort.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<ushort>(sender, newVal);
            }
        }
        /// <summary>
        /// The rate combo accepts free text, so anything that is not a short, e.g. "fast", is only
        /// coloured. List entries such as "25" parse and are forwarded.
        /// </summary>
        private void cbRepRate_Validated(object sender, EventArgs e)
        {
            short newVal;

            if (!short.TryParse(cbRepRate.Text, out newVal))
            {
                cbRepRate.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<short>(sender, newVal);
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive names of eCommTypes.tcp and eCommTypes.udp are accepted.
        /// "TCP" is painted errorColor and not forwarded.
        /// </summary>
        private void cbComType_Validated(object sender, EventArgs e)
        {
            string val = cbComType.Text;

            if ((val != PMUDev.eCommTypes.tcp.ToString())
                && (val != PMUDev.eCommTypes.udp.ToString()))
            {
                cbComType.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<string>(sender, cbComType.Text);

                // UpdateUDPPort reads the selected device's UDP port, so it is skipped when no
                // device index is set. udp shows the local-port field; tcp hides it.
                if (idxPMUDev != magicNoPMUDevPMU)
                {
                    UpdateUDPPort(cbComType.Text == PMUDev.eCommTypes.udp.ToString());
                }
            }
        }

        private void tbPMUName_Validated(object sender, EventArgs e)
        {
            _presenter.OnPMUDevInfoChanged<string>(sender, tbPMUName.Text);
        }

        /// <summary>
        /// Same Int16 rule as the device ID: a failed parse only paints the box, and a parsed value
        /// goes to the presenter.
        /// </summary>
        private void tbPMUID_Validated(object sender, EventArgs e)
        {
            short newVal=-1;

            if (!Int16.TryParse(tbPMUID.Text, out newVal))
            {
                tbPMUID.BackColor = errorColor;
            }
            else
            {
                _presenter.OnPMUDevInfoChanged<short>(sender, newVal);
            }
        }

        /// <summary>
        /// Paints from one bit of a status mask. With Status 0x0006 and ErrorBit 0x0004 the AND is
        /// 4, giving warnColor. With ErrorBit 0x0001 it is 0, giving the window colour. The
        /// disabled check runs last, so a disabled box always ends grey whatever the bit. Passing 0
        /// and 0 is the reset the TextChanged handlers use.
        /// </summary>
        private void SetTextBoxBgColor(TextBox tb, short Status, short ErrorBit)
        {
            if (((Status) & ErrorBit) != 0)
            {
                tb.BackColor = warnColor;
            }
            else
            {
                tb.BackColor = SystemColors.Window;
            }

            if (!tb.Enabled)
            {
                tb.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Combo counterpart of SetTextBoxBgColor. It has no disabled-grey rule and resets to plain
        /// white rather than SystemColors.Window.
        /// </summary>
        private void SetComboBoxBgColor(ComboBox cb, short Status, short ErrorBit)
        {
            if (((Status) & ErrorBit) != 0)
            {
                cb.BackColor = warnColor;
            }
            else
            {
                cb.BackColor = Color.White; ;
            }
        }


        /// <summary>
        /// Shows or hides the local UDP port label and box together. When showing, it refills the
        /// box from the device at idxPMUDev, so callers need a valid index. The cast throws if that
        /// entry is not a PMUDev.
        /// </summary>
        private void UpdateUDPPort(bool visible)
        {
            if (visible)
            {
                lbUDPPort.Visible = true;
                tbUDPPort.Visible = true;

                tbUDPPort.Text = ((PMUDev)(cd.PMUDevs[idxPMUDev])).UDPPort.ToString();
            }
            else
            {
                lbUDPPort.Visible = false;
                tbUDPPort.Visible = false;
            }
        }

        /// <summary>
        /// The selection is handed straight to the presenter; all reaction to it happens there.
        /// </summary>
        private void tvPMUDevsPMUs_AfterSelect(object sender, TreeViewEventArgs e)
        {
           _presenter.OnTreeNodeSelect(e);
        }

        #endregion        
        
        #region properties

        public int IdxPMU
        {
            set { idxPMU = value; }
        }

        public int IdxPMUDev
        {
            set { idxPMUDev = value; }
        }

        /// <summary>
        /// The grids and the tree are exposed so code outside the view can fill and read them
        /// directly.
        /// </summary>
        public DataGridView MeasurementGrid
        {
            get { return dgvMeasurements; }
        }

        public DataGridView PMUConfigGrid
        {
            get { return dgvPMUConfig; }
        }

        public TreeView PmuTreeView
        {
            get { return tvPMUDevsPMUs; }
        }

        /// <summary>
        /// [CreateNew] asks ObjectBuilder to build a new presenter and inject it here. The setter
        /// also links the presenter back to this view, the wiring every event handler depends on.
        /// </summary>
        [CreateNew]
        public PMUViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #endregion

        #region IPMUView Members

        /// <summary>
        /// Replaces the configuration that tbTimeout_Validated and UpdateUDPPort read through
        /// idxPMUDev.
        /// </summary>
        public void SetConfigData(IConfigData configData)
        {
            cd = configData;
        }
        
        /// <summary>
        /// The getter is private, so callers can only set this. It enables or disables the whole
        /// control, which InitializeComponent leaves disabled.
        /// </summary>
        public bool ViewEnabled
        {
            private get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }


        /// <summary>
        /// parseError takes precedence: a cell that failed to parse gets the error style even if
        /// its status bit is clear. Otherwise the cell gets the warn style when status &amp; bit is
        /// non-zero (e.g. status 3, bit 2), and the OK style when it is zero.
        /// </summary>
        public void SetPMUsGridCellBgColor(int row, int col, bool parseError, short status, short bit)
        {
            if (parseError)
            {
                dgvMeasurements.Rows[row].Cells[col].Style = dgvCellStyleError;
            }
            else
            {
                if ((status & bit) != 0)
                {
                    // For combo cells, DisplayStyleForCurrentCellOnly draws the drop-down button
                    // only on the current cell, so a flagged combo shows its value the way a text
                    // cell does.
                    DataGridViewComboBoxCell dgvCBcell = dgvMeasurements.Rows[row].Cells[col] as DataGridViewComboBoxCell;
                    if (dgvCBcell != null)
                        dgvCBcell.DisplayStyleForCurrentCellOnly = true;// display the wrong value like other cells

                    dgvMeasurements.Rows[row].Cells[col].Style = dgvCellStyleWarn;
                }
                else
                {
                    dgvMeasurements.Rows[row].Cells[col].Style = dgvCellStyleOK;
                }
            }
        }

        /// <summary>
        /// Fills every detail field from pmuDev and pmu. Either may be null, and that object's
        /// fields are then blanked and disabled. Colours are always applied after Text is set,
        /// because setting Text fires the TextChanged handlers, which reset the colour.
        /// </summary>
        public void UpdatePMUDevsPMUsInfo(PMUDev pmuDev, PMU pmu,
            short PMUDevErrorStatus, short PMUErrorStatus)
       {

            // Cleared first, so the flag reads false while the Text assignments below raise their
            // change events.
            UserChangedPMUDevInfo = false;

            #region PMU device
           
            tbPMUDevName.Enabled = (null != pmuDev);
            tbPMUDevName.Text = (null != pmuDev) ? pmuDev.name : "";
            SetTextBoxBgColor(tbPMUDevName, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.name);
            
            tbPMUDevID.Enabled = (null != pmuDev);
            tbPMUDevID.Text = (null != pmuDev) ? pmuDev.PMUDevID.ToString() : "";
            // A set GlobPMUDevID bit takes precedence over the field's own PMUDevID bit. Either
            // way, a single SetTextBoxBgColor call decides the colour.
            if (0 != (PMUDevErrorStatus & (short)PMUDev.PMUDevErrors.GlobPMUDevID))
            {
                SetTextBoxBgColor(tbPMUDevID, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.GlobPMUDevID);
            }
            else
            {
                SetTextBoxBgColor(tbPMUDevID, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.PMUDevID);
            }

            #endregion
            #region PMU
            tbPMUName.Enabled = (null != pmu);
            tbPMUName.Text = (null != pmu) ? pmu.name : "";
            SetTextBoxBgColor(tbPMUName, PMUErrorStatus, (short)PMU.PMUErrors.name);
            
            tbPMUID.Enabled = (null != pmu);
            tbPMUID.Text = (null != pmu) ? pmu.PMUID.ToString() : "";
            SetTextBoxBgColor(tbPMUID, PMUErrorStatus, (short)PMU.PMUErrors.PMUID);
            #endregion
            
            tbIPAddr.Enabled = (null != pmuDev);
            // IPAddress.None is shown as an empty box rather than in dotted form, just as when
            // there is no device at all.
            tbIPAddr.Text = (null != pmuDev) ? (pmuDev.IPAddr != IPAddress.None) 
                ? pmuDev.IPAddr.ToString() : "" : "";
            // The global address/port combination bit is checked first. When set, it flags the
            // address, remote port and UDP port boxes alike.
            if (0 != (PMUDevErrorStatus & (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination))
            {
                SetTextBoxBgColor(tbIPAddr, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination);
            }
            else
            {
                SetTextBoxBgColor(tbIPAddr, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.IPAddr);
            }

            tbPort.Enabled = (null != pmuDev);
            tbPort.Text = (null != pmuDev) ? pmuDev.IPPort.ToString() : "";
            if (0 != (PMUDevErrorStatus & (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination))
            {
                SetTextBoxBgColor(tbPort, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination);
            }
            else
            {
                SetTextBoxBgColor(tbPort, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.IPPort);
            }
            
            cbComType.Enabled = (null != pmuDev);
            cbComType.Text = (null != pmuDev) ? pmuDev.CommType.ToString() : "";
            // The local UDP port field appears only for udp devices. For tcp or no device it is
            // hidden and disabled, and its text is left unchanged.
            if ((null != pmuDev)
                && (pmuDev.CommType == PMUDev.eCommTypes.udp.ToString())
                )
            {
                lbUDPPort.Visible = true;
                tbUDPPort.Visible = true;
                tbUDPPort.Enabled = true;

                tbUDPPort.Text = pmuDev.UDPPort.ToString();
                if (0 != (PMUDevErrorStatus & (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination))
                {
                    SetTextBoxBgColor(tbUDPPort, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.GlobIPAddrPortCombination);
                }
                else
                {
                    SetTextBoxBgColor(tbUDPPort, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.UDPPort);
                }
            }
            else
            {
                lbUDPPort.Visible = false;
                tbUDPPort.Visible = false;
                tbUDPPort.Enabled = false;
            }
            
            cbRepRate.Enabled = (null != pmuDev);
            cbRepRate.Text = (null != pmuDev) ? pmuDev.RepRate.ToString() : "";
            // The rate field is a combo, so it uses the combo painter, which never greys a
            // disabled field.
            SetComboBoxBgColor(cbRepRate, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.RepRate);

            tbTimeout.Enabled = (null != pmuDev);
            tbTimeout.Text = (null != pmuDev) ? pmuDev.Timeout.ToString() : "";
            SetTextBoxBgColor(tbTimeout, PMUDevErrorStatus, (short)PMUDev.PMUDevErrors.Timeout);

            // Runs last, so its Enabled and Visible choices, based on the tree selection, override
            // the null-based Enabled values set above.
            EnablePMUDevsPMUsProperties();
            UserChangedPMUDevInfo = true;

        }
       /// <summary>
       /// Picks one of four layouts. A node tagged with a PMUDev edits the device. A node with any
       /// other tag edits a logical PMU and greys the device-only inputs. With no tagged node, a
       /// set idxPMUDev shows device fields read-only; otherwise everything is disabled. The exact
       /// GetType comparison sends a PMUDev subclass to the logical-PMU branch.
       /// </summary>
       private void EnablePMUDevsPMUsProperties()
       {

           if (tvPMUDevsPMUs.SelectedNode != null && tvPMUDevsPMUs.SelectedNode.Tag != null)
           {
               // Check type of selected tag
                   if (tvPMUDevsPMUs.SelectedNode.Tag.GetType() == typeof(PMUDev))
                   {
                       #region PMU device

                       // In device mode, New creates a logical PMU under the device (hence the
                       // tooltip), while Delete and Duplicate act on the device itself.
                       toolStripNewButton.ToolTipText = "Create a new log PMU";
                       toolStripNewPMUButton.Enabled = true;
                       toolStripDeleteButton.Enabled = true;
                       toolStripDeleteButton.ToolTipText = "Delete a PMU device";
                       toolStripDuplicateButton.Enabled = true;
                       toolStripDuplicateButton.ToolTipText = "Duplicate a PMU device";
                       toolStripMenuItemNew.ToolTipText = "Create a new log PMU";
                       toolStripMenuItemDelete.Enabled = true;
                       toolStripMenuItemDelete.ToolTipText = "Delete a PMU device";
                       toolStripMenuItemDuplicate.Enabled = true;
                       toolStripMenuItemDuplicate.ToolTipText = "Duplicate a PMU device";

                       #region left column

                       lbPMUName.Visible = false;
                       tbPMUName.Visible = false;

                       lbPMUID.Visible = false;
                       tbPMUID.Visible = false;
                       // tbPMUID is hidden at this point, so enabling it only matters once the PMU
                       // branch shows it again.
                       tbPMUID.Enabled = true;


                       lbPMUDevName.Visible = true;
                       lbPMUDevName.Enabled = true;
                       tbPMUDevName.Visible = true;
                       tbPMUDevName.Enabled = true;

                       lbPMUDevID.Visible = true;
                       lbPMUDevID.Enabled = true;
                       tbPMUDevID.Visible = true;
                       tbPMUDevID.Enabled = true;
                       #endregion
                       // right column                       
                       lbIPAddr.Enabled = true;
                       // All connection inputs are editable in device mode, including tbUDPPort
                       // even when it is hidden for tcp.
                       tbIPAddr.Enabled = true;
                       lbRepRate.Enabled = true;
                       cbRepRate.Enabled = true;
                       lbComType.Enabled = true;
                       cbComType.Enabled = true;
                       lbPort.Enabled = true;
                       tbPort.Enabled = true;
                       lbTimeout.Enabled = true;
                       tbTimeout.Enabled = true;
                       lbSecond.Enabled = true;
                       lbUDPPort.Enabled = true;
                       tbUDPPort.Enabled = true;

                       #endregion
                   }
                   else
                   {
                       #region PMU

                       toolStripNewButton.ToolTipText = "Create a new log PMU";
                       toolStripNewPMUButton.Enabled = true;
                       toolStripDeleteButton.Enabled = true;
                       toolStripDeleteButton.ToolTipText = "Delete a log PMU";
                       toolStripDuplicateButton.Enabled = true;
                       toolStripDuplicateButton.ToolTipText = "Duplicate a log PMU";
                       toolStripMenuItemDelete.Enabled = true;
                       toolStripMenuItemDelete.ToolTipText = "Delete a log PMU";
                       toolStripMenuItemDuplicate.Enabled = true;
                       toolStripMenuItemDuplicate.ToolTipText = "Duplicate a log PMU";

                       #region left column

                       lbPMUDevName.Visible = false;
                       tbPMUDevName.Visible = false;

                       lbPMUDevID.Visible = false;
                       tbPMUDevID.Visible = false;

                       lbPMUName.Visible = true;
                       tbPMUName.Visible = true;
                       lbPMUID.Visible = true;
                       tbPMUID.Visible = true;
                       #endregion
                       // right column
                       lbIPAddr.Enabled = true;
                       // In PMU mode the connection labels stay enabled but every input box is
                       // greyed, so these settings cannot be edited from a logical PMU node.
                       tbIPAddr.Enabled = false;
                       lbRepRate.Enabled = true;
                       cbRepRate.Enabled = false;
                       lbComType.Enabled = true;
                       cbComType.Enabled = false;
                       lbPort.Enabled = true;
                       tbPort.Enabled = false;
                       lbTimeout.Enabled = true;
                       tbTimeout.Enabled = false;
                       lbSecond.Enabled = true;
                       lbUDPPort.Enabled = true;
                       tbUDPPort.Enabled = false;

                       #endregion
                   }
           }
           else
           {
               // No tagged node, but a device index is still set: device fields are visible yet
               // read-only, and only New, which creates a device, remains usable.
               if (idxPMUDev != magicNoPMUDevPMU)
               {
                   #region PMU device

                   toolStripNewButton.ToolTipText = "Create a new PMU device";
                   toolStripDeleteButton.Enabled = false;
                   // AutoToolTip is switched off and ToolTipText cleared together, so the disabled
                   // buttons show no tooltip at all.
                   toolStripDeleteButton.AutoToolTip = false;
                   toolStripDeleteButton.ToolTipText = "";
                   toolStripDuplicateButton.Enabled = false;
                   toolStripDuplicateButton.AutoToolTip = false;
                   toolStripDuplicateButton.ToolTipText = "";
                   toolStripNewPMUButton.Enabled = false;
                   toolStripMenuItemNew.ToolTipText = "Create a new PMU device";
                   toolStripMenuItemDelete.Enabled = false;
                   toolStripMenuItemDelete.ToolTipText = "";
                   toolStripMenuItemDuplicate.Enabled = false;
                   toolStripMenuItemDuplicate.ToolTipText = "";

                   #region left column

                   lbPMUDevName.Visible = true;
                   lbPMUDevName.Enabled = true;
                   tbPMUDevName.Visible = true;
                   tbPMUDevName.Enabled = false;

                   lbPMUDevID.Visible = true;
                   lbPMUDevID.Enabled = true;
                   tbPMUDevID.Visible = true;
                   tbPMUDevID.Enabled = false;

                   lbPMUName.Visible = false;
                   tbPMUName.Visible = false;

                   lbPMUID.Visible = false;
                   tbPMUID.Visible = false;
                   #endregion
                   // right column
                   lbIPAddr.Enabled = true;
                   tbIPAddr.Enabled = false;
                   lbRepRate.Enabled = true;
                   cbRepRate.Enabled = false;
                   lbComType.Enabled = true;
                   cbComType.Enabled = false;
                   lbPort.Enabled = true;
                   tbPort.Enabled = false;
                   lbTimeout.Enabled = true;
                   tbTimeout.Enabled = false;
                   lbSecond.Enabled = true;
                   lbUDPPort.Enabled = true;
                   tbUDPPort.Enabled = false;

                   #endregion
               }
               else
               {
                   #region project (nothing)

                   // Nothing selected and no device index: every label and input is disabled, and
                   // only New remains.
                   toolStripNewButton.ToolTipText = "Create a new PMU device";
                   toolStripDeleteButton.Enabled = false;
                   toolStripDeleteButton.AutoToolTip = false;
                   toolStripDeleteButton.ToolTipText = "";
                   toolStripDuplicateButton.Enabled = false;
                   toolStripDuplicateButton.AutoToolTip = false;
                   toolStripDuplicateButton.ToolTipText = "";
                   toolStripNewPMUButton.Enabled = false;
                   toolStripMenuItemNew.ToolTipText = "Create a new PMU device";
                   toolStripMenuItemDelete.Enabled = false;
                   toolStripMenuItemDelete.ToolTipText = "";
                   toolStripMenuItemDuplicate.Enabled = false;
                   toolStripMenuItemDuplicate.ToolTipText = "";

                   #region left column

                   lbPMUDevName.Visible = true;
                   lbPMUDevName.Enabled = false;
                   tbPMUDevName.Visible = true;
                   tbPMUDevName.Enabled = false;

                   lbPMUDevID.Visible = true;
                   lbPMUDevID.Enabled = false;
                   tbPMUDevID.Visible = true;
                   tbPMUDevID.Enabled = false;

                   lbPMUName.Visible = false;
                   tbPMUName.Visible = false;

                   lbPMUID.Visible = false;
                   tbPMUID.Visible = false;
                   #endregion
                   // right column
                   lbIPAddr.Enabled = false;
                   tbIPAddr.Enabled = false;
                   lbRepRate.Enabled = false;
                   cbRepRate.Enabled = false;
                   lbComType.Enabled = false;
                   cbComType.Enabled = false;
                   lbPort.Enabled = false;
                   tbPort.Enabled = false;
                   lbTimeout.Enabled = false;
                   tbTimeout.Enabled = false;
                   lbSecond.Enabled = false;
                   lbUDPPort.Enabled = false;
                   tbUDPPort.Enabled = false;

                   #endregion
               }
           }
       }

       /// <summary>
       /// Public read/write flag; inside this view it is only written, never read.
       /// </summary>
       public bool UserChangedPMUDevInfo
       {
           get { return _userChangedPMUDevInfo;}
           set { _userChangedPMUDevInfo = value; }
       }

       #endregion

       #region Button Calls

        private void toolStripNewPMUButton_Click(object sender, EventArgs e)
        {
            _presenter.OnCreateNewPMU();
        }
        
        private void toolStripNewPMUDevButton_Click(object sender, EventArgs e)
        {
            _presenter.OnCreateNewPMUDev();
        }
        
        /// <summary>
        /// The toolbar button, the context-menu item and the Delete key all call
        /// OnDeleteSelectedTreeViewItem, so deletion behaves the same from each entry point.
        /// </summary>
        private void toolStripDeleteButton_Click(object sender, EventArgs e)
        {
            _presenter.OnDeleteSelectedTreeViewItem();
        }
        
        private void toolStripDuplicateButton_Click(object sender, EventArgs e)
        {
            _presenter.OnDuplicateSelectedTreeViewItem();
        }

        private void tvPMUDevsPMUs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                _presenter.OnDeleteSelectedTreeViewItem();
            }
        }

       /// <summary>
       /// Paste becomes available only after a copy in this view, and no shown code disables it
       /// again.
       /// </summary>
       private void copyCellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.CopyToClipboard();
            // Enable paste menu entry
            pasteCellsToolStripMenuItem.Enabled = true;
        }

        private void pasteCellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The paste runs only while the item is enabled, the same state the copy handler
            // switches on.
            if (pasteCellsToolStripMenuItem.Enabled)
                _presenter.PasteFromClipboard();
        }
        
        /// <summary>
        /// Both this button and the menu item call OnCreateNew. Their tooltips, set in
        /// EnablePMUDevsPMUsProperties, tell the user whether that means a device or a logical PMU.
        /// </summary>
        private void toolStripNewButton_Click(object sender, EventArgs e)
        {
            _presenter.OnCreateNew();
        }
        
        private void toolStripMenuItemNew_Click(object sender, EventArgs e)
        {
            _presenter.OnCreateNew();
        }
        
        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            _presenter.OnDeleteSelectedTreeViewItem();
        }
        
        private void toolStripMenuItemDuplicate_Click(object sender, EventArgs e)
        {
            _presenter.OnDuplicateSelectedTreeViewItem();
        }

        /// <summary>
        /// Enter moves focus forward to the next tab stop (nested, wrapping around). Leaving the
        /// box raises Validated, so Enter commits the value just as Tab does.
        /// </summary>
        private void tbPMUName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbPMUName, true, false, true, true);
            }
        }

        private void tbPMUID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbPMUID, true, false, true, true);
            }
        }

        private void tbPMUDevName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbPMUDevName, true, false, true, true);
            }
        }

        private void tbPMUDevID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbPMUDevID, true, false, true, true);
            }
        }

        private void tbIPAddr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbIPAddr, true, false, true, true);
            }
        }

        private void tbPort_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbPort, true, false, true, true);
            }
        }

        private void cbRepRate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(cbRepRate, true, false, true, true);
            }
        }

        private void tbTimeout_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbTimeout, true, false, true, true);
            }
        }

        private void cbComType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(cbComType, true, false, true, true);
            }
        }

        private void tbUDPPort_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(tbUDPPort, true, false, true, true);
            }
        }

        /// <summary>
        /// Any edit clears the highlight: status 0 and bit 0 give a zero AND, so the box returns to
        /// the window colour, or grey if disabled. The real colour returns after Validated or the
        /// next UpdatePMUDevsPMUsInfo.
        /// </summary>
        private void tbPMUName_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void tbPMUID_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void tbPMUDevName_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void tbPMUDevID_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void tbIPAddr_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void tbPort_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        /// <summary>
        /// Combo edits reset to plain white through the combo painter.
        /// </summary>
        private void cbRepRate_TextChanged(object sender, EventArgs e)
        {
            SetComboBoxBgColor((ComboBox)sender, 0, 0);
        }

        private void tbTimeout_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }

        private void cbComType_TextChanged(object sender, EventArgs e)
        {
            SetComboBoxBgColor((ComboBox)sender, 0, 0);
        }

        private void tbUDPPort_TextChanged(object sender, EventArgs e)
        {
            SetTextBoxBgColor((TextBox)sender, 0, 0);
        }        

        /// <summary>
        /// The config grid panel opens only when the presenter reports success and collapses
        /// otherwise. Both config buttons start hidden in InitializeComponent.
        /// </summary>
        private void btRequestPMUConfig_Click(object sender, EventArgs e)
        {
            // check if config was loaded
            if (_presenter.RequestPMUConfig())
            {
                scPMUConfigPMUDefines.Panel1Collapsed = false;
            }
            else
            {
                scPMUConfigPMUDefines.Panel1Collapsed = true;
            }
        }

        /// <summary>
        /// Collapses the upper config panel; an already collapsed panel is left alone.
        /// </summary>
        private void btHidePMUConfig_Click(object sender, EventArgs e)
        {
            if (!scPMUConfigPMUDefines.Panel1Collapsed)
            {
                scPMUConfigPMUDefines.Panel1Collapsed = true;
             }
        }
        
        /// <summary>
        /// Marks every typed character except digits and backspace as handled, so letters and minus
        /// signs never reach the box. Paste goes around this filter.
        /// </summary>
        private void tbPMUID_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != '\b';
        }

        private void tbPMUDevID_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != '\b';

        }

        private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != '\b';

        }

        private void tbTimeout_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != '\b';

        }

        private void tbUDPPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && e.KeyChar != '\b';
        }

        #endregion
        #region load view/refresh

        /// <summary>
        /// Refreshes the tree whenever visibility flips, whether shown or hidden. Dispose has
        /// already disposed the presenter, which is why a disposed view must not call it.
        /// </summary>
        private void PMUView_VisibleChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)    // mono: the workspace takes the disposed view off its tab (Windows did on Dispose)
                _presenter.UpdateTreeView(); 
        }

        #endregion

        #region Designer

        private IContainer components;
        private SplitContainer scPMUDevsPMUsVertical;
        private TreeView tvPMUDevsPMUs;
        private SplitContainer scPMUDevAndMeasurements;
        private Label lbTimeout;
        private TextBox tbTimeout;
        private TextBox tbUDPPort;
        private Label lbUDPPort;
        private ComboBox cbComType;
        private Label lbComType;
        private TextBox tbPMUDevID;
        private Label lbPMUDevID;
        private ComboBox cbRepRate;
        private Label lbRepRate;
        private TextBox tbPort;
        private Label lbPort;
        private TextBox tbIPAddr;
        private Label lbIPAddr;
        private TextBox tbPMUDevName;
        private Label lbPMUDevName;
        /// <summary>
        /// SetPMUsGridCellBgColor addresses this grid through Cells[col], which uses column Index.
        /// Users may drag columns (AllowUserToOrderColumns), but that changes only DisplayIndex, so
        /// col keeps following the AddRange order.
        /// </summary>
        private DataGridView dgvMeasurements;
        private Label lbPMUName;
        private TextBox tbPMUID;
        private TextBox tbPMUName;
        private Label lbPMUID;
        private FlowLayoutPanel flowLayoutPanelDetails;
        private Label labelDetails;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripNewPMUButton;
        private ToolStripButton toolStripDuplicateButton;
        private ToolStripButton toolStripDeleteButton;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label2;
        private ToolStripButton toolStripNewPMUDevButton;
        private ImageList imageListTvPMUDevsPMUs;
        private ContextMenuStrip dgvMeasurementsContextMenuStrip;
        private ToolStripMenuItem copyCellsToolStripMenuItem;
        private ToolStripMenuItem pasteCellsToolStripMenuItem;
        private ContextMenuStrip contextMenuTreeView;
        private ToolStripButton toolStripNewButton;
        private ToolStripMenuItem toolStripMenuItemNew;
        private ToolStripMenuItem toolStripMenuItemDelete;
        private ToolStripMenuItem toolStripMenuItemDuplicate;
        private Label lbSecond;
        /// <summary>
        /// Panel1 holds the read-only dgvPMUConfig and starts collapsed; the Request and Hide
        /// buttons toggle Panel1Collapsed.
        /// </summary>
        private SplitContainer scPMUConfigPMUDefines;
        private DataGridView dgvPMUConfig;
        private Button btRequestPMUConfig;
        private Button btHidePMUConfig;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnUnit;
        private DataGridViewTextBoxColumn MmID;
        private DataGridViewTextBoxColumn MmName;
        private DataGridViewTextBoxColumn PMUDevName;
        private DataGridViewTextBoxColumn PMUID;
        private DataGridViewTextBoxColumn Index;
        private DataGridViewComboBoxColumn MmType;
        private DataGridViewComboBoxColumn MmUnit;
        private DataGridViewCheckBoxColumn MmArchive;
        private DataGridViewCheckBoxColumn MmNominalAct;
        private DataGridViewTextBoxColumn MmNominalVal;
        private DataGridViewCheckBoxColumn MmLow3Act;
        private DataGridViewTextBoxColumn MmLow3Val;
        private DataGridViewCheckBoxColumn MmLow2Act;
        private DataGridViewTextBoxColumn MmLow2Val;
        private DataGridViewCheckBoxColumn MmLow1Act;
        private DataGridViewTextBoxColumn MmLow1Val;
        private DataGridViewCheckBoxColumn MmHigh1Act;
        private DataGridViewTextBoxColumn MmHigh1Val;
        private DataGridViewCheckBoxColumn MmHigh2Act;
        private DataGridViewTextBoxColumn MmHigh2Val;
        private DataGridViewCheckBoxColumn MmHigh3Act;
        private DataGridViewTextBoxColumn MmHigh3Val;
        private DataGridViewCheckBoxColumn HasPSSFactor;
        private DataGridViewTextBoxColumn PSSFactor;
        private DataGridViewTextBoxColumn iM;

        /// <summary>
        /// Disposes the presenter before the components container, and only when disposing is true,
        /// so a finalizer-driven call releases nothing managed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a vertical splitter: title bar, toolbar and tree on the left; on the right, a
        /// horizontal splitter with the detail fields above a further splitter holding the
        /// collapsed config grid and the measurements grid. It wires every event handler above and
        /// loads the toolbar and tree images from resources. It leaves the control disabled and the
        /// NewPMUDev/NewPMU buttons, PMU fields and UDP port fields hidden. The device name/ID
        /// boxes share positions with the PMU name/ID boxes, and EnablePMUDevsPMUsProperties only
        /// ever shows one set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PMUView));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            scPMUDevsPMUsVertical = new SplitContainer();
            tableLayoutPanel1 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            label2 = new Label();
            toolStrip1 = new ToolStrip();
            toolStripNewButton = new ToolStripButton();
            toolStripNewPMUDevButton = new ToolStripButton();
            toolStripNewPMUButton = new ToolStripButton();
            toolStripDuplicateButton = new ToolStripButton();
            toolStripDeleteButton = new ToolStripButton();
            tvPMUDevsPMUs = new TreeView();
            contextMenuTreeView = new ContextMenuStrip(components);
            toolStripMenuItemNew = new ToolStripMenuItem();
            toolStripMenuItemDelete = new ToolStripMenuItem();
            toolStripMenuItemDuplicate = new ToolStripMenuItem();
            imageListTvPMUDevsPMUs = new ImageList(components);
            scPMUDevAndMeasurements = new SplitContainer();
            btRequestPMUConfig = new Button();
            btHidePMUConfig = new Button();
            lbSecond = new Label();
            flowLayoutPanelDetails = new FlowLayoutPanel();
            labelDetails = new Label();
            tbPMUID = new TextBox();
            tbPMUName = new TextBox();
            lbPMUID = new Label();
            lbPMUName = new Label();
            lbTimeout = new Label();
            tbTimeout = new TextBox();
            tbUDPPort = new TextBox();
            lbUDPPort = new Label();
            cbComType = new ComboBox();
            lbComType = new Label();
            tbPMUDevID = new TextBox();
            lbPMUDevID = new Label();
            cbRepRate = new ComboBox();
            lbRepRate = new Label();
            tbPort = new TextBox();
            lbPort = new Label();
            tbIPAddr = new TextBox();
            lbIPAddr = new Label();
            tbPMUDevName = new TextBox();
            lbPMUDevName = new Label();
            scPMUConfigPMUDefines = new SplitContainer();
            dgvPMUConfig = new DataGridView();
            ColumnName = new DataGridViewTextBoxColumn();
            ColumnType = new DataGridViewTextBoxColumn();
            ColumnUnit = new DataGridViewTextBoxColumn();
            dgvMeasurements = new DataGridView();
            MmID = new DataGridViewTextBoxColumn();
            MmName = new DataGridViewTextBoxColumn();
            PMUDevName = new DataGridViewTextBoxColumn();
            PMUID = new DataGridViewTextBoxColumn();
            Index = new DataGridViewTextBoxColumn();
            MmType = new DataGridViewComboBoxColumn();
            MmUnit = new DataGridViewComboBoxColumn();
            MmArchive = new DataGridViewCheckBoxColumn();
            MmNominalAct = new DataGridViewCheckBoxColumn();
            MmNominalVal = new DataGridViewTextBoxColumn();
            MmLow3Act = new DataGridViewCheckBoxColumn();
            MmLow3Val = new DataGridViewTextBoxColumn();
            MmLow2Act = new DataGridViewCheckBoxColumn();
            MmLow2Val = new DataGridViewTextBoxColumn();
            MmLow1Act = new DataGridViewCheckBoxColumn();
            MmLow1Val = new DataGridViewTextBoxColumn();
            MmHigh1Act = new DataGridViewCheckBoxColumn();
            MmHigh1Val = new DataGridViewTextBoxColumn();
            MmHigh2Act = new DataGridViewCheckBoxColumn();
            MmHigh2Val = new DataGridViewTextBoxColumn();
            MmHigh3Act = new DataGridViewCheckBoxColumn();
            MmHigh3Val = new DataGridViewTextBoxColumn();
            HasPSSFactor = new DataGridViewCheckBoxColumn();
            PSSFactor = new DataGridViewTextBoxColumn();
            iM = new DataGridViewTextBoxColumn();
            dgvMeasurementsContextMenuStrip = new ContextMenuStrip(components);
            copyCellsToolStripMenuItem = new ToolStripMenuItem();
            pasteCellsToolStripMenuItem = new ToolStripMenuItem();
            label1 = new Label();
            scPMUDevsPMUsVertical.Panel1.SuspendLayout();
            scPMUDevsPMUsVertical.Panel2.SuspendLayout();
            scPMUDevsPMUsVertical.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            toolStrip1.SuspendLayout();
            contextMenuTreeView.SuspendLayout();
            scPMUDevAndMeasurements.Panel1.SuspendLayout();
            scPMUDevAndMeasurements.Panel2.SuspendLayout();
            scPMUDevAndMeasurements.SuspendLayout();
            flowLayoutPanelDetails.SuspendLayout();
            scPMUConfigPMUDefines.Panel1.SuspendLayout();
            scPMUConfigPMUDefines.Panel2.SuspendLayout();
            scPMUConfigPMUDefines.SuspendLayout();
            ((ISupportInitialize)dgvPMUConfig).BeginInit();
            ((ISupportInitialize)dgvMeasurements).BeginInit();
            dgvMeasurementsContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // scPMUDevsPMUsVertical
            // 
            scPMUDevsPMUsVertical.Dock = DockStyle.Fill;
            scPMUDevsPMUsVertical.FixedPanel = FixedPanel.Panel1;
            scPMUDevsPMUsVertical.Location = new Point(0, 0);
            scPMUDevsPMUsVertical.Name = "scPMUDevsPMUsVertical";
            scPMUDevsPMUsVertical.Panel1.Controls.Add(tableLayoutPanel1);
            scPMUDevsPMUsVertical.Panel2.Controls.Add(scPMUDevAndMeasurements);
            scPMUDevsPMUsVertical.Panel2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            scPMUDevsPMUsVertical.Size = new Size(897, 552);
            scPMUDevsPMUsVertical.SplitterDistance = 185;
            scPMUDevsPMUsVertical.TabIndex = 5;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Controls.Add(toolStrip1, 0, 1);
            tableLayoutPanel1.Controls.Add(tvPMUDevsPMUs, 0, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(185, 552);
            tableLayoutPanel1.TabIndex = 38;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.BackColor = SystemColors.ActiveCaption;
            flowLayoutPanel1.Controls.Add(label2);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(185, 18);
            flowLayoutPanel1.TabIndex = 39;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = SystemColors.ActiveCaptionText;
            label2.Location = new Point(3, 2);
            label2.Margin = new Padding(3, 2, 3, 0);
            label2.Name = "label2";
            label2.Size = new Size(96, 13);
            label2.TabIndex = 0;
            label2.Text = "Available PMUs";
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                toolStripNewButton,
                toolStripNewPMUDevButton,
                toolStripNewPMUButton,
                toolStripDuplicateButton,
                toolStripDeleteButton});
            toolStrip1.Location = new Point(0, 18);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RenderMode = ToolStripRenderMode.Professional;
            toolStrip1.Size = new Size(185, 24);
            toolStrip1.TabIndex = 38;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripNewButton
            // 
            toolStripNewButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripNewButton.Image = ((Image)(resources.GetObject("toolStripNewButton.Image")));
            toolStripNewButton.ImageTransparentColor = Color.Magenta;
            toolStripNewButton.Name = "toolStripNewButton";
            toolStripNewButton.Size = new Size(23, 21);
            toolStripNewButton.Text = "New";
            toolStripNewButton.Click += new EventHandler(toolStripNewButton_Click);
            // 
            // toolStripNewPMUDevButton
            // 
            toolStripNewPMUDevButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripNewPMUDevButton.Image = ((Image)(resources.GetObject("toolStripNewPMUDevButton.Image")));
            toolStripNewPMUDevButton.ImageTransparentColor = Color.Magenta;
            toolStripNewPMUDevButton.Name = "toolStripNewPMUDevButton";
            toolStripNewPMUDevButton.Size = new Size(23, 21);
            toolStripNewPMUDevButton.Text = "NewPMUDev";
            toolStripNewPMUDevButton.Visible = false;
            toolStripNewPMUDevButton.Click += new EventHandler(toolStripNewPMUDevButton_Click);
            // 
            // toolStripNewPMUButton
            // 
            toolStripNewPMUButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripNewPMUButton.Image = ((Image)(resources.GetObject("toolStripNewPMUButton.Image")));
            toolStripNewPMUButton.ImageTransparentColor = Color.Magenta;
            toolStripNewPMUButton.Name = "toolStripNewPMUButton";
            toolStripNewPMUButton.Size = new Size(23, 21);
            toolStripNewPMUButton.Text = "NewPMU";
            toolStripNewPMUButton.Visible = false;
            toolStripNewPMUButton.Click += new EventHandler(toolStripNewPMUButton_Click);
            // 
            // toolStripDuplicateButton
            // 
            toolStripDuplicateButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripDuplicateButton.Image = ((Image)(resources.GetObject("toolStripDuplicateButton.Image")));
            toolStripDuplicateButton.ImageTransparentColor = Color.Magenta;
            toolStripDuplicateButton.Name = "toolStripDuplicateButton";
            toolStripDuplicateButton.Size = new Size(23, 21);
            toolStripDuplicateButton.Text = "Duplicate";
            toolStripDuplicateButton.Click += new EventHandler(toolStripDuplicateButton_Click);
            // 
            // toolStripDeleteButton
            // 
            toolStripDeleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripDeleteButton.Image = ((Image)(resources.GetObject("toolStripDeleteButton.Image")));
            toolStripDeleteButton.ImageTransparentColor = Color.Magenta;
            toolStripDeleteButton.Name = "toolStripDeleteButton";
            toolStripDeleteButton.Size = new Size(23, 21);
            toolStripDeleteButton.Text = "Delete";
            toolStripDeleteButton.Click += new EventHandler(toolStripDeleteButton_Click);
            // 
            // tvPMUDevsPMUs
            // 
            tvPMUDevsPMUs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tvPMUDevsPMUs.ContextMenuStrip = contextMenuTreeView;
            tvPMUDevsPMUs.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tvPMUDevsPMUs.HideSelection = false;
            tvPMUDevsPMUs.ImageIndex = 0;
            tvPMUDevsPMUs.ImageList = imageListTvPMUDevsPMUs;
            tvPMUDevsPMUs.Location = new Point(3, 45);
            tvPMUDevsPMUs.Name = "tvPMUDevsPMUs";
            tvPMUDevsPMUs.SelectedImageIndex = 0;
            tvPMUDevsPMUs.Size = new Size(179, 504);
            tvPMUDevsPMUs.TabIndex = 0;
            tvPMUDevsPMUs.AfterSelect += new TreeViewEventHandler(tvPMUDevsPMUs_AfterSelect);
            tvPMUDevsPMUs.KeyDown += new KeyEventHandler(tvPMUDevsPMUs_KeyDown);
            // 
            // contextMenuTreeView
            // 
            contextMenuTreeView.Items.AddRange(new ToolStripItem[] {
                toolStripMenuItemNew,
                toolStripMenuItemDelete,
                toolStripMenuItemDuplicate});
            contextMenuTreeView.Name = "contextMenuTreeView";
            contextMenuTreeView.Size = new Size(130, 70);
            // 
            // toolStripMenuItemNew
            // 
            toolStripMenuItemNew.Image = ((Image)(resources.GetObject("toolStripMenuItemNew.Image")));
            toolStripMenuItemNew.Name = "toolStripMenuItemNew";
            toolStripMenuItemNew.Size = new Size(129, 22);
            toolStripMenuItemNew.Text = "New";
            toolStripMenuItemNew.Click += new EventHandler(toolStripMenuItemNew_Click);
            // 
            // toolStripMenuItemDelete
            // 
            toolStripMenuItemDelete.Image = ((Image)(resources.GetObject("toolStripMenuItemDelete.Image")));
            toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            toolStripMenuItemDelete.Size = new Size(129, 22);
            toolStripMenuItemDelete.Text = "Delete";
            toolStripMenuItemDelete.Click += new EventHandler(toolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemDuplicate
            // 
            toolStripMenuItemDuplicate.Image = ((Image)(resources.GetObject("toolStripMenuItemDuplicate.Image")));
            toolStripMenuItemDuplicate.Name = "toolStripMenuItemDuplicate";
            toolStripMenuItemDuplicate.Size = new Size(129, 22);
            toolStripMenuItemDuplicate.Text = "Duplicate";
            toolStripMenuItemDuplicate.Click += new EventHandler(toolStripMenuItemDuplicate_Click);
            // 
            // imageListTvPMUDevsPMUs
            // 
            imageListTvPMUDevsPMUs.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListTvPMUDevsPMUs.ImageStream")));
            imageListTvPMUDevsPMUs.TransparentColor = Color.Transparent;
            imageListTvPMUDevsPMUs.Images.SetKeyName(0, "Folder.png");
            imageListTvPMUDevsPMUs.Images.SetKeyName(1, "DeviceBase.png");
            imageListTvPMUDevsPMUs.Images.SetKeyName(2, "MeasuringGroup.png");
            imageListTvPMUDevsPMUs.Images.SetKeyName(3, "Critical.png");
            // 
            // scPMUDevAndMeasurements
            // 
            scPMUDevAndMeasurements.Dock = DockStyle.Fill;
            scPMUDevAndMeasurements.FixedPanel = FixedPanel.Panel1;
            scPMUDevAndMeasurements.Location = new Point(0, 0);
            scPMUDevAndMeasurements.Name = "scPMUDevAndMeasurements";
            scPMUDevAndMeasurements.Orientation = Orientation.Horizontal;
            scPMUDevAndMeasurements.Panel1.Controls.Add(btRequestPMUConfig);
            scPMUDevAndMeasurements.Panel1.Controls.Add(btHidePMUConfig);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbSecond);
            scPMUDevAndMeasurements.Panel1.Controls.Add(flowLayoutPanelDetails);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbPMUID);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbPMUName);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbPMUID);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbPMUName);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbTimeout);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbTimeout);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbUDPPort);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbUDPPort);
            scPMUDevAndMeasurements.Panel1.Controls.Add(cbComType);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbComType);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbPMUDevID);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbPMUDevID);
            scPMUDevAndMeasurements.Panel1.Controls.Add(cbRepRate);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbRepRate);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbPort);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbPort);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbIPAddr);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbIPAddr);
            scPMUDevAndMeasurements.Panel1.Controls.Add(tbPMUDevName);
            scPMUDevAndMeasurements.Panel1.Controls.Add(lbPMUDevName);
            scPMUDevAndMeasurements.Panel2.Controls.Add(scPMUConfigPMUDefines);
            scPMUDevAndMeasurements.Size = new Size(708, 552);
            scPMUDevAndMeasurements.SplitterDistance = 134;
            scPMUDevAndMeasurements.TabIndex = 3;
            // 
            // btRequestPMUConfig
            // 
            btRequestPMUConfig.Location = new Point(553, 27);
            btRequestPMUConfig.Name = "btRequestPMUConfig";
            btRequestPMUConfig.Size = new Size(115, 23);
            btRequestPMUConfig.TabIndex = 39;
            btRequestPMUConfig.Text = "Request PMU config";
            btRequestPMUConfig.UseVisualStyleBackColor = true;
            btRequestPMUConfig.Visible = false;
            btRequestPMUConfig.Click += new EventHandler(btRequestPMUConfig_Click);
            // 
            // btHidePMUConfig
            // 
            btHidePMUConfig.Location = new Point(553, 105);
            btHidePMUConfig.Name = "btHidePMUConfig";
            btHidePMUConfig.Size = new Size(115, 23);
            btHidePMUConfig.TabIndex = 38;
            btHidePMUConfig.Text = "Hide PMU config";
            btHidePMUConfig.UseVisualStyleBackColor = true;
            btHidePMUConfig.Visible = false;
            btHidePMUConfig.Click += new EventHandler(btHidePMUConfig_Click);
            // 
            // lbSecond
            // 
            lbSecond.AutoSize = true;
            lbSecond.Location = new Point(509, 79);
            lbSecond.Name = "lbSecond";
            lbSecond.Size = new Size(24, 13);
            lbSecond.TabIndex = 37;
            lbSecond.Text = "sec";
            // 
            // flowLayoutPanelDetails
            // 
            flowLayoutPanelDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanelDetails.BackColor = SystemColors.ActiveCaption;
            flowLayoutPanelDetails.Controls.Add(labelDetails);
            flowLayoutPanelDetails.Location = new Point(0, 0);
            flowLayoutPanelDetails.Name = "flowLayoutPanelDetails";
            flowLayoutPanelDetails.Size = new Size(708, 18);
            flowLayoutPanelDetails.TabIndex = 36;
            // 
            // labelDetails
            // 
            labelDetails.AutoSize = true;
            labelDetails.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelDetails.ForeColor = SystemColors.ActiveCaptionText;
            labelDetails.Location = new Point(3, 2);
            labelDetails.Margin = new Padding(3, 2, 3, 0);
            labelDetails.Name = "labelDetails";
            labelDetails.Size = new Size(129, 13);
            labelDetails.TabIndex = 0;
            labelDetails.Text = "Selected PMU details";
            // 
            // tbPMUID
            // 
            tbPMUID.Location = new Point(403, 24);
            tbPMUID.Name = "tbPMUID";
            tbPMUID.Size = new Size(100, 20);
            tbPMUID.TabIndex = 19;
            tbPMUID.Visible = false;
            tbPMUID.TextChanged += new EventHandler(tbPMUID_TextChanged);
            tbPMUID.Validated += new EventHandler(tbPMUID_Validated);
            tbPMUID.KeyDown += new KeyEventHandler(tbPMUID_KeyDown);
            tbPMUID.KeyPress += new KeyPressEventHandler(tbPMUID_KeyPress);
            // 
            // tbPMUName
            // 
            tbPMUName.Location = new Point(115, 24);
            tbPMUName.Name = "tbPMUName";
            tbPMUName.Size = new Size(151, 20);
            tbPMUName.TabIndex = 18;
            tbPMUName.Visible = false;
            tbPMUName.TextChanged += new EventHandler(tbPMUName_TextChanged);
            tbPMUName.Validated += new EventHandler(tbPMUName_Validated);
            tbPMUName.KeyDown += new KeyEventHandler(tbPMUName_KeyDown);
            // 
            // lbPMUID
            // 
            lbPMUID.AutoSize = true;
            lbPMUID.Location = new Point(286, 27);
            lbPMUID.Name = "lbPMUID";
            lbPMUID.Size = new Size(82, 13);
            lbPMUID.TabIndex = 17;
            lbPMUID.Text = "Logical PMU ID";
            lbPMUID.Visible = false;
            // 
            // lbPMUName
            // 
            lbPMUName.AutoSize = true;
            lbPMUName.Location = new Point(3, 27);
            lbPMUName.Name = "lbPMUName";
            lbPMUName.Size = new Size(97, 13);
            lbPMUName.TabIndex = 16;
            lbPMUName.Text = "Logical PMU name";
            lbPMUName.Visible = false;
            // 
            // lbTimeout
            // 
            lbTimeout.AutoSize = true;
            lbTimeout.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbTimeout.Location = new Point(286, 79);
            lbTimeout.Name = "lbTimeout";
            lbTimeout.Size = new Size(45, 13);
            lbTimeout.TabIndex = 10;
            lbTimeout.Text = "Timeout";
            // 
            // tbTimeout
            // 
            tbTimeout.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbTimeout.Location = new Point(403, 76);
            tbTimeout.Name = "tbTimeout";
            tbTimeout.Size = new Size(100, 20);
            tbTimeout.TabIndex = 11;
            tbTimeout.TextChanged += new EventHandler(tbTimeout_TextChanged);
            tbTimeout.Validated += new EventHandler(tbTimeout_Validated);
            tbTimeout.KeyDown += new KeyEventHandler(tbTimeout_KeyDown);
            tbTimeout.KeyPress += new KeyPressEventHandler(tbTimeout_KeyPress);
            // 
            // tbUDPPort
            // 
            tbUDPPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbUDPPort.Location = new Point(403, 103);
            tbUDPPort.Name = "tbUDPPort";
            tbUDPPort.Size = new Size(100, 20);
            tbUDPPort.TabIndex = 15;
            tbUDPPort.Visible = false;
            tbUDPPort.TextChanged += new EventHandler(tbUDPPort_TextChanged);
            tbUDPPort.Validated += new EventHandler(tbUDPPort_Validated);
            tbUDPPort.KeyDown += new KeyEventHandler(tbUDPPort_KeyDown);
            tbUDPPort.KeyPress += new KeyPressEventHandler(tbUDPPort_KeyPress);
            // 
            // lbUDPPort
            // 
            lbUDPPort.AutoSize = true;
            lbUDPPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbUDPPort.Location = new Point(286, 106);
            lbUDPPort.Name = "lbUDPPort";
            lbUDPPort.Size = new Size(108, 13);
            lbUDPPort.TabIndex = 14;
            lbUDPPort.Text = "Local port (UDP only)";
            lbUDPPort.Visible = false;
            // 
            // cbComType
            // 
            cbComType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cbComType.FormattingEnabled = true;
            cbComType.Items.AddRange(new object[] {
                "tcp",
                "udp"});
            cbComType.Location = new Point(115, 103);
            cbComType.Name = "cbComType";
            cbComType.Size = new Size(76, 21);
            cbComType.TabIndex = 13;
            cbComType.Validated += new EventHandler(cbComType_Validated);
            cbComType.KeyDown += new KeyEventHandler(cbComType_KeyDown);
            cbComType.TextChanged += new EventHandler(cbComType_TextChanged);
            // 
            // lbComType
            // 
            lbComType.AutoSize = true;
            lbComType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbComType.Location = new Point(3, 106);
            lbComType.Name = "lbComType";
            lbComType.Size = new Size(102, 13);
            lbComType.TabIndex = 12;
            lbComType.Text = "Communication type";
            // 
            // tbPMUDevID
            // 
            tbPMUDevID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbPMUDevID.Location = new Point(403, 24);
            tbPMUDevID.Name = "tbPMUDevID";
            tbPMUDevID.Size = new Size(100, 20);
            tbPMUDevID.TabIndex = 3;
            tbPMUDevID.TextChanged += new EventHandler(tbPMUDevID_TextChanged);
            tbPMUDevID.Validated += new EventHandler(tbPMUDevID_Validated);
            tbPMUDevID.KeyDown += new KeyEventHandler(tbPMUDevID_KeyDown);
            tbPMUDevID.KeyPress += new KeyPressEventHandler(tbPMUDevID_KeyPress);
            // 
            // lbPMUDevID
            // 
            lbPMUDevID.AutoSize = true;
            lbPMUDevID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbPMUDevID.Location = new Point(286, 27);
            lbPMUDevID.Name = "lbPMUDevID";
            lbPMUDevID.Size = new Size(80, 13);
            lbPMUDevID.TabIndex = 2;
            lbPMUDevID.Text = "PMU device ID";
            // 
            // cbRepRate
            // 
            cbRepRate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cbRepRate.FormattingEnabled = true;
            cbRepRate.Items.AddRange(new object[] {
                "10",
                "12",
                "15",
                "20",
                "25",
                "30",
                "50",
                "60"});
            cbRepRate.Location = new Point(115, 76);
            cbRepRate.Name = "cbRepRate";
            cbRepRate.Size = new Size(76, 21);
            cbRepRate.TabIndex = 9;
            cbRepRate.Validated += new EventHandler(cbRepRate_Validated);
            cbRepRate.KeyDown += new KeyEventHandler(cbRepRate_KeyDown);
            cbRepRate.TextChanged += new EventHandler(cbRepRate_TextChanged);
            // 
            // lbRepRate
            // 
            lbRepRate.AutoSize = true;
            lbRepRate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbRepRate.Location = new Point(3, 79);
            lbRepRate.Name = "lbRepRate";
            lbRepRate.Size = new Size(74, 13);
            lbRepRate.TabIndex = 8;
            lbRepRate.Text = "Reporting rate";
            // 
            // tbPort
            // 
            tbPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbPort.Location = new Point(403, 50);
            tbPort.Name = "tbPort";
            tbPort.Size = new Size(100, 20);
            tbPort.TabIndex = 7;
            tbPort.TextChanged += new EventHandler(tbPort_TextChanged);
            tbPort.Validated += new EventHandler(tbPort_Validated);
            tbPort.KeyDown += new KeyEventHandler(tbPort_KeyDown);
            tbPort.KeyPress += new KeyPressEventHandler(tbPort_KeyPress);
            // 
            // lbPort
            // 
            lbPort.AutoSize = true;
            lbPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbPort.Location = new Point(286, 53);
            lbPort.Name = "lbPort";
            lbPort.Size = new Size(65, 13);
            lbPort.TabIndex = 6;
            lbPort.Text = "Remote port";
            // 
            // tbIPAddr
            // 
            tbIPAddr.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbIPAddr.Location = new Point(115, 50);
            tbIPAddr.Name = "tbIPAddr";
            tbIPAddr.Size = new Size(151, 20);
            tbIPAddr.TabIndex = 5;
            tbIPAddr.TextChanged += new EventHandler(tbIPAddr_TextChanged);
            tbIPAddr.Validated += new EventHandler(tbIPAddr_Validated);
            tbIPAddr.KeyDown += new KeyEventHandler(tbIPAddr_KeyDown);
            // 
            // lbIPAddr
            // 
            lbIPAddr.AutoSize = true;
            lbIPAddr.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbIPAddr.Location = new Point(3, 53);
            lbIPAddr.Name = "lbIPAddr";
            lbIPAddr.Size = new Size(97, 13);
            lbIPAddr.TabIndex = 4;
            lbIPAddr.Text = "Remote IP address";
            // 
            // tbPMUDevName
            // 
            tbPMUDevName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbPMUDevName.Location = new Point(115, 24);
            tbPMUDevName.Name = "tbPMUDevName";
            tbPMUDevName.Size = new Size(151, 20);
            tbPMUDevName.TabIndex = 1;
            tbPMUDevName.TextChanged += new EventHandler(tbPMUDevName_TextChanged);
            tbPMUDevName.Validated += new EventHandler(tbPMUDevName_Validated);
            tbPMUDevName.KeyDown += new KeyEventHandler(tbPMUDevName_KeyDown);
            // 
            // lbPMUDevName
            // 
            lbPMUDevName.AutoSize = true;
            lbPMUDevName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbPMUDevName.Location = new Point(3, 27);
            lbPMUDevName.Name = "lbPMUDevName";
            lbPMUDevName.Size = new Size(95, 13);
            lbPMUDevName.TabIndex = 0;
            lbPMUDevName.Text = "PMU device name";
            // 
            // scPMUConfigPMUDefines
            // 
            scPMUConfigPMUDefines.Dock = DockStyle.Fill;
            scPMUConfigPMUDefines.Location = new Point(0, 0);
            scPMUConfigPMUDefines.Name = "scPMUConfigPMUDefines";
            scPMUConfigPMUDefines.Panel1.Controls.Add(dgvPMUConfig);
            scPMUConfigPMUDefines.Panel1Collapsed = true;
            scPMUConfigPMUDefines.Panel1MinSize = 0;
            scPMUConfigPMUDefines.Panel2.Controls.Add(dgvMeasurements);
            scPMUConfigPMUDefines.Size = new Size(708, 414);
            scPMUConfigPMUDefines.SplitterDistance = 236;
            scPMUConfigPMUDefines.TabIndex = 3;
            // 
            // dgvPMUConfig
            // 
            dgvPMUConfig.AllowUserToAddRows = false;
            dgvPMUConfig.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvPMUConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvPMUConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvPMUConfig.Columns.AddRange(new DataGridViewColumn[] {
                ColumnName,
                ColumnType,
                ColumnUnit});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvPMUConfig.DefaultCellStyle = dataGridViewCellStyle2;
            dgvPMUConfig.Dock = DockStyle.Fill;
            dgvPMUConfig.Location = new Point(0, 0);
            dgvPMUConfig.Name = "dgvPMUConfig";
            dgvPMUConfig.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvPMUConfig.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvPMUConfig.Size = new Size(236, 100);
            dgvPMUConfig.TabIndex = 0;
            // 
            // ColumnName
            // 
            ColumnName.HeaderText = "Name";
            ColumnName.Name = "ColumnName";
            ColumnName.ReadOnly = true;
            // 
            // ColumnType
            // 
            ColumnType.HeaderText = "Type";
            ColumnType.Name = "ColumnType";
            ColumnType.ReadOnly = true;
            // 
            // ColumnUnit
            // 
            ColumnUnit.HeaderText = "Unit/Used";
            ColumnUnit.Name = "ColumnUnit";
            ColumnUnit.ReadOnly = true;
            // 
            // dgvMeasurements
            // 
            dgvMeasurements.AllowUserToOrderColumns = true;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dgvMeasurements.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgvMeasurements.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvMeasurements.Columns.AddRange(new DataGridViewColumn[] {
                MmID,
                MmName,
                PMUDevName,
                PMUID,
                Index,
                MmType,
                MmUnit,
                MmArchive,
                MmNominalAct,
                MmNominalVal,
                MmLow3Act,
                MmLow3Val,
                MmLow2Act,
                MmLow2Val,
                MmLow1Act,
                MmLow1Val,
                MmHigh1Act,
                MmHigh1Val,
                MmHigh2Act,
                MmHigh2Val,
                MmHigh3Act,
                MmHigh3Val,
                HasPSSFactor,
                PSSFactor,
                iM});
            dgvMeasurements.ContextMenuStrip = dgvMeasurementsContextMenuStrip;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgvMeasurements.DefaultCellStyle = dataGridViewCellStyle5;
            dgvMeasurements.Dock = DockStyle.Fill;
            dgvMeasurements.Location = new Point(0, 0);
            dgvMeasurements.Name = "dgvMeasurements";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgvMeasurements.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dgvMeasurements.Size = new Size(708, 414);
            dgvMeasurements.TabIndex = 2;
            // 
            // MmID
            // 
            MmID.HeaderText = "ID";
            MmID.MaxInputLength = 10;
            MmID.Name = "MmID";
            MmID.ReadOnly = true;
            MmID.Visible = false;
            // 
            // MmName
            // 
            MmName.HeaderText = "Name";
            MmName.Name = "MmName";
            // 
            // PMUDevName
            // 
            dataGridViewCellStyle7.BackColor = SystemColors.AppWorkspace;
            dataGridViewCellStyle7.ForeColor = SystemColors.WindowText;
            PMUDevName.DefaultCellStyle = dataGridViewCellStyle7;
            PMUDevName.HeaderText = "PMU dev name";
            PMUDevName.MaxInputLength = 16;
            PMUDevName.Name = "PMUDevName";
            PMUDevName.ReadOnly = true;
            // 
            // PMUID
            // 
            dataGridViewCellStyle8.BackColor = SystemColors.AppWorkspace;
            dataGridViewCellStyle8.ForeColor = SystemColors.WindowFrame;
            PMUID.DefaultCellStyle = dataGridViewCellStyle8;
            PMUID.HeaderText = "Log PMU ID";
            PMUID.Name = "PMUID";
            PMUID.ReadOnly = true;
            // 
            // Index
            // 
            Index.HeaderText = "Index";
            Index.Name = "Index";
            // 
            // MmType
            // 
            MmType.HeaderText = "Type";
            MmType.Items.AddRange(new object[] {
                "Phasor",
                "Analog",
                "Digital"});
            MmType.Name = "MmType";
            MmType.Resizable = DataGridViewTriState.True;
            MmType.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // MmUnit
            // 
            MmUnit.HeaderText = "Unit";
            MmUnit.Items.AddRange(new object[] {
                "?",
                "A",
                "V",
                "W",
                "VAr",
                "VA",
                "Degree",
                "Hz",
                "Hz/s",
                "noUnit"});
            MmUnit.Name = "MmUnit";
            MmUnit.Resizable = DataGridViewTriState.True;
            MmUnit.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // MmArchive
            // 
            MmArchive.HeaderText = "Archive";
            MmArchive.Name = "MmArchive";
            MmArchive.Resizable = DataGridViewTriState.True;
            MmArchive.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // MmNominalAct
            // 
            MmNominalAct.HeaderText = "";
            MmNominalAct.Name = "MmNominalAct";
            MmNominalAct.Resizable = DataGridViewTriState.True;
            MmNominalAct.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // MmNominalVal
            // 
            MmNominalVal.HeaderText = "Nominal";
            MmNominalVal.Name = "MmNominalVal";
            // 
            // MmLow3Act
            // 
            MmLow3Act.HeaderText = "";
            MmLow3Act.Name = "MmLow3Act";
            // 
            // MmLow3Val
            // 
            MmLow3Val.HeaderText = "Min3";
            MmLow3Val.Name = "MmLow3Val";
            MmLow3Val.Resizable = DataGridViewTriState.True;
            MmLow3Val.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // MmLow2Act
            // 
            MmLow2Act.HeaderText = "";
            MmLow2Act.Name = "MmLow2Act";
            // 
            // MmLow2Val
            // 
            MmLow2Val.HeaderText = "Min2";
            MmLow2Val.Name = "MmLow2Val";
            // 
            // MmLow1Act
            // 
            MmLow1Act.HeaderText = "";
            MmLow1Act.Name = "MmLow1Act";
            // 
            // MmLow1Val
            // 
            MmLow1Val.HeaderText = "Min1";
            MmLow1Val.Name = "MmLow1Val";
            // 
            // MmHigh1Act
            // 
            MmHigh1Act.HeaderText = "";
            MmHigh1Act.Name = "MmHigh1Act";
            // 
            // MmHigh1Val
            // 
            MmHigh1Val.HeaderText = "Max1";
            MmHigh1Val.Name = "MmHigh1Val";
            // 
            // MmHigh2Act
            // 
            MmHigh2Act.HeaderText = "";
            MmHigh2Act.Name = "MmHigh2Act";
            // 
            // MmHigh2Val
            // 
            MmHigh2Val.HeaderText = "Max2";
            MmHigh2Val.Name = "MmHigh2Val";
            // 
            // MmHigh3Act
            // 
            MmHigh3Act.HeaderText = "";
            MmHigh3Act.Name = "MmHigh3Act";
            // 
            // MmHigh3Val
            // 
            MmHigh3Val.HeaderText = "Max3";
            MmHigh3Val.Name = "MmHigh3Val";
            // 
            // HasPSSFactor
            // 
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = SystemColors.AppWorkspace;
            dataGridViewCellStyle9.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle9.NullValue = false;
            HasPSSFactor.DefaultCellStyle = dataGridViewCellStyle9;
            HasPSSFactor.HeaderText = "";
            HasPSSFactor.Name = "HasPSSFactor";
            HasPSSFactor.ReadOnly = true;
            HasPSSFactor.Visible = false;
            // 
            // PSSFactor
            // 
            PSSFactor.HeaderText = "Factor PSS";
            PSSFactor.Name = "PSSFactor";
            PSSFactor.Resizable = DataGridViewTriState.True;
            PSSFactor.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // iM
            // 
            iM.HeaderText = "";
            iM.Name = "iM";
            iM.Visible = false;
            // 
            // dgvMeasurementsContextMenuStrip
            // 
            dgvMeasurementsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                copyCellsToolStripMenuItem,
                pasteCellsToolStripMenuItem});
            dgvMeasurementsContextMenuStrip.Name = "dgvMeasurementsContextMenuStrip";
            dgvMeasurementsContextMenuStrip.Size = new Size(130, 48);
            // 
            // copyCellsToolStripMenuItem
            // 
            copyCellsToolStripMenuItem.Name = "copyCellsToolStripMenuItem";
            copyCellsToolStripMenuItem.Size = new Size(129, 22);
            copyCellsToolStripMenuItem.Text = "Duplicate";
            copyCellsToolStripMenuItem.ToolTipText = "Copy selected cells to clipboard";
            copyCellsToolStripMenuItem.Click += new EventHandler(copyCellsToolStripMenuItem_Click);
            // 
            // pasteCellsToolStripMenuItem
            // 
            pasteCellsToolStripMenuItem.Enabled = false;
            pasteCellsToolStripMenuItem.Name = "pasteCellsToolStripMenuItem";
            pasteCellsToolStripMenuItem.Size = new Size(129, 22);
            pasteCellsToolStripMenuItem.Text = "Paste";
            pasteCellsToolStripMenuItem.ToolTipText = "Paste from clipboard to current cell position";
            pasteCellsToolStripMenuItem.Click += new EventHandler(pasteCellsToolStripMenuItem_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = SystemColors.ActiveCaptionText;
            label1.Location = new Point(3, 2);
            label1.Margin = new Padding(3, 2, 3, 0);
            label1.Name = "label1";
            label1.Size = new Size(198, 13);
            label1.TabIndex = 0;
            label1.Text = "Selected calculated measurement";
            // 
            // PMUView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(scPMUDevsPMUsVertical);
            Enabled = false;
            Name = "PMUView";
            Size = new Size(897, 552);
            VisibleChanged += new EventHandler(PMUView_VisibleChanged);
            scPMUDevsPMUsVertical.Panel1.ResumeLayout(false);
            scPMUDevsPMUsVertical.Panel2.ResumeLayout(false);
            scPMUDevsPMUsVertical.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            contextMenuTreeView.ResumeLayout(false);
            scPMUDevAndMeasurements.Panel1.ResumeLayout(false);
            scPMUDevAndMeasurements.Panel1.PerformLayout();
            scPMUDevAndMeasurements.Panel2.ResumeLayout(false);
            scPMUDevAndMeasurements.ResumeLayout(false);
            flowLayoutPanelDetails.ResumeLayout(false);
            flowLayoutPanelDetails.PerformLayout();
            scPMUConfigPMUDefines.Panel1.ResumeLayout(false);
            scPMUConfigPMUDefines.Panel2.ResumeLayout(false);
            scPMUConfigPMUDefines.ResumeLayout(false);
            ((ISupportInitialize)dgvPMUConfig).EndInit();
            ((ISupportInitialize)dgvMeasurements).EndInit();
            dgvMeasurementsContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

    }
}
