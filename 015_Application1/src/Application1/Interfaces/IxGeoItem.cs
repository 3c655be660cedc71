/*
 * Read-only contract for a cloneable geo item. It reports the item's type, subtype, properties,
 * item type, GPS coordinates, camera position, level of detail and last update time. It answers
 * state queries and accepts a sink that receives its update notifications.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using EARTHLib;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItem : ICloneable
    {
        eGeoItemType Type { get; }
        eGeoItemSubType SubType { get; }
        IxGeoItemProperties Properties { get; }

        IxGeoItemType GeoItemType { get; }

        IEnumerable<GPSData> Coordinates { get; }
        ICameraInfoGE CameraPosition { get; }
        IxLevelOfDetail LevelOfDetal { get; }
        DateTime LastUpdate { get; }
        bool IsCreated();
        bool IsValid();
        bool IsHidden();
        bool IsSelectable();

        void setGeoItemUpdateSink(IxGeoItemUpdateSink sink);
      
    }
}
