using System;
using System.Globalization;
using System.Xml;
using EARTHLib;
#if SIGUARD_UI
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    /// <summary>
    /// Camera position of a geo item or view: the KML LookAt read from the geo configuration.
    /// </summary>
    public class GeoCameraData : IxGeoCameraData
    {
        public double _longitude;
        public double _latitude;
        public double _altitude;
        public double _heading;
        public double _tilt;
        public double _range;
        public string _altitudeMode = "relativeToGround";

        public GeoCameraData()
        {
        }

        public GeoCameraData(XmlElement lookAt)
        {
            foreach (XmlNode node in lookAt.ChildNodes)
            {
                switch (node.Name)
                {
                    case "longitude": _longitude = ToDouble(node.InnerText); break;
                    case "latitude": _latitude = ToDouble(node.InnerText); break;
                    case "altitude": _altitude = ToDouble(node.InnerText); break;
                    case "heading": _heading = ToDouble(node.InnerText); break;
                    case "tilt": _tilt = ToDouble(node.InnerText); break;
                    case "range": _range = ToDouble(node.InnerText); break;
                    case "altitudeMode": _altitudeMode = node.InnerText; break;
                }
            }
        }

        public GeoCameraData(IxGeoCameraData data)
        {
            _longitude = data.Lon;
            _latitude = data.Lat;
            _altitude = data.Alt;
            _heading = data.Head;
            _tilt = data.Tilt;
            _range = data.Range;
            _altitudeMode = data.AltMode;
        }

        public GeoCameraData(ICameraInfoGE camera)
        {
            _longitude = camera.FocusPointLongitude;
            _latitude = camera.FocusPointLatitude;
            _altitude = camera.FocusPointAltitude;
            _heading = camera.Azimuth;
            _tilt = camera.Tilt;
            _range = camera.Range;
        }

        public XmlElement CreateLookAt(XmlDocument xmlDoc)
        {
            XmlElement lookAt = xmlDoc.CreateElement("LookAt");
            Append(lookAt, "longitude", _longitude);
            Append(lookAt, "latitude", _latitude);
            Append(lookAt, "altitude", _altitude);
            Append(lookAt, "heading", _heading);
            Append(lookAt, "tilt", _tilt);
            Append(lookAt, "range", _range);
            lookAt.AppendChild(xmlDoc.CreateElement("altitudeMode")).InnerText = _altitudeMode;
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

        public double Lon { get { return _longitude; } }
        public double Lat { get { return _latitude; } }
        public double Alt { get { return _altitude; } }
        public double Head { get { return _heading; } }
        public double Tilt { get { return _tilt; } }
        public double Range { get { return _range; } }
        public string AltMode { get { return _altitudeMode; } }
    }
}
