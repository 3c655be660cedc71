using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class holds internal TimeSliceInfo SIGUARD@WORK Detail functionality
    /// </summary>
    public class TimeSliceInfo : IxTimeSliceInfo
    {
        long _from ;
        long _to;
        string _name ;
        int _id;

        /// <summary>
        /// Acsonym for MYID. Sets or returns the actual ID of the active TimesliceInfo instance.
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Sets or returns the actual Name of the active TimesliceInfo instance.
        /// </summary>
        public string Name {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Sets or returns the actual from Time of the active TimesliceInfo instance.
        /// </summary>
        public long From{
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }

        /// <summary>
        /// Sets or returns the actual to Time of the active TimesliceInfo instance.
        /// </summary>
        public long To{
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }
        /// <summary>
        /// Sets actual Time From and To of the active TimesliceInfo instance.
        /// </summary>
        public void setTime(long from, long to)
        {
            _from = from;
            _to = to;
        }
    }
}
