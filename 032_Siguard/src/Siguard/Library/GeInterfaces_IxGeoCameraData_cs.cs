/*
 * Describes a map camera by longitude, latitude, altitude, heading, tilt, range and altitude mode,
 * and can build a LookAt element from it in a given XML document.
 */
using System;
using System.Xml;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoCameraData
    {
        XmlElement CreateLookAt(XmlDocument xmlDoc);

        Double Lon { get; }
        Double Lat { get; }
        Double Alt { get; }
        Double Head { get; }
        Double Tilt { get; }
        Double Range { get; }
        String AltMode { get; }
    }
}
