using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.Engineer.ProjectModule;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    /// <summary>
    /// Shows the calculation tab: the tree of calculated measurements, the details of the selected one and
    /// the project's measurements to drag onto its inputs.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        public override void Run()
        {
            WorkItem.SmartParts.AddNew<CalculationTreeView>(CalculationView.TreeViewName);
            WorkItem.SmartParts.AddNew<CalculationDetails>(CalculationView.DetailsName);
            WorkItem.SmartParts.AddNew<MeasurementListView>(CalculationView.MeasurementsName);

            ShowViewInWorkspace<CalculationView>(WorkspaceNames.Workspace_MainTabWorkspace);
        }
    }
}
