using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services
{
    /// <summary>
    /// Writes a module's part of a favourite and rebuilds it; Deserialize returns the views it
    /// created, by the id they had when the favourite was saved.
    /// </summary>
    public interface IxFavSerializer
    {
        string FavId { get; }

        Dictionary<long, Control> Deserialize(XmlDocument xmlDoc);

        void Serialize(XmlDocument xmlDoc);
    }
}
