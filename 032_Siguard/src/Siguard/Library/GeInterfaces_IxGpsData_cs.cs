/*
 * One GPS position in longitude, latitude and altitude, which can be written out as a KML string.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGpsData
    {
        Double Lon { get;}
        Double Lat { get; }
        Double Alt { get; }

        String ToKmlString();
    }
}
