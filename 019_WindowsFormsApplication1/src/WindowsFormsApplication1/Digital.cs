/*
 * Defines the column layout of the simulator's digital channel table, one row per bit with its
 * name and on state.
 */
using System.Data;

namespace WindowsFormsApplication1
{
    public class Digital
    {
        //PMU digital channels (status bits)
        public class DigitalDataTable : DataTable
        {
            public DigitalDataTable()
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("On", typeof(bool));
            }
        }
    }
}
