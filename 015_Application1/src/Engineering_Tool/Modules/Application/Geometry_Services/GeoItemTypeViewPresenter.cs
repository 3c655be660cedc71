/*
 * Keeps a tree view of geometry item types in step with a type model taken from an injected
 * service. The model is read when the service is injected and read again on each geo-file-loaded
 * event, after which the view gets the model's root node. Tree selections go to the model, and a
 * drag carries the model's current properties in place of the original object, with global events
 * marking the drag's start and end.
 */
using System;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Microsoft.Practices.CompositeUI;
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemTypeViewPresenter : Presenter<IGeoItemTypeView>
    {
        public override void OnViewReady()
        {
            // The root node is handed over only when the model has one; otherwise the view is left
            // unchanged.
            if (this._model.RootNode != null)
            {
                View.SetRootNode(_model.RootNode);
            }
            base.OnViewReady(); 
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public ImageList ImageList()
        {
            if (_model != null)
            {
                return _model.ImageList;
            }
            // With no model yet, an empty image list is returned instead of null.
            return new ImageList();
        }

        public void OnItemTypeSelected(TreeNode node)
        { 
            _model.SetSelectedNode(node);
        }

        public void ReplaceDragObject(object orig,ref object replace)
        {
            IxGeoItemTypeProperties myItem = this._model.GetCurrentProperties();
            if (myItem != null)
            {
                replace = myItem;
            }
            else
            {
                // If the model has no current properties, the drag keeps the original object.
                replace = orig;
            }
        }

        [EventPublication("GeoDragDropStarted", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> eventStartDragDrop;

        [EventPublication("GeoDragDropEnded", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> eventEndDragDrop;

        public void StartDragDrop()
        {
            eventStartDragDrop(this, new EventArgs());
        }

        public void EndDragDrop()
        {
            eventEndDragDrop(this, new EventArgs());
        }

        #region Dependency Service

        private IGEService _geService;

        private IxGeoItemTypeModel _model;

        [ServiceDependency]
        public IGEService GeService
        {
            set
            {
                this._geService = value;
                _model = this._geService.GeTypeModel;
            }
        }

        [EventSubscription("OnGeoFileLoaded", Thread = ThreadOption.UserInterface)]
        public void OnGeoFileLoaded(object sender, System.EventArgs e)
        {
            // The model is read from the service again so the presenter follows whichever model
            // the service holds after the load.
            _model = this._geService.GeTypeModel;
            if (this._model.RootNode != null)
            {
                View.SetRootNode(_model.RootNode);
            }
        }

        #endregion
    }
}
