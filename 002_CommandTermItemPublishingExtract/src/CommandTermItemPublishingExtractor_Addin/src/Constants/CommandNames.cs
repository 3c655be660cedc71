/*
 * Re-exposes the shared infrastructure command-name constants under this add-in's constants
 * namespace by inheriting them.
 */
namespace Siemens.Energy.Siguard.Engineer.ValidationService.Constants
{
    public class CommandNames : Engineer.Infrastructure.Interface.Constants.CommandNames
    {
    }
}
