/*
 * Describes one calculation function: its ID, description, formula, output type, reference unit
 * type ID, input count and an array of cMaxIntype (6) input types. Clone builds a new Func from
 * the current field values.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class Func: ICloneable
	{
		#region constructor

		public Func ()
		{}
		#endregion
		
		#region enum
		public enum EInOutType
		{
			/// <summary>
			/// NULL is value 0, so OutType and every slot of a fresh InType array start as NULL
			/// until they are set.
			/// </summary>
			NULL,
			Phasor,
			CPhasor,
			VPhasor,
			Analog,
			Digital,
			AnlogByPhasor
		}
		#endregion
		#region public member data

		public ushort FunctionID;

		public string Description;

		public string Formula;

		public EInOutType OutType;

		public short RefUnitTypeID;

		public ushort InputCount;

		/// <summary>
		/// The array always has six slots, independent of InputCount.
		/// </summary>
		public EInOutType[] InType = new EInOutType[ cMaxIntype];

		#endregion
		
		#region const, available for several objects
		public const int cMaxIntype = 6;
		#endregion

		#region public methodes

		/// <summary>
		/// Produces a clone of this Func. Will not produce a deep
		/// clone; the InType array is shared.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{

			Func         u = new Func();
			
			u.FunctionID =                             FunctionID;

			u.Description=                             Description; 
			u.Formula=                                 Formula;
			u.OutType=                                 OutType;
			u.RefUnitTypeID=                           RefUnitTypeID;
			u.InputCount=                              InputCount;
			u.InType=                                  InType;

			return u;
		}
		#endregion
	}
}
