/*
 * Registers geo items with a subscription, or unregisters them, one at a time or as a sequence;
 * IxGeoView accepts one through SetItemSubscribtor.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItemSubscription
    {
        void RegisterGeoItems(IEnumerable<IxGeoItem> geoItems);
        void RegisterGeoItem(IxGeoItem geoItem);
        void UnregisterGeoItems(IEnumerable<IxGeoItem> geoItem);
        void UnregisterGeoItem(IxGeoItem geoItem);
 
     }
}
