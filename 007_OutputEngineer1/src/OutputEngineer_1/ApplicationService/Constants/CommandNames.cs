using CIT = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationService.Constants
{
    /// <summary>
    /// CommandNames
    /// </summary>
    public class CommandNames : CIT.CommandNames
    {

    }
}
