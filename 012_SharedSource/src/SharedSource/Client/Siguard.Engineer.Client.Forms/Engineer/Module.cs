/*
 * Module entry point: when loaded, it adds a work item run by ModuleController under the injected
 * root work item and starts that controller. Views and services for the module are set up by the
 * controller, not here.
 */
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

using CommandNames = Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants.CommandNames;


namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    public class Module : ModuleInit
    {
        #region Attributes

        /// <summary>
        /// Injected root work item; it becomes the parent of this module's work item in Load.
        /// </summary>
        private WorkItem _rootWorkItem;

        #endregion

        #region Constructor

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        #endregion

        #region ModuleInit Members

        public override void Load()
        {
            // Runs the base module load before any of this module's work item is built.
            base.Load();
            
            // AddNew creates the work item as a child of the root, together with its
            // ModuleController, so the controller is ready for Run on the next line.
            ControlledWorkItem<ModuleController> workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            workItem.Controller.Run();
        }

        #endregion
    }
}
