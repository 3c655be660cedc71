/*
 * Describes one limit on a diagram signal: which signal it applies to by number, the limit type
 * and the limit value.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    public class SignalLimitTable
    {
        private int _diagramSignalNumber;
        private eLimitType _limitType;
        private double _limitValue;
        
        public SignalLimitTable() { }

        /// <summary>
        /// LimitValue is not set here and stays 0.0 until assigned; the parameterless constructor
        /// also leaves the signal number at 0 and the type at the enum's zero value.
        /// </summary>
        public SignalLimitTable(int diagramSignalNumber, eLimitType limitType)
        {
            _diagramSignalNumber = diagramSignalNumber;
            _limitType = limitType;
        }

        public int DiagramSignalNumber
        {
            get { return _diagramSignalNumber; }
            set { _diagramSignalNumber = value; }
        }

        public eLimitType LimitType
        {
            get { return _limitType; }
            set { _limitType = value; }
        }

        public double LimitValue
        {
            get { return (this._limitValue); }
            set { _limitValue = value; }
        }
    }
}
