/*
 * Reuses the shared infrastructure command name constants under this module's namespace, adding
 * none.
 */
namespace Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
	{
    }
}
