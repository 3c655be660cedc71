/*
 * Controls the work item that shows the detailed chart. The framework injects the chart service
 * through a setter, and a caller then hands RunWorkItem the workspace in which the detailed chart
 * view is created, shown and registered, in that order.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.DetailedChartWI
{
    using Services = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

    public class DetailedChartWIController : WorkItemController
    {
        #region Globals
        private DetailedChartView m_DetailedChartView;
        private Services.IChartService m_ChartService;
        #endregion

        #region Service References
        [ServiceDependency]
        public Services.IChartService M_ChartService
        {
            set
            {
                this.m_ChartService = value;
            }
        }
        #endregion

        #region Methods

        #region Public
        // This is just a dummy. Method RunWorkItem() is called manually.
        public override void Run()
        {
            AddViews();
        }

        public void RunWorkItem(IWorkspace detailedChartWorkspace)
        {
            // AddNew builds the view through the work item and keeps it in Items under the id
            // DetailedChartView, and the field keeps a direct reference for the two calls that
            // follow.
            m_DetailedChartView = WorkItem.Items.AddNew<DetailedChartView>("DetailedChartView");

            detailedChartWorkspace.Show(m_DetailedChartView);

            // ViewHandler on DetailedChartView erst nach Aufruf von Show()
            m_DetailedChartView.RegisterView();
        }

        public void ActivateWorkItem()
        {
        }
        #endregion

        #region Private

        private void AddViews()
        {
        }
        #endregion

        #endregion
    }
}
