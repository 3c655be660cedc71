/*
 * Mirrors a hierarchy of IxGeoView and IxGeoItem objects as a tree of GeoTreeNode wrappers, each
 * holding a WinForms TreeNode whose name, text, image keys and tooltip come from the wrapped
 * object. The constructors build the whole subtree recursively and add each child's TreeNode under
 * its parent's, so the wrapper tree and the UI tree stay in step. Reload later brings an existing
 * tree in line with a changed view. It matches children by Id: matched children are reloaded in
 * place, new source entries get new nodes, and old children with no source entry are removed.
 * Lookup methods search by Id or by TreeNode reference, and Clone returns a copy with no parent.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoTreeNode
    {
        /// <summary>
        /// Null for a root; set by the constructors, AddChild, RemoveChild and the public Parent
        /// setter.
        /// </summary>
        private GeoTreeNode _parent = null;
        private List<GeoTreeNode> _children = new List<GeoTreeNode>();
        /// <summary>
        /// The child wrappers' TreeNodes are added to this node's Nodes collection, so the UI tree
        /// mirrors _children.
        /// </summary>
        private TreeNode _node = null;

        /// <summary>
        /// When both _view and _item are set, TreeType, Id, TypeId and Clone look at the view
        /// first.
        /// </summary>
        private IxGeoView _view = null;
        private IxGeoItem _item = null;

        /// <summary>
        /// A view reports eRoot only while it has no parent, so a view child detached by
        /// RemoveChild also reports eRoot. An item reports eItem whether or not it has a parent.
        /// </summary>
        public eGeoTreeNodeType TreeType
        {
            get
            {
                if (_view != null)
                {
                    if (_parent == null)
                        return eGeoTreeNodeType.eRoot;
                    else
                        return eGeoTreeNodeType.eView;
                }
                if (_item != null)
                    return eGeoTreeNodeType.eItem;

                return eGeoTreeNodeType.eInvalid;
            }
        }

        /// <summary>
        /// Passing null resets the wrapper: its children are detached and it loses its TreeNode.
        /// </summary>
        public void Reload(IxGeoView view)
        {
            _view = view;
            if (view == null)
            {
                _view = null;
                _parent = null;

                // Loops over a copy because RemoveChild removes entries from _children during the
                // loop.
                foreach (var child in _children.ToList())
                    RemoveChild(child);
                _children.Clear();
                _node = null;

                return;
            }

            // Name and Text both track the view's name and are written only when the name has
            // changed.
            if (_node.Name!=view.Properties.Name)
            {
                _node.Name = view.Properties.Name;
                _node.Text = view.Properties.Name;
            }
                

            {
                // Each existing child starts as false and is set to true when it is matched or
                // created below; children still false at the end are removed. Example: old
                // children A and B, and the view now lists B and C; B is reloaded, C is created
                // and A is removed.
                Dictionary<GeoTreeNode, bool> details = new Dictionary<GeoTreeNode, bool>();
                foreach(var c in _children)
                    details.Add(c, false);

                //views
                if (view.childrenViews != null && view.childrenViews.Count() > 0)
                {
                    foreach (var v in view.childrenViews)
                    {
                        // Matching checks Id against direct children only, so an entry that moved
                        // under a different parent is built again here, not moved.
                        GeoTreeNode node = FindChild(v.Properties.Id);
                        if (node != null)
                        {
                            node.Reload(v);

                            if (details.ContainsKey(node))
                                details[node] = true;
                            else
                                details.Add(node, true);
                        }
                        else
                        {
                            // The constructor builds the new subtree, and its TreeNode is appended
                            // after the nodes already present.
                            GeoTreeNode n = new GeoTreeNode(v, this);
                            _children.Add(n);
                            _node.Nodes.Add(n.Node);

                            details.Add(n, true);
                        }
                    }
                }

                //items
                if (view.childrenItems != null && view.childrenItems.Count() > 0)
                {
                    foreach (var v in view.childrenItems)
                    {
                        // Matched items only have their name refreshed, through Reload(IxGeoItem).
                        GeoTreeNode node = FindChild(v.Properties.Id);
                        if (node != null)
                        {
                            node.Reload(v);

                            if (details.ContainsKey(node))
                                details[node] = true;
                            else
                                details.Add(node, true);
                        }
                        else
                        {
                            GeoTreeNode n = new GeoTreeNode(v, this);
                            _children.Add(n);
                            _node.Nodes.Add(n.Node);

                            details.Add(n, true);
                        }
                    }
                }

                //find removed ,remove node
                foreach (var c in details)
                {
                    // Removing a child also takes its TreeNode out of this node's Nodes.
                    if (c.Value == false)
                        RemoveChild(c.Key);
                }
            }
        }
        /// <summary>
        /// Changes the wrapped item and its name and text only; the image keys and tooltip stay as
        /// they were set when the node was created.
        /// </summary>
        public void Reload(IxGeoItem Item)
        {
            _item = Item;
            if (_node.Name != Item.Properties.Name)
            {
                _node.Name = Item.Properties.Name;
                _node.Text = Item.Properties.Name;
            }
        }

        /// <summary>
        /// Root constructor. Child views are built first and items after them, so views come before
        /// items in the TreeNode.
        /// </summary>
        public GeoTreeNode(IxGeoView view)
        {
            _view = view;
            _parent = null;
            _node = createTreeNode(view);

            foreach (var v in view.childrenViews)
            {
                var child = new GeoTreeNode(v, this);
                _children.Add(child);
                _node.Nodes.Add(child.Node);
            }
            foreach (var i in view.childrenItems)
            {
                var child = new GeoTreeNode(i, this);
                _children.Add(child);
                _node.Nodes.Add(child.Node);
            }
        }

        /// <summary>
        /// Builds the same recursive subtree as the root constructor, but keeps the given parent.
        /// </summary>
        public GeoTreeNode(IxGeoView view, GeoTreeNode Parent)
        {
            _parent = Parent;
            _node = createTreeNode(view);
            _view = view;

            foreach (var v in view.childrenViews)
            {
                var child = new GeoTreeNode(v, this);
                _children.Add(child);
                _node.Nodes.Add(child.Node);
            }
            foreach (var i in view.childrenItems)
            {
                var child = new GeoTreeNode(i, this);
                _children.Add(child);
                _node.Nodes.Add(child.Node);
            }
        }

        /// <summary>
        /// Items are leaves, so no children are built here.
        /// </summary>
        public GeoTreeNode(IxGeoItem item, GeoTreeNode Parent)
        {
            _parent = Parent;
            _node = createTreeNode(item);
            _item = item;
        }

        /// <summary>
        /// The cloned view's constructor already builds children from the clone's own child lists.
        /// This wrapper's children are cloned and attached through AddChild only when that build
        /// produced none, as for an item. The result has no parent.
        /// </summary>
        public GeoTreeNode Clone()
        {
            GeoTreeNode c = null;
            if (_view != null)
                c = new GeoTreeNode((IxGeoView)_view.Clone(), null);
            else if (_item != null)
                c = new GeoTreeNode((IxGeoItem)_item.Clone(), null);

            if (!c.Children.Any())
                foreach (var child in _children)
                    c.AddChild(child.Clone());

            return c;
        }
        /// <summary>
        /// Only drops references; the children and the TreeNode are not removed from any TreeView,
        /// and the children keep their own references.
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
        /// Compares the Id of direct children only and returns the first match, or null.
        /// </summary>
        public GeoTreeNode FindChild(string Id)
        {
            foreach (var child in _children)
            {
                if (child.Id == Id)
                    return child;
            }
            return null;
        }
        /// <summary>
        /// Searches depth-first, this node first and then each child's subtree in order, and
        /// returns the first match.
        /// </summary>
        public GeoTreeNode FindNode(string Id)
        {
            if (_item != null)
            {
                if (_item.Properties.Id == Id)
                    return this;
            }
            else if (_view != null)
            {
                if (_view.Properties.Id == Id)
                    return this;
            }
            foreach (var child in _children)
            {
                var ret = child.FindNode(Id);
                if (ret != null)
                    return ret;
            }
            return null;
        }
        /// <summary>
        /// Despite its name, searches this node and every descendant, comparing TreeNode
        /// references; a null argument returns null.
        /// </summary>
        public GeoTreeNode FindChild(TreeNode node)
        {
            if (node != null)
            {
                if (_node == node)
                    return this;

                foreach (var child in _children)
                {
                    var ret = child.FindChild(node);
                    if (ret != null)
                        return ret;
                }
            }

            return null;
        }

        public TreeNode Node
        {
            get { return _node; }
        }
        /// <summary>
        /// Uses the view's Id when a view is set, otherwise the item's, and an empty string when
        /// neither is set.
        /// </summary>
        public string Id
        {
            get
            {
                if (_view != null)
                    return _view.Properties.Id;
                else if (_item != null)
                    return _item.Properties.Id;
                return "";
            }
        }
        /// <summary>
        /// For an item this is the name of its GeoItemType, not the Properties.TypeId used for the
        /// image keys.
        /// </summary>
        public string TypeId
        {
            get
            {
                if (_view != null)
                    return "TODO";
                else if (_item != null)
                    return _item.GeoItemType.Properties.Name;
                return "";
            }
        }

        public GeoTreeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Does nothing when the node is not a direct child. Otherwise it removes the node's
        /// TreeNode from this node's Nodes, clears its Parent and drops it from _children.
        /// </summary>
        public void RemoveChild(GeoTreeNode node)
        {
            if (_children.Contains(node))
            {
                _node.Nodes.Remove(node.Node);
                node.Parent = null;
                _children.Remove(node);
            }
        }
        /// <summary>
        /// Links only the wrapper tree: the child's TreeNode is not added to this node's Nodes,
        /// unlike in the constructors and Reload, and duplicates are not checked.
        /// </summary>
        public void AddChild(GeoTreeNode node)
        {
            _children.Add(node);
            node.Parent = this;
        }
        /// <summary>
        /// Returns the live list, so later adds and removes show through it.
        /// </summary>
        public IEnumerable<GeoTreeNode> Children
        {
            get
            {
                return _children;
            }
        }

        public IxGeoItem Item { get { return _item; } }
        public IxGeoView View { get { return _view; } }

        /// <summary>
        /// Image keys are the TypeId plus a suffix, e.g. TypeId "T" gives "T_normal" and
        /// "T_selected". The tooltip shows TypeName.
        /// </summary>
        private TreeNode createTreeNode(IxGeoItem item)
        {
            TreeNode node = new TreeNode(item.Properties.Name);
            node.SelectedImageKey = @item.Properties.TypeId + "_selected";
            node.ImageKey = @item.Properties.TypeId + "_normal";
            node.Text = item.Properties.Name;
            node.ToolTipText = item.Properties.TypeName;
            return node;
        }
        /// <summary>
        /// Forms a view's TreeNode the same way as an item's, from the view's Properties.
        /// </summary>
        private TreeNode createTreeNode(IxGeoView view)
        {
            TreeNode node = new TreeNode(view.Properties.Name);
            node.SelectedImageKey = @view.Properties.TypeId + "_selected";
            node.ImageKey = @view.Properties.TypeId + "_normal";
            node.Text = view.Properties.Name;
            node.ToolTipText = view.Properties.TypeName;
            return node;
        }
    }
}
