/*
 * Describes a geo item type by its properties, a string-to-string map of geometry properties, and
 * the styles that apply to it.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoItemType 
    {
        IxGeoItemTypeProperties Properties { get;}
        IDictionary<String, String> GeometryProperties { get; }
        IEnumerable<IxGeoItemStyle> Styles { get; }
    }
}
