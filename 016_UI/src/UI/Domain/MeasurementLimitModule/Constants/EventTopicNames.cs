/*
 * Reuses the shared event-topic constants unchanged, adding no topics of its own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants
{
	public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames
	{
	}
}
