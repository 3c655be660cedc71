/*
 * Presenter that keeps the application tree view in step with the loaded project. The project and
 * application services are injected through ServiceDependency properties. When the
 * ProjectEventDataReady topic fires, it builds a new-project update record and sends it through
 * the same handler that serves ProjectUpdate. That handler asks the application service to rebuild
 * its trees, then pushes the PSR, nose-curve and ISD trees into the view in that order.
 */
using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;

using Siemens.Energy.Siguard.Engineer.Common;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;


namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public class ApplicationTreeViewPresenter : Presenter<IApplicationTreeView>
        
    {
        private IProjectService _projectService;
        private IApplicationService _applicationService;

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set { _projectService = value; }
        }

        /// <summary>
        /// The composite UI builder injects this from the work item's services, and
        /// OnUpdateProjectData needs it set before either event handler runs.
        /// </summary>
        [ServiceDependency]
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set { _applicationService = value; }
        }

        [EventSubscription("ProjectEventDataReady")]
        public void OnProjectReady(object sender, EventArgs e)
        {
            try
            {
                sProjectUpdateData updtData = new sProjectUpdateData();
                updtData.Reason = eProjectUpdateReason.NewProject;
                // The two update kinds are combined with bitwise OR into one value.
                updtData.UpdateType = eProjectUpdateType.NOSEPROTCURVE_SETTINGS|eProjectUpdateType.PSR_SETTINGS;
                this.OnUpdateProjectData(this, new DataEventArgs<sProjectUpdateData>(updtData));
            }
            catch (Exception E)
            {
                // The message and the stack trace are shown together, and the exception is not
                // rethrown.
                ErrorInfoHandler.Show(E.Message + E.StackTrace, "ApplicationTreeViewPresenter.OnProjectReady");
            }
        }

        [EventSubscription("ProjectUpdate")]
        public void OnUpdateProjectData(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            // Rebuilding must come first, because the three GetTree calls below read the trees it
            // produces. There is no catch here, so a failure is caught only when the call comes
            // from OnProjectReady.
            _applicationService.UpdateApplicationTrees();

            View.FillTreeView(_applicationService.GetTree(TreeTypes.PSR), TreeTypes.PSR);
            View.FillTreeView(_applicationService.GetTree(TreeTypes.NO_SE_Curve), TreeTypes.NO_SE_Curve);
            View.FillTreeView(_applicationService.GetTree(TreeTypes.ISD), TreeTypes.ISD);
        }
    }
}
