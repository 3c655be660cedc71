/*
 * Adds the command names that bind to the module controller's KML open and close handlers, on top
 * of the shared set.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
        public const string KML_OpenFile = "KML_OpenFile";
        public const string KML_CloseFile = "KML_CloseFile";
    }
}
