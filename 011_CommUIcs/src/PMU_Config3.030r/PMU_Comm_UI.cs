/*
 * A Windows Forms monitor that polls two shared-memory segments on a timer, one for PMU
 * connections and one for PDC connections, and shows each connection as a row of controls. Each
 * tick first tries to attach any segment that is not yet attached. If neither attaches, the status
 * strip turns red and polling slows to two seconds. On the first tick after attaching, rows are
 * built from the segment's connection configuration; later ticks refresh status and counters and
 * pass any pending per-row action back to the segment. PDC rows sit below the PMU rows, so
 * rebuilding the PMU section also tears down and rebuilds the PDC section.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PMU_Comm_UI_cs
{
    /// <summary>
    /// Holds both segment handles and the rows created at run time; all attach, build and refresh
    /// work happens inside t_Tick on the UI thread.
    /// </summary>
    public class CommUI : Form
    {
        // Classes to provide access to controls by array indes
        private PanelArray PMUs;
        /// <summary>
        /// Row k belongs to PDC connection k; the rows are placed at TopPosPDCs, below the PMU
        /// rows.
        /// </summary>
        private PanelArray PDCs;
        /// <summary>
        /// Column header for the PDC rows; it is placed with the rows and hidden when the PDC
        /// section is cleared.
        /// </summary>
        private HeadLinePanel PDCsHeader;

        // signals communication with the communication process  
        SegmentPMU sharedMemoryPMU;
        /// <summary>
        /// Same lifecycle as sharedMemoryPMU, but for the PDC segment.
        /// </summary>
        SegmentPDC sharedMemoryPDC;

        // close the form right at loading
        bool quit;

        // initial delay and automatic refresh timer
        private System.Windows.Forms.Timer t;
        /// <summary>
        /// True while no PMU segment is attached; each tick retries the attach while this is set.
        /// </summary>
        private bool offlinePMU = true;
        /// <summary>
        /// True while no PDC segment is attached; handled like offlinePMU.
        /// </summary>
        private bool offlinePDC = true;

        // startup detection (first time after online)
        private bool startupPMU = true;
        /// <summary>
        /// True means PDC rows must be (re)built. It is also set whenever the PMU layout changes,
        /// because PDC row positions depend on the PMU row count.
        /// </summary>
        private bool startupPDC = true;

        // count PDC controls for refresh
        private int countPDC;
        /// <summary>
        /// Y position of the PDC header and rows, computed from the PMU row count at build time.
        /// </summary>
        private int TopPosPDCs;

        /// <summary>
        /// No attach happens here: the timer's first tick, after 1000 ms, does the first attach, so
        /// the form can open with neither segment present.
        /// </summary>
        public CommUI()
        {
            InitializeComponent();
            PMUs = new PanelArray(this);
            PDCs = new PanelArray(this);
            PDCsHeader = new HeadLinePanel(this);
            t = new System.Windows.Forms.Timer();
            t.Interval = 1000;
            t.Tick += new EventHandler(t_Tick);
            t.Start();
        }

        /// <summary>
        /// If quit is set, the form closes during loading, before it is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (quit)
            {
                Close();
            }
            base.OnLoad(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stop timer, otherwise communication to 
            // communication process might fail
            if (t != null)
            {
                t.Stop();
            }

            // Release shared memory segments
            if (sharedMemoryPMU != null)
            {
                sharedMemoryPMU.Dispose();
            }
            if (sharedMemoryPDC != null)
            {
                sharedMemoryPDC.Dispose();
            }

            // Pass in the application's close event.
            base.OnClosed(e);
        }

        /// <summary>
        /// Disposes every PMU row, empties the array, disables the transfer-volume group and shows
        /// the designer template row again as a placeholder. Running it on an already empty section
        /// does nothing harmful, which matters because failed attaches call it on every tick.
        /// </summary>
        private void ClearPMUSection()
        {
            for (int k = 0; k < PMUs.Count; k++)
            {
                PMUs[k].Dispose();
            }
            PMUs.Clear();
            grpTransferVolumes.Enabled = false;
            panelPMUtemplate.Visible = true;
            panelPMUtemplate.Enabled = true;
        }

        /// <summary>
        /// Disposes every PDC row and hides their header; a later rebuild places the header again.
        /// </summary>
        private void ClearPDCSection()
        {
            for (int k = 0; k < PDCs.Count; k++)
            {
                PDCs[k].Dispose();
            }
            PDCs.Clear();
            PDCsHeader.Hide();
        }

        /// <summary>
        /// The attach, build and refresh steps all happen here, in that order. Flags set early in a
        /// tick decide which later blocks run, so reordering the blocks changes behaviour.
        /// </summary>
        private void t_Tick(object sender, EventArgs e)
        {
            if (offlinePMU)
            {
                try
                {
                    // Attach only opens an existing segment. Any exception is treated as "not
                    // running", and the section is cleared so stale rows disappear.
                    sharedMemoryPMU = new SegmentPMU(SharedMemoryCreationFlag.Attach, 0);

                    offlinePMU = false;
                    // Restores the normal one-second poll after an offline period used two
                    // seconds.
                    t.Interval = 1000;                    
                }
                catch
                {
                    offlinePMU = true;
                    ClearPMUSection();
                }
            }

            if (offlinePDC)
            {
                try
                {
                    sharedMemoryPDC = new SegmentPDC(SharedMemoryCreationFlag.Attach, 0);

                    offlinePDC = false;
                    t.Interval = 1000;
                }
                catch
                {
                    offlinePDC = true;
                    ClearPDCSection();
                }
            }

            // With both sides offline there is nothing to refresh, so the tick returns early after
            // showing the red status and slowing the poll.
            if (offlinePMU && offlinePDC)
            {
                toolStripStatusLabel1.Text = "Offline - neither PMU communication interface nor a PDC server running";
                toolStripStatusLabel1.Font = new Font(
                    toolStripStatusLabel1.Font, FontStyle.Bold);
                statusStrip.BackColor = Color.Red;
                t.Interval = 2000;

                return;
            }
            else
            {
                toolStripStatusLabel1.Text = "online";
                toolStripStatusLabel1.Font = new Font(
                    toolStripStatusLabel1.Font, FontStyle.Regular);
                statusStrip.BackColor = System.Drawing.SystemColors.ButtonFace;

            }

            if (! offlinePMU)
            {
                // Building PMU rows changes the PMU row count, so any existing PDC rows would sit
                // in the wrong place. They are dropped and marked offline, so they are reattached
                // and rebuilt on a later tick below the new PMU rows.
                if (startupPMU)
                {
                    if (!startupPDC)
                    {
                        offlinePDC = true;
                        startupPDC = true;
                        ClearPDCSection();
                    }

                    // These serve only as initial values for the ref arguments of getConnConfig.
                    string ipAddress = "nnn.nnn.nnn.nnn ";
                    string port = "Port  ";
                    string pmuName = "PMU name        ";
                    string pmuId = "PMU ID ";

                    panelPMUtemplate.Visible = false;
                    panelPMUtemplate.Enabled = false;
                    // One row is added per connection. startupPMU is cleared inside the loop, so a
                    // segment with zero connections stays in startup and building is retried on
                    // the next tick.
                    for (int k = 0; k < sharedMemoryPMU.getConnCount(); k++)
                    {
                        PMUs.AddNewPMUPanel();

                        sharedMemoryPMU.getConnConfig(k, ref pmuName, ref pmuId, ref ipAddress, ref port);
                        PMUs[k].Controls["textPMUName"].Text = pmuName;
                        PMUs[k].Controls["textPMUID"].Text = pmuId;
                        PMUs[k].Controls["textIPAddress"].Text = ipAddress;
                        PMUs[k].Controls["textPort"].Text = port;

                        startupPMU = false;
                        grpTransferVolumes.Enabled = true;
                    }
                }
                else if (sharedMemoryPMU.getSegmentSize() == 0)
                {
                    startupPMU = true;
                    offlinePMU = true;
                    if (sharedMemoryPMU != null)
                    {
                        sharedMemoryPMU.Dispose();
                    }

                    ClearPMUSection();

                    ClearPDCSection();
                    startupPDC = true;
                    if (offlinePDC)
                    {
                        t.Interval = 2000;
                    }
                }
                else
                {
                    // Find latest time stamp across all connections
                    long latest_ticks_overall = 0;
                    for (int k = 0; k < sharedMemoryPMU.getConnCount(); k++)
                    {
                        long conn_ticks = sharedMemoryPMU.getTimeStamp(k);
                        if (conn_ticks > latest_ticks_overall)
                        {
                            latest_ticks_overall = conn_ticks;
                        }
                    }

                    for (int k = 0; k < sharedMemoryPMU.getConnCount(); k++)
                    {
                        // Each status maps to a text, a colour and a button caption. The caption
                        // "Stop" is also reused below as the test for whether this row's counters
                        // are refreshed.
                        eConnStat status = sharedMemoryPMU.getConnStatus(k);
                        switch (status)
                        {
                            case eConnStat.eStatOnline:
                                PMUs[k].Controls["textPMUStatus"].Text = "online";
                                PMUs[k].Controls["textPMUStatus"].BackColor = Color.LightGreen;
                                PMUs[k].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStat.eStatOffline:
                                PMUs[k].Controls["textPMUStatus"].Text = "offline";
                                PMUs[k].Controls["textPMUStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PMUs[k].Controls["buttonStartStop"].Text = "Start";
                                break;
                            case eConnStat.eStatStarted:
                                PMUs[k].Controls["textPMUStatus"].Text = "???";
                                PMUs[k].Controls["textPMUStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PMUs[k].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStat.eStatStopped:
                                PMUs[k].Controls["textPMUStatus"].Text = "stopped";
                                PMUs[k].Controls["textPMUStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PMUs[k].Controls["buttonStartStop"].Text = "Start";
                                break;
                            case eConnStat.eStatFail:
                                PMUs[k].Controls["textPMUStatus"].Text = "failure";
                                PMUs[k].Controls["textPMUStatus"].BackColor = Color.Red;
                                PMUs[k].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStat.eStatConfErr:
                                PMUs[k].Controls["textPMUStatus"].Text = "config fail";
                                PMUs[k].Controls["textPMUStatus"].BackColor = Color.Yellow;
                                PMUs[k].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStat.eStatTimeErr:
                                PMUs[k].Controls["textPMUStatus"].Text = "timestamp err";
                                PMUs[k].Controls["textPMUStatus"].BackColor = Color.Orange;
                                PMUs[k].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            default:
                                PMUs[k].Controls["textPMUStatus"].Text = "";
                                PMUs[k].Controls["textPMUStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PMUs[k].Controls["buttonStartStop"].Text = "Start";
                                break;
                        }

                        if (PMUs[k].Controls["buttonStartStop"].Text == "Stop")
                        {
                            UInt64 rcv_err_cnt = sharedMemoryPMU.getRcvErrCnt(k);
                            long ticks = sharedMemoryPMU.getTimeStamp(k);
                            // A zero timestamp means nothing has been received yet, so no lag is
                            // computed.
                            if (ticks == 0)
                            {
                                PMUs[k].Controls["textTimeStamp"].Text = "undef.";
                            }
                            else
                            {
                                // Dividing by 10000 turns 100-nanosecond ticks into milliseconds.
                                // For example, latest 1,000,500,000 and this row 1,000,000,000
                                // give 500,000 ticks, or 50 ms; the newest connection shows 0.
                                long delta_ms = (latest_ticks_overall - ticks) / 10000;
                                PMUs[k].Controls["textTimeStamp"].Text = delta_ms.ToString();
                            }
                            

                            PMUs[k].Controls["textRcvErrCnt"].Text = rcv_err_cnt.ToString();
                        }
                        // A non-idle Tag is a pending request for this connection. It is handed to
                        // the segment once and reset to eIdle so it is not sent again next tick.
                        // The cast needs Tag to hold an eConnStat value.
                        if ((eConnStat)PMUs[k].Tag != eConnStat.eIdle)
                        {
                            sharedMemoryPMU.setAction(k, (eConnStat)PMUs[k].Tag);
                            PMUs[k].Tag = eConnStat.eIdle;
                        }
                    }
                }
            }
            
            
            if (!offlinePDC)
            {
                if (startupPDC)
                {
                    // With no PMU rows the PDC block starts at 18+60=78; with three PMU rows it
                    // starts at 3*30+60=150.
                    if (PMUs.Count == 0)
                    {
                        TopPosPDCs = 18;
                    }
                    else
                    {
                        TopPosPDCs = PMUs.Count * 30;
                    }
                    TopPosPDCs = TopPosPDCs + 60;
                    PDCsHeader.Place(TopPosPDCs);

                    string ipAddress = "nnn.nnn.nnn.nnn ";
                    string port = "Port  ";
                    string pdcName = "PDC name        ";
                    string pdcId = "PDC ID          ";

                    // Stored so later ticks can detect a change in the PDC connection count.
                    countPDC = sharedMemoryPDC.getConnCount();
                    for (int k = 0; k < countPDC; k++)
                    {
                        PDCs.AddNewPDCPanel(TopPosPDCs);

                        sharedMemoryPDC.getConnConfig(k, ref pdcName, ref pdcId, ref ipAddress, ref port);
                        PDCs[k].Controls["textPDCName"].Text = pdcName;
                        PDCs[k].Controls["textPDCID"].Text = pdcId;
                        PDCs[k].Controls["textPort"].Text = port;
                        PDCs[k].Controls["textIPAddress"].Text = ipAddress;
                        // As with PMU rows, zero connections leave startupPDC set, so building is
                        // retried.
                        startupPDC = false;
                    }
                }
                else if (sharedMemoryPDC.getConnCount() != countPDC)
                {
                    ClearPDCSection();
                    startupPDC = true;
                    if (sharedMemoryPDC.getConnCount() == 0)
                    {
                        offlinePDC = true;
                        if (sharedMemoryPDC != null)
                        {
                            sharedMemoryPDC.Dispose();
                        }

                        // With PMU also offline nothing remains to refresh, so the poll slows and
                        // the tick ends.
                        if (offlinePMU)
                        {
                            t.Interval = 2000;
                            return;
                        }
                    }
                }
                else
                {
                    // The loop bound is read from the segment each time; since the count equalled
                    // countPDC in the check above, every index has a row.
                    for (int ixPDC = 0; ixPDC < sharedMemoryPDC.getConnCount(); ixPDC++)
                    {
                        eConnStatPDC status = sharedMemoryPDC.getConnStatus(ixPDC);
                        switch (status)
                        {
                            case eConnStatPDC.eStatOnline:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "online";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.LightGreen;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStatPDC.eStatOffline:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "offline";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStatPDC.eStatFail:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "failure";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.Red;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStatPDC.eStatStopped:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "stopped";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.Red;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Start";
                                break;
                            case eConnStatPDC.eStatConfErr:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "config fail";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.Yellow;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStatPDC.eStatPdcDistd:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "PDC distrb.";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.Orange;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            case eConnStatPDC.eStatPdcFail:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "PDC fail";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = Color.Orange;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Stop";
                                break;
                            default:
                                PDCs[ixPDC].Controls["textPDCStatus"].Text = "";
                                PDCs[ixPDC].Controls["textPDCStatus"].BackColor = System.Drawing.SystemColors.ControlLightLight;
                                PDCs[ixPDC].Controls["buttonStartStop"].Text = "Start";
                                break;
                        }
                        // Queued and sent frame counters are refreshed on every tick for every
                        // row, whatever the status.
                        string s = sharedMemoryPDC.getFramesQueued(ixPDC).ToString();
                        PDCs[ixPDC].Controls["textFramesQueued"].Text = s;
                        PDCs[ixPDC].Controls["textFramesSent"].Text = sharedMemoryPDC.getFramesSent(ixPDC).ToString();

                        // Same one-shot hand-off as for PMU rows: the pending request in Tag goes
                        // to the segment, then Tag goes back to eIdle.
                        if ((eConnStatPDC)PDCs[ixPDC].Tag != eConnStatPDC.eIdle)
                        {
                            sharedMemoryPDC.setAction(ixPDC, (eConnStat)PDCs[ixPDC].Tag);
                            PDCs[ixPDC].Tag = eConnStatPDC.eIdle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wired to Load by InitializeComponent; the quit check lives in OnLoad instead.
        /// </summary>
        private void CommUI_Load(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Owns the tooltip component and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer row shown as a placeholder while no PMU rows exist; hidden and disabled once
        /// rows are built, and shown again by ClearPMUSection.
        /// </summary>
        private System.Windows.Forms.Panel panelPMUtemplate;
        private System.Windows.Forms.TextBox textPMUName;
        private System.Windows.Forms.TextBox textPMUID;
        private System.Windows.Forms.Button buttonStartStop;
        private System.Windows.Forms.TextBox textPMUStatus;
        private System.Windows.Forms.TextBox textIPAddress;
        private System.Windows.Forms.Label lblPMUName;
        private System.Windows.Forms.Label lblPMUID;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblStartStop;
        /// <summary>
        /// Enabled only after PMU rows are built and disabled on clear; the designer also makes it
        /// invisible and 13 pixels wide.
        /// </summary>
        private System.Windows.Forms.GroupBox grpTransferVolumes;
        private System.Windows.Forms.Label lblVolPh;
        private System.Windows.Forms.TextBox tbVolPhCurr;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblCurr;
        private System.Windows.Forms.TextBox tbVolDigMax;
        private System.Windows.Forms.TextBox tbVolDigCurr;
        private System.Windows.Forms.TextBox tbVolAnMax;
        private System.Windows.Forms.Label lblVolAn;
        private System.Windows.Forms.TextBox tbVolAnCurr;
        private System.Windows.Forms.TextBox tbVolPhMax;
        private System.Windows.Forms.ToolTip toolTipTransferVol;
        private System.Windows.Forms.StatusStrip statusStrip;
        /// <summary>
        /// Shows "online" or the offline message; t_Tick also switches its font weight and the
        /// strip colour.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Label lblRcvErrCnt;
        private System.Windows.Forms.TextBox textTimeStamp;
        private System.Windows.Forms.Label DeltaRecTime;
        private System.Windows.Forms.TextBox textPort;
        private System.Windows.Forms.Label lblColon;

        /// <summary>
        /// Disposes the designer components, including the tooltip. The segments and timer are
        /// handled in OnClosed instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. lblVolDig and textRcvErrCnt are locals, so they can be reached only
        /// through their parent controls. The form has a fixed width of 758 and a height of 200 to
        /// 800, with AutoScroll on so that many rows can scroll.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblVolDig;
            System.Windows.Forms.TextBox textRcvErrCnt;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommUI));
            this.panelPMUtemplate = new System.Windows.Forms.Panel();
            this.textPort = new System.Windows.Forms.TextBox();
            this.textTimeStamp = new System.Windows.Forms.TextBox();
            this.buttonStartStop = new System.Windows.Forms.Button();
            this.textPMUStatus = new System.Windows.Forms.TextBox();
            this.textIPAddress = new System.Windows.Forms.TextBox();
            this.textPMUID = new System.Windows.Forms.TextBox();
            this.textPMUName = new System.Windows.Forms.TextBox();
            this.lblColon = new System.Windows.Forms.Label();
            this.lblPMUName = new System.Windows.Forms.Label();
            this.lblPMUID = new System.Windows.Forms.Label();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStartStop = new System.Windows.Forms.Label();
            this.grpTransferVolumes = new System.Windows.Forms.GroupBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblCurr = new System.Windows.Forms.Label();
            this.tbVolDigMax = new System.Windows.Forms.TextBox();
            this.tbVolDigCurr = new System.Windows.Forms.TextBox();
            this.tbVolAnMax = new System.Windows.Forms.TextBox();
            this.lblVolAn = new System.Windows.Forms.Label();
            this.tbVolAnCurr = new System.Windows.Forms.TextBox();
            this.tbVolPhMax = new System.Windows.Forms.TextBox();
            this.lblVolPh = new System.Windows.Forms.Label();
            this.tbVolPhCurr = new System.Windows.Forms.TextBox();
            this.toolTipTransferVol = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblRcvErrCnt = new System.Windows.Forms.Label();
            this.DeltaRecTime = new System.Windows.Forms.Label();
            lblVolDig = new System.Windows.Forms.Label();
            textRcvErrCnt = new System.Windows.Forms.TextBox();
            this.panelPMUtemplate.SuspendLayout();
            this.grpTransferVolumes.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVolDig
            // 
            lblVolDig.AutoSize = true;
            lblVolDig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblVolDig.Location = new System.Drawing.Point(6, 97);
            lblVolDig.Name = "lblVolDig";
            lblVolDig.Size = new System.Drawing.Size(44, 13);
            lblVolDig.TabIndex = 7;
            lblVolDig.Text = "Digitals:";
            // 
            // textRcvErrCnt
            // 
            textRcvErrCnt.BackColor = System.Drawing.SystemColors.ControlLightLight;
            textRcvErrCnt.Enabled = false;
            textRcvErrCnt.Location = new System.Drawing.Point(545, 6);
            textRcvErrCnt.Name = "textRcvErrCnt";
            textRcvErrCnt.ReadOnly = true;
            textRcvErrCnt.Size = new System.Drawing.Size(70, 20);
            textRcvErrCnt.TabIndex = 5;
            textRcvErrCnt.Text = "0";
            textRcvErrCnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelPMUtemplate
            // 
            this.panelPMUtemplate.Controls.Add(this.textPort);
            this.panelPMUtemplate.Controls.Add(this.textTimeStamp);
            this.panelPMUtemplate.Controls.Add(textRcvErrCnt);
            this.panelPMUtemplate.Controls.Add(this.buttonStartStop);
            this.panelPMUtemplate.Controls.Add(this.textPMUStatus);
            this.panelPMUtemplate.Controls.Add(this.textIPAddress);
            this.panelPMUtemplate.Controls.Add(this.textPMUID);
            this.panelPMUtemplate.Controls.Add(this.textPMUName);
            this.panelPMUtemplate.Controls.Add(this.lblColon);
            this.panelPMUtemplate.Location = new System.Drawing.Point(3, 28);
            this.panelPMUtemplate.Name = "panelPMUtemplate";
            this.panelPMUtemplate.Size = new System.Drawing.Size(713, 33);
            this.panelPMUtemplate.TabIndex = 0;
            // 
            // textPort
            // 
            this.textPort.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textPort.Enabled = false;
            this.textPort.Location = new System.Drawing.Point(274, 6);
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(41, 20);
            this.textPort.TabIndex = 7;
            // 
            // textTimeStamp
            // 
            this.textTimeStamp.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textTimeStamp.Enabled = false;
            this.textTimeStamp.Location = new System.Drawing.Point(629, 6);
            this.textTimeStamp.Name = "textTimeStamp";
            this.textTimeStamp.ReadOnly = true;
            this.textTimeStamp.Size = new System.Drawing.Size(70, 20);
            this.textTimeStamp.TabIndex = 6;
            this.textTimeStamp.Text = "0";
            this.textTimeStamp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonStartStop
            // 
            this.buttonStartStop.Enabled = false;
            this.buttonStartStop.Location = new System.Drawing.Point(426, 3);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new System.Drawing.Size(91, 24);
            this.buttonStartStop.TabIndex = 4;
            this.buttonStartStop.Text = "Start";
            this.buttonStartStop.UseVisualStyleBackColor = true;
            // 
            // textPMUStatus
            // 
            this.textPMUStatus.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textPMUStatus.Location = new System.Drawing.Point(330, 6);
            this.textPMUStatus.Name = "textPMUStatus";
            this.textPMUStatus.ReadOnly = true;
            this.textPMUStatus.Size = new System.Drawing.Size(80, 20);
            this.textPMUStatus.TabIndex = 3;
            this.textPMUStatus.Text = "offline";
            this.textPMUStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textIPAddress
            // 
            this.textIPAddress.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textIPAddress.Enabled = false;
            this.textIPAddress.Location = new System.Drawing.Point(177, 6);
            this.textIPAddress.Name = "textIPAddress";
            this.textIPAddress.Size = new System.Drawing.Size(90, 20);
            this.textIPAddress.TabIndex = 2;
            this.textIPAddress.Text = "888.888.888.888";
            this.textIPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textPMUID
            // 
            this.textPMUID.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textPMUID.Enabled = false;
            this.textPMUID.Location = new System.Drawing.Point(122, 6);
            this.textPMUID.Name = "textPMUID";
            this.textPMUID.Size = new System.Drawing.Size(41, 20);
            this.textPMUID.TabIndex = 1;
            this.textPMUID.Text = "88888";
            this.textPMUID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textPMUName
            // 
            this.textPMUName.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textPMUName.Enabled = false;
            this.textPMUName.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textPMUName.Location = new System.Drawing.Point(6, 6);
            this.textPMUName.Name = "textPMUName";
            this.textPMUName.Size = new System.Drawing.Size(110, 20);
            this.textPMUName.TabIndex = 0;
            this.textPMUName.Text = "PMU Name _______";
            // 
            // lblColon
            // 
            this.lblColon.AutoSize = true;
            this.lblColon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColon.Location = new System.Drawing.Point(266, 7);
            this.lblColon.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblColon.Name = "lblColon";
            this.lblColon.Size = new System.Drawing.Size(11, 13);
            this.lblColon.TabIndex = 8;
            this.lblColon.Text = ":";
            // 
            // lblPMUName
            // 
            this.lblPMUName.AutoSize = true;
            this.lblPMUName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPMUName.Location = new System.Drawing.Point(6, 9);
            this.lblPMUName.Name = "lblPMUName";
            this.lblPMUName.Size = new System.Drawing.Size(70, 13);
            this.lblPMUName.TabIndex = 1;
            this.lblPMUName.Text = "PMU Name";
            // 
            // lblPMUID
            // 
            this.lblPMUID.AutoSize = true;
            this.lblPMUID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPMUID.Location = new System.Drawing.Point(122, 9);
            this.lblPMUID.Name = "lblPMUID";
            this.lblPMUID.Size = new System.Drawing.Size(49, 13);
            this.lblPMUID.TabIndex = 2;
            this.lblPMUID.Text = "PMU Id";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPAddress.Location = new System.Drawing.Point(179, 9);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(133, 13);
            this.lblIPAddress.TabIndex = 3;
            this.lblIPAddress.Text = "PMU Address (remote)";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(330, 9);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(43, 13);
            this.lblStatus.TabIndex = 4;
            this.lblStatus.Text = "Status";
            // 
            // lblStartStop
            // 
            this.lblStartStop.AutoSize = true;
            this.lblStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartStop.Location = new System.Drawing.Point(426, 9);
            this.lblStartStop.Name = "lblStartStop";
            this.lblStartStop.Size = new System.Drawing.Size(97, 13);
            this.lblStartStop.TabIndex = 5;
            this.lblStartStop.Text = "PMU Start/Stop";
            // 
            // grpTransferVolumes
            // 
            this.grpTransferVolumes.Controls.Add(this.lblMax);
            this.grpTransferVolumes.Controls.Add(this.lblCurr);
            this.grpTransferVolumes.Controls.Add(this.tbVolDigMax);
            this.grpTransferVolumes.Controls.Add(lblVolDig);
            this.grpTransferVolumes.Controls.Add(this.tbVolDigCurr);
            this.grpTransferVolumes.Controls.Add(this.tbVolAnMax);
            this.grpTransferVolumes.Controls.Add(this.lblVolAn);
            this.grpTransferVolumes.Controls.Add(this.tbVolAnCurr);
            this.grpTransferVolumes.Controls.Add(this.tbVolPhMax);
            this.grpTransferVolumes.Controls.Add(this.lblVolPh);
            this.grpTransferVolumes.Controls.Add(this.tbVolPhCurr);
            this.grpTransferVolumes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpTransferVolumes.Location = new System.Drawing.Point(737, 9);
            this.grpTransferVolumes.Name = "grpTransferVolumes";
            this.grpTransferVolumes.Size = new System.Drawing.Size(13, 124);
            this.grpTransferVolumes.TabIndex = 7;
            this.grpTransferVolumes.TabStop = false;
            this.grpTransferVolumes.Text = "Data Transfer Volumes";
            this.toolTipTransferVol.SetToolTip(this.grpTransferVolumes, "Datapoint collections transferred from PDP Communication to Data Provider");
            this.grpTransferVolumes.Visible = false;
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.Location = new System.Drawing.Point(117, 25);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(29, 13);
            this.lblMax.TabIndex = 10;
            this.lblMax.Text = "max.";
            // 
            // lblCurr
            // 
            this.lblCurr.AutoSize = true;
            this.lblCurr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurr.Location = new System.Drawing.Point(57, 25);
            this.lblCurr.Name = "lblCurr";
            this.lblCurr.Size = new System.Drawing.Size(40, 13);
            this.lblCurr.TabIndex = 9;
            this.lblCurr.Text = "current";
            // 
            // tbVolDigMax
            // 
            this.tbVolDigMax.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolDigMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolDigMax.Location = new System.Drawing.Point(120, 94);
            this.tbVolDigMax.Name = "tbVolDigMax";
            this.tbVolDigMax.ReadOnly = true;
            this.tbVolDigMax.Size = new System.Drawing.Size(54, 20);
            this.tbVolDigMax.TabIndex = 8;
            this.tbVolDigMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbVolDigCurr
            // 
            this.tbVolDigCurr.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolDigCurr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolDigCurr.Location = new System.Drawing.Point(60, 94);
            this.tbVolDigCurr.Name = "tbVolDigCurr";
            this.tbVolDigCurr.ReadOnly = true;
            this.tbVolDigCurr.Size = new System.Drawing.Size(54, 20);
            this.tbVolDigCurr.TabIndex = 6;
            this.tbVolDigCurr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbVolAnMax
            // 
            this.tbVolAnMax.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolAnMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolAnMax.Location = new System.Drawing.Point(120, 70);
            this.tbVolAnMax.Name = "tbVolAnMax";
            this.tbVolAnMax.ReadOnly = true;
            this.tbVolAnMax.Size = new System.Drawing.Size(54, 20);
            this.tbVolAnMax.TabIndex = 5;
            this.tbVolAnMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblVolAn
            // 
            this.lblVolAn.AutoSize = true;
            this.lblVolAn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVolAn.Location = new System.Drawing.Point(6, 73);
            this.lblVolAn.Name = "lblVolAn";
            this.lblVolAn.Size = new System.Drawing.Size(48, 13);
            this.lblVolAn.TabIndex = 4;
            this.lblVolAn.Text = "Analogs:";
            // 
            // tbVolAnCurr
            // 
            this.tbVolAnCurr.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolAnCurr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolAnCurr.Location = new System.Drawing.Point(60, 70);
            this.tbVolAnCurr.Name = "tbVolAnCurr";
            this.tbVolAnCurr.ReadOnly = true;
            this.tbVolAnCurr.Size = new System.Drawing.Size(54, 20);
            this.tbVolAnCurr.TabIndex = 3;
            this.tbVolAnCurr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbVolPhMax
            // 
            this.tbVolPhMax.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolPhMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolPhMax.Location = new System.Drawing.Point(120, 44);
            this.tbVolPhMax.Name = "tbVolPhMax";
            this.tbVolPhMax.ReadOnly = true;
            this.tbVolPhMax.Size = new System.Drawing.Size(54, 20);
            this.tbVolPhMax.TabIndex = 2;
            this.tbVolPhMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblVolPh
            // 
            this.lblVolPh.AutoSize = true;
            this.lblVolPh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVolPh.Location = new System.Drawing.Point(6, 47);
            this.lblVolPh.Name = "lblVolPh";
            this.lblVolPh.Size = new System.Drawing.Size(48, 13);
            this.lblVolPh.TabIndex = 1;
            this.lblVolPh.Text = "Phasors:";
            // 
            // tbVolPhCurr
            // 
            this.tbVolPhCurr.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbVolPhCurr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVolPhCurr.Location = new System.Drawing.Point(60, 44);
            this.tbVolPhCurr.Name = "tbVolPhCurr";
            this.tbVolPhCurr.ReadOnly = true;
            this.tbVolPhCurr.Size = new System.Drawing.Size(54, 20);
            this.tbVolPhCurr.TabIndex = 0;
            this.tbVolPhCurr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // toolTipTransferVol
            // 
            this.toolTipTransferVol.AutoPopDelay = 5000;
            this.toolTipTransferVol.InitialDelay = 500;
            this.toolTipTransferVol.ReshowDelay = 100;
            this.toolTipTransferVol.ShowAlways = true;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip.Location = new System.Drawing.Point(0, 151);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(750, 22);
            this.statusStrip.Stretch = false;
            this.statusStrip.TabIndex = 8;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // lblRcvErrCnt
            // 
            this.lblRcvErrCnt.AutoSize = true;
            this.lblRcvErrCnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRcvErrCnt.Location = new System.Drawing.Point(545, 9);
            this.lblRcvErrCnt.Name = "lblRcvErrCnt";
            this.lblRcvErrCnt.Size = new System.Drawing.Size(67, 13);
            this.lblRcvErrCnt.TabIndex = 9;
            this.lblRcvErrCnt.Text = "Rcv Errors";
            // 
            // DeltaRecTime
            // 
            this.DeltaRecTime.AutoSize = true;
            this.DeltaRecTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeltaRecTime.Location = new System.Drawing.Point(629, 9);
            this.DeltaRecTime.Name = "DeltaRecTime";
            this.DeltaRecTime.Size = new System.Drawing.Size(91, 13);
            this.DeltaRecTime.TabIndex = 10;
            this.DeltaRecTime.Text = "Delta RcvTime";
            // 
            // CommUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(750, 173);
            this.Controls.Add(this.DeltaRecTime);
            this.Controls.Add(this.lblRcvErrCnt);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.grpTransferVolumes);
            this.Controls.Add(this.lblStartStop);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblIPAddress);
            this.Controls.Add(this.lblPMUID);
            this.Controls.Add(this.lblPMUName);
            this.Controls.Add(this.panelPMUtemplate);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(758, 800);
            this.MinimumSize = new System.Drawing.Size(758, 200);
            this.Name = "CommUI";
            this.Text = "SIGUARD PDP Communication UI";
            this.Load += new System.EventHandler(this.CommUI_Load);
            this.panelPMUtemplate.ResumeLayout(false);
            this.panelPMUtemplate.PerformLayout();
            this.grpTransferVolumes.ResumeLayout(false);
            this.grpTransferVolumes.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
