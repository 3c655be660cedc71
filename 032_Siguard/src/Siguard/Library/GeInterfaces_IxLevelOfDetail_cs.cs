/*
 * Holds level-of-detail limits (a north, south, west and east box, minimum and maximum altitude in
 * meters, and minimum and maximum LOD pixels) and builds a KML Region element from them.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxLevelOfDetail
    {
        XmlElement CreateRegion(XmlDocument document);
        void SetLatLonAltBox(Double north, Double south, Double west, Double east);
        void SetMinAltitude(int Meter);
        void SetMaxAltitude(int Meter);
        void SetMinLodPixel(int Pixel);
        void SetMaxLodPixel(int Pixel);
    }
}
