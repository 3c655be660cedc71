/*
 * Presenter that links a tree view of geo items to an item model taken from an injected service.
 * View actions such as create, duplicate, delete, cut, copy, move, rename and drag are passed to
 * the model, and the presenter then either reloads the tree from the model's root node or
 * refocuses the model's last node. Selection stores the node in the model, switches toolbar
 * buttons by node type and publishes a global event. Selection and property events from other
 * senders refresh the tree, while its own are ignored. The service setter must run before any
 * other member, because it fills both fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
  public class GeoItemTreeViewPresenter : Presenter<IGeoItemTreeView>
  {
    private IGEService _geoService;
    /// <summary>
    /// Taken from the service's item model when the service is injected; every method reads it, so
    /// it is null until the setter has run.
    /// </summary>
    private IxGeoItemModel _geoItemModel;

    #region Presenter methods

    /// <summary>
    /// Shows the model's tree only if a root exists, so an empty model leaves the view unchanged.
    /// </summary>
    public override void OnViewReady()
    {
      if (_geoItemModel.RootNode != null)
      {
        View.SetRootNode(_geoItemModel.RootNode);
      }

      base.OnViewReady();
    }

    public void UpdateView()
    {
      if (_geoItemModel.RootNode != null)
      {
        View.SetRootNode(_geoItemModel.RootNode);
      }
    }

    /// <summary>
    /// Runs ItemSelected on the model's last node, which also resets the buttons and publishes the
    /// selection event.
    /// </summary>
    public void UpdateFocus()
    {
      View.SetFocus(_geoItemModel.LastNode);
      ItemSelected(_geoItemModel.LastNode);

    }


    #endregion


    #region Publish Subscribe methods

    [EventPublication("GeoEditOnItemSelected", 
        PublicationScope.Global)]
    public event EventHandler<EventArgs<TreeNode>> sendEventItemSelected;

    [EventPublication("GeoEditOnPropertyUpdated", 
        PublicationScope.Global)]
    public event EventHandler<EventArgs<bool>> sendEventOnPropertyUpdated;

    [EventSubscription("GeoEditOnItemSelected", 
        ThreadOption.UserInterface)]
    public void OnItemSelected(object sender, EventArgs<TreeNode> e)
    {
      // Skipping events this presenter raised itself stops it from refreshing its own tree after
      // every selection or rename it publishes.
      if (this != sender)
      {
        View.UpdateTree();
      }
    }

    [EventSubscription("GeoEditOnPropertyUpdated",
        ThreadOption.UserInterface)]
    public void OnPropertyUpdated(object sender, EventArgs<bool> e)
    {
      if (this != sender)
      {
        View.UpdateTree();
      }
    }

    [EventSubscription("GeoEditOnItemsSelected", ThreadOption.UserInterface)]
    public void OnItemSelected(object sender, EventArgs<List<TreeNode>> e)
    {
 
    }

    #endregion
    #region IXGeoPropertyView method

    public void ChangeName(string name)
    {
      // The model is renamed first, so listeners of the event below and the reload that follows
      // both see the new name.
      _geoItemModel.RenameNode(View.SelectedNode, name);
      
      sendEventOnPropertyUpdated(this, new EventArgs<bool>(true));

      UpdateView();

    }

    public bool ValidateName(string name)
    {
      return true;
    }

    #endregion

    #region IXJumpToView methods

    public void Duplicate()
    {
      // Neither an empty selection nor the root node is copied; the model receives the whole
      // multi-selection, not just the focused node.
      if (View.SelectedNode != null && View.SelectedNode != _geoItemModel.RootNode)
      {
        _geoItemModel.Copy(View.SelectedNodes);
        UpdateFocus();
      }
    }

    public void JumpTo()
    {
      // Set model selected (current) treenode

      TreeNode node = View.SelectedNode;

      // The node must be stored in the model first, because GetCurrentProperties reads the
      // selected node; the camera moves only when that node has properties.
      _geoItemModel.SetSelectedNode(node);
      
      IxGeoItemProperties curProp = _geoItemModel.GetCurrentProperties();

      if (curProp != null)
      {
        _geoService.GeWidget.SetCamera(curProp.CameraInfo);
      }
    }

    public void HideItem()
    { }

    public void ShowItem()
    { }

    #endregion

    #region IxGeoTreeMenuView methods

    public void CreateItemOrView()
    {
      // Only view and item nodes lead to creation; for any other node type nothing happens.
      eGeoTreeNodeType type = _geoItemModel.NoteType(View.SelectedNode);

      if (type == eGeoTreeNodeType.eView)
      {
        CreateView();
      }
      else if (type == eGeoTreeNodeType.eItem)
      {
        CreateItem();
      }
    }

    public void CreateItem()
    {
      // If no item type is current in the type model, the new item keeps empty type id and name.
      string id = "";
      string name = "";

      IxGeoItemTypeProperties itemProp = _geoService.GeTypeModel.GetCurrentProperties();

      if (itemProp != null)
      {
        id = itemProp.Id;
        name = itemProp.Name;
      }

      GeoItemProperties prop = new GeoItemProperties();

      prop.TypeId = id;
      prop.TypeName = name;

      _geoItemModel.CreateNode(View.SelectedNode, prop);

      UpdateFocus();
    }

    public void CreateView()
    {
      _geoItemModel.CreateNode(View.SelectedNode, new GeoViewProperties());
      UpdateFocus();
    }

    public void DeleteItem()
    {
      _geoItemModel.Delete(View.SelectedNode);
      UpdateFocus();
    }

    public void CopyItem()
    {
      _geoItemModel.Copy(View.SelectedNode);
    }

    public void PasteItem()
    {
      UpdateFocus();

    }

    public void CutItem()
    {
      _geoItemModel.Cut(View.SelectedNode);
      UpdateView();
    }

    #endregion

    #region Implements IxGeoTreeDragAndDropHelper

    /// <summary>
    /// The model takes the new parent first and the moved node second, the reverse of this method's
    /// parameters.
    /// </summary>
    public void MoveItem(TreeNode node, TreeNode NewParent)
    {
      _geoItemModel.MoveNode(NewParent, node);
      UpdateFocus();
    }

    public void MoveItems(TreeNode parent, IEnumerable<TreeNode> children)
    {
      
      _geoItemModel.MoveNodes(parent, children);
      UpdateFocus();
    }

    #endregion


    public void ItemSelected(TreeNode node)
    {
      if (node != null)
      {
        _geoItemModel.SetSelectedNode(node);

        eGeoTreeNodeType type = _geoItemModel.NoteType(node);

        // Button table by node type: root allows duplicate and delete but not a new element; item
        // allows all; view allows a new element only; any other type or a null node allows only
        // KML. KML stays enabled in every case.
        if (type == eGeoTreeNodeType.eRoot)
        {
          View.EnableNewDuplicateButton(true);
          View.EnableNewElementButton(false);
          View.EnableKmlButton(true);
          View.EnableDeleteElementButton(true);
        }
        else if (type == eGeoTreeNodeType.eItem)
        {
          View.EnableNewDuplicateButton(true);
          View.EnableNewElementButton(true);
          View.EnableKmlButton(true);
          View.EnableDeleteElementButton(true);
        }
        else if (type == eGeoTreeNodeType.eView)
        {
          View.EnableNewDuplicateButton(false);
          View.EnableNewElementButton(true);
          View.EnableKmlButton(true);
          View.EnableDeleteElementButton(false);
        }
        else
        {
          View.EnableNewDuplicateButton(false);
          View.EnableNewElementButton(false);
          View.EnableKmlButton(true);
          View.EnableDeleteElementButton(false);
        }

      }
      else
      {
        View.EnableNewDuplicateButton(false);
        View.EnableNewElementButton(false);
        View.EnableKmlButton(true);
        View.EnableDeleteElementButton(false);
      }

      //raise eventPublication
      sendEventItemSelected(this, new EventArgs<TreeNode>(node));

    }

    #region IxGeoDragAndDropHelper

    public void OnItemDrag(object obj)
    {
      // Only a dragged item type creates an item, placed under the selected node; other dragged
      // objects are ignored.
      if (obj is IxGeoItemTypeProperties)
      {
        CreateItem();
      }
    }

    public void ReplaceDragItem(object item, ref object replacedobject)
    {
      // The dragged object is replaced by the properties of the node selected in the view, stored
      // in the model first so GetCurrentProperties reads that node.
      _geoItemModel.SetSelectedNode(View.SelectedNode);
      IxGeoItemProperties prop = _geoItemModel.GetCurrentProperties();
      

      replacedobject = prop;
    }

    public bool CanDragItem(object obj)
    {
      // Item types and tree nodes may be dragged; anything else is refused.
      if (obj is IxGeoItemTypeProperties)
      {
        return true;
      }
      else if (obj is TreeNode)
      {
        return true;
      }
      else
        return false;
    }

    #endregion

    public override void OnCloseView()
    {
      base.CloseView();
    }

    /// <summary>
    /// Injected by the CompositeUI container; setting it also caches the service's item model.
    /// </summary>
    [ServiceDependency]
    public IGEService GeoService
    {
      set
      {
        _geoService = value;
        _geoItemModel = _geoService.GeItemModel;
      }
    }


  }
}
