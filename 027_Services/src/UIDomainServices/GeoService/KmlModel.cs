/*
 * Loads a KML file into a WinForms tree so that nodes can be picked for import into the geo
 * configuration. OpenKmlFile parses the XML, builds a KmlNode tree through KmlNodeFactory and
 * registers the file with GeoConfig as a temporary document, which CloseKmlFile removes again.
 * Each KmlNode pairs an XmlElement with the TreeNode shown for it and keeps its children in step
 * with that TreeNode's Nodes. A displayed node can therefore be mapped back to its element by a
 * recursive search from the root. ImportNode passes the elements it finds to GeoConfig.ImportKml
 * under the root view's properties.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class KmlModel : IxKmlModel
    {
        private XmlDocument _kmlDocument;
        private GeoConfig _config;

        /// <summary>
        /// Starts as an empty root, so RootNode and the lookups work before any file is opened;
        /// Clear restores this state.
        /// </summary>
        private KmlNode _rootNode = new KmlNode();

        public KmlModel(GeoConfig config)
        {
            _config = config;
        }


        public void Clear()
        {
            _rootNode = new KmlNode();    
        }

        public TreeNode RootNode
        {
            get
            {
                return _rootNode.Node;
            }
        }

        public void OpenKmlFile(string FileName)
        {
            _kmlDocument = new XmlDocument();
            // A null XmlResolver stops Load from fetching external resources such as DTDs.
            _kmlDocument.XmlResolver = null;
            _kmlDocument.Load(FileName);
            _rootNode = KmlNodeFactory.CreateTree(_kmlDocument);

            // Reached only if Load and CreateTree succeed; if Load throws, _rootNode keeps the
            // previous tree and no temporary document is added.
            _config.AddTemporaryDocument(FileName);
        }

        public void CloseKmlFile(string FileName)
        {
            _config.RemoveTemporaryDocument();
            _kmlDocument = null;
            // Unlike Clear, this leaves _rootNode null, so Clear or OpenKmlFile must run before
            // RootNode, ImportNode or the lookups are used again. FileName is not read.
            _rootNode = null;
        }

        public void ImportNode(IEnumerable<TreeNode> nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Tree nodes that are not in this model's tree are skipped; the elements found are
                // imported one at a time, in the given order.
                KmlNode kmlnode = _rootNode.findKmlNode(node);
                if (kmlnode != null)
                {
                    _config.ImportKml(_config.RootView.Properties, kmlnode.Element);
                }

            }
        }

        public IEnumerable<TreeNode> GetSelectedNodes()
        {
            return _rootNode.GetSelectedNodes();
        }

        public XmlElement GetElement(TreeNode node)
        {
            KmlNode kmlnode = _rootNode.findKmlNode(node);
            if (kmlnode != null)
            {
                return kmlnode.Element;
            }
            return null;
        }
        public eKmlNodeType GetNodeType(TreeNode node)
        {
            KmlNode kmlnode = _rootNode.findKmlNode(node);
            if (kmlnode != null)
            {
                return kmlnode.Type;
            }
            // Tree nodes from outside this tree report NotUsed.
            return eKmlNodeType.NotUsed;
        }

        public void OnHideNode(TreeNode node)
        {
        }

        public void OnShowNode(TreeNode node)
        {
        }
        public void OnJumpToSelectedNode(TreeNode node)
        {
        }
    }

    public class KmlNode
    {
        private eKmlNodeType _type;
        private XmlElement _element;
        private TreeNode _node;
        private KmlNode _parent;
        private List<KmlNode> _children = new List<KmlNode>();


        public KmlNode()
        {
            _node = new TreeNode("root");
            _parent = null;
        }

        /// <summary>
        /// Creating a child links it into the parent's child list and TreeNode at once, so a tree
        /// is built just by constructing each node with its parent.
        /// </summary>
        public KmlNode(XmlElement Element, KmlNode Parent)
        {
            _element = Element;
            _parent = Parent;
            _node = KmlNodeFactory.CreateNode(_element);
            _type = KmlNodeFactory.getType(_element);
            if(_parent!=null)
                _parent.AddChild(this);
        }

        public void AddChild(KmlNode node)
        {
            _children.Add(node);
            _node.Nodes.Add(node.Node);
        }
        public void RemoveChild(KmlNode node)
        {
            _node.Nodes.Remove(node.Node);
            _children.Remove(node);
        }
        /// <summary>
        /// Detaches from the old parent before attaching, which keeps _children and the TreeNode
        /// collection in step; passing null simply detaches.
        /// </summary>
        public void SetParent(KmlNode node)
        {
            if(_parent != null)
                _parent.RemoveChild(this);
            _parent = node;
            if(_parent != null)
                _parent.AddChild(this);
        }

        /// <summary>
        /// Depth-first search by reference, returning the first match or null; in the worst case it
        /// visits every node.
        /// </summary>
        public KmlNode findKmlNode(TreeNode node)
        {
            if (node == _node)
            {
                return this;
            }
            foreach (KmlNode kmlnode in _children)
            {
                KmlNode kmlnode2 = kmlnode.findKmlNode(node);
                if (kmlnode2 != null)
                {
                    return kmlnode2;
                }
            }
            return null;
        }
        public eKmlNodeType Type
        {
            get
            {
                return _type;
            }
        }
        public TreeNode Node
        {
            get
            {
                return _node;
            }
        }
        /// <summary>
        /// Collects the selected tree nodes in pre-order, with this node before its descendants.
        /// </summary>
        public IEnumerable<TreeNode> GetSelectedNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            if (this.Node.IsSelected)
            {
                nodes.Add(this.Node);
            }

            foreach (KmlNode node in _children)
            {
                IEnumerable<TreeNode> SelectedChildrenNodes = node.GetSelectedNodes();
                if (SelectedChildrenNodes != null)
                {
                    nodes.AddRange(SelectedChildrenNodes);
                }
            }
            return nodes;
        }

        public XmlElement Element
        {
            get
            {
                return _element;
            }
        }
    }
}
