/*
 * Controller that sets up the module's UI when its work item runs. It creates a UI extension
 * helper bound to the work item, runs the menu and tool strip steps in that order, and then shows
 * PMUView in the main tab workspace.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.Engineer.PMUConfigModule.Constants;
using Siemens.Energy.Siguard.Engineer.Common;
using Siemens.Energy.Siguard.Engineer.Common.Helper;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule
{
    public class ModuleController : WorkItemController
    {
        #region Dependency properties

        private IPMUConfigService _PMUConfigService;
        UIExtensionHelper uiextensionhelper;

        /// <summary>
        /// The container sets this through ServiceDependency. It is write-only, and the value is
        /// stored in _PMUConfigService.
        /// </summary>
        [ServiceDependency]
        public IPMUConfigService PMUConfigService
        {
            set { _PMUConfigService = value; }
        }

        #endregion

        public override void Run()
        {
            uiextensionhelper = new UIExtensionHelper(WorkItem);
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        private void ExtendMenu()
        {
            
         }

        private void ExtendToolStrip()
        {
           
        }

        private void AddViews()
        {
            // The workspace is chosen by the literal name "MainTabWorkspace", not through the
            // WorkspaceNames constants.
            ShowViewInWorkspace<PMUView>("MainTabWorkspace");
        }
    }
}
