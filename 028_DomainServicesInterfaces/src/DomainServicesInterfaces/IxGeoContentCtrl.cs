using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoContentCtrl
    /// <summary>
    /// Items are addressed by a string id, the same type as IxGeoItemProperties.Id.
    /// </summary>
    public interface IxGeoContentCtrl
    {
        #region Methods

        //##ModelId=44167890020A
        void ShowItem(String ItemId);

        //##ModelId=4416851A038E
        /// <summary>
        /// Blendet einen Geoitem aus.
        /// </summary>
        /// <param name="ItemId">Id des auszublendenden Items.</param>
        void HideItem(String ItemId);

        //##ModelId=44167890022A
        /// <summary>
        /// Markiert ein Item
        /// </summary>
        /// <param name="ItemId">Id des zu markierenden Items.</param>
        void MarkItem(String ItemId);	

        void ShowGoogleEarthLayer(String LayerName);

        void HideGoogleEarthLayer(String Layername);

        /// <summary>
        /// This interface does not fix the range of amount.
        /// </summary>
        void DimBackground(double amount);
        #endregion
    }
    #endregion
}
