using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Lists the snapshots (time slices) kept by the PDP and lets one be chosen; the views that
    /// import or delete a snapshot derive from it.
    /// </summary>
    public partial class SnapShotListDialog : SnapShotDialog
    {
        public SnapShotListDialog()
        {
            InitializeComponent();
        }

        public void SetTimeSlices(List<TimeslicepInfo> TimeSlices)
        {
            lvTimeSlices.Items.Clear();
            foreach (TimeslicepInfo slice in TimeSlices)
            {
                lvTimeSlices.Items.Add(new ListViewItem(new string[] { slice.Name, slice.From, slice.To }));
            }
            EnableOk(false);
        }

        public string TimeSlice
        {
            get { return lvTimeSlices.SelectedItems.Count > 0 ? lvTimeSlices.SelectedItems[0].Text : null; }
        }

        public void EnableOk(bool Enable)
        {
            btnOk.Enabled = Enable;
        }

        private void lvTimeSlices_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOk(TimeSlice != null);
        }
    }
}
