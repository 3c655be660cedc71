using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Microsoft.Practices.CompositeUI;
using System.Xml;
using EARTHLib; //KML Specific Library


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// Shows a KML file as a tree and lets the user import selected nodes or drag objects and
    /// folders out of it.
    /// </summary>
    public class GeoKmlViewPresenter : Presenter<IGeoKmlView>
    {
        #region View Functions and State Handlers

        public override void OnViewReady()
        {
            base.OnViewReady();
           
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Every change to the model in this class ends here, so the view is rebuilt from the
        /// model's current root.
        /// </summary>
        public void UpdateView()
        {
            this.View.SetRootNode(_model.RootNode);
        }

        public void OnLoadKml()
        {
            //Our filename was obtained from the file manager and now we pass it into the model to do the outstanding get done
            //Order of operation for pass off is
            //1) View query the user for filename, saves it to "_filename"
            _filename = View.GetFileName();
            //2) The model is told to open the given file as a kml element
            _model.OpenKmlFile(_filename);
            //3) the model generates a tree
            UpdateView();
            //4) the tree is provided to the View, where the View builds itself with the tree's data
                //handled in step 3.  UpdateView members handles a 2 to 3 to 4 sequence.

        }

        public void OnCloseKml()
        {
            // Closes the file last opened by OnLoadKml. _filename is still empty if nothing was
            // loaded.
            _model.CloseKmlFile(_filename);
            UpdateView();
        }

        public void ImportKmlNodes()
        {
            _model.ImportNode(View.GetSelectedNodes());
            UpdateView();
        }

        #region Drag and Drop Handling

        /// <summary>
        /// Only Object and Folder nodes can be dragged. Any other node type, including one added
        /// later, is refused.
        /// </summary>
        public bool CanDrag(TreeNode node)
        {
            eKmlNodeType type = _model.GetNodeType(node);

            switch (type)
            {
                case eKmlNodeType.Object:
                     return true;

                case eKmlNodeType.Folder:
                       return true;

                default:
                       return false; 
            }
        }

        /// <summary>
        /// Drop targets get either an XmlElement or the TreeNode itself, so they must handle both
        /// types.
        /// </summary>
        public object ReplaceDragObject(TreeNode node)
        {
            XmlElement newElement = _model.GetElement(node);
            if(newElement != null)
            {
                return newElement;
            }
            else
            {
                return node;
            }
        }
#endregion
    #endregion

        #region Dependency Service Elements

        private IGEService _geService;

        private IxKmlModel _model;

        /// <summary>
        /// Every handler uses _model without a null check, so the service must be injected before
        /// the view raises any action.
        /// </summary>
        [ServiceDependency]
        public IGEService GeService
        {
            set
            {
                this._geService = value;
                _model = this._geService.KmlModel;
            }
        }

        private string _filename = "";

        #endregion
       
    }
}
