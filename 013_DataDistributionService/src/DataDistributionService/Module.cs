/*
 * Keeps the root WorkItem passed in by constructor injection and, when the module loads, registers
 * DataDistributionService with that WorkItem's services on demand, so it is created on first
 * request.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
namespace Siemens.Energy.Siguard.Engineer.DataDistributionService
{
    public class Module : ModuleInit
    {
        #region fields
        WorkItem _rootWorkItem = null;
        #endregion
        #region public methods
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            _rootWorkItem.Services.AddOnDemand<DataDistributionService>();
        }
        #endregion
    }
}
