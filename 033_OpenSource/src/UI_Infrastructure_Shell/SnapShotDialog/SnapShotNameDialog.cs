using System;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Shows the time range between the locators and asks for a name; the views that save that
    /// range to a CSV file or export it as a snapshot derive from it.
    /// </summary>
    public partial class SnapShotNameDialog : SnapShotDialog
    {
        public SnapShotNameDialog()
        {
            InitializeComponent();
        }

        protected string NameLabel
        {
            set { lblName.Text = value; }
        }

        protected string EnteredName
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        /// <summary>
        /// Tells whether the name entered is accepted (OK is enabled then).
        /// </summary>
        protected Func<bool> CanAccept { get; set; }

        public void SetLocator(string LocLeft, string LocRight)
        {
            lblFrom.Text = LocLeft;
            lblTo.Text = LocRight;
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = CanAccept();
        }
    }
}
