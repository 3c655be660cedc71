/*
 * Three read-only event argument types each hold values fixed at construction: a plain data
 * object, an INode, or an insert operation paired with an object. None has a setter, so handlers
 * can read what the raiser passed in but cannot replace it.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{		
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// Contains the infos for the NodeTreeDataEventXXX.
	/// </summary>
	//---------------------------------------------------------------------------------------
	public class NodeTreeDataEventArgs:System.EventArgs
	{
		/// <summary>
		/// Set only by the constructor; a null argument is stored as null.
		/// </summary>
		object _Data;
		public object Data
		{
			get
			{
				return _Data;
			}
		}

		public NodeTreeDataEventArgs(object data)
		{
			_Data = data;
		}
	}	
	
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// Contains the infos for the NodeTreeNodeEventXXX.
	/// </summary>
	//---------------------------------------------------------------------------------------
	public class NodeTreeNodeEventArgs:System.EventArgs
	{
		/// <summary>
		/// Typed as INode, unlike the object-typed payloads of the other two classes.
		/// </summary>
		INode _Node;
		public INode Node
		{
			get
			{
				return _Node;
			}
		}

		public NodeTreeNodeEventArgs(INode node):base()
		{
			_Node = node;
		}
	}

	//---------------------------------------------------------------------------------------
	/// <summary>
	/// Contains the infos for the NodeTreeInsertEventXXX.
	/// </summary>
	//---------------------------------------------------------------------------------------
	public class NodeTreeInsertEventArgs:System.EventArgs
	{
		NodeTreeInsertOperation _Operation;
		public NodeTreeInsertOperation Operation
		{
			get
			{
				return _Operation;
			}
		}

		/// <summary>
		/// Although named Node, this is typed object, so handlers must cast it themselves.
		/// </summary>
		object _Node;
		public object Node
		{
			get
			{
				return _Node;
			}
		}

		/// <summary>
		/// Both values are stored as given, with no check on the operation or for null.
		/// </summary>
		public NodeTreeInsertEventArgs(NodeTreeInsertOperation operation, object node)
		{
			_Operation = operation;
			_Node = node;
		}
	}	
}
