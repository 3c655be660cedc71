/*
 * Inherits the shared infrastructure event topic names for this module and adds none.
 */
namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.Constants
{
    public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames
    {

    }
}
