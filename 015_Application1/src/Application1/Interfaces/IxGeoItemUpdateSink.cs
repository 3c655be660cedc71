/*
 * Callback that receives an item Id together with an XmlDocument.
 */
using System.Xml;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItemUpdateSink
    {
        void onGeoItemUpdate(string Id, XmlDocument kmlDoc);
    }
}
