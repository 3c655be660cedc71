/*
 * Adds the geo workspace and smart part name strings to the inherited workspace names, so one
 * class name reaches both sets.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{

	/// <summary>
	/// Summary description for <see cref="WorkspaceNames"/>.
	/// </summary>
	public class WorkspaceNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.WorkspaceNames
	{
		public const string GeoMainWorkspace = "GeoMainWorkspace";

		/// <summary>
		/// The smartPart_ names identify single geo views, not a workspace.
		/// </summary>
		public const string smartPart_GeoView = "smartPart_GeoView";
        public const string smartPart_GeoItemTree = "smartPart_GeoItemTree";
        public const string smartPart_GeoItemTypeTree = "smartPart_GeoItemTypeTree";
        public const string smartPart_GeoItemProperties = "smartPart_GeoItemProperties";
        public const string smartPart_GeoItemTypeProperties = "smartPart_GeoItemTypeProperties";
	}
}
