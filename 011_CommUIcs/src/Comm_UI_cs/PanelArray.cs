/*
 * Creates and tracks one row panel per connection, either a PMU row or a PDC row. Each row holds
 * read-only text boxes and a start/stop button at fixed x positions. Every new panel goes both
 * into this collection and onto the host form, and its list position fixes its vertical place, its
 * TabIndex and its button's Tag. The panel's own Tag holds an eConnStat value: eIdle on creation,
 * then eStart or eStop after the row's button is clicked, so code that polls the panels can read
 * the user's request. Rows are reached through the indexer in the order they were added.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;


namespace PMU_Comm_UI_cs
{
    public class PanelArray : CollectionBase
    {
        //Constructor
        private readonly Form HostForm;

        public PanelArray(Form host) : base()
        {
            HostForm = host;
        }

        //Qualified Methods
        public Panel AddNewPMUPanel()
        {
            // Builds a PMU row: name, ID, address and port, status, button, a counter box, and a
            // box followed by an "ms" label. All text boxes are read-only, so the button is the
            // only control a user can act on.
            Panel pnl = new();

            TextBox textBoxPMUName = new()
            {
                Location = new Point(6, 6),
                Name = "textPMUName",
                Size = new Size(110, 20),
                TabIndex = 0,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            TextBox textBoxPMUID = new()
            {
                Location = new Point(122, 6),
                Name = "textPMUID",
                Size = new Size(40, 20),
                TabIndex = 1,
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            TextBox textBoxIPAddress = new()
            {
                Location = new Point(177, 6),
                Name = "textIPAddress",
                Size = new Size(90, 20),
                TabIndex = 2,
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            // The colon sits in the gap between the address box, which ends at x 267, and the port
            // box, which starts at 274.
            Label lblColon = new()
            {
                AutoSize = true,
                Location = new Point(266, 7),
                Name = "lblColon",
                Size = new Size(11, 13),
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Text = ":"
            };
            lblColon.SendToBack();

            TextBox textBoxPort = new()
            {
                Location = new Point(274, 6),
                Name = "textPort",
                Size = new Size(41, 20),
                TabIndex = 3,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            // The status box shows "online" until the caller overwrites its text.
            TextBox textBoxPMUStatus = new()
            {
                Location = new Point(330, 6),
                Name = "textPMUStatus",
                Size = new Size(80, 20),
                TabIndex = 4,
                Text = "online",
                TextAlign = HorizontalAlignment.Center,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            // Tag takes Count before the panel joins the list, so it equals the index this panel
            // will get; for the first row Count is 0, so ClickHandler later finds the row with
            // this[0].
            Button buttonStartStop = new()
            {
                Location = new Point(426, 3),
                Name = "buttonStartStop",
                Size = new Size(91, 24),
                TabIndex = 5,
                UseVisualStyleBackColor = true,
                Tag = Count
            };

            // Every row's button shares one handler, which tells rows apart only by the button's
            // Tag.
            buttonStartStop.Click += ClickHandler;
           
            TextBox textBoxRcvErrCnts = new()
            {
                Location = new Point(545, 6),
                Name = "textRcvErrCnt",
                Size = new Size(70, 20),
                TabIndex = 6,
                Text = "0",
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            TextBox textBoxTimeStamp = new()
            {
                Location = new Point(629, 6),
                Name = "textTimeStamp",
                Size = new Size(70, 20),
                TabIndex = 7,
                Text = "0",
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            Label lblUnit= new()
            {
                AutoSize = true,
                Location = new Point(700, 8),
                Name = "lblUnit",
                Size = new Size(20, 13),
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                Visible = true,
                Text = "ms"
            };
            lblUnit.SendToBack();

            pnl.Controls.Add(textBoxPMUName);
            pnl.Controls.Add(textBoxPMUID);
            pnl.Controls.Add(textBoxIPAddress);
            pnl.Controls.Add(lblColon);
            pnl.Controls.Add(textBoxPort);
            pnl.Controls.Add(textBoxPMUStatus);
            pnl.Controls.Add(buttonStartStop);
            pnl.Controls.Add(textBoxRcvErrCnts);
            pnl.Controls.Add(textBoxTimeStamp);
            pnl.Controls.Add(lblUnit);

            // Adding to the list first makes Count include the new panel, and the Top and TabIndex
            // lines below rely on that.
            List.Add(pnl);
            HostForm.Controls.Add(pnl);
            pnl.Name = "panelPMU";
            // Size must be set before Top, because Top is computed from pnl.Height, which is 33
            // from this line on.
            pnl.Size = new Size(737, 33);
            // Rows stack below a 28-pixel band. After the third panel is added Count is 3, so Top
            // = 2 * 33 + 28 = 94.
            pnl.Top = (Count - 1) * pnl.Height + 28;
            pnl.Left = 3;
            // Initial requested state; ClickHandler replaces it with eStart or eStop.
            pnl.Tag = eConnStat.eIdle;
            pnl.TabIndex = Count;
            pnl.Enabled = true;

            return pnl;
        }

        public Panel AddNewPDCPanel(int Start)
        {
            // Builds a PDC row with the same column positions as a PMU row. Its button is disabled
            // and hidden, and its last two boxes hold frame counters instead of a counter and unit
            // label.
            Panel pnl = new();

            TextBox textBoxPDCName = new()
            {
                Location = new Point(6, 6),
                Name = "textPDCName",
                Size = new Size(110, 20),
                TabIndex = 0,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            TextBox textBoxPDCID = new()
            {
                Location = new Point(122, 6),
                Name = "textPDCID",
                Size = new Size(40, 20),
                TabIndex = 1,
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight
            };

            TextBox textBoxIPAddress = new()
            {
                Location = new Point(177, 6),
                Name = "textIPAddress",
                Size = new Size(90, 20),
                TabIndex = 2,
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            Label lblColon = new()
            {
                AutoSize = true,
                Location = new Point(266, 7),
                Name = "lblColon",
                Size = new Size(11, 13),
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Text = ":"
            };
            lblColon.SendToBack();

            TextBox textBoxPort = new()
            {
                Location = new Point(274, 6),
                Name = "textPort",
                Size = new Size(41, 20),
                TabIndex = 3,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            TextBox textBoxPDCStatus = new()
            {
                Location = new Point(330, 6),
                Name = "textPDCStatus",
                Size = new Size(80, 20),
                TabIndex = 4,
                Text = "online",
                TextAlign = HorizontalAlignment.Center,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            // The button sits at y = 5 rather than 3 and is created disabled and invisible, so a
            // user cannot click it on a PDC row.
            Button buttonStartStop = new()
            {
                Location = new Point(426, 5),
                Name = "buttonStartStop",
                Size = new Size(91, 24),
                TabIndex = 5,
                UseVisualStyleBackColor = true,
                Tag = Count,
                Enabled = false,
                Visible = false
            };

            buttonStartStop.Click += ClickHandler;

            TextBox textBoxFramesQueued = new()
            {
                Location = new Point(545, 6),
                Name = "textFramesSent",
                Size = new Size(70, 20),
                TabIndex = 6,
                Text = "0",
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            TextBox textBoxFramesSent = new()
            {
                Location = new Point(629, 6),
                Name = "textFramesQueued",
                Size = new Size(70, 20),
                TabIndex = 7,
                Text = "0",
                TextAlign = HorizontalAlignment.Right,
                ReadOnly = true,
                BackColor = SystemColors.ControlLightLight

            };

            pnl.Controls.Add(textBoxPDCName);
            pnl.Controls.Add(textBoxPDCID);
            pnl.Controls.Add(textBoxIPAddress);
            pnl.Controls.Add(lblColon);
            pnl.Controls.Add(textBoxPort);
            pnl.Controls.Add(textBoxPDCStatus);
            pnl.Controls.Add(buttonStartStop);
            pnl.Controls.Add(textBoxFramesSent);
            pnl.Controls.Add(textBoxFramesQueued);

            List.Add(pnl);
            HostForm.Controls.Add(pnl);
            pnl.Name = "panelPDC";
            pnl.Size = new Size(737, 33);
            // Start shifts the PDC block down, and Count counts every panel in this collection,
            // PMU rows included. Example: with Start 100 and Count 2 after adding, Top = 100 + 33
            // + 28 = 161.
            pnl.Top = Start + ((Count - 1) * pnl.Height) + 28;
            pnl.Left = 3;
            pnl.Tag = eConnStat.eIdle;
            pnl.TabIndex = Count;
            pnl.Enabled = true;

            return pnl;
        }

        //Default Property Item
        public Panel this[int Index] => (Panel)List[Index];

        /// <summary>
        /// Reads the row index from the clicked button's Tag and records the request on that row's
        /// panel. Button text "Start" gives eStart, and any other text gives eStop. The casts
        /// expect sender to be a Button whose Tag is an int, which both Add methods set up.
        /// </summary>
        public void ClickHandler(object sender, EventArgs e)
        {
            int Indx = (int)((Button)sender).Tag;

            if (((Button)sender).Text == "Start")
            {
                this[Indx].Tag = eConnStat.eStart;
            }
            else
            {
                this[Indx].Tag = eConnStat.eStop;
            }
        }
    }
}
