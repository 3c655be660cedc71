/*
 * Contract for a view that receives item type properties and refreshes itself on request.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IGeoItemTypePropertiesView
    {
        void SetProperties(IxGeoItemTypeProperties properties);
        void UpdateView();
    }
}
