using CIT = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationService.Constants
{
    /// <summary>
    /// EventTopicNames
    /// </summary>
    public class EventTopicNames : CIT.EventTopicNames
    {
    }
}
