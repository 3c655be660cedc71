/*
 * Extends the shared event topic names with one topic of this module's own.
 */
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule.Constants
{
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
        public const string evt_On = "on";
    }
}
