/*
 * Delegate types for callbacks. Several of them are the parameter types of ILimitService
 * registration methods such as SetTableLimitCallback, UpdateTableLimitCallback,
 * RemoveTableLimitCallback, SetCurveLimitCallback and SetLimitChangedCallback, so a listener hands
 * one of these to the service.
 */
using System;
using System.Collections.Generic;

#region using Siemens Energy

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region delegates

    public delegate void RemoveTableLimCallback(Int64 measId);

    public delegate void SetCurTimeCallback(bool currentTimeFlag);

    /// <summary>
    /// Passes one measurement id with two separate limit lists, configLimits and newLimits.
    /// </summary>
    public delegate void SetCurveLimCallback(Int64 measId, List<LimitData> configLimits, List<LimitData> newLimits);

    public delegate void SetLimChangedCallback(bool changed);

    public delegate void SetTableLimCallback(List<LimitTable> limList);

    public delegate void UpdCurTimeCallback(double currentTime);

    public delegate void UpdUIDataRateCallback();

    public delegate void UpdateTableLimCallback(List<LimitTable> limList);

    public delegate void VoidHandler();

    #endregion
}
