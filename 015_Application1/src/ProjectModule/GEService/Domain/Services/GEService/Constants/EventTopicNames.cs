/*
 * Defines event topic strings for geo editing and extends the inherited topic set. Publishers and
 * subscribers name these members in their event attributes, so they pair up by the string value.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.GEService.Constants
{

	/// <summary>
	/// Summary description for <see cref="EventTopicNames"/>.
	/// </summary>
	public class EventTopicNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.EventTopicNames
	{
        #region Sub Class Topics
        public class GeoEdit
        {
            // Events for GeoEdit
            public const string OnItemSelected = "GeoEditOnItemSelected";
            public const string OnItemsSelected = "GeoEditOnItemsSelected";
            public const string OnPropertyUpdated = "GeoEditOnPropertyUpdated";
            /// <summary>
            /// From here on, member names and values differ: OnGeoUndoRedo is "GeoUndoRedo" and
            /// GeoReady is "OnGeoReady".
            /// </summary>
            public const string OnGeoUndoRedo = "GeoUndoRedo";
            public const string GeoReady = "OnGeoReady";
            public const string GeoDragDropStarted = "GeoDragDropStarted";
            public const string GeoDragDropEnded = "GeoDragDropEnded";
            public const string OnGeoFileLoaded = "OnGeoFileLoaded";
        }
        #endregion
    }
}
