/*
 * Exposes the shared command name constants under this module's namespace, adding none.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
}
