/*
 * Delegate types that pass limit data, measurement selections, controls and limit tables between
 * chart components. Only ChangeTableLimCallback and GetTableLimCallback return a value: a
 * System.Drawing.Color for one NewLimitData entry, and a list of LimitTable objects.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
  public delegate void ChartLimCallback(List<NewLimitData> limitDataList);
  public delegate System.Drawing.Color ChangeTableLimCallback(NewLimitData newLimData);
  public delegate void ChangeCurveLimCallback(Control smartPart);
  public delegate void ClearTableLimCallback();
  public delegate void ClearAllTableLimCallback();
  public delegate void GetSelMeasCallback(List<Services.Interfaces.IChartMeasurement> Measurements);
  public delegate List<Types.LimitTable> GetTableLimCallback();
}
