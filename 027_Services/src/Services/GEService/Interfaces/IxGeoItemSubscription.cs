/*
 * Contract for registering and unregistering geo items, one at a time or as a sequence;
 * IxGeoView.SetItemSubscribtor hands a view such an object.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoItemSubscription
    {
        void RegisterGeoItems(IEnumerable<IxGeoItem> geoItems);
        void RegisterGeoItem(IxGeoItem geoItem);
        void UnregisterGeoItems(IEnumerable<IxGeoItem> geoItem);
        void UnregisterGeoItem(IxGeoItem geoItem);
    }
}
