/*
 * Describes a geo item type through its properties, a string-to-string map of geometry properties,
 * and its styles.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItemType
    {
        IxGeoItemTypeProperties Properties { get; }
        IDictionary<string, string> GeometryProperties { get; }
        IEnumerable<IxGeoItemStyle> Styles { get; }
    }
}
