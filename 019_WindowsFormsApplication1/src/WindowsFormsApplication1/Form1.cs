/*
 * Reads a simulation CSV through CSVData, copies its settings into the shared ProtokolWorker and
 * builds the phasor, analog and digital tables from its columns. Start stays disabled until such a
 * load succeeds. Start then configures the connection, starts the worker and runs a timer that
 * asks for a data frame RepRate times a second. Stop reverses this, and closing the window stops a
 * running simulation first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    //PMU simulator window: address, port, protocol and CSV file of the simulated PMU; starts and stops the ProtokolWorker
    public class Form1 : Form
    {
        /// <summary>
        /// The one worker shared by all handlers; it holds the parsed settings and the channel
        /// tables.
        /// </summary>
        internal ProtokolWorker worker = new ProtokolWorker();
        /// <summary>
        /// No SynchronizingObject is set, so Elapsed fires on a thread-pool thread and
        /// SendDataFrame runs off the UI thread.
        /// </summary>
        System.Timers.Timer sendTimer = new System.Timers.Timer();

        public Form1()
        {
            InitializeComponent();
            worker.PhasorsTable = new Phasor.PhasorDataTable();
            worker.AnalogTable = new Analog.AnalogDataTable();
            worker.DigitalTable = new Digital.DigitalDataTable();
            // Default CSV path, next to the executable.
            tbCsvFile.Text = Path.Combine(Application.StartupPath, "sample.csv");
            sendTimer.Elapsed += delegate { worker.SendDataFrame(); };
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            CSVData.ReadFile(tbCsvFile.Text);
            Dictionary<string, string> settings = CSVData.SettingsDict;
            // Each TryParse writes straight into a worker field, and && stops at the first
            // failure. For example, REPRATE "0" parses but fails the > 0 test, so Start stays
            // disabled. That test also keeps the interval division in btnStart_Click from dividing
            // by zero.
            btnStart.Enabled = CSVData.SimulationData != null
                && UInt16.TryParse(settings["ID"], out worker.PMUID)
                && UInt32.TryParse(settings["TIMEBASE"], out worker.TimeBase)
                && UInt16.TryParse(settings["FNOM"], out worker.FNom)
                && UInt16.TryParse(settings["REPRATE"], out worker.RepRate) && worker.RepRate > 0;
            if (!btnStart.Enabled)
                return;
            worker.PMUName = settings["NAME"];
            tbAddress.Text = settings["IPADDR"];
            tbPort.Text = settings["PORT"];
            // Only the exact text "UDP" selects UDP (index 1); any other value selects TCP.
            cbProtocol.SelectedIndex = (settings["IPTYPE"] == "UDP") ? 1 : 0;

            //channels of the file: value pairs are phasors, DIGITAL columns digitals, the rest (but frequency) analogs
            worker.PhasorsTable.Clear();
            worker.AnalogTable.Clear();
            worker.DigitalTable.Clear();
            foreach (SimValue column in CSVData.DataList)
            {
                // Uses the SimValue kinds: 2 (value pair) becomes a phasor and 8 becomes a digital
                // channel. Kind 1 becomes an analog channel unless its unit is HZ or HZ/S. Kind 99
                // (time) and any other kind are skipped.
                if (column.type == 2)
                    worker.PhasorsTable.Rows.Add(column.name, column.t, "0", 0f, 0f);
                else if (column.type == 8)
                    worker.DigitalTable.Rows.Add(column.name, false);
                else if (column.type == 1 && column.t != "HZ" && column.t != "HZ/S")
                    worker.AnalogTable.Rows.Add(column.name, column.t, "0", 0f);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            worker.IPAddr = IPAddress.Parse(tbAddress.Text);
            worker.Port = Convert.ToUInt16(tbPort.Text);
            worker.IsUDP = (cbProtocol.Text == "UDP");
            // The worker is started before the timer, so the first Elapsed finds it running.
            worker.Start();
            // Integer milliseconds: RepRate 50 gives 20 ms; RepRate 30 gives 1000/30 = 33 ms,
            // about 30.3 frames a second.
            sendTimer.Interval = 1000 / worker.RepRate;
            sendTimer.Start();
            btnLoad.Enabled = false;
            btnStart.Enabled = false;
            btnStop.Enabled = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The timer is stopped first, so it stops requesting frames before the worker stops.
            sendTimer.Stop();
            worker.Stop();
            btnLoad.Enabled = true;
            btnStart.Enabled = true;
            btnStop.Enabled = false;
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An enabled Stop button means a simulation is running.
            if (btnStop.Enabled)
                btnStop_Click(sender, e);
        }

        private void InitializeComponent()
        {
            this.lblAddress = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.cbProtocol = new System.Windows.Forms.ComboBox();
            this.lblCsvFile = new System.Windows.Forms.Label();
            this.tbCsvFile = new System.Windows.Forms.TextBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblAddress
            //
            this.lblAddress.Location = new System.Drawing.Point(12, 15);
            this.lblAddress.Size = new System.Drawing.Size(70, 20);
            this.lblAddress.Text = "Address";
            //
            // tbAddress
            //
            this.tbAddress.Location = new System.Drawing.Point(90, 12);
            this.tbAddress.Size = new System.Drawing.Size(150, 20);
            this.tbAddress.Text = "127.0.0.1";
            //
            // lblPort
            //
            this.lblPort.Location = new System.Drawing.Point(12, 41);
            this.lblPort.Size = new System.Drawing.Size(70, 20);
            this.lblPort.Text = "Port";
            //
            // tbPort
            //
            this.tbPort.Location = new System.Drawing.Point(90, 38);
            this.tbPort.Size = new System.Drawing.Size(60, 20);
            this.tbPort.Text = "4712";
            //
            // lblProtocol
            //
            this.lblProtocol.Location = new System.Drawing.Point(12, 67);
            this.lblProtocol.Size = new System.Drawing.Size(70, 20);
            this.lblProtocol.Text = "Protocol";
            //
            // cbProtocol
            //
            this.cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtocol.Items.AddRange(new object[] { "TCP", "UDP" });
            this.cbProtocol.Location = new System.Drawing.Point(90, 64);
            this.cbProtocol.Size = new System.Drawing.Size(60, 21);
            this.cbProtocol.SelectedIndex = 0;
            //
            // lblCsvFile
            //
            this.lblCsvFile.Location = new System.Drawing.Point(12, 95);
            this.lblCsvFile.Size = new System.Drawing.Size(70, 20);
            this.lblCsvFile.Text = "CSV file";
            //
            // tbCsvFile
            //
            this.tbCsvFile.Location = new System.Drawing.Point(90, 92);
            this.tbCsvFile.Size = new System.Drawing.Size(300, 20);
            //
            // btnLoad
            //
            this.btnLoad.Location = new System.Drawing.Point(12, 125);
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            //
            // btnStart
            //
            this.btnStart.Enabled = false;
            this.btnStart.Location = new System.Drawing.Point(93, 125);
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            //
            // btnStop
            //
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(174, 125);
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(404, 160);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.lblProtocol);
            this.Controls.Add(this.cbProtocol);
            this.Controls.Add(this.lblCsvFile);
            this.Controls.Add(this.tbCsvFile);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnStop);
            this.Text = "PMU Simulator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAddress;
        internal System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lblPort;
        internal System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.Label lblProtocol;
        internal System.Windows.Forms.ComboBox cbProtocol;
        private System.Windows.Forms.Label lblCsvFile;
        internal System.Windows.Forms.TextBox tbCsvFile;
        internal System.Windows.Forms.Button btnLoad;
        internal System.Windows.Forms.Button btnStart;
        internal System.Windows.Forms.Button btnStop;
    }
}
