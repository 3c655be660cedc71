/*
 * Module-level name classes that inherit every constant from the shared infrastructure classes
 * unchanged. This lets module code use the local Constants namespace, and none of these classes
 * adds names of its own.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule.Constants
{
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {

    }

    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }

    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }

    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
