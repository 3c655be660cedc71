/*
 * Contract for setting and reading back the generated map content as a whole XML document.
 */
using System.Xml;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoModel
    {
        void SetGeneration(XmlDocument xmlDoc);

        XmlDocument GetGeneration();
    }
}
