using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Events;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Serivces;
using Siemens.Energy.Siguard.Engineer.Infrastructure;

namespace Siemens.Energy.Siguard.Engineer.CalculationService
{
    /// <summary>
    /// The module initializer for the calculation service.
    /// </summary>
    public class Module : ModuleInit
    {
        #region Members

        /// <summary>
        /// Root work item.
        /// </summary>
        private WorkItem _rootWorkItem;

        #endregion

        /// <summary>
        /// The Constructor for this class.
        /// </summary>
        /// <param name="rootWorkItem">
        /// The CompositeUI root work item.
        /// </param>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            // The container resolves this WorkItem from its registered services when it builds the
            // module, because the constructor is marked with InjectionConstructor and the
            // parameter with ServiceDependency.
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// This method is called when the CompositeUI Framework
        /// has loaded the assemlby for this module via reflection.  
        /// </summary>
        public override void Load()
        {
            // Loading only defers to ModuleInit, so this module adds no services or views of its
            // own here.
            base.Load();
        }
    }
}
