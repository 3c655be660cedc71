/*
 * Entry point for the chart module: the constructor takes the root work item and looks up the
 * shell service among its services, and Load adds a child work item driven by ModuleController and
 * then runs that controller.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    using Services = Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;

    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        private Services.IShellService m_ShellService;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;

            this.m_ShellService = this._rootWorkItem.Services.Get<Services.IShellService>();
        }

        public override void Load()
        {            
            base.Load();

            ControlledWorkItem<ModuleController> _moduleWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();

            _moduleWorkItem.Controller.Run();
        }
    }
}
