/*
 * Implementation-side lifecycle steps of a view; imp_Build returns an XmlDocument, and the other
 * steps return nothing.
 */
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoViewImp
    {
        XmlDocument imp_Build();
        void imp_Create();
        void imp_Delete();
        void imp_Hide();
        void imp_PushUpdate();
        void imp_Show();
        void imp_Update();
    }
}
