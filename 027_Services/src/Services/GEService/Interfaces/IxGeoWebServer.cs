/*
 * Internal contract for supplying a named file as XML and for being told that the file was sent.
 */
using System;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    interface IxGeoWebServer
    {
        XmlDocument GetFile(String Filename);
        void fileSent(String Filename);
    }
}
