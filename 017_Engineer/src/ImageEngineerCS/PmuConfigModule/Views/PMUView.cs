#region Using directives

using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
#endregion

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule
{
    /// <summary>
    /// Same signature as TreeViewEventHandler, so one handler method can be bound to either, but
    /// the two delegate types do not convert into each other.
    /// </summary>
    public delegate void TreeNodeSelectEventHandler(object sender, TreeViewEventArgs e);
    /// <summary>
    /// Only the new value is passed; handlers that need the previous value must keep it themselves.
    /// </summary>
    public delegate void PMUDevInfoChangedEventHandler(object sender, string newValue);

    public interface IPMUView
    {
        TreeView PmuTreeView { get; }
        DataGridView MeasurementGrid { get; }
        DataGridView PMUConfigGrid { get; }
        bool ViewEnabled { set; }
        /// <summary>
        /// Write-only like IdxPMUDev, so the selected indices cannot be read back from the view.
        /// </summary>
        int IdxPMU { set; }
        int IdxPMUDev { set; }
        bool UserChangedPMUDevInfo { get; }
        /// <summary>
        /// Sets the configuration data for the whole Substation
        /// </summary>
        /// <param name="configData">The configuration data for the substation</param>
        void SetConfigData(IConfigData configData);
        /// <summary>
        /// Sets the color of a cell in the PMUgrid
        /// </summary>
        /// <param name="row">The row containing the cell</param>
        /// <param name="col">The col containing the cell</param>
        /// <param name="parseError">True if the status could not be parsed</param>
        /// <param name="status">The PMU alarm status word</param>
        /// <param name="bit">The bit for this row in the word</param>
        void SetPMUsGridCellBgColor
        (int row, int col, bool parseError, short status, short bit);
        void UpdatePMUDevsPMUsInfo(PMUDev pmuDev, PMU pmu, short PMUDevErrorStatus, short PMUErrorStatus);
    }
}
