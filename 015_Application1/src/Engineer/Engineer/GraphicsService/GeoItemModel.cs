/*
 * Keeps a WinForms tree of geographic views and items in step with a GeoConfig, and turns tree
 * actions into edits of that configuration. GeoItemModel owns a GeoTreeNode tree that mirrors the
 * configuration's root view. Each edit (create, move, cut, paste, delete, rename, property update,
 * map drag) first finds the GeoTreeNode behind a TreeNode or an id. It then calls the matching
 * GeoConfig method with UserEdit as the reason, and most edits then call Reload so the tree picks
 * up the changed configuration. GeoTreeNode pairs one TreeNode with a view or an item, matches
 * children by id on reload, and sets icon and tooltip from validation. Reload must run before the
 * other methods, since they dereference _rootNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.GraphicsService.Resources;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemModel : IxGeoItemModel
    {
        /// <summary>
        /// Configuration that every edit is sent to and that Reload reads the tree and the image
        /// list from.
        /// </summary>
        private GeoConfig _geoConfig;
        /// <summary>
        /// Root of the mirror tree; null until a Reload finds a root view, and null again after
        /// Clear.
        /// </summary>
        private GeoTreeNode _rootNode;
        /// <summary>
        /// Node that GetCurrentProperties and the type-based CreateNode act on; set by
        /// SetSelectedNode and moved by the create, move, paste and delete methods.
        /// </summary>
        private GeoTreeNode _selectedNode;

        /// <summary>
        /// Clipboard for Copy, Cut and Paste; every Copy or Cut clears it first, so it holds only
        /// the latest batch.
        /// </summary>
        private List<GeoTreeNode> _copyNodes = new List<GeoTreeNode>();
        /// <summary>
        /// Image list for the tree view; its keys must match the keys that createTreeNode and
        /// validate write into ImageKey and SelectedImageKey.
        /// </summary>
        private ImageList _imList = new ImageList();

        public GeoItemModel(GeoConfig config)
        {
            _geoConfig = config;
        }

        /// <summary>
        /// Refills the image list before touching the tree, so the "ErrorConfiguration" key used by
        /// validate and each type's own image keys exist when nodes are validated. The first call
        /// with a root view builds the tree. Later calls reload it in place, so existing TreeNode
        /// and GeoTreeNode objects are kept where their ids still match. A null RootView leaves the
        /// tree as it is.
        /// </summary>
        public void Reload()
        {
            _imList.Images.Clear();
            _imList.Images.Add("ErrorConfiguration", GraphicResources.CRITICAL);
            foreach (IxGeoItemType type in _geoConfig.GeoItemTypes)
            {
                for (int i = 0; i < type.Properties.Images.Images.Count; i++)
                {
                    _imList.Images.Add(type.Properties.Images.Images.Keys[i], type.Properties.Images.Images[i]);
                }
            }
            if (_geoConfig.RootView != null)
            {
                if (_rootNode == null)
                {
                    _rootNode = new GeoTreeNode(_geoConfig.RootView);
                }
                else
                {
                    _rootNode.Reload(_geoConfig.RootView);
                }
            }
        }
        /// <summary>
        /// Drops the tree and the selection but keeps the image list and the clipboard; the next
        /// Reload builds new TreeNode objects.
        /// </summary>
        public void Clear()
        {
            _rootNode = null;
            _selectedNode = null;
        }

        public ImageList ImageList
        {
            get { return _imList; }
        }
        /// <summary>
        /// Null before the first successful Reload and after Clear.
        /// </summary>
        public TreeNode RootNode
        {
            get
            {
                if (_rootNode != null)
                {
                    return _rootNode.Node;
                }
                return null;
            }
        }

        public TreeNode LastNode
        {
            get
            {
                return _selectedNode.Node;
            }
        }
        /// <summary>
        /// Returns eInvalid when the node is not in the tree; a null node also gives eInvalid,
        /// because FindChild returns null for it.
        /// </summary>
        public eGeoTreeNodeType NoteType(TreeNode node)
        {
            GeoTreeNode findNode = _rootNode.FindChild(node);
            if(findNode != null)
                return findNode.TreeType;
            return eGeoTreeNodeType.eInvalid;
        }
        /// <summary>
        /// A node not found in the tree leaves the current selection unchanged.
        /// </summary>
        public void SetSelectedNode(TreeNode node)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if (treeNode != null)
            {
                _selectedNode = treeNode;
            }
        }

        /// <summary>
        /// The parent must map to a node with a view, because its view properties become the
        /// container. After Reload, the selection is looked up by the id on the returned item,
        /// across the whole tree.
        /// </summary>
        public void CreateNode(TreeNode parent, IxGeoItemProperties properties)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(parent);
            if (treeNode != null)
            {
                // -1 is passed as the order, the same value the other append-style create and move
                // calls use.
                IxGeoItem item = _geoConfig.CreateItem(properties, treeNode.View.Properties, -1, eProjectUpdateReason.UserEdit);
                if(item != null)
                {
                    Reload();
                    _selectedNode = _rootNode.FindNode(item.Properties.Id);
                }
            }
        }
        /// <summary>
        /// Same flow as the item overload, but the created view is used without a null check before
        /// its id is read.
        /// </summary>
        public void CreateNode(TreeNode parent, IxGeoViewProperties properties)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(parent);
            if (treeNode != null)
            {
                IxGeoView view = _geoConfig.CreateView(properties, treeNode.View.Properties, -1, eProjectUpdateReason.UserEdit);
                Reload();
                _selectedNode = _rootNode.FindNode(view.Properties.Id);
            }
        }
     
        /// <summary>
        /// Only the configuration is changed directly; the displayed tree is rebuilt from it by
        /// Reload. order is passed as the position under the new parent.
        /// </summary>
        public void MoveNode(TreeNode parent, TreeNode node, int order)
        {
            GeoTreeNode oldTreeNode = _rootNode.FindChild(node);
            GeoTreeNode newtreeNode = _rootNode.FindChild(parent);

            if (oldTreeNode != null && newtreeNode != null)
            {
                if (oldTreeNode.View != null)
                {
                    _geoConfig.MoveView(oldTreeNode.View.Properties, newtreeNode.View.Properties, eProjectUpdateReason.UserEdit,order);
                }
                else if (oldTreeNode.Item !=null)
                {
                    _geoConfig.MoveItem(oldTreeNode.Item.Properties, newtreeNode.View.Properties, eProjectUpdateReason.UserEdit, order);
                }
                Reload();
                _selectedNode = oldTreeNode;
            }
        }
        /// <summary>
        /// Each node is detached from its old parent in the mirror tree before the configuration is
        /// told. Its Parent pointer is set to the target, but it is not added to the target's
        /// children. The single Reload after the loop builds the target's children from the
        /// configuration.
        /// </summary>
        public void MoveNodes(TreeNode parent, IEnumerable<TreeNode> nodes)
        {
            GeoTreeNode newtreeNode = _rootNode.FindChild(parent);
            foreach (TreeNode node in nodes)
            {
                GeoTreeNode oldTreeNode = _rootNode.FindChild(node);

                if (oldTreeNode != null && newtreeNode != null)
                {
                    oldTreeNode.Parent.RemoveChild(oldTreeNode);
                    oldTreeNode.Parent = newtreeNode;
                    if (oldTreeNode.View != null)
                    {
                        _geoConfig.MoveView(oldTreeNode.View.Properties, newtreeNode.View.Properties, eProjectUpdateReason.UserEdit, -1);
                    }
                    else if (oldTreeNode.Item != null)
                    {
                        _geoConfig.MoveItem(oldTreeNode.Item.Properties, newtreeNode.View.Properties, eProjectUpdateReason.UserEdit, -1);
                    }
                    _selectedNode = oldTreeNode;
                }
            }
            Reload();
        }
        /// <summary>
        /// Stores clones rather than the tree's own nodes, so Paste works on separate GeoTreeNode
        /// objects. Nodes not found in the tree are skipped.
        /// </summary>
        public void Copy(IEnumerable<TreeNode> nodes)
        {
            _copyNodes.Clear();
            foreach ( TreeNode node in nodes)
            {
                GeoTreeNode treeNode = _rootNode.FindChild(node);
                if (treeNode != null)
                {
                    GeoTreeNode newNode = treeNode.Clone();
                    _copyNodes.Add(newNode);
                }
            }
        }
        /// <summary>
        /// Single-node form of Copy, with the same clearing and cloning.
        /// </summary>
        public void Copy(TreeNode node)
        {
            _copyNodes.Clear();
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if (treeNode != null)
            {
                GeoTreeNode newNode = treeNode.Clone();
                _copyNodes.Add(newNode);
            }
        }

        /// <summary>
        /// Unlike Copy, keeps the original node objects: each is detached from its parent and then
        /// deleted from the configuration. No Reload follows; the TreeNode leaves the control
        /// through RemoveChild.
        /// </summary>
        public void Cut(IEnumerable<TreeNode> nodes)
        {
            _copyNodes.Clear();
            foreach (TreeNode node in nodes)
            {
                GeoTreeNode treeNode = _rootNode.FindChild(node);
                if (treeNode != null)
                {
                    treeNode.Parent.RemoveChild(treeNode);
                    _copyNodes.Add(treeNode);
                    if (treeNode.Item != null)
                        _geoConfig.DeleteItem(treeNode.Item.Properties, eProjectUpdateReason.UserEdit);
                    else
                        _geoConfig.DeleteView(treeNode.View.Properties, eProjectUpdateReason.UserEdit);
                }
            }
        }
        /// <summary>
        /// Single-node form of Cut; the node's Parent is dereferenced, so it must not be the root.
        /// </summary>
        public void Cut(TreeNode node)
        {
            _copyNodes.Clear();
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if (treeNode != null)
            {
                treeNode.Parent.RemoveChild(treeNode);
                _copyNodes.Add(treeNode);
                // what is cut leaves the configuration; a paste creates it again
                if (treeNode.Item != null)
                    _geoConfig.DeleteItem(treeNode.Item.Properties, eProjectUpdateReason.UserEdit);
                else
                    _geoConfig.DeleteView(treeNode.View.Properties, eProjectUpdateReason.UserEdit);
            }
        }
        /// <summary>
        /// Nodes without a parent (the root) are skipped. For the others, the selection falls back
        /// to the parent. The node is removed from the tree, then deleted from the configuration,
        /// and only then disposed. This order matters because Dispose nulls Item and View, which
        /// the delete calls still read. Reload runs once per deleted node.
        /// </summary>
        public void Delete(IEnumerable<TreeNode> nodes)
        {
            foreach( TreeNode node in nodes)
            {
                GeoTreeNode treeNode = _rootNode.FindChild(node);
                if (treeNode != null)
                {
                    if (treeNode.Parent != null)
                    {
                        _selectedNode = treeNode.Parent;

                        treeNode.Parent.RemoveChild(treeNode);
                    
                        if (treeNode.Item != null)
                        {
                            _geoConfig.DeleteItem(treeNode.Item.Properties, eProjectUpdateReason.UserEdit);
                        }
                        else
                        {
                            _geoConfig.DeleteView(treeNode.View.Properties, eProjectUpdateReason.UserEdit);
                        }
                        treeNode.Dispose();

                        Reload();
                    }
                }
            }

        }
        /// <summary>
        /// Single-node delete; unlike the list form, it checks View before Item.
        /// </summary>
        public void Delete(TreeNode node)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if(treeNode != null)
            {
                if (treeNode.Parent != null)
                {
                    _selectedNode = treeNode.Parent;
                    treeNode.Parent.RemoveChild(treeNode);
                    if (treeNode.View != null)
                    {
                        _geoConfig.DeleteView(treeNode.View.Properties, eProjectUpdateReason.UserEdit);
                    }
                    else if (treeNode.Item != null)
                    {
                        _geoConfig.DeleteItem(treeNode.Item.Properties, eProjectUpdateReason.UserEdit);
                    }
                    treeNode.Dispose();

                    Reload();
                }
            }
        }
        /// <summary>
        /// The element is imported into the given properties only if IsKmlProperty accepts it;
        /// otherwise nothing happens.
        /// </summary>
        public void ImportKml(IxGeoItemProperties properties, XmlElement element)
        {
            bool isMatch = _geoConfig.IsKmlProperty(element);
            if (isMatch)
            {
                _geoConfig.ImportKml(properties, element);
            }
        }
        /// <summary>
        /// Picks the import target from the selection. No node found gives the root view. The root
        /// or a view gives that view. An item gives the item itself when IsKmlProperty accepts the
        /// element, else the item's parent view. No Reload runs here.
        /// </summary>
        public void ImportKml(TreeNode selectedNode, XmlElement element)
        {
            GeoTreeNode node = _rootNode.FindChild(selectedNode);
            if (node == null)
            {
                _geoConfig.ImportKml(_rootNode.View.Properties, element);
            }
            else
            {
                if (node.TreeType == eGeoTreeNodeType.eRoot)
                {
                    _geoConfig.ImportKml(node.View.Properties, element);
                }
                else if (node.TreeType == eGeoTreeNodeType.eView)
                {
                    _geoConfig.ImportKml(node.View.Properties, element);
                }
                else if (node.TreeType == eGeoTreeNodeType.eItem)
                {
                    bool isMatch = _geoConfig.IsKmlProperty(element);
                    if (isMatch)
                    {
                        _geoConfig.ImportKml(node.Item.Properties, element);
                    }
                    else
                    {
                        _geoConfig.ImportKml(node.Parent.View.Properties, element);
                    }
                }
            }
        }
        /// <summary>
        /// Pasting onto an item redirects to its parent view, so pasted nodes become its siblings.
        /// Each clipboard node gets its own position: with order 2 and three clipboard nodes, they
        /// are created at 2, 3 and 4. Their children are created recursively with -1. The clipboard
        /// is not cleared afterwards. Reload runs even when no target was found.
        /// </summary>
        public void Paste(TreeNode parent, int order)
        {
            GeoTreeNode newTreeNode = _rootNode.FindChild(parent);

            if (newTreeNode != null && newTreeNode.TreeType == eGeoTreeNodeType.eItem)
            {
                newTreeNode = newTreeNode.Parent;
            }
            if (newTreeNode != null)
            {
                int currentOrder = order;
                foreach (GeoTreeNode node in _copyNodes)
                {
                    if (node.TreeType == eGeoTreeNodeType.eItem)
                    {
                        // Each id is set to an empty string before the create call; the same is
                        // done for every descendant in recursivePaste.
                        node.Item.Properties.Id = "";

                        _geoConfig.CreateItem(node.Item.Properties, newTreeNode.View.Properties, currentOrder, eProjectUpdateReason.UserEdit);
                    }
                    else
                    {
                        node.View.Properties.Id = "";
                        _geoConfig.CreateView(node.View.Properties, newTreeNode.View.Properties, currentOrder, eProjectUpdateReason.UserEdit);
                    }
                    foreach(GeoTreeNode childNode in node.Children)
                    {
                        recursivePaste(childNode, node);
                        // The selection points at the clipboard node itself, not at a node of the
                        // displayed tree.
                        _selectedNode = node;
                    }
                    currentOrder++;
                }
            }
            Reload();
        }
        /// <summary>
        /// Writes the name into the tree's own properties object and then sends it with leave set
        /// to true. The following Reload copies the name into the TreeNode's Name and Text.
        /// </summary>
        public void RenameNode(TreeNode node, string name)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if (treeNode != null)
            {
                if (treeNode.Item != null)
                {
                    treeNode.Item.Properties.Name = name;
                    _geoConfig.UpdateProperties(treeNode.Item.Properties, true, eProjectUpdateReason.UserEdit);
                }
                if (treeNode.View != null)
                {
                    treeNode.View.Properties.Name = name;
                    _geoConfig.UpdateProperties(treeNode.View.Properties, true, eProjectUpdateReason.UserEdit);
                }
                Reload();
            }
        }

        /// <summary>
        /// The item's properties are checked first; null when the node is unknown or holds neither
        /// an item nor a view.
        /// </summary>
        public IxGeoItemProperties GetProperties(TreeNode node)
        {
            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if(treeNode != null)
            {
                if (treeNode.Item != null)
                    return treeNode.Item.Properties;
                if (treeNode.View != null)
                    return treeNode.View.Properties;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetProperties, but on the selected node; null when nothing is selected.
        /// </summary>
        public IxGeoItemProperties GetCurrentProperties()
        {
            if (_selectedNode != null)
            {
                if (_selectedNode.Item != null)
                    return _selectedNode.Item.Properties;
                if (_selectedNode.View != null)
                    return _selectedNode.View.Properties;
            }
            return null;
        }
        /// <summary>
        /// The configuration is updated only when some node in the whole tree carries
        /// properties.Id. When none does, false is returned and GeoConfig is not called.
        /// </summary>
        public bool UpdateProperties(IxGeoItemProperties properties, bool leave)
        {
            bool updated = false;
            GeoTreeNode treeNode = _rootNode.FindNode(properties.Id);
            if (treeNode != null)
            {
                 _geoConfig.UpdateProperties(properties, leave, eProjectUpdateReason.UserEdit);

                Reload();
                updated = true;
            }
            return updated;
        }
        /// <summary>
        /// View overload with the same id check and return value.
        /// </summary>
        public bool UpdateProperties(IxGeoViewProperties properties, bool leave)
        {
            bool updated = false;
            GeoTreeNode treeNode = _rootNode.FindNode(properties.Id);
            if (treeNode != null)
            {
                _geoConfig.UpdateProperties(properties, leave, eProjectUpdateReason.UserEdit);

                Reload();
                updated = true;
            }
            return updated;
        }
        /// <summary>
        /// With no selection, the root is used. A selected node whose text contains "root" accepts
        /// only a type id containing "Folder1": for example, type "Pump" there shows the message
        /// and creates nothing. For an item selection, the item is created under the item's parent
        /// view. Every GPS point is added with AddCoordinate(1, …), and the selection moves to the
        /// new item.
        /// </summary>
        public void CreateNode(IxGeoItemTypeProperties properties, IEnumerable<IxGpsData> gpsData)
        {
            if(_selectedNode == null)
                _selectedNode = _rootNode;

            if (_selectedNode.Node.Text.IndexOf("root") >= 0 && properties.Id.IndexOf("Folder1") < 0)
            {
                string message = " You cannot place Elements directly under the root. ";

                MessageBox.Show(message);

            }
            else
            {
                if (_selectedNode != null)
                {
                    GeoTreeNode node = _selectedNode;
                    if (_selectedNode.TreeType == eGeoTreeNodeType.eItem)
                    {
                        node = _selectedNode.Parent;
                    }
                    if (node != null && properties.Id != "Folder1")
                    {
                        GeoItemProperties itemProperties = new GeoItemProperties();
                        if (gpsData != null && gpsData.Count() > 0)
                        {
                            foreach (IxGpsData gps in gpsData)
                            {
                                itemProperties.AddCoordinate(1, gps.ToKmlString());
                            }
                        }

                        itemProperties.TypeId = properties.Id;
                        itemProperties.TypeName = properties.Name;

                        IxGeoItem item = _geoConfig.CreateItem(itemProperties, node.View.Properties, -1, eProjectUpdateReason.UserEdit);
                        if (item != null)
                        {
                            Reload();
                            _selectedNode = _rootNode.FindNode(item.Properties.Id);

                        }
                    }
                    else if (node != null)
                    {
                        GeoViewProperties vp = new GeoViewProperties();


                    }
                }
            }
        }
        /// <summary>
        /// The passed properties only supply the id. The coordinate is added with index -1 to the
        /// tree's own properties object, which is then sent to the configuration and reloaded.
        /// </summary>
        public void DragItemOnMap(IxGeoItemProperties properties, IxGpsData gpsData)
        {
            GeoTreeNode treeNode = _rootNode.FindNode(properties.Id);
            if(treeNode != null && treeNode.Item != null)
            {
                treeNode.Item.Properties.AddCoordinate(-1, gpsData.ToKmlString());
                _geoConfig.UpdateProperties(treeNode.Item.Properties,true, eProjectUpdateReason.UserEdit);

                Reload();
            }
        }
        /// <summary>
        /// View counterpart of DragItemOnMap; it acts only when the node found by id holds a view.
        /// </summary>
        public void DragViewOnMap(IxGeoViewProperties properties, IxGpsData gpsData)
        {
            GeoTreeNode treeNode = _rootNode.FindNode(properties.Id);
            if (treeNode != null && treeNode.View != null)
            {
                treeNode.View.Properties.AddCoordinate(-1, gpsData.ToKmlString());
                _geoConfig.UpdateProperties(treeNode.View.Properties, true, eProjectUpdateReason.UserEdit);

                Reload();
            }
        }
        public void DragGpsOnMap(IxGpsData oldGpsData, IxGpsData newGpsData)
        {
            GeoTreeNode treeNode = _selectedNode;
        }





        /// <summary>
        /// Depth first, with each parent created before its children, so every child is created
        /// under the properties object already passed to CreateItem or CreateView for its parent.
        /// </summary>
        private void recursivePaste(GeoTreeNode node, GeoTreeNode parent)
        {
            if (node.TreeType == eGeoTreeNodeType.eItem)
            {
                node.Item.Properties.Id = "";
                _geoConfig.CreateItem(node.Item.Properties, parent.View.Properties, -1, eProjectUpdateReason.UserEdit);
            }
            else
            {
                node.View.Properties.Id = "";
                _geoConfig.CreateView(node.View.Properties, parent.View.Properties, -1, eProjectUpdateReason.UserEdit);
            }
            foreach (GeoTreeNode childNode in node.Children)
            {
                recursivePaste(childNode, node);
            }
        }
        /// <summary>
        /// Returns the id of the node found for the TreeNode, or an empty string when there is
        /// none.
        /// </summary>
        private string GetUniqueId(TreeNode node)
        {
            string id = "";

            GeoTreeNode treeNode = _rootNode.FindChild(node);
            if (treeNode != null)
                return treeNode.Id;

            return id;
        }
    }






    /// <summary>
    /// Mirror-tree node holding one TreeNode and either a view or an item, plus its child nodes.
    /// </summary>
    public class GeoTreeNode
    {
        private GeoTreeNode _parent;
       
        /// <summary>
        /// Shown in the control; constructors, Reload and RemoveChild keep its Nodes collection in
        /// step with _children, but AddChild does not touch it.
        /// </summary>
        private TreeNode _node;
        private IxGeoView _view;
        private IxGeoItem _item;
        private List<GeoTreeNode> _children = new List<GeoTreeNode>();

        /// <summary>
        /// A view without a parent counts as eRoot. After RemoveChild clears the parent, a detached
        /// view also reports eRoot, as do clones of views.
        /// </summary>
        public eGeoTreeNodeType TreeType
        {
            get
            {
                if (_view != null)
                {
                    if(_parent == null)
                        return eGeoTreeNodeType.eRoot;
                    return eGeoTreeNodeType.eView;
                }
                if (_item != null) { return eGeoTreeNodeType.eItem; }
                return eGeoTreeNodeType.eInvalid;
            }
        }


        /// <summary>
        /// A null view resets the node and its children. Otherwise the node is renamed if needed,
        /// and its direct children are matched by id. Matched children are reloaded, new ones are
        /// created and appended, and unmatched ones are removed. Example: children A and B with the
        /// configuration now listing B and C reloads B, appends C and removes A. Existing children
        /// keep their positions, so tree order may differ from configuration order.
        /// </summary>
        public void Reload(IxGeoView view)
        {
            _view = view;
            if (view == null)
            {
                _node = null;
                _view = null;
                _parent = null;
                foreach (GeoTreeNode node in _children)
                {
                    RemoveChild(node);
                }
                _children.Clear();
            }
            else
            {
                if (_node.Name != view.Properties.Name)
                {
                    _node.Name = view.Properties.Name;
                    _node.Text = view.Properties.Name;
                }

                Dictionary<GeoTreeNode, bool> existingNodes = new Dictionary<GeoTreeNode, bool>();
                foreach (GeoTreeNode node in _children)
                {
                    existingNodes.Add(node, false);    //all existing nodes are false until proven true.
                }

                if (view.childrenViews != null && view.childrenViews.Count() > 0)
                {
                    foreach (IxGeoView child in view.childrenViews)
                    {
                        GeoTreeNode newNode = FindChild(child.Properties.Id);
                        if (newNode != null)
                        {
                            newNode.Reload(child);
                            if (existingNodes.ContainsKey(newNode))
                            {
                                existingNodes[newNode] = true;
                            }
                            else
                            {
                                existingNodes.Add(newNode, true);
                            }
                        }
                        else
                        {
                            GeoTreeNode node = new GeoTreeNode(child, this);
                            _children.Add(node);
                            _node.Nodes.Add(node.Node);
                            existingNodes.Add(node, true);
                        }
                    }
                }
                if (view.childrenItems != null && view.childrenItems.Count() > 0)
                {
                    foreach (IxGeoItem item in view.childrenItems)
                    {
                        GeoTreeNode newNode = FindChild(item.Properties.Id);
                        if (newNode != null)
                        {
                            newNode.Reload(item);
                            if (existingNodes.ContainsKey(newNode))
                            {
                                existingNodes[newNode] = true;
                            }
                            else
                            {
                                existingNodes.Add(newNode, true);
                            }
                        }
                        else
                        {
                            GeoTreeNode node = new GeoTreeNode(item, this);
                            _children.Add(node);

                            _node.Nodes.Add(node.Node);
                            existingNodes.Add(node, true);
                        }
                    }
                }

                foreach (var pair in existingNodes)
                {
                    if (!pair.Value)
                    {
                        RemoveChild(pair.Key);
                    }
                }
          
                // Runs after the children are updated; it sets only this node's own icon and
                // tooltip.
                validate();
            }

        }
        /// <summary>
        /// Replaces the item, renames the TreeNode when the name changed, and revalidates it.
        /// </summary>
        public void Reload(IxGeoItem Item)
        {
            _item = Item;

            if (_node.Name != Item.Properties.Name)
            {
                _node.Name = Item.Properties.Name;
                _node.Text = Item.Properties.Name;
            }
                validate();
        }
        /// <summary>
        /// Root constructor: no parent, so TreeType is eRoot. It builds the whole subtree
        /// recursively, with child views before child items.
        /// </summary>
        public GeoTreeNode(IxGeoView view)
        {
            _view = view;
            _parent = null;
            _node = createTreeNode(view);

            foreach (IxGeoView child in view.childrenViews)
            {
                GeoTreeNode node = new GeoTreeNode(child, this);
                _children.Add(node);
                _node.Nodes.Add(node.Node);

            }
            foreach (IxGeoItem item in view.childrenItems)
            {
                GeoTreeNode node = new GeoTreeNode(item, this);
                _children.Add(node);
                _node.Nodes.Add(node.Node);
            }
            validate();
        }
        /// <summary>
        /// _node is created before _view is set; validate at the end needs both.
        /// </summary>
        public GeoTreeNode(IxGeoView view, GeoTreeNode Parent)
        {
            _parent = Parent;
            _node = createTreeNode(view);
            _view = view;

            foreach (IxGeoView child in view.childrenViews)
            {
                GeoTreeNode node = new GeoTreeNode(child, this);
                _children.Add(node);
                _node.Nodes.Add(node.Node);

            }
            foreach (IxGeoItem item in view.childrenItems)
            {
                GeoTreeNode node = new GeoTreeNode(item, this);
                _children.Add(node);
                _node.Nodes.Add(node.Node);
            }
            validate();
        }
        /// <summary>
        /// Item nodes have no children; their icon and tooltip come from validate.
        /// </summary>
        public GeoTreeNode(IxGeoItem item, GeoTreeNode Parent)
        {
            _parent = Parent;
            _node = createTreeNode(item);
            _item = item;
           
            validate();
        }

        /// <summary>
        /// The clone has no parent. Its Children become clones of this node's children, which Paste
        /// walks through; AddChild does not put their TreeNodes into the clone's TreeNode.
        /// </summary>
        public GeoTreeNode Clone()
        {
            GeoTreeNode node = null;
            if(_view != null)
            {
                node = new GeoTreeNode((IxGeoView)_view.Clone(),null);
            }
            else if(_item != null)
            {
                node = new GeoTreeNode((IxGeoItem)_item.Clone(),null);
            }
            node._children.Clear(); // the view's clone already brought tree nodes of its own children
            foreach( GeoTreeNode childNode in _children)
            {
                node.AddChild(childNode.Clone());
            }
            return node;
        } 
          
        /// <summary>
        /// Drops every reference held by the node; the TreeNode is not removed from its control
        /// here, so callers detach it first.
        /// </summary>
        public void Dispose()
        {
            _children.Clear();
            _node = null;
            _view = null;
            _item = null;
            _parent = null;
        }
        /// <summary>
        /// Looks only at direct children and returns the first id match; Reload relies on this for
        /// matching.
        /// </summary>
        public GeoTreeNode FindChild(string Id)
        {
            foreach (GeoTreeNode childNode in _children)
            {
                if (childNode.Id == Id)
                    return childNode;
            }
            return null;
        }
        /// <summary>
        /// Searches this node and its whole subtree in preorder and returns the first id match.
        /// </summary>
        public GeoTreeNode FindNode(string Id)
        {
            if(_item != null)
            {
                if(_item.Properties.Id == Id)
                {
                    return this;
                }
            }
            else if(_view != null)
            {
                if(_view.Properties.Id == Id)
                {
                    return this;
                }
            }

            foreach (GeoTreeNode childNode in _children)
            {
                GeoTreeNode findChild = childNode.FindNode(Id);
                if (findChild != null)
                    return findChild;
            }
            return null;
        }
        /// <summary>
        /// Despite its name, searches the whole subtree by TreeNode reference; null input returns
        /// null.
        /// </summary>
        public GeoTreeNode FindChild(TreeNode node)
        {
            if (node != null)
            {
                if (_node == node)
                {
                    return this;
                }
                foreach (GeoTreeNode childNode in _children)
                {
                    GeoTreeNode treeNode = childNode.FindChild(node);
                    if(treeNode != null)
                    {
                        return treeNode;
                    }
                }
            }
            return null;
        }
        public TreeNode Node
        {
            get { return _node; }
        }
        /// <summary>
        /// For a view, the properties are cast to IxGeoItemProperties to read the id. Empty when
        /// neither a view nor an item is set, as after Dispose.
        /// </summary>
        public string Id
        {
            get
            {
                if (_view != null)
                    return ((IxGeoItemProperties)_view.Properties).Id;
                if(_item != null)
                    return _item.Properties.Id;
                return "";
            }
        }
        /// <summary>
        /// The two cases read different sources: the view's properties TypeId, or the Name of the
        /// item's type.
        /// </summary>
        public string TypeId
        {
            get
            {
                if (_view != null)
                    return ((IxGeoItemProperties)_view.Properties).TypeId;
                if (_item != null)
                    return _item.GeoItemType.Properties.Name;
                return "";
            }
        }
        /// <summary>
        /// The setter changes only the pointer, not any child list or TreeNode collection.
        /// </summary>
        public GeoTreeNode Parent
        {
            get
            {
                return _parent; 
            }
            set
            {
                _parent = value;
            }
        }
        /// <summary>
        /// Removes the child's TreeNode from this TreeNode and clears the child's parent. validate
        /// runs even when the node was not a child.
        /// </summary>
        public void RemoveChild(GeoTreeNode node)
        {
           
            if (_children.Contains(node))
            {
                _node.Nodes.Remove(node.Node);
                node.Parent = null;
                _children.Remove(node);
            }
            validate();
        }
        /// <summary>
        /// Links the node in the mirror tree only; its TreeNode is not added to this node's Nodes.
        /// </summary>
        public void AddChild(GeoTreeNode node)
        {
            _children.Add(node);
            node.Parent = this;
            validate();
        }
        public IEnumerable<GeoTreeNode> Children
        { get { return _children; } }

        public IxGeoItem Item
        {
            get { return _item; }
        }
        public IxGeoView View
        {
            get { return _view; }
        }
   
        /// <summary>
        /// Image keys are TypeId plus "_normal" or "_selected", matching keys loaded by
        /// GeoItemModel.Reload; validate may override them.
        /// </summary>
        private TreeNode createTreeNode( IxGeoItem item)
        {
            TreeNode node = new TreeNode(item.Properties.Name);

            node.SelectedImageKey = item.Properties.TypeId + "_selected";
            node.ImageKey = item.Properties.TypeId + "_normal";
            node.ToolTipText = item.Properties.TypeName;
            node.Text = item.Properties.Name;
            return node;
        }
        private TreeNode createTreeNode(IxGeoView view)
        {
            TreeNode node = new TreeNode(view.Properties.Name );

            node.SelectedImageKey = view.Properties.TypeId + "_selected";
            node.ImageKey = view.Properties.TypeId + "_normal";
            node.Text = view.Properties.Name;
            node.ToolTipText = view.Properties.TypeName;
            
            return node;
        }

        /// <summary>
        /// Any validation entry switches both images to the "ErrorConfiguration" key and sets the
        /// tooltip to the messages, each followed by a newline: entries "a" and "b" give "a\nb\n".
        /// Without entries, the type icons and the type name as tooltip are restored.
        /// </summary>
        private void validate()
        {
            if (_item != null)
            {
                List<ValidationInfo> validations = _item.Properties.Validate();
                if (validations.Count > 0)
                {
                    string message = "";
                    foreach (ValidationInfo valid in validations)
                    {
                        message = message + valid.ToolTipMessage + "\n";
                    }
                    _node.ImageKey = "ErrorConfiguration";
                    _node.SelectedImageKey = "ErrorConfiguration";
                    _node.ToolTipText = message;
                }
                else
                {
                    _node.SelectedImageKey = _item.Properties.TypeId + "_selected";
                    _node.ImageKey = _item.Properties.TypeId + "_normal";
                    _node.ToolTipText = _item.Properties.TypeName;
                }
            }
            if ( _view != null)
            {
                List<ValidationInfo> validations = _view.Properties.Validate();
                if (validations.Count > 0)
                {
                    string message = "";
                    foreach (ValidationInfo valid in validations)
                    {
                        message = message + valid.ToolTipMessage + "\n";
                    }
                    _node.ImageKey = "ErrorConfiguration";
                    _node.SelectedImageKey = "ErrorConfiguration";
                    _node.ToolTipText = message;
                }
                else
                {
                    _node.SelectedImageKey = _view.Properties.TypeId + "_selected";
                    _node.ImageKey = _view.Properties.TypeId + "_normal";
                    _node.ToolTipText = _view.Properties.TypeName;
                }
            }
        }
    }
}
