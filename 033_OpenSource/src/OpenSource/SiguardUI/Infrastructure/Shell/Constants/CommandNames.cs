/*
 * Re-exposes the interface layer's command name constants in the shell namespace by inheritance,
 * adding nothing.
 */
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell.Constants
{
    public class CommandNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
