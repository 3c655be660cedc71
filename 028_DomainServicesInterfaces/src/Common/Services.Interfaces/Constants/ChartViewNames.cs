/*
 * String constants that name chart views and workspaces, so callers share one spelling of each
 * name.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants
{
  public class ChartViewNames
  {
    public const string ChartView = "ChartView";
    public const string DetailedChartWorkspace = "DetailedChartWorkspace";
    public const string PropertyListWorkspace = "PropertyListWorkspace";
  }
}
