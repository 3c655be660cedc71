/*
 * Re-exposes the shared infrastructure event-topic-name constants under this add-in's constants
 * namespace by inheriting them.
 */
namespace Siemens.Energy.Siguard.Engineer.ValidationService.Constants
{
    public class EventTopicNames : Engineer.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
