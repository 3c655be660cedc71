/*
 * Inherits the shared infrastructure command names for this module and adds none.
 */
namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.Constants
{
    public class CommandNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
