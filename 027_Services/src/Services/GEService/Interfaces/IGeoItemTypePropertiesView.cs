/*
 * Contract for a view that takes an IxGeoItemTypeProperties object and redraws on UpdateView.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoItemTypePropertiesView
    {
        void SetProperties(IxGeoItemTypeProperties properties);
        void UpdateView();
    }
}
