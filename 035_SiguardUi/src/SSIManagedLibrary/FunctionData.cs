/*
 * Plain data holders for a function's id, description and formula text, plus a list of per-type
 * unit details. Every property is a simple read/write pass-through with no checks.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class FunctionData : IxFunctionData
	{
		private Int32 _functionId;
		private String _description;
		private String _formula;
		/// <summary>
		/// Starts as an empty list, but the setter accepts any list, null included, and the getter
		/// hands out the stored list itself.
		/// </summary>
		private List<FunctionTypeInfo> _typeInfos = new List<FunctionTypeInfo>();

		public Int32 FunctionId
		{
			get { return _functionId; }
			set { _functionId = value; }
		}
		public String Description
		{
			get { return _description; }
			set { _description = value; }
		}
		public String Formula
		{
			get { return _formula; }
			set { _formula = value; }
		}
		public List<FunctionTypeInfo> TypeInfos
		{
			get { return _typeInfos; }
			set { _typeInfos = value; }
		}
	}

	public class FunctionTypeInfo
	{
		private FormulaTypeEnum _type;
		private UnitEnum _unitName;
		private String _unit;
		private Int32 _unitId;

		public FormulaTypeEnum Type
		{
			get { return _type; }
			set { _type = value; }
		}
		public UnitEnum UnitName
		{
			get { return _unitName; }
			set { _unitName = value; }
		}
		public String Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}
		public Int32 UnitId
		{
			get { return _unitId; }
			set { _unitId = value; }
		}
	}
}
