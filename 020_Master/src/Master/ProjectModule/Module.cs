using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ProjectModule
{
    /// <summary>
    /// Puts the lists of the project's measurements into the root WorkItem, one for each module that
    /// drags measurements from them (applications, graphics, data distribution).
    /// </summary>
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            _rootWorkItem.SmartParts.AddNew<MeasurementListView>(WorkspaceNames.SmartPart_AvailiableMeasurementsForApp);
            _rootWorkItem.SmartParts.AddNew<MeasurementListView>(WorkspaceNames.SmartPart_AvailiableMeasurementsForGraph);
            _rootWorkItem.SmartParts.AddNew<MeasurementListView>(WorkspaceNames.SmartPart_AvailiableMeasurementsForData);
        }
    }
}
