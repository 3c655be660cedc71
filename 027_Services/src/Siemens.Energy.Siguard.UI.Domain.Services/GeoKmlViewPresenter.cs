/*
 * Presents a KML tree whose model comes from the injected GE service. Load, close and import each
 * change the model and then refresh the view by passing it the model's root node.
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
    public class GeoKmlViewPresenter :Presenter<IGeoKmlView>
    {
        private IGEService _geService;
        private IxKmlModel _model;
        /// <summary>
        /// Keeps the name from the latest load so that OnCloseKml closes that same file; each load
        /// overwrites it.
        /// </summary>
        private string _filename="";

        #region Override Presenter

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        #endregion

        #region Commands

        public void UpdateView()
        {
            // There is no null check here; whatever root the model holds is passed to the view.
            View.SetRootNode(_model.RootNode);
        }

        public void OnLoadKml()
        {
            _filename = View.GetFileName();
            _model.OpenKmlFile(_filename);
            UpdateView();
        }

        public void OnCloseKml()
        {
            _model.CloseKmlFile(_filename);
            UpdateView();
        }

        public void ImportKmlNodes()
        {
            // All nodes selected in the view go to the model in one call.
            _model.ImportNode(View.GetSelectedNodes());
            UpdateView();
        }

        #endregion

        #region Service Dependencies
        [ServiceDependency]
        public IGEService GeService
        {
            set
            {
                _geService = value;
                _model = _geService.KmlModel;
            }
        }
        #endregion
    }
}
