/*
 * Declares an internal map controller type that has only an empty constructor.
 */
namespace Siemens.Energy.Siguard.Engineer.GraphicsService
{
    internal class MapController
    {
        public MapController()
        {
        }
    }
}
