/*
 * Exposes the shared event topic names under this module's namespace, adding none.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants
{
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
