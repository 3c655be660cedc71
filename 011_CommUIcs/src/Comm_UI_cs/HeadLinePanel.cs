/*
 * Builds a hidden header row of bold column captions and attaches it to the host form at the
 * top-left. It becomes visible only when Place is called with a vertical position. The caption x
 * positions (6, 122, 179, 330, 426, 545, 629) sit over the matching columns of the rows that
 * PanelArray creates, so moving a column in one file needs the same change in the other.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PMU_Comm_UI_cs
{
    public class HeadLinePanel : Panel
    {
        /// <summary>
        /// Kept so the constructor can attach the header to the form; the header is added to the
        /// form only once, here at construction.
        /// </summary>
        private readonly Form HostForm;

        //Constructor
        public HeadLinePanel(Form host): base()
        {
            HostForm = host;

            Label lblName = new()
            {
                AutoSize = true,
                Name = "lblName",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(6, 9),
                Size = new Size(70, 13),
                Text = "PDC Name"
            };

            Label lblID = new()
            {
                AutoSize = true,
                Name = "lblID",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(122, 9),
                Size = new Size(70, 13),
                Text = "PDC Id"
            };

            Label lblAddress = new()
            {
                AutoSize = true,
                Name = "lblAddress",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(179, 9),
                Size = new Size(70, 13),
                Text = "PDC Address (local)"
            };

            Label lblStatus = new()
            {
                AutoSize = true,
                Name = "lblStatus",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(330, 9),
                Size = new Size(70, 13),
                Text = "Status"
            };

            // Caption over the start/stop button column. It starts invisible, matching the PDC
            // rows, whose buttons are created hidden.
            Label lblButton = new()
            {
                AutoSize = true,
                Name = "lblButton",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(426, 9),
                Size = new Size(90, 13),
                Text = "PDC Start/Stop",
                Visible = false
            };

            Label lblAddInf2 = new()
            {
                AutoSize = true,
                Name = "lblAddInf1",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(545, 9),
                Size = new Size(70, 13),
                Text = "FramesSent"
            };

            Label lblAddInf3 = new()
            {
                AutoSize = true,
                Name = "lblAddInf2",
                Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(629, 9),
                Size = new Size(81, 13),
                Text = "FramesQueued"
            };

            Controls.Add(lblName);
            Controls.Add(lblID);
            Controls.Add(lblAddress);
            Controls.Add(lblStatus);
            Controls.Add(lblButton);
            Controls.Add(lblAddInf3);
            Controls.Add(lblAddInf2);

            // The header joins the form's controls at once, so it exists on the form before Place
            // is called; the Hide call at the end keeps it from showing until then.
            HostForm.Controls.Add(this);
            Name = "panelPDCHeadLine";
            Size = new Size(725, 33);
            Top = 0;
            Left = 0;

            Hide();
        }

        /// <summary>
        /// Moves the header to the given top coordinate and makes it visible; calling it again only
        /// repositions it.
        /// </summary>
        public void Place(int TopPosPDCs)
        {
            Top = TopPosPDCs;
            Show();
        }
    }
}
