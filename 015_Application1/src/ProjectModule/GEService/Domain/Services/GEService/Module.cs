using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services.GEService.Constants;
using Siemens.Energy.Siguard.Engineer.GraphicsService.Constants;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.GraphicsService
{
	/// <summary>
	/// Summary description for <see cref="Module"/>.
	/// </summary>
	public class Module : ModuleInit
	{
		#region Private fields
        /// <summary>
        /// Supplied by the CompositeUI container through the injection constructor. Load adds
        /// nothing here, so only the base ModuleInit loading runs.
        /// </summary>
        private WorkItem _rootWorkItem = null;

        #endregion
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="rootWorkItem">The root work item.</param>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            // Kept for the lifetime of the module.
            _rootWorkItem = rootWorkItem;
        }

        #endregion

        #region Overriden extension methods.

        /// <summary>
        /// Load all module level resources.
        /// </summary>
        public override void Load()
        {
            // Load all external modules
            base.Load();
        }

        #endregion
	}
}
