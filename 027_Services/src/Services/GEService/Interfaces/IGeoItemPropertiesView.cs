/*
 * Contract for a view that shows a geo item's coordinates, channels or properties, takes an
 * IxGeoItemProperties object, and can be cleared.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoItemPropertiesView
    {
        void ShowCoordinates();
        void ShowChannels();
        void ShowProperties();
        void SetProperties(IxGeoItemProperties properties);
        void Clear();
    }
        
}
