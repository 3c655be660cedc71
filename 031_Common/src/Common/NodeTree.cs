using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{
	/// <summary>
	/// The trees the Engineer shows: applications (ISD, nose curve, PSR) and data distribution.
	/// Names written differently by the modules stand for the same tree.
	/// </summary>
	public enum TreeTypes
	{
		ISD, NOSECURVE, PSR, PSRMachine, PSRGroup, RESULT, TT_DATA_DISTRIBUTION,
		NO_SE_Curve = NOSECURVE, NoseCurve = NOSECURVE,
		ApplicationProtectionISD = ISD, ApplicationProtection4PSR = PSR,
		DataDistribution = TT_DATA_DISTRIBUTION, DataDistributionsTree = TT_DATA_DISTRIBUTION, PDC = TT_DATA_DISTRIBUTION
	}

	/// <summary>
	/// Where a node is inserted relative to another.
	/// </summary>
	public enum NodeTreeInsertOperation { Previous, Next, Child, Tree }

	/// <summary>
	/// Levels of the data distribution tree: its root, the PDC servers and their PMU servers.
	/// The tree's selection texts start with these names and the detail presenter strips them,
	/// so PDC and PMU are of one length.
	/// </summary>
	public enum DD_LEVEL { RSG, PDC, PMU }

	/// <summary>
	/// Image indexes of the data distribution tree.
	/// </summary>
	public enum tvIcons { DMSmlImgIndx = 0, tiValidateError = 1, ODmlImgIndx = 2, MGmlImgIndx = 3 }

	public interface ITree
	{
		INode Root { get; }

		ITree DeepCopy();
	}

	/// <summary>
	/// A node of a tree; enumerating it gives its direct children.
	/// </summary>
	public interface INode : IEnumerable
	{
		INode Parent { get; }

		IEnumerable<INode> DirectChildren { get; }

		INode AddChild(object data);

		INode InsertNext(object data);

		/// <summary>The text of the node's element ("name@id").</summary>
		string _data();

		/// <summary>The type text of the node's element.</summary>
		string _type();
	}

	/// <summary>
	/// A tree of elements; each element has the text fields "data" and "type".
	/// </summary>
	public class NodeTree : INode, ITree
	{
		public const string ROOT = "ROOT";
		public const int NO_CRITICAL_EDIT_INDEX = 0;
		public const int CRITICAL_EDIT_INDEX = 1;

		private readonly Type _dataType;
		private readonly object _element;
		private readonly NodeTree _parent;
		private readonly List<INode> _children = new List<INode>();

		private NodeTree(Type dataType, object data, NodeTree parent)
		{
			_dataType = dataType;
			_element = data;
			_parent = parent;
		}

		public static ITree NewTree(Type dataType)
		{
			return new NodeTree(dataType, null, null);
		}

		public INode Root
		{
			get { return this; }
		}

		public INode Parent
		{
			get { return _parent; }
		}

		public IEnumerable<INode> DirectChildren
		{
			get { return _children; }
		}

		public INode AddChild(object data)
		{
			NodeTree child = NewNode(data, this);
			_children.Add(child);
			return child;
		}

		public INode InsertNext(object data)
		{
			if (_parent == null)
				throw new InvalidOperationException("The root has no siblings.");
			NodeTree next = NewNode(data, _parent);
			_parent._children.Insert(_parent._children.IndexOf(this) + 1, next);
			return next;
		}

		private NodeTree NewNode(object data, NodeTree parent)
		{
			if (!_dataType.IsInstanceOfType(data))
				throw new ArgumentException("The tree holds elements of type " + _dataType.Name + ".");
			return new NodeTree(_dataType, data, parent);
		}

		public string _data()
		{
			return _parent == null ? ROOT : Field("data");
		}

		public string _type()
		{
			return _parent == null ? ROOT : Field("type");
		}

		private string Field(string name)
		{
			return (string)_element.GetType().GetField(name).GetValue(_element);
		}

		public ITree DeepCopy()
		{
			NodeTree copy = new NodeTree(_dataType, null, null);
			CopyChildren(this, copy);
			return copy;
		}

		private static void CopyChildren(NodeTree from, NodeTree to)
		{
			foreach (NodeTree child in from._children)
			{
				MethodInfo copyData = child._element.GetType().GetMethod("CreateDeepCopy", Type.EmptyTypes);
				NodeTree childCopy = (NodeTree)to.AddChild(copyData != null ? copyData.Invoke(child._element, null) : child._element);
				CopyChildren(child, childCopy);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _children.GetEnumerator();
		}

		public override string ToString()
		{
			return _parent == null ? ROOT : _element.ToString();
		}
	}
}
