namespace Siemens.Energy.Siguard.Engineer.CalculationService.Constants
{
    /// <summary>
    /// Defines all of the contants for this module.
    /// </summary>
    /// <remarks>Only constants are in this class.</remarks>
    public class EventTopicNames : Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants.EventTopicNames
    {
        /// <summary>
        /// The constructor for this class.
        /// </summary>
        public EventTopicNames()
        {
        }
    }
}
