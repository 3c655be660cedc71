/*
 * Read-only description of a function channel: an id, a description, a formula, an output channel
 * type and an IUnitType, plus an InputCount and a list of channel data types.
 */
using System;
using System.Collections.Generic;
#region using Siemens Energy

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IFunction

    public interface IFunction
    {
        #region Properties

        int FunctionId { get; }
        String Description { get; }
        String Formula { get; }
        eFunctionChannelDataType ChannelType { get; }
        IUnitType UnitType { get; }
        /// <summary>
        /// InputCount is a separate value; nothing here ties it to the Count of
        /// FunctionChannelTypes.
        /// </summary>
        int InputCount { get; }
        List<eFunctionChannelDataType> FunctionChannelTypes { get; }
        #endregion
    }

    #endregion interfaces IFunction
}
