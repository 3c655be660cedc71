/*
 * Contract for the geo service: methods to start the data model and the service, a readiness check
 * and Dispose, and read-only access to the widget, selection, content, item type, item, generation
 * and KML models.
 */
using System;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IGEService
    {
        void StartDataModel();

        void Start();
        
        void Dispose();

        Boolean Ready();


        IxGeoMainWidgetCtrl GeWidget { get; }
        IxGeoSelectionCtrl GeSelection { get; }
        IxGeoContentCtrl GeContent { get; }
        IxGeoItemTypeModel GeTypeModel { get; }
        IxGeoItemModel GeItemModel { get; }
        IxGeoModel GeModel { get; }
        IxKmlModel KmlModel { get; }
    }
}
