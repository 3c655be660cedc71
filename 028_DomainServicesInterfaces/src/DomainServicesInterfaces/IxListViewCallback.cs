/*
 * Callback for a property list view. The provider pushes full and selected IChartMeasurement lists
 * and reference phasor changes, and the view exposes its workspace name and a list of LView
 * favorites.
 */
using System.Collections.Generic;

#region using Siemens Energy

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxListViewCallback

    public interface IxListViewCallback
    {
        #region Methods

        void UpdateAllChannels(List<IChartMeasurement> allMeasurementList);

        void UpdateSelectedChannels(List<IChartMeasurement> selectedMeasurementList);

        void RefPhasorChanged();

        #endregion

        #region Properties

        string PropertyListWorkspaceName 
        {
            get;
        }

        List<LView> PropertyListFavorites
        {
            get;
        }

        #endregion
    }

    #endregion
}
