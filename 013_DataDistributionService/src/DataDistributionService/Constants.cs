namespace Siemens.Energy.Siguard.Engineer.DataDistributionService.Constants
{
    using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

    /// <summary>
    /// These subclasses add no members; they let this module use the shared name constants under
    /// its own namespace.
    /// </summary>
    public class EventTopicNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.EventTopicNames
    {

    }

    public class CommandNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.CommandNames
    {
    }

    public class WorkspaceNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }

    public class UIExtensionSiteNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }

}
