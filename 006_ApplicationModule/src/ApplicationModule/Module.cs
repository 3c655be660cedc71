/*
 * Module entry point: the container supplies the root work item, and Load creates a child work
 * item whose ModuleController is then run to register this module's views.
 */
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
	public class Module : ModuleInit
	{
		#region private fields
		WorkItem _rootWorkItem;
		#endregion

		[InjectionConstructor]
		public Module([ServiceDependency]WorkItem rootWorkItem)
		{
            _rootWorkItem = rootWorkItem;
		}

        public override void Load()
		{
			base.Load();

			// AddNew creates the child work item and adds it to the root's WorkItems before the
			// controller runs.
			ControlledWorkItem<ModuleController> moduleWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
			moduleWorkItem.Controller.Run();
		}
    }
}
