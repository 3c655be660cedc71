/*
 * Reduces each batch of alarm events for one geo item to a single severity number. When that
 * number changes, it passes it to every style of the item and asks the item to redraw if any style
 * reports a change. getWorseIncidence folds all incidences of the batch into the most severe one,
 * and getValue maps that to a number from 0 to 6. _oldValue suppresses repeats of the same number.
 * Start and Stop only gate the redraw; styles still receive every new value.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemEventProcessor : IxEventDataCallback
    {
        /// <summary>
        /// Severity scale: 0 normal, 1–3 limit levels, 4 PMU data, sync or timeout trouble, 5 out
        /// of service, 6 communication failure; the numeric order matches the ranking in
        /// getWorseIncidence.
        /// </summary>
        const double cNormal = 0.0d;
        const double cLimit1 = 1.0d;
        const double cLimit2 = 2.0d;
        const double cLimit3 = 3.0d;
        const double cNoPmu = 4.0d;
        const double cOutOf = 5.0d;
        const double cCommFail = 6.0d;

        private IxGeoObjectCommands _item;
        private List<IxGeoItemStyle> _Styles;
        /// <summary>
        /// Starts at 0, the same value the constructor pushes to every style, so a first batch that
        /// yields 0 changes nothing.
        /// </summary>
        private double _oldValue;
        /// <summary>
        /// True by default, so redraws happen even if Start is never called.
        /// </summary>
        private bool _bStart = true;

        public GeoItemEventProcessor(List<IxGeoItemStyle> Styles, IxGeoObjectCommands item)
        {
            _item = item;
            _Styles = Styles;

            // Puts every style into the normal state, consistent with _oldValue starting at 0.
            foreach (IxGeoItemStyle _style in _Styles)
            {
                _style.OnMeasurementUpdate(0);
            }
        }

        public void Start()
        {
            _bStart = true;
        }

        public void Stop()
        {
            _bStart = false;
        }

        public void OnReceiveEvent(IxEventDataContainer container)
        {
            if (container != null)
            {
                eEventIncidence _incidence = eEventIncidence.eNormal;
                double _value = 0.0d;
                bool _update = false;

                // An empty container means no active incidences, so the item returns to normal.
                if (container.Count == 0)
                {
                    _value = 0.0d;
                }
                else
                {
                    foreach (KeyValuePair<long, List<IxEventData>> _event in container.Events())
                    {
                        foreach (IxEventData _eData in _event.Value)
                        {
                            // Example: starting from eNormal, incidences Limit2, PmuNoSync, Limit1
                            // give Limit2, then PmuNoSync, and Limit1 cannot lower it; getValue
                            // then yields 4.0.
                            _incidence = getWorseIncidence(_incidence, _eData.Incidence);
                        }
                    }

                    _value = getValue(_incidence);
                }
                    
                // Exact comparison works because values are only ever the integral constants
                // above.
                if(_oldValue != _value) {
                    _oldValue = _value;
                    bool _Result;
                    // Every style is called even after one returns true, so all styles see the new
                    // value.
                    foreach (IxGeoItemStyle _style in _Styles)
                    {
                        _Result = _style.OnMeasurementUpdate(_value);
                        if (_Result)
                        {
                            _update = true;
                        }
                    }

                    // While stopped, _oldValue still advances, so after Start nothing redraws
                    // until the value changes again.
                    if (_update && _bStart)
                    {
                        _item.cmd_Update();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the more severe of the two incidences using this ranking, from low to high:
        /// normal, limit 1, limit 2, limit 3, PMU data, sync or timeout problems, out of service,
        /// communication failures. On a tie in the same tier, Incidence1 is kept. An Incidence2
        /// outside every list never replaces Incidence1. An Incidence1 that is unlisted, or in the
        /// top tier, is always returned.
        /// </summary>
        private eEventIncidence getWorseIncidence(eEventIncidence Incidence1, eEventIncidence Incidence2)
        {
            if (Incidence1 == eEventIncidence.eNormal)
            {
                if (Incidence2 == eEventIncidence.ePDPLimitHigh3Violated || 
                    Incidence2 == eEventIncidence.ePDPLimitLow3Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitHigh2Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitLow2Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitHigh1Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitLow1Violated ||
                    Incidence2 == eEventIncidence.ePmuDataInvalid ||
                    Incidence2 == eEventIncidence.ePmuNoSync ||
                    Incidence2 == eEventIncidence.eProtTimeout ||
                    Incidence2 == eEventIncidence.ePDPOutOfService ||
                    Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                  {
                      return Incidence2;
                  }                
            }

            if (Incidence1 == eEventIncidence.ePDPLimitHigh1Violated || 
                Incidence1 == eEventIncidence.ePDPLimitLow1Violated)
            {
                if (Incidence2 == eEventIncidence.ePDPLimitHigh3Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitLow3Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitHigh2Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitLow2Violated ||
                    Incidence2 == eEventIncidence.ePmuDataInvalid ||
                    Incidence2 == eEventIncidence.ePmuNoSync ||
                    Incidence2 == eEventIncidence.eProtTimeout ||
                    Incidence2 == eEventIncidence.ePDPOutOfService ||
                    Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                {
                    return Incidence2;
                }   
            }

            if (Incidence1 == eEventIncidence.ePDPLimitHigh2Violated ||
                Incidence1 == eEventIncidence.ePDPLimitLow2Violated)
            {
                if (Incidence2 == eEventIncidence.ePDPLimitHigh3Violated ||
                    Incidence2 == eEventIncidence.ePDPLimitLow3Violated ||
                    Incidence2 == eEventIncidence.ePmuDataInvalid ||
                    Incidence2 == eEventIncidence.ePmuNoSync ||
                    Incidence2 == eEventIncidence.eProtTimeout ||
                    Incidence2 == eEventIncidence.ePDPOutOfService ||
                    Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                {
                    return Incidence2;
                } 
            }


            if (Incidence1 == eEventIncidence.ePDPLimitHigh3Violated || 
                Incidence1 == eEventIncidence.ePDPLimitLow3Violated)
            {
                if (Incidence2 == eEventIncidence.ePmuDataInvalid ||
                    Incidence2 == eEventIncidence.ePmuNoSync ||
                    Incidence2 == eEventIncidence.eProtTimeout ||
                    Incidence2 == eEventIncidence.ePDPOutOfService ||
                    Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                {
                    return Incidence2;
                } 
            }

            // Data-invalid, no-sync and timeout form one tier; only out-of-service or a
            // communication failure outranks them.
            if (Incidence1 == eEventIncidence.ePmuDataInvalid ||
                Incidence1 == eEventIncidence.ePmuNoSync ||
                Incidence1 == eEventIncidence.eProtTimeout)
            {
                if (Incidence2 == eEventIncidence.ePDPOutOfService ||
                    Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                {
                    return Incidence2;
                } 
            }

            if (Incidence1 == eEventIncidence.ePDPOutOfService)
            {
                if (Incidence2 == eEventIncidence.ePmuErr ||
                    Incidence2 == eEventIncidence.eProtCommFail ||
                    Incidence2 == eEventIncidence.eCommStopped ||
                    Incidence2 == eEventIncidence.eStopComm ||
                    Incidence2 == eEventIncidence.eProtSyncFail)
                {
                    return Incidence2;
                } 
            }
            
            // Reached on ties, on a less severe Incidence2, or when Incidence1 is in the top tier
            // or unlisted.
            return Incidence1;
        }

        /// <summary>
        /// Any incidence not named in the switch maps to normal (0).
        /// </summary>
        private double getValue(eEventIncidence incidence)
        {
            switch (incidence)
            {
                case eEventIncidence.eNormal: return cNormal;
                case eEventIncidence.ePDPLimitHigh3Violated:
                case eEventIncidence.ePDPLimitLow3Violated: return cLimit3;
                case eEventIncidence.ePDPLimitHigh2Violated: 
                case eEventIncidence.ePDPLimitLow2Violated: return cLimit2;
                case eEventIncidence.ePDPLimitHigh1Violated: 
                case eEventIncidence.ePDPLimitLow1Violated: return cLimit1;
                case eEventIncidence.ePmuErr:  
                case eEventIncidence.eProtCommFail: 
                case eEventIncidence.eCommStopped:
                case eEventIncidence.eStopComm:
                case eEventIncidence.eProtSyncFail: return cCommFail;
                case eEventIncidence.ePmuDataInvalid:
                case eEventIncidence.ePmuNoSync: 
                case eEventIncidence.eProtTimeout: return cNoPmu;
                case eEventIncidence.ePDPOutOfService: return cOutOf;
            }
            return cNormal;
        }
    }
}
