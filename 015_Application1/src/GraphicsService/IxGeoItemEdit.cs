/*
 * Editable geo item that adds settable properties, a settable editable parent view, and KML
 * building through IxKmlGeoObject.
 */
using System;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItemEdit : IxGeoItem, ICloneable, IxKmlGeoObject
    {
        void SetProperties(IxGeoItemProperties properties);
        IxGeoViewEdit Parent {get;set;}

      
    }
}
