/*
 * Exposes one nose curve configuration through INoseCurve as read-only properties over internal
 * fields, so only code in the same assembly can fill in the values. It holds a name, an id and a
 * curve type, four current and voltage ids, a maximum power and voltage, a further current and
 * voltage id, and R, X, B and G values whose field names carry ohm and microsiemens. Nothing here
 * checks which of these apply to a given eNoseCurveType, and fields never set keep their defaults
 * of zero or null.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    class NoseCurveConfig : INoseCurve
    {
        internal string _noseCurveName;
        internal long _noseCurveId;
        internal eNoseCurveType _noseCurveType;
        internal long _current1Id;
        internal long _current2Id;
        internal long _voltage1Id;
        internal long _voltage2Id;
        internal double _maxPower;
        internal double _maxVoltage;
        internal long _currentId;
        internal long _voltageId;
        internal double _rOhm;
        internal double _xOhm;
        internal double _bMicroSiemens;
        internal double _gMicroSiemens;

        public string NoseCurveName { get { return _noseCurveName;} }
        public long NoseCurveID { get { return _noseCurveId; } }
        public eNoseCurveType NoseCurveType { get { return _noseCurveType; } }
        public long Current1ID { get { return _current1Id; } }
        public long Current2ID { get { return _current2Id; } }
        public long Voltage1ID { get { return _voltage1Id; } }
        public long Voltage2ID { get { return _voltage2Id; } }
        public double MaxPower { get { return _maxPower; } }
        public double MaxVoltage { get { return _maxVoltage; } }
        public long CurrentID { get { return _currentId; } }
        public long VoltageID { get { return _voltageId; } }
        public double OhmR { get { return _rOhm; } }
        public double OhmX { get { return _xOhm; } }
        public double MicroSiemensB { get { return _bMicroSiemens; } }
        public double MicroSiemensG { get { return _gMicroSiemens; } }
    }
}
