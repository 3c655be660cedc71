/*
 * Declares the geo item subtypes such as placemark, line and polygon, the values of the geo item
 * type, and the sink that receives a KML XmlDocument for an item id.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public enum eGeoItemSubType
    {
        None,
        Placemark,
        Point,
        Line,
        Polygone,
        Overlay,
        MultiGeo,
        Dmodel
    }

    public enum eGeoItemType
    {
        root,
        Layer,
        Link,
        Folder,
        Item,
        Property
    }
    
    public interface IxGeoItemUpdateSink
    {
        void onGeoItemUpdate(String Id, XmlDocument kmlDoc);
    }
}
