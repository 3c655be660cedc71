/*
 * An empty class that declares no command name constants or other members.
 */
namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants
{
    public class CommandNames
    {
    }
}
