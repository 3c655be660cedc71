/*
 * Declares the application-service module, which ObjectBuilder creates through the injection
 * constructor, passing in the root WorkItem as a service dependency; the module keeps that
 * WorkItem, and its Load does nothing beyond the base ModuleInit loading.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.Engineer.ApplicationService.Constants;
namespace Siemens.Energy.Siguard.Engineer.ApplicationService
{
    /// <summary>
    /// Module
    /// </summary>
    public class Module : ModuleInit
    {
        /// <summary>
        /// Set once in the constructor from the injected service dependency.
        /// </summary>
        private WorkItem _rootWorkItem;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="rootWorkItem"></param>
        [InjectionConstructor()]
        public Module([ServiceDependency] WorkItem rootWorkItem)
            : base()
        {
            _rootWorkItem = rootWorkItem;           
        }

        /// <summary>
        /// Load
        /// </summary>
        public override void Load()
        {
            base.Load();
        }
    }
}
