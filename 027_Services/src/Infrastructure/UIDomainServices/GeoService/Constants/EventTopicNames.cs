/*
 * Inherits the shared EventTopicNames and adds GeoEdit topic strings for selection, property
 * updates, geo file loading and readiness, so one type serves both.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.GEService.Constants
{
    public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames
    {
        public class GeoEdit
        {
            public const string OnItemSelected = "GeoEditOnItemSelected";
            public const string OnItemsSelected = "GeoEditOnItemsSelected";
            public const string OnPropertyUpdated = "GeoEditOnPropertyUpdated";

            public const string OnGeoFileLoaded = "OnGeoFileLoaded";
            public const string GeoReady = "OnGeoReady";
        }
    }
}
