/*
 * Builds a KML Region element on demand and writes the bounds and altitude limits of its
 * LatLonAltBox and the pixel limits of its Lod into it. Every setter goes through Set. Set creates
 * the Region the first time, then finds or appends the part and the value element, so setting a
 * value again overwrites its text instead of adding a second element.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Sets the parts of the KML Region of a geo item or view: its LatLonAltBox and its Lod.
    /// </summary>
    public partial class LOD
    {
        public void SetLatLonAltBox(double north, double south, double west, double east)
        {
            this.Set("LatLonAltBox", "north", north);
            this.Set("LatLonAltBox", "south", south);
            this.Set("LatLonAltBox", "east", east);
            this.Set("LatLonAltBox", "west", west);
        }

        public void SetMinAltitude(int Meter)
        {
            this.Set("LatLonAltBox", "minAltitude", Meter);
        }

        public void SetMaxAltitude(int Meter)
        {
            this.Set("LatLonAltBox", "maxAltitude", Meter);
        }

        public void SetMinLodPixel(int Pixel)
        {
            this.Set("Lod", "minLodPixels", Pixel);
        }

        public void SetMaxLodPixel(int Pixel)
        {
            this.Set("Lod", "maxLodPixels", Pixel);
        }

        private void Set(string part, string name, double value)
        {
            if (this._region == null)
            {
                this._region = new XmlDocument().CreateElement("Region");
            }

            // The indexer returns the first child element of that name. A missing part or value
            // element is appended, so children stay in the order of their first Set.
            XmlElement parent = this._region[part] ?? (XmlElement)this._region.AppendChild(this._region.OwnerDocument.CreateElement(part));
            XmlElement element = parent[name] ?? (XmlElement)parent.AppendChild(this._region.OwnerDocument.CreateElement(name));
            // Invariant culture keeps a dot as the decimal separator, so 48.5 is written as "48.5"
            // under any locale. The int setters widen to double, so 1500 becomes "1500".
            element.InnerText = value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
