/*
 * Contract for a properties view that switches between coordinate, channel and property displays,
 * takes item properties, and can be cleared.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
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
