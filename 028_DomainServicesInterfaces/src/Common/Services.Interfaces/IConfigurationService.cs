/*
 * Contract for reading configuration. ParseConfig is the only method without a return value or
 * argument; the other members return units, measurements, nose curves, functions, events, limits
 * per measurement id, and name tables keyed by long ids.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
  /// <summary>
  /// Host address string and port number of a PDP endpoint.
  /// </summary>
  public interface ICommonData
  {
    string PdpIpAddress { get; }
    int PdpPort { get; }
  }

  public interface IConfigurationService
  {
    void ParseConfig();
    List<IUnitType> UnitList { get; }
    List<IChartMeasurement> ChartMeasurementList { get; }
    List<INoseCurve> NoseCurveList { get; }
    List<IFunction> FunctionList { get; }    
    IPSSData PSSConfig { get; }
    List<string> GetGeoConfigFiles();
    ILimits GetLimit(long measurementId);
    ICommonData GetCommonData { get; }
    Dictionary<long, string> PmuDeviceNames { get; }
    Dictionary<long, string> PmuNames { get; }
    Dictionary<long, string> IsdNames { get; }
    List<IEvent> EventList { get; }
    /// <summary>
    /// Looks up string arrays by two keys at once, an eEventElement and an eEventIncidence.
    /// </summary>
    IDoubleKeyDictionary<eEventElement, eEventIncidence, String[]> EventDict { get; }
    Dictionary<eEventTransition, string> EventTransition { get; }
  }
}
