/*
 * Event topic strings, each equal to its constant's name.
 */
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants
{
    public class EventTopicNames
    {
        public const string Titlebar = "Titlebar";
        public const string ToggleValidation = "ToggleValidation";
    }
}
