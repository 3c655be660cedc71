/*
 * Read-only description of one chart measurement: name, long id, unit type, channel data class and
 * type, and multiplier text.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
  public interface IChartMeasurement
  {
    string Name { get; }
    long ID { get; }
    IUnitType UType { get; }
    eChannelDataClass Class { get; }
    eChannelDataType CType { get; }
    string Multiplier { get; }
  }
}
