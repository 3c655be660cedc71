/*
 * Holds an id, a limit and a name for IPSSData; id and limit can only be set through internal
 * fields, while Name also has a public setter.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class PSSData : IPSSData
    {
        internal int _id;
        internal double _limit;
        internal string _name;

        public int ID { get { return _id; } }
        public double Limit { get { return _limit; } }
        public string Name
        {
            get
            {
                return _name;
            }
            set { _name = value; }
        }
    }
}
