using System.Data;

namespace WindowsFormsApplication1
{
    public class Analog
    {
        //PMU analog channels: Typ "S" (single point), "R" (rms) or "P" (peak)
        public class AnalogDataTable : DataTable
        {
            public AnalogDataTable()
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("Typ", typeof(string));
                Columns.Add("Factor", typeof(string));
                Columns.Add("Value", typeof(float));
            }
        }
    }
}
