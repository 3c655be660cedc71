/*
 * Extends a geo item with the six KML operations of IxKmlGeoObject and a setter that replaces its
 * properties.
 */
using System;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoItemEdit : IxGeoItem, ICloneable, IxKmlGeoObject
    {
        void SetProperties(IxGeoItemProperties properties);
    }
}
