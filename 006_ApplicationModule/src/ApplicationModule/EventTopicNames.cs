/*
 * Extends the shared infrastructure event topic names with one topic for this module.
 */
namespace Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants
{
    /// <summary>
    /// Summary description for EventTopicNames.
    /// </summary>
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
        public EventTopicNames()
        {
        }

        /// <summary>
        /// The value matches the field name; publishers and subscribers must use this exact string.
        /// </summary>
        public const string ApplicationDetailsTabPageSelected_DoCleanup = "ApplicationDetailsTabPageSelected_DoCleanup";
    }
}
