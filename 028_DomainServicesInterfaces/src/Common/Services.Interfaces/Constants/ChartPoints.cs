/*
 * Integer sizes and counts for charts; as const fields, their values are copied into calling code
 * when it is compiled.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants
{
  public class ChartPoints
  {
    public const int NumberOfIxChannelDatasInChart = 2000;
    public const int NumberOfNoseCurvePairs = 100;
    public const int MinRepetitionForPhasorCharts = 1000000;
    public const int NumberOfStoredDataPoints = 10000;
  }
}
