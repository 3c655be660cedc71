/*
 * Contract for a geo item style. It holds an Id and an icon path, creates fixed, full and update
 * style elements inside a given XmlDocument, and takes measurement values as long, double, bool or
 * int, each call returning a bool. It also provides a typed Clone.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoItemStyle
    {
        string Id { get; }
        
        string StandardIconPath { get; }

        XmlElement createFixStyle(XmlDocument xmlDoc);

        XmlElement createStyleNode(XmlDocument xmlDoc);

        XmlElement updateStyleNode(XmlDocument xmlDoc);

        bool OnMeasurementUpdate(Int64 value);
        bool OnMeasurementUpdate(double value);
        bool OnMeasurementUpdate(Boolean value);
        bool OnMeasurementUpdate(int value);


        IxGeoItemStyle Clone();

    
    }
}
