/*
 * Defines channel type and parameter kinds for functions, and the read-only catalogue entry for
 * one function.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    #region ENUM

    public enum eFunctionChannelDataType : int
    {
        Any = 0,
        Analog = 1,
        Digital = 2,
        Phasor = 3,
        /// <summary>
        /// Values 0 to 3 match eChannelDataType, but 4 differs: here it is CPhasor, there it is
        /// Nose.
        /// </summary>
        CPhasor = 4,
        VPhasor = 5,
    }

    public enum ParamTypeEnum : int
    {
        MEASUREMENT_ID = 0,
        FACTOR = 1
    }
    #endregion ENUM

    public interface IxFunctionData
    {
        int FunctionId { get; }
        string Description { get; }
        string Formula { get; }
        List<FunctionTypeInfo> TypeInfos { get; }
    }
}
