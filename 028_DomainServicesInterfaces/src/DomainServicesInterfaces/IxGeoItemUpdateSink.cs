using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxGeoItemUpdateSink

    //##ModelId=436C0EC30021
    /// <summary>
    /// Update-Meldung an GIS-Service.
    /// </summary>
    public interface IxGeoItemUpdateSink
    {
        #region Methods

        //##ModelId=436C0EC300DD
        /// <summary>
        /// Wird aufgerufen, wenn ein Kmlobjkekt verändert wurde.
        /// </summary>
        /// <param name="Id">Id des veränderten Objekts</param>
        ///<param name="kmlDoc">Kml-Daten</param>
        void onGeoItemUpdate(string Id, XmlDocument kmlDoc);	
        #endregion
    }

    #endregion
}
