/*
 * Wraps a Windows Forms TreeNode together with the geo item type it shows, and keeps a list of
 * child wrappers alongside it. A null type yields the 'root' placeholder with dummy properties.
 * Otherwise the node gets the type's name as its text and its properties as its Tag. AddChild and
 * RemoveChild change both the wrapper list and the TreeNode collection so the two stay in step,
 * and findChild searches the wrappers to map a TreeNode back to its type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoItemTypeTreeNode
  {
    private TreeNode _node;
    private IxGeoItemType _type;
    private IxGeoItemTypeProperties _properties;
    private List<GeoItemTypeTreeNode> _children = new List<GeoItemTypeTreeNode>();

    public GeoItemTypeTreeNode(IxGeoItemType Type)
    {
      if (Type != null)
      {
        this._type = Type;
        this._properties = Type.Properties;
        this._node = this.createTreeNode(this._properties);
      }
      else
      {
        this._node = new TreeNode("root");
        this._properties = new GeoItemTypeProperties("root", "root", "");
      }
    }

    public TreeNode Node
    {
      get { return this._node; }
    }

    public IxGeoItemTypeProperties Properties
    {
      get { return this._properties; }
      // The setter ignores its value, so the properties stay the ones taken at construction.
      set {}
    }

    public IxGeoItemType Type
    {
      get { return this._type; }
    }

    /// <summary>
    /// Checks this node by reference, then the direct children by Text, then each child's subtree
    /// depth first. Because text matching comes first, two types with the same name resolve to the
    /// one added first.
    /// </summary>
    public GeoItemTypeTreeNode findChild(TreeNode node)
    {
      if (node == this._node)
      {
        return this;
      }

      GeoItemTypeTreeNode childnode;
      foreach (GeoItemTypeTreeNode child in this._children)
      {
        if (child.Node.Text == node.Text)
        {
          return child;
        }
      }
      foreach (GeoItemTypeTreeNode child in this._children)
      {
        childnode = child.findChild(node);
        if (childnode != null)
        {
          return childnode;
        }
      }
      return null;
    }

    public void AddChild(GeoItemTypeTreeNode node)
    {
      this._children.Add(node);
      this._node.Nodes.Add(node.Node);
    }

    public void RemoveChild(GeoItemTypeTreeNode node)
    {
      this._node.Nodes.Remove(node.Node);
      this._children.Remove(node);
    }

    private TreeNode createTreeNode(IxGeoItemTypeProperties properties)
    {
      // The id passed to the constructor is replaced by the name two lines down; after that the id
      // is used only to build the image keys.
      TreeNode node = new TreeNode(properties.Id);
      node.Tag = properties;
      node.Text = properties.Name;
      node.ToolTipText = properties.ToolTip;
      node.ImageKey = properties.Id + "_normal";
      node.SelectedImageKey = properties.Id + "_selected";
      return node;
    }
}
}
