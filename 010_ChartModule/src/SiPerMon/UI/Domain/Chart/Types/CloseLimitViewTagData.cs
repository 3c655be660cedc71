/*
 * Pairs a measurement id with its channel data class. The parameterless constructor gives id 0,
 * while the second constructor stores both arguments as given.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    public class CloseLimitViewTagData
    {
        private long _measId;
        private eChannelDataClass _measClass;

        public long MeasurementId
        {
            get
            {
                return (this._measId);
            }
            set
            {
                _measId = value;
            }
        }

        public eChannelDataClass MeasurementClass
        {
            get
            {
                return (this._measClass);
            }
            set
            {
                _measClass = value;
            }
        }

        public CloseLimitViewTagData()
        {
            // Id 0 equals the field's default, so this assignment only makes the starting state
            // explicit.
            _measId = 0;
            _measClass = eChannelDataClass.CLASS_A; //set to analog as default
        }

        public CloseLimitViewTagData(long measId, eChannelDataClass measClass)
        {
            _measId = measId;
            _measClass = measClass;
        }
    }
}
