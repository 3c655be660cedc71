using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  /// <summary>
  /// Node type, representing the tree structure
  /// of a kml element
  /// It includes the managment of the windows
  /// treeview structure
  /// </summary>
  public class KmlNode
  {
    private eKmlNodeType _type;
    private XmlElement _element;
    private TreeNode _node;
    private KmlNode _parent;
    /// <summary>
    /// This list and the TreeNode's Nodes collection must mirror each other; AddChild and
    /// RemoveChild update both.
    /// </summary>
    private List<KmlNode> _children = new List<KmlNode>();
    /// <summary>
    /// Default constructor
    /// </summary>
    public KmlNode() 
    {
      // The root has no element, so Element is null and Type keeps the enum's default value.
      _node = new TreeNode("root");
      _parent = null;
    }
    /// <summary>
    /// Constructor setting the xml element as well
    /// as the parent node
    /// </summary>
    /// <param name="Element">XmlElement allocated to the TreeView node</param>
    /// <param name="Parent">Parent KmlNode, allocated to the TreeView node</param>
    public KmlNode(XmlElement Element, KmlNode Parent)
    {
      _element = Element;
      _parent = Parent;
      // The tree node must exist before linking to the parent, because AddChild adds this node's
      // Node to the parent's collection.
      _node = KmlNodeFactory.CreateNode(_element);
      _type = KmlNodeFactory.getType(_element);
      if (_parent != null)
      {
        // Passing a parent attaches the node at once. Calling AddChild again would list it twice.
        _parent.AddChild(this);
      }
    }
    /// <summary>
    /// Adding a kml node, as a child
    /// </summary>
    /// <param name="node">Child kml node</param>
    public void AddChild(KmlNode node)
    {
      _children.Add(node);
      _node.Nodes.Add(node.Node);
    }
    /// <summary>
    /// Removing a kml node from the children
    /// </summary>
    /// <param name="node">Kml node to remove</param>
    public void RemoveChild(KmlNode node)
    {
      _node.Nodes.Remove(node.Node);
      _children.Remove(node);
    }
    /// <summary>
    /// Moving a kml node to another parent node
    /// </summary>
    /// <param name="node">Kml node to move</param>
    public void SetParent(KmlNode node)
    {
      // The node is detached from its old parent first, so it never sits in two trees. A null
      // parent leaves it detached.
      if (_parent != null)
      {
        _parent.RemoveChild(this);
      }
      _parent = node;
      if (_parent != null)
      {
        _parent.AddChild(this);
      }
    }
    /// <summary>
    /// Helper method, to find out the kml node, by
    /// given TreeView node
    /// </summary>
    /// <param name="node">kml node to search for</param>
    /// <returns>kml node, found, null if node as no found</returns>
    public KmlNode findKmlNode(TreeNode node)
    {
      // Matching is by reference and depth first. The first match wins, and null is returned when
      // nothing matches.
      if (node == _node)
      {
        return this;
      }
      foreach (KmlNode kmlNode in _children)
      {
        KmlNode current = kmlNode.findKmlNode(node);
        if (current != null)
        {
          return current;
        }
      }
      return null;
    }
    /// <summary>
    /// Provides the type of the kml element
    /// </summary>
    public eKmlNodeType Type { get { return _type; } }
    /// <summary>
    /// Provides the treeview node
    /// </summary>
    public TreeNode Node { get { return _node; } }
    /// <summary>
    /// Provides a list of selected items
    /// as TreeView nodes
    /// </summary>
    /// <returns>IEnumerable list of TreeView nodes</returns>
    public IEnumerable<TreeNode> GetSelectedNodes()
    {
      List<TreeNode> list = new List<TreeNode>();
      // A parent is listed before its descendants, so the result follows tree order.
      if (Node.IsSelected)
      {
        list.Add(Node);
      }
      foreach (KmlNode node in _children)
      {
        IEnumerable<TreeNode> select = node.GetSelectedNodes();
        if (select != null)
        {
          list.AddRange(select);
        }
      }
      return list;
    }
    /// <summary>
    /// Provides the associated kml element
    /// </summary>
    public XmlElement Element { get { return _element; } }
  }
}
