/*
 * Contract for a style identified by Id that builds or updates style elements inside the caller's
 * XmlDocument, accepts measurement values as Int64, Double, Boolean or Int32, and clones itself.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoItemStyle
    {
        String Id{ get;}
        String StandardIconPath { get;}
        XmlElement createFixStyle(XmlDocument xmlDoc);
        XmlElement createStyleNode(XmlDocument xmlDoc);
        XmlElement updateStyleNode(XmlDocument xmlDoc);
        Boolean OnMeasurementUpdate(Int64 value);
        Boolean OnMeasurementUpdate(Double value);
        Boolean OnMeasurementUpdate(Boolean value);
        Boolean OnMeasurementUpdate(Int32 value);

        IxGeoItemStyle Clone();
    }
}
