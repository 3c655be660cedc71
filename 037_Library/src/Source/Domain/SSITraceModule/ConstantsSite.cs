/*
 * Declares four empty classes in the trace module namespace, each deriving from the same-named
 * infrastructure constants class, so code here can reach those inherited names through this
 * namespace.
 */
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Constants
{
    public class CommandNames : Infrastructure.Interface.Constants.CommandNames
    {
    }
    public class UIExtensionSiteNames : Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
