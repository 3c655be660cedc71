/*
 * Loads the calculation module. It adds a child WorkItem with a ModuleController under the
 * injected root WorkItem and runs that controller at once, which builds and shows the tab's views.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    /// <summary>
    /// The module initializer of the calculation tab.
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
            ControlledWorkItem<ModuleController> workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            workItem.Controller.Run();
        }
    }
}
