/*
 * Names of data providers; some constant names differ from their values (PSSDataProvider holds
 * "PSSProvider"), and code comparing names sees only the value.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants
{
  public class DataProviderNames
  {
    public const string PSSDataProvider = "PSSProvider";
    public const string ChartDataProvider = "CtsChartProvider";
    public const string GeoChannelProvier = "GeoChannelProvider";
    public const string MainEventProvider = "MainEventProvider";
  }
}
