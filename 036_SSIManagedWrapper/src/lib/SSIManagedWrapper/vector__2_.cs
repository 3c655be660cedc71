/*
 * Managed view of one native formula function. The constructor keeps the function pointer, the
 * channel id and its own copy of the parameters, then passes the function's output types to
 * CreateTypeInfos. ChannelId, FunctionId and Parameter read those values back. ParameterChannelIds
 * picks out the measurement ids of measure-instance parameters, and ChannelDataType derives the
 * data kind from the first entry of _TypeInfos. Explicit disposal clears the parameter list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public partial class ManagedFormula : SSIManagedLibrary.IxFormula, IDisposable
    {
        long _id;
        unsafe private Base.Pcl.Function* m_Function;
        private List<SSIManagedLibrary.FunctionTypeInfo> _TypeInfos;
        private List<SSIManagedLibrary.ParamData> _Parameter;



        #region Construction
        unsafe public ManagedFormula(long Id, Base.Pcl.Function* func, IEnumerable<SSIManagedLibrary.ParamData> Parameter)
        {

            m_Function = func;
            _id = Id;
            _TypeInfos = new List<SSIManagedLibrary.FunctionTypeInfo>();
            this._Parameter = new List<SSIManagedLibrary.ParamData>();
            // Copies the caller's sequence into a new list, so later changes to the source are not
            // seen here. A null Parameter makes AddRange throw ArgumentNullException.
            _Parameter.AddRange(Parameter);

            CreateTypeInfos(Module1.OutputFormulaTypes(func));
        }

        #region Destructor/Finalize
        private void ManagedDestructor__()
        {
            _Parameter.Clear();
        }
        #endregion
        #endregion

        #region Member functions

        #region IxFormula Members

        public virtual long ChannelId()
        {
            return _id;
        }

        public virtual unsafe int FunctionId()
        {
            return ((int)Module1.ManagedFormula_getId(this.m_Function));
        }

        /// <summary>
        /// Keeps order and duplicates. For example, the parameters [MEASURE_INSTANCE id 7, another
        /// type, MEASURE_INSTANCE id 7] give [7, 7].
        /// </summary>
        public virtual IEnumerable<long> ParameterChannelIds()
        {
            List<long> result = new List<long>();
            for (int i = 0; i < _Parameter.Count; i++)
            { 
                if (_Parameter[i].ParamType == SSIManagedLibrary.ParamTypeEnum.MEASURE_INSTANCE)
                {
                    result.Add(_Parameter[i].ParamMeasID);
                }
            }
            return result;
        }

        public virtual IEnumerable<SSIManagedLibrary.ParamData> Parameter()
        {
            // Returns the internal list itself, so a caller that casts it back to List can change
            // this formula's parameters.
            return _Parameter;
        }

        /// <summary>
        /// Only the first type info counts. STATUS_MEASURE maps to DIGITAL_DATA, ANALOG_MEASURE to
        /// ANALOG_DATA and STRING_MEASURE to STRING_DATA. Any other type, or an empty list, gives
        /// NO_DATA_TYPE.
        /// </summary>
        public virtual SSIManagedLibrary.eChannelDataType ChannelDataType()
        {
            if(_TypeInfos.Count > 0)
            {
                SSIManagedLibrary.FunctionTypeInfo elementary_function = _TypeInfos[0];
                if(elementary_function.Type == SSIManagedLibrary.FormulaTypeEnum.STATUS_MEASURE)
                {
                    return SSIManagedLibrary.eChannelDataType.DIGITAL_DATA;
                }
                else
                {
                    if(elementary_function.Type == SSIManagedLibrary.FormulaTypeEnum.ANALOG_MEASURE)
                    {
                        return SSIManagedLibrary.eChannelDataType.ANALOG_DATA;
                    }
                    else
                    {
                        if(elementary_function.Type == SSIManagedLibrary.FormulaTypeEnum.STRING_MEASURE)
                        {
                            return SSIManagedLibrary.eChannelDataType.STRING_DATA;
                        }
                        else
                        {
                            return SSIManagedLibrary.eChannelDataType.NO_DATA_TYPE;
                        }
                    }
                }
            }
            else
            {
                return SSIManagedLibrary.eChannelDataType.NO_DATA_TYPE;
            }
        }

        #endregion

        /// <summary>
        /// Uses an exact comparison, so only exactly 1.0 gives true; values such as 0.9999999 or
        /// 2.0 give false.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        private bool ConvertDoubleToBool(double value)
        {
            if (value == 1.0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Only explicit disposal clears the parameter list, and the native function pointer is
        /// left as it is.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if (disposing)
            {
                this.ManagedDestructor__();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
 


}
