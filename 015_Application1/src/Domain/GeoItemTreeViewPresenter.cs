/*
 * Presents the geo item tree. Tree actions from the view go to the item model taken from the
 * injected service, and the view is then redrawn or refocused. After most edits, focus moves to
 * the model's last node and ItemSelected runs; it sets the toolbar buttons by node type and
 * publishes the global selection event. Events from other publishers for selection, property
 * changes, undo/redo and file loading come in through event-broker subscriptions and redraw the
 * tree. The GeoService setter must run before any other member, because it supplies both the
 * service and the model that nearly every method uses.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Xml;


using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemTreeViewPresenter : Presenter<IGeoItemTreeView>
    {
        /// <summary>
        /// Set through GeoService. It supplies the type model for new items and the widget whose
        /// camera JumpTo moves.
        /// </summary>
        private IGEService _geoService;
        /// <summary>
        /// Read from _geoService.GeItemModel when the service is set. Every tree edit, selection
        /// and node-type query goes through it.
        /// </summary>
        private IxGeoItemModel _geoItemModel;

        public override void OnViewReady()
        {
            base.View.SetRootNode(_geoItemModel.RootNode);
            base.OnViewReady();
        }
        public void UpdateView()
        {
            // With no root in the model, the view keeps the tree it already shows.
            if(_geoItemModel.RootNode != null)
                base.View.SetRootNode(_geoItemModel.RootNode);
        }

        public void UpdateFocus()
        {
            // Focuses the node the model reports as last, then treats it as a fresh selection, so
            // the buttons and the published selection event follow that node.
            base.View.SetFocus(_geoItemModel.LastNode);
            this.ItemSelected(_geoItemModel.LastNode);
        }

        /// <summary>
        /// This presenter also subscribes to this topic in OnItemSelected.
        /// </summary>
        [EventPublication("GeoEditOnItemSelected", PublicationScope.Global)]
        public event EventHandler<Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeNode>> sendEventItemSelected;

        [EventPublication("GeoEditOnPropertyUpdated", PublicationScope.Global)]
        public event EventHandler<Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool>> sendEventOnPropertyUpdated;

        /// <summary>
        /// Receives this presenter's own publications as well as those of others. The sender check
        /// skips the redraw for its own, because its view already shows that selection.
        /// </summary>
        [EventSubscription("GeoEditOnItemSelected", ThreadOption.UserInterface)]
        public void OnItemSelected(object sender, Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeNode> e)
        {
            try
            {
                if(this != sender)
                    base.View.UpdateTree();
            }
            catch (Exception ex)
            {
                string sTest = ex.Message;

                // Errors are shown to the user with message and stack trace instead of being
                // rethrown to the event broker.
                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnItemSelected");
            }
        }

        [EventSubscription("GeoEditOnPropertyUpdated", ThreadOption.UserInterface)]
        public void OnPropertyUpdated(object sender, Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool> e)
        {
            try
            {
                // As in OnItemSelected, the presenter's own property events, such as the one
                // ChangeName sends, do not redraw here.
                if (this != sender)
                    base.View.UpdateTree();
            }
            catch (Exception ex)
            {
                string sTest = ex.Message;

                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnPropertyUpdated");
            }
        }

        [EventSubscription("GeoUndoRedo", ThreadOption.UserInterface)]
        public void OnGeoUndoRedo(object sender, System.EventArgs e)
        {
            try
            {
                // Undo or redo may change any part of the tree, so the whole root is handed to the
                // view again.
                UpdateView();
            }
            catch (Exception ex)
            {
                string sTest = ex.Message;

                Siemens.Energy.Siguard.Engineer.Common.Library.ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnGeoUndoRedo");
            }
        }

        public ImageList ImageList()
        {
            // Falls back to a new empty list while no model has been set.
            if(_geoItemModel != null)
                return _geoItemModel.ImageList;
            else
                return new ImageList();
        }

        public void ChangeName(string name)
        {
            // Renames the view's selected node, notifies other subscribers, then redraws.
            _geoItemModel.RenameNode(base.View.SelectedNode, name);
            sendEventOnPropertyUpdated(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<bool>(true));
            UpdateView();
        }

        public bool ValidateName(string name)
        {
            // Accepts any non-empty name; a name of one space still returns true.
            if (String.IsNullOrEmpty(name))
                return false;

            return true;
        }

        public void Duplicate()
        {
            if (base.View.SelectedNode == null)
                return;

            // Nodes whose image key begins with "Folder" are treated as layers and refused;
            // IndexOf returning 0 means the key starts with that text.
            if (base.View.SelectedNode.ImageKey.ToString().IndexOf("Folder") == 0)
            {
                MessageBox.Show("It is not possible to duplicate a layer.", "Information");
                return;
            }

            // The root is never duplicated. Any other node is copied and pasted into its own
            // parent with order -1, the same value OnItemDrag passes when it has no sibling
            // position.
            if (base.View.SelectedNode != _geoItemModel.RootNode)
            {
                _geoItemModel.Copy(base.View.SelectedNode);
                _geoItemModel.Paste(base.View.SelectedNode.Parent, -1);
                UpdateFocus();
            }
        }

        public void JumpTo()
        {
            // Moves the camera to the camera info of whatever the model treats as current.
            IxGeoItemProperties props = _geoItemModel.GetCurrentProperties();
            _geoService.GeWidget.SetCamera(props.CameraInfo);
        }
        
        public void HideItem()
        {
        }

        public void ShowItem()
        {
        }

        public void CreateItemOrView()
        {
            // A root gets a new view and a view gets a new item; any other node type creates
            // nothing.
            eGeoTreeNodeType lType = _geoItemModel.NoteType(base.View.SelectedNode);
            if (lType == eGeoTreeNodeType.eRoot)
                CreateView();
            else if(lType == eGeoTreeNodeType.eView)
                CreateItem();
        }

        public void CreateItem()
        {
            // Type id and name stay empty when the type model has no current selection, so the
            // item is still created, with blank type fields.
            string itemId = "";
            string itemName = "";
            
            IxGeoItemTypeProperties lTypeProp = _geoService.GeTypeModel.GetCurrentProperties();
            if (lTypeProp != null)
            {
                itemId = lTypeProp.Id;
                itemName = lTypeProp.Name;
            }

            GeoItemProperties iProp = new GeoItemProperties();
            iProp.TypeId = itemId;
            iProp.TypeName = itemName;
            _geoItemModel.CreateNode(base.View.SelectedNode, iProp);
            UpdateFocus();
        }

        /// <summary>
        /// Used by drag and drop. A dropped type is used first, then the type model's current one;
        /// with neither, the type fields are empty strings.
        /// </summary>
        public void CreateItem(TreeNode Parent, IxGeoItemTypeProperties TypeProps)
        {
            string itemId = "";
            string itemName = "";

            if (TypeProps == null)
                TypeProps = _geoService.GeTypeModel.GetCurrentProperties();

            if (TypeProps != null)
            {
                itemId = TypeProps.Id;
                itemName = TypeProps.Name;
            }

            GeoItemProperties iProp = new GeoItemProperties();
            iProp.TypeId = itemId;
            iProp.TypeName = itemName;
            _geoItemModel.CreateNode(Parent, iProp);
            UpdateFocus();
        }

        public void CreateView()
        {
            _geoItemModel.CreateNode(base.View.SelectedNode, new GeoViewProperties());
            UpdateFocus();
        }

        public void DeleteItem()
        {
            _geoItemModel.Delete(base.View.SelectedNode);
            UpdateFocus();
        }

        /// <summary>
        /// Only hands the node to the model; this method does not redraw or change focus.
        /// </summary>
        public void CopyItem()
        {
            _geoItemModel.Copy(base.View.SelectedNode);
        }

        public void CopyItem(TreeNode node)
        {
            _geoItemModel.Copy(node);
        }

        public void PasteItem(int order)
        {
            _geoItemModel.Paste(base.View.SelectedNode, order);
            UpdateFocus();
        }

        public void PasteItem(TreeNode node, int order)
        {
            _geoItemModel.Paste(node, order);
            UpdateFocus();
        }
        

        public void CutItem()
        {
            // Unlike paste or move, cutting redraws the tree but neither moves focus nor publishes
            // a selection.
            _geoItemModel.Cut(base.View.SelectedNode);
            UpdateView();
        }

        public void MoveItem(TreeNode node, TreeNode NewParent, int order)
        {
            // The model takes the new parent first and the moved node second, the reverse of this
            // method's parameter order.
            _geoItemModel.MoveNode(NewParent, node, order);
            UpdateFocus();
        }

        public void MoveItems(TreeNode parent, System.Collections.Generic.IEnumerable<TreeNode> children)
        {
            _geoItemModel.MoveNodes(parent, children);
            UpdateFocus();
        }

        public void ItemSelected(TreeNode node)
        {
            if (node != null)
            {
                _geoItemModel.SetSelectedNode(node);
                eGeoTreeNodeType iValue = _geoItemModel.NoteType(node);
                // Only item nodes enable duplicate and delete. Every case, including a null node,
                // enables KML and disables the new-element button.
                if (iValue == eGeoTreeNodeType.eItem)
                {
                    base.View.EnableNewDuplicateButton(true);
                    base.View.EnableNewElementButton(false);
                    base.View.EnableKmlButton(true);
                    base.View.EnableDeleteElementButton(true);
                }
                else if (iValue == eGeoTreeNodeType.eView)
                {
                    base.View.EnableNewDuplicateButton(false);
                    base.View.EnableNewElementButton(false);
                    base.View.EnableKmlButton(true);
                    base.View.EnableDeleteElementButton(false);
                }
                else if (iValue == eGeoTreeNodeType.eRoot)
                {
                    base.View.EnableNewDuplicateButton(false);
                    base.View.EnableNewElementButton(false);
                    base.View.EnableKmlButton(true);
                    base.View.EnableDeleteElementButton(false);
                }
                else
                {
                    base.View.EnableNewDuplicateButton(false);
                    base.View.EnableNewElementButton(false);
                    base.View.EnableKmlButton(true);
                    base.View.EnableDeleteElementButton(false);
                }
            }
            else
            {
                base.View.EnableNewDuplicateButton(false);
                base.View.EnableNewElementButton(false);
                base.View.EnableKmlButton(true);
                base.View.EnableDeleteElementButton(false);
            }
            // Published on every call, including for a null node, after the button state has been
            // set.
            this.sendEventItemSelected(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeNode>(node));
        }

        [EventPublication("GeoDragDropStarted", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> eventStartDragDrop;

        [EventPublication("GeoDragDropEnded", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> eventEndDragDrop;

        public void StartDragDrop()
        {
            eventStartDragDrop(this, new System.EventArgs());
        }

        public void EndDragDrop()
        {
            eventEndDragDrop(this, new System.EventArgs());
        }

        public void OpenKml()
        {
            // Runs the command registered in the work item under "KML_OpenFile".
            base.WorkItem.Commands["KML_OpenFile"].Execute();
        }

        public void OnItemDrag(System.Windows.Forms.IDataObject obj, TreeNode node, eGeoDragAction eAction)
        {
            // Dropping onto an item means inserting beside it: iPos becomes the item's index among
            // its siblings, and the target becomes its parent. For example, dropping on the third
            // child of a view gives iPos 2 with the view as target. Other targets keep iPos -1.
            eGeoTreeNodeType newType = _geoItemModel.NoteType(node);
            int iPos = -1;
            if (newType == eGeoTreeNodeType.eItem)
            {
                iPos = node.Parent.Nodes.IndexOf(node);
                node = node.Parent;
            }

            // The type of data in the drag object picks the branch: a dragged type creates an
            // item, while an existing item or view is copied or moved from View.DraggedNode.
            if(obj.GetDataPresent(typeof(GeoItemTypeProperties)))
            {
                if (eAction == eGeoDragAction.Create)
                {
                    CreateItem(node, (IxGeoItemTypeProperties)obj.GetData(typeof(GeoItemTypeProperties)));
                }
                else if (eAction == eGeoDragAction.Copy)
                {
                    CreateItem(node, (IxGeoItemTypeProperties)obj.GetData(typeof(GeoItemTypeProperties)));
                }    
            }
            else if(obj.GetDataPresent(typeof(GeoItemProperties)))
            {
                if (eAction == eGeoDragAction.Copy)
                {
                    CopyItem(View.DraggedNode);
                    // Pasting at iPos places the copy at the dropped-on item's index.
                    PasteItem(node, iPos);
                }
                else if (eAction == eGeoDragAction.Move)
                    MoveItem(View.DraggedNode, node, iPos);
                else if (eAction == eGeoDragAction.Create)
                    CreateItem(node, null);
            }
            else if (obj.GetDataPresent(typeof(GeoViewProperties)))
            {
                if (eAction == eGeoDragAction.Copy)
                {
                    CopyItem(View.DraggedNode);
                    PasteItem(node, -1);
                }
                else if (eAction == eGeoDragAction.Move)
                    MoveItem(View.DraggedNode, node, iPos);
                else if (eAction == eGeoDragAction.Create)
                {
                    CopyItem(View.DraggedNode);
                    PasteItem(node, -1);
                }
            }
            else if (obj.GetDataPresent(typeof(ListView.SelectedListViewItemCollection)))
            {
                if (newType == eGeoTreeNodeType.eItem)
                {
                    ListView.SelectedListViewItemCollection coll = (ListView.SelectedListViewItemCollection)obj.GetData(typeof(ListView.SelectedListViewItemCollection));
                }
            }
            else if(obj.GetDataPresent(typeof(XmlElement)))
            {
                XmlElement kml = (XmlElement)obj.GetData(typeof(XmlElement));
                // The KML goes under the view's selected node, not under the drop target worked
                // out above.
                _geoItemModel.ImportKml(base.View.SelectedNode, kml);
            }
        }

        public void ReplaceDragItem(object item, ref object replacedobject)
        {
            // Swaps the dragged TreeNode for its model properties, so the drag data carries the
            // properties object that CanDragItem and OnItemDrag test by type.
            IxGeoItemProperties ItemProps = _geoItemModel.GetProperties((TreeNode) item);
            replacedobject = ItemProps;
        }                
        
        /// <summary>
        /// Returns whether a drop on node is allowed, and through CanCopy whether it may be a copy.
        /// Dragged types may go on any node that has properties. Existing items may go on views or
        /// items and may be copied; views may go on views or the root; list selections may go only
        /// on items. A target without model properties accepts nothing.
        /// </summary>
        public bool CanDragItem(System.Windows.Forms.IDataObject obj, TreeNode node, out bool CanCopy)
        {
            CanCopy = false;
            if (node != null && obj != null)
            {
                IxGeoItemProperties ItemProps = _geoItemModel.GetProperties(node);
                eGeoTreeNodeType newType = _geoItemModel.NoteType(node);
                if (ItemProps != null)
                {
                    if (obj.GetDataPresent(typeof(GeoItemTypeProperties)))
                        return true;
                    else if(obj.GetDataPresent(typeof(GeoItemProperties)))
                    {
                        CanCopy = true;
                        if (newType == eGeoTreeNodeType.eView)
                            return true;
                        else if (newType == eGeoTreeNodeType.eItem)
                            return true;
                        else if (newType == eGeoTreeNodeType.eRoot)
                            return false;
                    }
                    else if(obj.GetDataPresent(typeof(GeoViewProperties)))
                    {
                        if (newType == eGeoTreeNodeType.eView)
                            return true;
                        else if(newType == eGeoTreeNodeType.eRoot)
                            return true;
                    }
                    else if (obj.GetDataPresent(typeof(ListView.SelectedListViewItemCollection)))
                    {
                        if (newType == eGeoTreeNodeType.eItem)
                            return true;
                    }
                }
            }

            return false;
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        [ServiceDependency]
        public IGEService GeoService
        {
            set
            {
                _geoService = value;
                // Also reads the service's item model, so this must run before the view is ready
                // or any action is called.
                _geoItemModel = _geoService.GeItemModel;
            }
        }

        [EventSubscription("OnGeoFileLoaded", ThreadOption.UserInterface)]
        public void OnGeoFileLoaded(object sender, System.EventArgs e)
        {
            // A newly loaded file replaces the tree, so the root is shown again.
            UpdateView();
        } 
    }
}
