/*
 * Pairs a geo item type with the WinForms TreeNode that shows it and keeps a child list that
 * mirrors the TreeNode's own children. A null type makes a root with placeholder properties, and
 * findChild maps a TreeNode back to its wrapper by reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	public class GeoItemTypeTreeNode
	{
		public GeoItemTypeTreeNode(IxGeoItemType Type)
		{
			if (Type != null)
			{
				_type = Type;
				_properties = Type.Properties;
				_node = createTreeNode(_properties);
			}
			else // root
			{
				_node = new TreeNode("root");
				_properties = new GeoItemTypeProperties("root","root","");
			}
		}

		public TreeNode Node
		{
			get { return _node; }
		}

		public IxGeoItemTypeProperties Properties
		{
			get { return _properties; }
			// Assignments are ignored, so the properties stay as set at construction.
			set { }
		}

		public IxGeoItemType Type
		{
			get { return _type; }
		}

		public GeoItemTypeTreeNode findChild(TreeNode node)
		{
			GeoItemTypeTreeNode REtO = null;
			// Matches by reference: this node first, then direct children, then a depth-first
			// search of each child's subtree; returns null when nothing matches.
			if (node == _node)
			{
				return this;
			}
			foreach (GeoItemTypeTreeNode ityn in _children)
			{
				if (ityn.Node == node)
				{
					REtO = ityn;
					break;
				}
			}
			if (REtO == null)
			{
				foreach (GeoItemTypeTreeNode ityn in _children)
				{
					GeoItemTypeTreeNode child = ityn.findChild(node);
					if (child != null)
					{
						REtO = child;
						break;
					}
				}
				return REtO;
			}
			else
			{
				return REtO;
			}
		}

		public void AddChild(GeoItemTypeTreeNode node)
		{
			_children.Add(node);
			_node.Nodes.Add(node.Node);
		}


		public void RemoveChild(GeoItemTypeTreeNode node)
		{
			_node.Nodes.Remove(node.Node);
			_children.Remove(node);
		}

		private TreeNode createTreeNode(IxGeoItemTypeProperties properties)
		{
			TreeNode node = new TreeNode(properties.Id);
			node.Tag = properties;
			// Text replaces the id passed to the constructor, so the label shows the type name;
			// for id "pmu" the image keys become "pmu_normal" and "pmu_selected".
			node.Text = properties.Name;
			node.ToolTipText = properties.ToolTip;
			node.ImageKey = properties.Id + "_normal";
			node.SelectedImageKey = properties.Id + "_selected";
			return node;
		}

		private TreeNode _node;
		private IxGeoItemType _type;
		private IxGeoItemTypeProperties _properties;
		private List<GeoItemTypeTreeNode> _children = new List<GeoItemTypeTreeNode>();
	}
}
