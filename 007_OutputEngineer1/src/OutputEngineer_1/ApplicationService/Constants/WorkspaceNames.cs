using CIT = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationService.Constants
{
    /// <summary>
    /// WorkspaceNames
    /// </summary>
    public class WorkspaceNames : CIT.WorkspaceNames
    {

    }
   
}
