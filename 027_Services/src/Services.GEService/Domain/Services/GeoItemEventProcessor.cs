using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Services.ConfigurationObjects;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemEventProcessor : IxEventDataCallback
    {
        const double cNormal = 0.0d;
        const double cLimit1 = 1.0d;
        const double cLimit2 = 2.0d;
        const double cLimit3 = 3.0d;
        const double cNoPmu = 4.0d;
        const double cOutOf = 5.0d;
        const double cCommFail = 6.0d;

        private IxGeoObjectCommands _item;
        private List<IxGeoItemStyle> _Styles;
        private double _oldValue;
        private bool _bStart = true;

        public GeoItemEventProcessor(List<IxGeoItemStyle> Styles, IxGeoObjectCommands item)
        {
            _item = item;
            _Styles = Styles;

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
                eEventIncidence _incidence = eEventIncidence.eEVENT_STATUS_NORMAL;
                double _value = 0.0d;
                bool _update = false;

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
                            _incidence = getWorseIncidence(_incidence, _eData.Incidence);
                        }
                    }

                    _value = getValue(_incidence);
                }
                    
                if(_oldValue != _value) {
                    _oldValue = _value;
                    bool _Result;
                    foreach (IxGeoItemStyle _style in _Styles)
                    {
                        _Result = _style.OnMeasurementUpdate(_value);
                        if (_Result)
                        {
                            _update = true;
                        }
                    }

                    if (_update && _bStart)
                    {
                        _item.cmd_Update();
                    }
                }
            }
        }

        private eEventIncidence getWorseIncidence(eEventIncidence Incidence1, eEventIncidence Incidence2)
        {
            if (Incidence1 == eEventIncidence.eEVENT_STATUS_NORMAL)
            {
                if (Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3 || 
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3_BACK ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT2 ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT2_BACK ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT1 ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT1_BACK ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                  {
                      return Incidence2;
                  }                
            }

            if (Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT1 || 
                Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT1_BACK)
            {
                if (Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3 ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3_BACK ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT2 ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT2_BACK ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                {
                    return Incidence2;
                }   
            }

            if (Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT2 ||
                Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT2_BACK)
            {
                if (Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3 ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_LIMIT3_BACK ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                {
                    return Incidence2;
                } 
            }


            if (Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT3 || 
                Incidence1 == eEventIncidence.eEVENT_STATUS_LIMIT3_BACK)
            {
                if (Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION ||
                    Incidence2 == eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                {
                    return Incidence2;
                } 
            }

            if (Incidence1 == eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION ||
                Incidence1 == eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION ||
                Incidence1 == eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA)
            {
                if (Incidence2 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                {
                    return Incidence2;
                } 
            }

            if (Incidence1 == eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE)
            {
                if (Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_INERROR ||
                    Incidence2 == eEventIncidence.eEVENT_STATUS_PMU_NOERROR ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE ||
                    Incidence2 == eEventIncidence.eEVENT_GROUP_STATUS_CHANGED)
                {
                    return Incidence2;
                } 
            }
            
            return Incidence1;
        }

        private double getValue(eEventIncidence incidence)
        {
            switch (incidence)
            {
                case eEventIncidence.eEVENT_STATUS_NORMAL: return cNormal;
                case eEventIncidence.eEVENT_STATUS_LIMIT3:
                case eEventIncidence.eEVENT_STATUS_LIMIT3_BACK: return cLimit3;
                case eEventIncidence.eEVENT_STATUS_LIMIT2: 
                case eEventIncidence.eEVENT_STATUS_LIMIT2_BACK: return cLimit2;
                case eEventIncidence.eEVENT_STATUS_LIMIT1: 
                case eEventIncidence.eEVENT_STATUS_LIMIT1_BACK: return cLimit1;
                case eEventIncidence.eEVENT_STATUS_PMU_INERROR:  
                case eEventIncidence.eEVENT_STATUS_PMU_NOERROR: 
                case eEventIncidence.eEVENT_GROUP_STATUS_BACK_OUT_OF_SERVICE:
                case eEventIncidence.eEVENT_GROUP_STATUS_OUT_OF_SERVICE:
                case eEventIncidence.eEVENT_GROUP_STATUS_CHANGED: return cCommFail;
                case eEventIncidence.eMSE_STATUS_QUALITY_NO_INFORMATION:
                case eEventIncidence.eMSE_STATUS_QUALITY_BACK_NO_INFORMATION: 
                case eEventIncidence.eMSE_STATUS_QUALITY_OLD_DATA: return cNoPmu;
                case eEventIncidence.eEVENT_STATUS_OUT_OF_SERVICE: return cOutOf;
            }
            return cNormal;
        }
    }
}
