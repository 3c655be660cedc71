using System.Xml;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /**
     * @brief role interface for kml generation
     * */
    public interface IxKmlGeoObject
    {
        /**
         * @brief build kml
         * */
        XmlElement build(XmlDocument kmlDoc);
        /**
         * @brief add created tag to kml
         * */
        XmlElement create(XmlDocument kmlDoc);
        /**
         * @brief add update tag to kml
         * */
        XmlElement update(XmlDocument kmlDoc);
        /**
         * @brief add delete tag to kml
         * */
        XmlElement delete(XmlDocument kmlDoc);
        /**
         * @brief add hide tag to kml
         * */
        XmlElement hide(XmlDocument kmlDoc);
        /**
         * @brief add show tag to kml
         * */
        XmlElement show(XmlDocument kmlDoc);
    }
}
