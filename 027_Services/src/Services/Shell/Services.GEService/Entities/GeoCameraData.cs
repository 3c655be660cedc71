using System;
using System.Globalization;
using System.Xml;
using EARTHLib;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Camera position of a geo item or view: the KML LookAt read from the geo configuration.
    /// </summary>
    public class GeoCameraData : IxGeoCameraData
    {
        private double _lon;
        private double _lat;
        private double _alt;
        private double _head;
        private double _tilt;
        private double _range;
        private string _altMode = "relativeToGround";

        public GeoCameraData(XmlElement lookAt)
        {
            foreach (XmlNode node in lookAt.ChildNodes)
            {
                switch (node.Name)
                {
                    case "longitude": _lon = ToDouble(node.InnerText); break;
                    case "latitude": _lat = ToDouble(node.InnerText); break;
                    case "altitude": _alt = ToDouble(node.InnerText); break;
                    case "heading": _head = ToDouble(node.InnerText); break;
                    case "tilt": _tilt = ToDouble(node.InnerText); break;
                    case "range": _range = ToDouble(node.InnerText); break;
                    case "altitudeMode": _altMode = node.InnerText; break;
                }
            }
        }

        public GeoCameraData(IxGeoCameraData data)
        {
            _lon = data.Lon;
            _lat = data.Lat;
            _alt = data.Alt;
            _head = data.Head;
            _tilt = data.Tilt;
            _range = data.Range;
            _altMode = data.AltMode;
        }

        public GeoCameraData(ICameraInfoGE camera)
        {
            _lon = camera.FocusPointLongitude;
            _lat = camera.FocusPointLatitude;
            _alt = camera.FocusPointAltitude;
            _head = camera.Azimuth;
            _tilt = camera.Tilt;
            _range = camera.Range;
        }

        public XmlElement CreateLookAt(XmlDocument xmlDoc)
        {
            XmlElement lookAt = xmlDoc.CreateElement("LookAt");
            Append(lookAt, "longitude", _lon);
            Append(lookAt, "latitude", _lat);
            Append(lookAt, "altitude", _alt);
            Append(lookAt, "heading", _head);
            Append(lookAt, "tilt", _tilt);
            Append(lookAt, "range", _range);
            lookAt.AppendChild(xmlDoc.CreateElement("altitudeMode")).InnerText = _altMode;
            return lookAt;
        }

        private static void Append(XmlElement parent, string name, double value)
        {
            parent.AppendChild(parent.OwnerDocument.CreateElement(name)).InnerText = value.ToString(CultureInfo.InvariantCulture);
        }

        private static double ToDouble(string text)
        {
            return Convert.ToDouble(text.Trim(), CultureInfo.InvariantCulture);
        }

        public double Lon { get { return _lon; } }
        public double Lat { get { return _lat; } }
        public double Alt { get { return _alt; } }
        public double Head { get { return _head; } }
        public double Tilt { get { return _tilt; } }
        public double Range { get { return _range; } }
        public string AltMode { get { return _altMode; } }
    }
}
