using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.ChartReport
{
    /// <summary>
    /// Limit report of a chart (ModuleController's CreateReportEvent: nothing publishes it, the
    /// chart's report button is hidden and its click does nothing): an empty window.
    /// </summary>
    public class ChartReport : Form
    {
    }
}
