using ESIL = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ValidationModule.Constants
{
    /// <summary>
    /// Class containing Command name strings.
    /// </summary>
    public class CommandNames : ESIL.CommandNames
    {
        /// <summary>
        /// Adds no members of its own; every name is inherited from the ESIL base class and is
        /// reachable here under this module's namespace.
        /// </summary>
        public CommandNames()
        {
        }
    }

    /// <summary>
    /// Class containing Event name strings.
    /// </summary>
    public class EventTopicNames : ESIL.EventTopicNames
    {
        public EventTopicNames()
        {
        }
    }

    /// <summary>
    /// Class containing UI Extension site name strings.
    /// </summary>
    public class UIExtensionSiteNames : ESIL.UIExtensionSiteNames
    {
        public UIExtensionSiteNames()
        {

        }
    }

    /// <summary>
    /// Class containing Workspace name strings.
    /// </summary>
    public class WorkspaceNames : ESIL.WorkspaceNames
    {

    }
}
