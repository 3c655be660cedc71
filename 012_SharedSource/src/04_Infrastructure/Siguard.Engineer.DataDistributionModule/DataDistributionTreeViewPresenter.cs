/*
 * Rebuilds the data distribution tree and pushes it to the view when the broker raises
 * ProjectEventDataReady or ProjectUpdate; both events run through OnUpdateProjectData. The
 * CompositeUI container injects the services through the [ServiceDependency] properties before any
 * event arrives. The update data in the event arguments is not read, so every project change
 * rebuilds the whole tree.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    using System;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;

    using Common.Interfaces;
    using Common.Library;
    using Infrastructure.Interface;

    /// <summary>
    /// Fills the data distribution tree from the project whenever a project is opened or changed.
    /// </summary>
    public class DataDistributionTreeViewPresenter : Presenter<IDataDistributionTreeView>
    {
        private IDataDistributionService _dataDistributionService;
        private IApplicationService _applicationService;

        [ServiceDependency]
        public IDataDistributionService DataDistributionService
        {
            get { return _dataDistributionService; }
            set { _dataDistributionService = value; }
        }

        [ServiceDependency]
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set { _applicationService = value; }
        }

        [EventSubscription("ProjectEventDataReady")]
        public void OnProjectReady(object sender, EventArgs e)
        {
            // Passing null is harmless, because OnUpdateProjectData ignores its arguments.
            this.OnUpdateProjectData(this, null);
        }

        [EventSubscription("ProjectUpdate")]
        public void OnUpdateProjectData(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            // Rebuilding has to come before GetTree, or the view would get the old tree.
            _dataDistributionService.UpdateApplicationTrees();

            View.FillTreeView(_dataDistributionService.GetTree(TreeTypes.DataDistributionsTree), TreeTypes.TT_DATA_DISTRIBUTION);
        }
    }
}
