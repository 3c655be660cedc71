using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    /// <summary>
    /// Filter cell of the first (frozen) row of an AlarmEventList. Its items are the values of its
    /// column; choosing one shows only the rows holding it in every filtered column, the empty item
    /// removes the filter.
    /// </summary>
    public class ComboBoxCellFilter : DataGridViewComboBoxCell
    {
        protected override bool SetValue(int rowIndex, object value)
        {
            bool set = base.SetValue(rowIndex, value);
            if (set && DataGridView != null && rowIndex == 0)
            {
                DataGridViewRow filterRow = DataGridView.Rows[0];
                for (int i = 1; i < DataGridView.Rows.Count; i++)
                {
                    DataGridViewRow row = DataGridView.Rows[i];
                    bool visible = true;
                    foreach (DataGridViewCell cell in filterRow.Cells)
                    {
                        string filter = cell.Value as string;
                        if (cell is ComboBoxCellFilter && !String.IsNullOrEmpty(filter) && !object.Equals(row.Cells[cell.ColumnIndex].Value, filter))
                            visible = false;
                    }
                    row.Visible = visible;
                }
            }
            return set;
        }
    }
}
