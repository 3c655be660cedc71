/*
 * Declares the read-only contract of a cloneable geo item, plus an enum that picks a channel's
 * quality or its value. An item reports its type and subtype, its properties, the item type it
 * belongs to, its GPS coordinates, camera position, level of detail and last update time, and
 * answers state checks.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using EARTHLib;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public enum eChannelSubValueType
    {
        Quality,
        Value
    }

    public interface IxGeoItem : ICloneable
    {
        eGeoItemType Type { get;}
        eGeoItemSubType SubType { get; }
        IxGeoItemProperties Properties { get;}
        IxGeoItemType GeoItemType { get; }
        IEnumerable<GPSData> Coordinates { get;}
        ICameraInfoGE CameraPosition { get;}
        IxLevelOfDetail LevelOfDetal { get;}
        DateTime LastUpdate { get;}
        Boolean IsCreated();
        Boolean IsValid();
        Boolean IsHidden();
        Boolean IsSelectable();
        /// <summary>
        /// Hands the item the sink whose onGeoItemUpdate receives an id and a KML XmlDocument.
        /// </summary>
        void setGeoItemUpdateSink(IxGeoItemUpdateSink sink);
        IxEventDataCallback EventCallback { get;}
    }
}
