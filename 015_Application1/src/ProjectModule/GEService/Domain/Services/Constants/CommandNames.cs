/*
 * Holds command identifier strings as public constants and extends the inherited set of command
 * names, so one class name reaches both. The nested GeoEdit and GeoNavigate classes group the
 * editing and map-navigation identifiers. At run time the string value is what is compared, not
 * the member name.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
	/// <summary>
	/// Summary description for <see cref="CommandNames"/>.
	/// </summary>
	public class CommandNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.CommandNames
	{
		#region Commands
        /// <summary>
        /// These values are separate strings from GeoEdit.OpenKmlFile and GeoEdit.CloseKmlFile, so
        /// a handler bound to one pair is not reached through the other.
        /// </summary>
        public const string KML_OpenFile = "KML_OpenFile";
        public const string KML_CloseFile = "KML_CloseFile";
        #endregion
        #region Sub Class Commands

        // Commands for GeoEdit
        public class GeoEdit
        {
            public const string CreateItem = "CreateItem";
            public const string CreateFolder = "CreateFolder";
            public const string Duplicate = "Duplicate";
            public const string Copy = "Copy";
            public const string Paste = "Paste";
            public const string Cut = "Cut";
            public const string Delete = "Delete";
            public const string Move = "Move";
            public const string SelectItemProperties = "SelectItemProperties";
            public const string UpdateProperties = "UpdateProperties";
            public const string ImportGeoFile = "ImportGeoFile";
            public const string ExportGeoFile = "ExportGeoFile";
            public const string OpenKmlFile = "OpenKmlFile";
            public const string CloseKmlFile = "CloseKmlFile";
            public const string ImportKmlNodes = "ImportKmlNodes";
            public const string ImportKmlProperty = "ImportKmlProperty";
            public const string ImportKmlProperties = "ImportKmlProperties";
        }

        // Commands for GeoLocation
        public class GeoNavigate
        {
            /// <summary>
            /// The value is singular, "FocusItemOnMap", while the member name is plural. Callers
            /// matching by string must use the value.
            /// </summary>
            public const string FocusItemsOnMap = "FocusItemOnMap";
        }

        #endregion
    }
}
