/*
 * Internal contract that returns a named file as an XmlDocument and is told when that file has
 * been sent.
 */
using System.Xml;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    interface IxGeoWebServer
    {
        XmlDocument getFile(string Filename);
        void fileSent(string Filename);
    }
}
