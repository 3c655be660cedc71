/*
 * Keeps a WinForms tree model in step with a GeoConfig that holds geo views and items. Each edit
 * first finds the GeoTreeNode that wraps a given TreeNode through _rootNode.FindChild. It then
 * applies the change to the GeoConfig (create, move, delete, rename, KML import, property update)
 * and often calls Reload to refresh the wrapper tree and image list from the config. A selected
 * node is tracked and moved to whatever was just created or moved, or to the parent of a deleted
 * node. Copy and Cut fill a shared clipboard list that Paste turns back into config entries. Most
 * members dereference _rootNode, so Reload must have built it from a non-null RootView first.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Tree-side model behind the geo editor; GeoConfig holds the data, and this class maps tree
    /// nodes onto it and tracks selection and clipboard.
    /// </summary>
    public class GeoItemModel : IxGeoItemModel
    {
        /// <summary>
        /// Every mutation is sent here; the wrapper tree is refreshed from it on Reload.
        /// </summary>
        private GeoConfig _geoConfig;
        private GeoTreeNode _rootNode;
        /// <summary>
        /// Can be null until something is selected or created; LastNode and DragGpsOnMap read it
        /// directly.
        /// </summary>
        private GeoTreeNode _selectedNode;
        /// <summary>
        /// Clipboard shared by Copy, Cut and Paste. Each Copy or Cut clears it first, and Paste
        /// does not clear it, so the same entries can be pasted again.
        /// </summary>
        private List<GeoTreeNode> _copyNodes = new List<GeoTreeNode>();
        /// <summary>
        /// Rebuilt on every Reload from the images of all item types, keyed by the same keys as in
        /// each type's own list.
        /// </summary>
        private ImageList _imList = new ImageList();

        /// <summary>
        /// Builds no tree; Reload must run before any member that uses _rootNode.
        /// </summary>
        public GeoItemModel(GeoConfig config)
        {
            _geoConfig = config;

        }

        /// <summary>
        /// Refreshes images first, then the tree. If RootView is null the existing root wrapper, or
        /// null, is left as it is.
        /// </summary>
        public void Reload()
        {
            // Cleared first so repeated reloads do not add the same keyed images again.
            _imList.Images.Clear();
            foreach (var type in _geoConfig.GeoItemTypes)
            {
                int iImgCount = 0;
                for (iImgCount = 0; iImgCount < type.Properties.Images.Images.Count; iImgCount++)
                {
                    _imList.Images.Add( type.Properties.Images.Images.Keys[iImgCount],  type.Properties.Images.Images[iImgCount] );
                }
            }
            if (_geoConfig.RootView != null)
            {
                // The first Reload creates the wrapper; later calls ask the existing wrapper to
                // reload from the current RootView.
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
        /// Drops the tree and the selection but keeps the clipboard and images; the next Reload
        /// builds a new root wrapper.
        /// </summary>
        public void Clear()
        {
            _rootNode = null;
            _selectedNode = null;
        }

        public System.Windows.Forms.ImageList ImageList
        {
            get
            {
                return _imList;
            }
        }
        
        /// <summary>
        /// Null before the first successful Reload or after Clear.
        /// </summary>
        public System.Windows.Forms.TreeNode RootNode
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

        /// <summary>
        /// Requires a selection: callers must make sure _selectedNode has been set before reading
        /// this.
        /// </summary>
        public System.Windows.Forms.TreeNode LastNode
        {
            get 
            {
                return _selectedNode.Node;
            }
        }

        /// <summary>
        /// Reports eInvalid when the tree node has no wrapper in the current tree.
        /// </summary>
        public eGeoTreeNodeType NoteType(System.Windows.Forms.TreeNode node)
        {
            GeoTreeNode newNode = _rootNode.FindChild(node);
            if (newNode != null)
            {
                return newNode.TreeType;
            }
            return eGeoTreeNodeType.eInvalid;
        }

        /// <summary>
        /// An unknown node leaves the previous selection unchanged.
        /// </summary>
        public void SetSelectedNode(TreeNode node)
        {
            GeoTreeNode newNode = _rootNode.FindChild(node);
            if (newNode != null)
            {
                _selectedNode = newNode;
            }

        }

        /// <summary>
        /// Creates an item under the parent's view with order -1. After a Reload the new item is
        /// selected by looking up its id. If CreateItem returns null, nothing is reloaded or
        /// reselected.
        /// </summary>
        public void CreateNode(TreeNode parent, IxGeoItemProperties properties)
        {
            GeoTreeNode newNode = _rootNode.FindChild(parent);
            if (newNode != null)
            {
                IxGeoItem item = _geoConfig.CreateItem(properties, newNode.View.Properties, -1);
                if (item != null)
                {
                    Reload();
                    _selectedNode = _rootNode.FindNode(item.Properties.Id);


                }
            }

        }

        /// <summary>
        /// Same flow for a view, except the Reload and reselection run without checking the created
        /// view.
        /// </summary>
        public void CreateNode(TreeNode parent, IxGeoViewProperties properties)
        {
            GeoTreeNode newNode = _rootNode.FindChild(parent);
            if (newNode != null)
            {
                IxGeoView view = _geoConfig.CreateView(properties, newNode.View.Properties, -1);              
                Reload();

                _selectedNode = _rootNode.FindNode(view.Properties.Id);
            }
        }

        /// <summary>
        /// A node dropped onto an item goes to that item's parent view, because only views receive
        /// children here. The wrapper is detached and reparented before the config is told, and no
        /// Reload follows, unlike MoveNodes.
        /// </summary>
        public void MoveNode(TreeNode parent, TreeNode node)
        {
            GeoTreeNode currentNode = _rootNode.FindChild(node);
            GeoTreeNode parentNode = _rootNode.FindChild(parent);
            if (parentNode != null && parentNode.TreeType == eGeoTreeNodeType.eItem)
            {
                parentNode = parentNode.Parent;
            }
            if (currentNode != null && parentNode != null)
            {
                currentNode.Parent.RemoveChild(currentNode);
                currentNode.Parent = parentNode;

                if (currentNode.View != null)
                {
                    _geoConfig.MoveView(currentNode.View.Properties, parentNode.View.Properties);
                }
                else if (currentNode.Item != null)
                {
                    _geoConfig.MoveItem(currentNode.Item.Properties, parentNode.View.Properties);
                }

                _selectedNode = currentNode;
            }
        }

        /// <summary>
        /// The target is resolved once for all nodes. Unfound nodes are skipped, the selection ends
        /// on the last node moved, and a single Reload runs at the end.
        /// </summary>
        public void MoveNodes(TreeNode parent, IEnumerable<TreeNode> nodes)
        {
            GeoTreeNode parentNode = _rootNode.FindChild(parent);
            if (parentNode != null && parentNode.TreeType == eGeoTreeNodeType.eItem)
            {
                parentNode = parentNode.Parent;
            }
            
            foreach (TreeNode node in nodes)
            {
                GeoTreeNode currentNode = _rootNode.FindChild(node);
                if (currentNode != null && parentNode != null)
                {
                    currentNode.Parent.RemoveChild(currentNode);
                    currentNode.Parent = parentNode;

                    if (currentNode.View != null)
                    {
                        _geoConfig.MoveView(currentNode.View.Properties, parentNode.View.Properties);
                    }
                    else if (currentNode.Item != null)
                    {
                        _geoConfig.MoveItem(currentNode.Item.Properties, parentNode.View.Properties);
                    }

                    _selectedNode = currentNode;
                }
            }
            Reload();
        }

        /// <summary>
        /// Stores the result of GeoTreeNode.Clone rather than the live nodes. Unfound nodes are
        /// skipped, and the old clipboard is emptied even if nothing is found.
        /// </summary>
        public void Copy(IEnumerable<TreeNode> nodes)
        {
            _copyNodes.Clear();

            foreach (TreeNode node in nodes)
            {
                GeoTreeNode currentNode = _rootNode.FindChild(node);
                if (currentNode != null)
                {
                    GeoTreeNode newNode = currentNode.Clone();
                    _copyNodes.Add(newNode);
                    
                }
            }

        }

        /// <summary>
        /// Single-node form of Copy; if the node is unfound the clipboard ends up empty.
        /// </summary>
        public void Copy( TreeNode node)
        {
            _copyNodes.Clear();
            GeoTreeNode currentNode = _rootNode.FindChild(node);
            if (currentNode != null)
            {
                GeoTreeNode newNode = currentNode.Clone();
                _copyNodes.Add(newNode);

            }
            
        }

        /// <summary>
        /// Unlike Copy, this removes each node from the tree and deletes it from the config at
        /// once. The detached node itself is kept for Paste. Neither Reload nor a selection change
        /// follows.
        /// </summary>
        public void Cut(IEnumerable<TreeNode> nodes)
        {
            _copyNodes.Clear();
            foreach (TreeNode node in nodes)
            {
                GeoTreeNode currentNode = _rootNode.FindChild(node);
                if (currentNode != null)
                {
                    currentNode.Parent.RemoveChild(currentNode);
                    if (currentNode.View != null)
                    {
                        _geoConfig.DeleteView(currentNode.View.Properties);
                    }
                    else if (currentNode.Item != null)
                    {
                        _geoConfig.DeleteItem(currentNode.Item.Properties);
                    }
                    _copyNodes.Add(currentNode);
                }
            }
        }

        /// <summary>
        /// Single-node form of Cut, with the same immediate delete and no Reload.
        /// </summary>
        public void Cut(TreeNode node)
        {
            _copyNodes.Clear();
            GeoTreeNode currentNode = _rootNode.FindChild(node);
            if (currentNode != null)
            {
                currentNode.Parent.RemoveChild(currentNode);
                if (currentNode.View != null)
                {
                    _geoConfig.DeleteView(currentNode.View.Properties);
                }
                else if (currentNode.Item != null)
                {
                    _geoConfig.DeleteItem(currentNode.Item.Properties);
                }
                _copyNodes.Add(currentNode);                
            }
           
        }

        /// <summary>
        /// The root, having no parent, is never deleted. For each other node the selection moves to
        /// its parent, the node is deleted from config and disposed, and Reload runs once per node
        /// rather than once at the end.
        /// </summary>
        public void Delete(IEnumerable<TreeNode> nodes)
        {
            foreach (TreeNode node in nodes)
            {
                GeoTreeNode currentNode = _rootNode.FindChild(node);
                if (currentNode != null && currentNode.Parent != null)
                {
                    _selectedNode = currentNode.Parent;
                    currentNode.Parent.RemoveChild(currentNode);
                    // Anything that is not an item is deleted as a view here.
                    if (currentNode.Item != null)
                    {
                        _geoConfig.DeleteItem(currentNode.Item.Properties);
                    }
                    else
                    {
                        _geoConfig.DeleteView(currentNode.View.Properties);
                    }
                    currentNode.Dispose();
                    Reload();
                    
                }
            }
            
        }

        /// <summary>
        /// Single-node delete; here the view is checked before the item.
        /// </summary>
        public void Delete(TreeNode node)
        {
            GeoTreeNode currentNode = _rootNode.FindChild(node);
            if (currentNode != null && currentNode.Parent != null)
            {
                _selectedNode = currentNode.Parent;
                currentNode.Parent.RemoveChild(currentNode);
                if (currentNode.View != null)
                {
                    _geoConfig.DeleteView(currentNode.View.Properties);
                }
                else if (currentNode.Item != null)
                {
                    _geoConfig.DeleteItem(currentNode.Item.Properties);
                }
                currentNode.Dispose();
                Reload();

            }
        }

        /// <summary>
        /// The element is imported into the given properties only if the config recognises it as a
        /// KML property; otherwise the call does nothing.
        /// </summary>
        public void ImportKml(IxGeoItemProperties properties, XmlElement element)
        {
            bool isKmlProperty = _geoConfig.IsKmlProperty(element);
            if (isKmlProperty)
            {
                _geoConfig.ImportKml(properties, element);

            }
            
        }

        /// <summary>
        /// Picks the import target. An unfound node imports into the root view, and a view or root
        /// imports into its own view. For an item, KML properties go to the item itself and
        /// anything else goes to its parent view. Example: a non-property element dropped on an
        /// item lands in the item's containing view.
        /// </summary>
        public void ImportKml(TreeNode selectedNode, XmlElement element)
        {
            GeoTreeNode current = _rootNode.FindChild(selectedNode);

            if (current == null)
            {
                _geoConfig.ImportKml(_rootNode.View.Properties, element);
            }
            else
            {
                if (current.TreeType == eGeoTreeNodeType.eView)
                {
                    _geoConfig.ImportKml(current.View.Properties, element);
                }
                else if (current.TreeType == eGeoTreeNodeType.eRoot)
                {
                    _geoConfig.ImportKml(current.View.Properties, element);
                }
                else if (current.TreeType == eGeoTreeNodeType.eItem)
                {
                    bool isKmlProperty = _geoConfig.IsKmlProperty(element);
                    if (isKmlProperty)
                    {
                        _geoConfig.ImportKml(current.Item.Properties, element);
                    }
                    else
                    {
                        _geoConfig.ImportKml(current.Parent.View.Properties, element);
                    }
                }

            }
        }

        /// <summary>
        /// Pastes under a view; an item target is replaced by its parent view. Top-level entries
        /// take consecutive orders starting at order, so order 3 with two entries gives 3 and 4.
        /// Their children are added with order -1. The id is blanked before each create call, and
        /// one Reload runs at the end.
        /// </summary>
        public void Paste(TreeNode parent, int order)
        {
            GeoTreeNode current = _rootNode.FindChild(parent);
            if (current != null && current.TreeType == eGeoTreeNodeType.eItem)
            {
                current = current.Parent;
            }


            if (current != null)
            {
                int iorder = order;
                foreach (GeoTreeNode newCurrent in _copyNodes)
                {
                    //Create Item and move children
                    if (newCurrent.TreeType == eGeoTreeNodeType.eItem)
                    {
                        newCurrent.Item.Properties.Id = "";
                        _geoConfig.CreateItem(newCurrent.Item.Properties, current.View.Properties, iorder);

                    }
                    else
                    {
                        newCurrent.View.Properties.Id = "";
                        _geoConfig.CreateView(newCurrent.View.Properties, current.View.Properties, iorder);
                    }


                    // The selection is set only inside this loop, so pasting entries without
                    // children leaves the selection unchanged.
                    foreach (GeoTreeNode child in newCurrent.Children)
                    {
                        recursivePaste(child, newCurrent);
                        
                        _selectedNode = newCurrent;
                    }
                    iorder++;
                }
            }
            Reload();
        }

        /// <summary>
        /// Sets the name on whichever of item or view is present, saves it with leave set to true,
        /// then reloads. An unknown node does nothing.
        /// </summary>
        public void RenameNode(TreeNode node, string name)
        {
            GeoTreeNode current = _rootNode.FindChild(node);
            if (current != null)
            {
                if (current.Item != null)
                {
                    current.Item.Properties.Name = name;
                    _geoConfig.UpdateProperties(current.Item.Properties, true);
                }
                if (current.View != null)
                {
                    current.View.Properties.Name = name;
                    _geoConfig.UpdateProperties(current.View.Properties, true);
                }
                Reload();
            }            
        }

        /// <summary>
        /// Item properties win over view properties; returns null if the node is unknown or has
        /// neither.
        /// </summary>
        public IxGeoItemProperties GetProperties(TreeNode node)
        {
            GeoTreeNode current = _rootNode.FindChild(node);
            if (current != null)
            {
                if (current.Item != null)
                {
                    return current.Item.Properties;
                }
                if (current.View != null)
                {
                    return current.View.Properties;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetProperties, but for the current selection instead of a given node.
        /// </summary>
        public IxGeoItemProperties GetCurrentProperties()
        {
            if (_selectedNode != null)
            {
                if (_selectedNode.Item != null)
                {
                    return _selectedNode.Item.Properties;
                }
                if (_selectedNode.View != null)
                {
                    return _selectedNode.View.Properties;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the update only if a node with this id exists in the current tree. Otherwise the
        /// config is left untouched and false is returned. leave is passed straight through to the
        /// config.
        /// </summary>
        public bool UpdateProperties(IxGeoItemProperties  properties, bool leave)
        {
            bool ret = false;
            GeoTreeNode current = _rootNode.FindNode(properties.Id);
            if (current != null)
            {
                _geoConfig.UpdateProperties(properties, leave);
                Reload();
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// View-properties form of UpdateProperties, with the same id check and return value.
        /// </summary>
        public bool UpdateProperties(IxGeoViewProperties properties, bool leave)
        {
            bool ret = false;
            GeoTreeNode current = _rootNode.FindNode(properties.Id);
            if (current != null)
            {
                _geoConfig.UpdateProperties(properties, leave);
                Reload();
                ret = true;
            }

            return ret;

        }

        #region Drag/Drop

        /// <summary>
        /// Creates a new item of the given type at the selection; with no selection it uses the
        /// root. An item selection adds to the item's parent view. The new item is selected after
        /// the Reload.
        /// </summary>
        public void CreateNode(IxGeoItemTypeProperties properties, IEnumerable<IxGpsData> gpsData)
        {
            if (_selectedNode == null)
            {
                _selectedNode = _rootNode;
            }

            if (_selectedNode != null)
            {
                GeoTreeNode current = _selectedNode;
                if (_selectedNode.TreeType == eGeoTreeNodeType.eItem)
                {
                    //Add to parent
                    current = _selectedNode.Parent;
                }
                if (current != null)
                {
                    GeoItemProperties itemProperties = new GeoItemProperties();

                    // With null or empty gpsData the item is created without coordinates;
                    // otherwise each point is added as a KML coordinate string.
                    if (gpsData != null && gpsData.Count() > 0)
                    {
                        foreach (IxGpsData gpsItem in gpsData)
                        {
                            itemProperties.AddCoordinate(1, gpsItem.ToKmlString());
                        }
                    }

                    itemProperties.TypeId = properties.Id;
                    itemProperties.TypeName = properties.Name;


                    IxGeoItem itemView = _geoConfig.CreateItem(itemProperties, current.View.Properties, -1);
                    if (itemView != null)
                    {
                        Reload();
                        _selectedNode = _rootNode.FindNode(itemView.Properties.Id);
                        
                    }
                }
            }
        }


        /// <summary>
        /// Only the id of the passed properties is used. The coordinate is added to the properties
        /// object held by the tree node, which is then saved and reloaded. An unknown id or a
        /// non-item node does nothing.
        /// </summary>
        public void DragItemOnMap(IxGeoItemProperties properties, IxGpsData gpsData)
        {
            GeoTreeNode current = _rootNode.FindNode(properties.Id);
            if (current != null && current.Item != null)
            {
                current.Item.Properties.AddCoordinate(-1, gpsData.ToKmlString());
                _geoConfig.UpdateProperties(current.Item.Properties, true);
                Reload();
            }
        }

        /// <summary>
        /// View form of DragItemOnMap, with the same id lookup, save and reload.
        /// </summary>
        public void DragViewOnMap(IxGeoViewProperties  properties, IxGpsData gpsData)
        {
            GeoTreeNode current = _rootNode.FindNode(properties.Id);
            if (current != null && current.View != null)
            {
                current.View.Properties.AddCoordinate(-1, gpsData.ToKmlString());
                _geoConfig.UpdateProperties(current.View.Properties, true);

                Reload();
            }
        }


        public void DragGpsOnMap( IxGpsData oldGpsData, IxGpsData newGpsData)
        {
            GeoTreeNode current = _selectedNode;
        }



        #endregion

        /// <summary>
        /// Blanks the id and creates each node under its parent's view with order -1, then recurses
        /// into its children. The recursion depth therefore equals the depth of the pasted subtree.
        /// </summary>
        private void recursivePaste(GeoTreeNode node, GeoTreeNode parent)
        {
            if (node.TreeType == eGeoTreeNodeType.eItem)
            {
                node.Item.Properties.Id = "";
                _geoConfig.CreateItem(node.Item.Properties, parent.View.Properties, -1);
            }
            else
            {
                node.View.Properties.Id = "";
                _geoConfig.CreateView(node.View.Properties, parent.View.Properties, -1);
            }

            foreach (GeoTreeNode child in node.Children)
            {
                recursivePaste(child, node);
            }

        }

        private string GetUniqueId(TreeNode node)
        {
            string id = "";
            GeoTreeNode current = _rootNode.FindChild(node);
            if (current != null)
            {
                return current.Id;
            }
            return id;
        }


    }
}
