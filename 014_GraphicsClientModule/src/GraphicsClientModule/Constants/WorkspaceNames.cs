/*
 * Extends the shared workspace names with the names GraphicsView gives its placeholders. Each
 * smart part value must equal, spelling included, the name Module registers the matching view
 * under.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule.Constants
{
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
        public const string GraphicsWorkspace = "GraphicsWorkspace";
        public const string smartPart_Elements = "Elements";
        public const string smartPart_ElementTyes = "ElementTypes";
        public const string smartPart_ElementProps = "ElementProps";
        public const string smartPart_GeoGraphic = "GeoGraphis";
    }
}
