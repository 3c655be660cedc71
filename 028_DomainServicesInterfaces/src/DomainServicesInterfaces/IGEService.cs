using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IGEService

    //##ModelId=436C0EB30399
    /// <summary>
    /// Schnittstelle zwischen SiGUARD PS und Google Earth Plugin
    /// </summary>	
    public interface IGEService
    {
        /// <summary>
        /// StartDataModel and Start are separate entry points, and the interface fixes no order
        /// between them.
        /// </summary>
        void StartDataModel();

        void Start();

        /// <summary>
        /// This is declared directly rather than inherited from IDisposable, so a using statement
        /// cannot be used on an IGEService. Callers must call Dispose explicitly.
        /// </summary>
        void Dispose();

        //##ModelId=436C1B240242
        /// <summary>
        /// Gis-Service einsatzbereit?
        /// </summary>
        /// <returns>Kannn GIS verwendet werden?</returns>
        bool Ready();

        //##ModelId=440A806A0147
        /// <summary>
        /// Einstellung einer Channelauswahl im Kartendienst
        /// Die uebergebenen Channels werden im Kartendienst selektiert.
        /// Bei einem weiteren Aufruf wird die vorherige Einstellung wieder entfernt.
        /// </summary>
        /// <param name="ChannelIds">Liste von Channelids</param>
        void SelectChannels(IEnumerable<Int64> ChannelIds);

        //##ModelId=436C1B240135
        /// <summary>
        /// Control zur Darstellung der Karte, muss in Siguard PS integriert werden.
        /// </summary>		
        IxGeoMainWidgetCtrl GeWidget
        {
            // Every map control and model here is a getter only, so callers cannot assign them
            // through this interface.
            get;
        }

        //##ModelId=440A80E90137
        /// <summary>
        /// Selection-Control
        /// Control zum selektieren von Views/Objekten/Channels
        /// </summary>
        IxGeoSelectionCtrl GeSelection
        {
            get;
        }

        //##ModelId=440A80E900A3
        /// <summary>
        /// Content-Control
        /// Control zum Darstellen von Views/Objekten im Kartenfenster
        /// </summary>
        IxGeoContentCtrl GeContent
        {
            get;
        }

        /// <summary>
        /// Modell für Itemtypen
        /// Wird für die Treeview im GIS-Design benötigt: Darstellung von Itemtypen.
        /// </summary>
        IxGeoItemTypeModel GeTypeModel
        {
            get;
        }

        /// <summary>
        /// Modell für Items, enthällt geladene Geoobjekte
        /// Wird für die Treeview im GIS-Design benötigt: Darstellung aller Items.
        /// </summary>
        IxGeoItemModel GeItemModel
        {
            get;
        }

        /// <summary>
        /// Modell für die Treeview zum importieren von Knoten aus Kmlfiles.
        /// </summary>
        IxKmlModel KmlModel
        {
            get;
        }

        /// <summary>
        /// Get a Data container that include a list of Info for each Channel placed on the GEControl.
        /// </summary>
        List<GeoControlData> GeoControlData
        {
            // Returns a mutable List. The interface does not say whether it is the service's own
            // list.
            get;
        }
    }

    #endregion
}
