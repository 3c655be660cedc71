/*
 * Acts as the module entry point. The root WorkItem is injected, and the shell service is fetched
 * from it at construction. Load adds a ControlledWorkItem whose ModuleController then runs to set
 * up the world map toolbar command.
 */
using Microsoft.Practices.CompositeUI;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;
        private IShellService m_ShellService;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
            m_ShellService = _rootWorkItem.Services.Get<IShellService>();
        }

        public override void Load()
        {
            base.Load();
            ControlledWorkItem<ModuleController> workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController> >();
            workItem.Controller.Run();
        }
    }


}
