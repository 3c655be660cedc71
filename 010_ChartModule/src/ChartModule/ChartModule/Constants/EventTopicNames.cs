/*
 * Empty subclass that exposes the shared event topic name constants unchanged.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants
{
    public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
