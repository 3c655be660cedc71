/*
 * Read-only camera position with Lon, Lat, Alt, Head, Tilt and Range doubles and an AltMode
 * string. It can write itself into an XML document as the element returned by CreateLookAt.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoCameraData
    public interface IxGeoCameraData
    {
        #region Methods
        /// <summary>
        /// XmlElement nodes are created through an XmlDocument, so the target document is passed
        /// in.
        /// </summary>
        XmlElement CreateLookAt(XmlDocument xmlDoc);        
        #endregion

        #region Properties
        //##ModelId=44BBDE890262
        double Lon
        {
            get;
        }

        //##ModelId=44BBDE890225
        double Lat
        {
            get;
        }

        //##ModelId=44BBDE89024D
        double Alt
        {
            get;
        }

        //##ModelId=44BBDE890204
        double Head
        {
            get;
        }

        //##ModelId=44BBDE890232
        double Tilt
        {
            get;
        }

        //##ModelId=44BBDE8901A7
        double Range
        {
            get;
        }

        //##ModelId=44BBDE8902C3
        string AltMode
        {
            get;
        }
        #endregion
    }
    #endregion
}
