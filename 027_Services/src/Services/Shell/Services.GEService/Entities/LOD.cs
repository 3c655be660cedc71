using System.Xml;
#if SIGUARD_UI
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    /// <summary>
    /// Level of detail of a geo item or view: the KML Region (LatLonAltBox, Lod) read from the geo configuration.
    /// </summary>
    public partial class LOD : IxLevelOfDetail
    {
        private XmlElement _region;

        public LOD(XmlElement region)
        {
            _region = region;
        }

        public LOD(LOD lod)
        {
            _region = lod == null ? null : lod._region;
        }

        public XmlElement CreateRegion(XmlDocument document)
        {
            if (_region == null)
            {
                return document.CreateElement("Region");
            }
            return (XmlElement)document.ImportNode(_region, true);
        }
    }
}
