/*
 * Callback that a detailed chart view implements so a provider can push data to it. It receives
 * channel data containers, selection and locator moves, context and resolution changes, and limit
 * updates. The limit updates arrive as NewLimitData lists, the same type
 * ILimitService.UpdateLimitValuesChartService takes.
 */
using System;
using System.Collections.Generic;

#region using Siemens Energy

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxDetailedChartViewCallback

    public interface IxDetailedChartViewCallback
    {
        #region Methods

        void ReceiveChannelData(IxChannelDataContainer container);

        /// <summary>
        /// The time range arrives as a KeyValuePair of two doubles, with Key and Value as its two
        /// ends.
        /// </summary>
        void SelectionMoved(KeyValuePair<double, double> timerange);

        void CurrentLocatorMoved(double timestamp);

        void ContextChanged(Boolean realtime);

        void ResolutionChanged();

        void UpdateChartLimits(List<NewLimitData> limitDataList);

        void ReleaseCharts();

        void RefPhasorChanged();

        void DisableSaveLimits(bool state);

        #endregion

        #region Properties

        string DetailedWorkspaceName
        {
            get;
        }

        DetChartView DetailedChartViewFavorites
        {
            get;
        }
        #endregion
    }

    #endregion
}
