/*
 * Carries the description of one function for IFunction: an id, a description, a formula, a
 * channel type, a unit type, an input count and a list of channel types. Every property reads or
 * writes its field directly with no validation, so nothing here keeps InputCount in step with the
 * length of FunctionChannelTypes. The fields are protected internal, so derived classes and code
 * in the same assembly can fill them without going through the properties.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class Function : IFunction
    {
        protected internal int _functionId;
        protected internal string _description;
        protected internal string _formula;
        protected internal eFunctionChannelDataType _channelType;
        protected internal IUnitType _unitType;
        /// <summary>
        /// Starts as an empty list, so reading FunctionChannelTypes on a new instance gives zero
        /// entries rather than null.
        /// </summary>
        protected internal List<eFunctionChannelDataType> _functionChannelTypes = new List<eFunctionChannelDataType>();
        protected internal int _inputCount;

        #region IFunction Members

        public int FunctionId
        {
            get
            {
                return _functionId;
            }
            set
            {
                _functionId = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string Formula
        {
            get
            {
                return _formula;
            }
            set
            {
                _formula = value;
            }
        }

        public eFunctionChannelDataType ChannelType
        {
            get
            {
                return _channelType;
            }
            set
            {
                _channelType = value;
            }
        }

        public IUnitType UnitType
        {
            get
            {
                return _unitType;
            }
            set
            {
                _unitType = value;
            }
        }

        public int InputCount
        {
            get
            {
                return _inputCount;
            }
            set
            {
                _inputCount = value;
            }
        }

        /// <summary>
        /// The getter hands out the stored list itself, so a caller's Add or Remove changes this
        /// object; the setter swaps in the new reference and stores null as well.
        /// </summary>
        public List<eFunctionChannelDataType> FunctionChannelTypes
        {
            get
            {
                return _functionChannelTypes;
            }
            set
            {
                _functionChannelTypes = value;
            }
        }

        #endregion
    }
}
