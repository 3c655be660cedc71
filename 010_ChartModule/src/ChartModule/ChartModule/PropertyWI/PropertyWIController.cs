/*
 * Child work item controller that, once RunWorkItem receives a workspace, creates a
 * PropertyListView, shows it there and then registers the view. ModuleController calls RunWorkItem
 * with each ChartView's PropertyWorkspace. The chart and GE services are injected through
 * [ServiceDependency] setters.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.PropertyWI
{
    public class PropertyWIController : WorkItemController
    {
        // Fields

        private PropertyListView m_PropertyListView;
        private bool __wpfUsed;
        private IChartService m_ChartService = null;
        private IGEService m_GEService = null;

        // Services



        [ServiceDependency]
        public IChartService M_ChartService
        {
            set { m_ChartService = value; }
        }

        [ServiceDependency]
        public IGEService M_GEService
        {
            set { m_GEService = value; }
        }


        // Methods

        public override void Run()
        {
            AddViews();
        }

        public void RunWorkItem(IWorkspace PropertyListWorkspace)
        {
            // The fixed id only has to be unique within this work item, and each ChartView gets
            // its own property work item, so views do not clash; RegisterView runs after the view
            // is shown.
            m_PropertyListView = this.WorkItem.Items.AddNew<PropertyListView>("PropertyListView");
            PropertyListWorkspace.Show(m_PropertyListView);
            m_PropertyListView.RegisterView();
        }

        // Entry at the start of the work item invocation.
        public void ActivateWorkItem()
        {
        }

        private void AddViews()
        {
        }


    }
}
