/*
 * Extends the shared WorkspaceNames with the geo main workspace and the smart part names for the
 * map view, the item and item-type trees and their property panels, so one type serves shared and
 * geo names.
 */
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Constants
{

    public class WorkspaceNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.WorkspaceNames
    {
        public const string GeoMainWorkspace = "GeoMainWorkspace";
        public const string smartPart_GeoView = "smartPart_GeoView";
        public const string smartPart_GeoItemTree = "smartPart_GeoItemTree";
        public const string smartPart_GeoItemTypeTree = "smartPart_GeoItemTypeTree";
        public const string smartPart_GeoItemProperties = "smartPart_GeoItemProperties";
        public const string smartPart_GeoItemTypeProperties = "smartPart_GeoItemTypeProperties";
    }
}
