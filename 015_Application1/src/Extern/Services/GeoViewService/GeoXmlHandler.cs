/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services {
    public class GeoXmlHandler {
        public GeoXmlHandler() {
        }
    }
}
