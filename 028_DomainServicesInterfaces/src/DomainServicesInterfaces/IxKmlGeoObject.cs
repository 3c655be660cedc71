/*
 * Object that produces XML elements for its build, create, update, delete, hide and show
 * operations. Each operation takes the target XmlDocument, which element creation needs, and
 * returns the element it produced.
 */
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxKmlGeoObject
    public interface IxKmlGeoObject
    {
        #region Methods

        //##ModelId=44EE937D034C
        XmlElement build(XmlDocument kmlDoc);

        //##ModelId=44EE937D0313
        XmlElement create(XmlDocument kmlDoc);

        //##ModelId=44EE937D0309
        XmlElement update(XmlDocument kmlDoc);

        //##ModelId=44EE937D0317
        XmlElement delete(XmlDocument kmlDoc);

        //##ModelId=43C9782B01DC
        XmlElement hide(XmlDocument kmlDoc);

        //##ModelId=43C9782B0204
        XmlElement show(XmlDocument kmlDoc);
        #endregion
    }
    #endregion
}
