/*
 * Module-local constant classes that inherit every name from the shared infrastructure constant
 * classes and add none of their own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }

    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }

    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }

    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
