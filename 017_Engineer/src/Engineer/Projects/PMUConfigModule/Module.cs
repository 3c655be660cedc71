/*
 * Module entry point for the composite UI. The root work item arrives through constructor
 * injection. On load, a child work item driven by ModuleController is created under the root and
 * its controller is started.
 */
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.Engineer.PMUConfigModule.Constants;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule
{
    public class Module : ModuleInit
    {

        #region Private fields

        private WorkItem _rootWorkItem;

        #endregion

        #region Public Methods

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            // Kept so that Load can create the module's child work item under the root.
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // base.Load runs before the child work item is created.
            ControlledWorkItem<ModuleController> controlledWorkItem = 
                _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Run is called only after AddNew has built the child work item and its controller.
            controlledWorkItem.Controller.Run();
        }

        #endregion
    }
}
