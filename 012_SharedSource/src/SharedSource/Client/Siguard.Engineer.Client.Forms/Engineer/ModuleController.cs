/*
 * Sets up the module's work item. Run calls the menu and tool strip hooks first and then registers
 * the views. AddViews puts the tree and detail smart parts into this work item and reuses a
 * measurements smart part from the root work item under the same key. It then shows the data
 * distribution view in the main tab workspace. The data distribution service arrives through a
 * write-only injected property.
 */
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;


using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    public class ModuleController : WorkItemController
    {
        #region Service Attributes

        /// <summary>
        /// Filled only through the DataDistributionService setter.
        /// </summary>
        private IDataDistributionService _DataDistributionService;

        #endregion

        #region Public methods

        public override void Run()
        {
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        #endregion

        #region Private methods

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
        }

        private void AddViews()
        {
            // register smart parts
            WorkItem.SmartParts.AddNew<DataDistributionTreeView>(WorkspaceNames.SmartPart_DataDistributionList);
            WorkItem.SmartParts.AddNew<DataDistributionDetail>(WorkspaceNames.SmartPart_DataDistributionDetails);
            // Looks the smart part up on the root work item by key, so it must be registered there
            // before Run executes.
            WorkItem.SmartParts.Add(WorkItem.RootWorkItem.SmartParts["SmartPart_AvailiableMeasurementsForData"], "SmartPart_AvailiableMeasurementsForData");

            // Shown after the registrations above, so they are already in this work item when the
            // view is built.
            ShowViewInWorkspace<DataDistributionView>("MainTabWorkspace");
        }

        #endregion

        #region Service Properties

        /// <summary>
        /// Write-only property; the framework injects the service when the controller is built.
        /// </summary>
        [ServiceDependency]
        public IDataDistributionService DataDistributionService
        {
            set
            {
                _DataDistributionService = value;
            }
        }


        #endregion

    }
}
