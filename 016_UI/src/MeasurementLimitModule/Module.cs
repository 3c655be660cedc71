/*
 * Loads the measurement limit module by creating a child work item under the injected root work
 * item and starting its ModuleController.
 */
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule
{
	public class Module : ModuleInit
	{
		#region Private Fields
		WorkItem _rootWorkItem;
        #endregion

        #region Constructors
        [InjectionConstructor]
		public Module([ServiceDependency] WorkItem rootWorkItem)
		{
			_rootWorkItem = rootWorkItem;
		}
		#endregion

		#region IModuleInit Members
		public override void Load()
		{
			base.Load();
            // The child work item is added to the root's collection before its controller is run.
            ControlledWorkItem<ModuleController> controlledList = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            controlledList.Controller.Run();
		}

		#endregion
	}
}
