using System.Data;

namespace WindowsFormsApplication1
{
    public class Phasor
    {
        //PMU phasor channels: Typ "V" or "I", Value_1/Value_2 as sent in the data frame
        public class PhasorDataTable : DataTable
        {
            public PhasorDataTable()
            {
                Columns.Add("Name", typeof(string));
                Columns.Add("Typ", typeof(string));
                Columns.Add("Factor", typeof(string));
                Columns.Add("Value_1", typeof(float));
                Columns.Add("Value_2", typeof(float));
            }
        }
    }
}
