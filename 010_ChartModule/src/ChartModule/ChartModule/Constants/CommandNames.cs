/*
 * Empty subclass that exposes the shared command name constants unchanged.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants
{
    public class CommandNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
