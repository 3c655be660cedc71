/*
 * Presents the geo item type tree. The injected GE service supplies the type model, and the view
 * receives its root node when it is ready. Tree selections are forwarded to the model, and drag
 * operations can swap in the model's current properties.
 */
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemTypeViewPresenter :Presenter<IGeoItemTypeView>
    {
        private IGEService _geService;
        /// <summary>
        /// This is assigned only by the GeService setter, so it stays null until injection runs
        /// before OnViewReady or any command.
        /// </summary>
        private IxGeoItemTypeModel _model;
        #region Override Presenter

        public override void OnViewReady()
        {
            
            // The root node is pushed only when the model has one; otherwise the view is left
            // unset.
            if ((_model.RootNode!=null))
            {
                View.SetRootNode(_model.RootNode);
            }
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        #endregion

        #region Commands

        public void OnItemTypeSelected(TreeNode node)
        {
            _model.SetSelectedNode(node);
        }

        /// <summary>
        /// When the model has current properties they replace the dragged object; otherwise replace
        /// receives orig, so it is assigned on both paths.
        /// </summary>
        public void ReplaceDragObject(object orig, ref object replace)
        {
            IxGeoItemTypeProperties gp = _model.GetCurrentProperties();
            if (gp!=null)
            {
                replace = gp;
                return;
            }

            replace = orig;
        }
        #endregion

        #region Service Dependencies
        [ServiceDependency]
        public IGEService GeService
        {
            set
            {
                _geService = value;
                _model = _geService.GeTypeModel;
            }
        }
        #endregion
        
    }
}
