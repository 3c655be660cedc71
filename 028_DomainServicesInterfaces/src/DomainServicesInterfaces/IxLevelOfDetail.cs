/*
 * Builds a region XmlElement within the given document; item and item-type properties each expose
 * one.
 */
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxLevelOfDetail

    //##ModelId=44D636C8000F
    public interface IxLevelOfDetail
    {
        #region Methods

        XmlElement CreateRegion(XmlDocument document);
        #endregion
    }
    #endregion
}
