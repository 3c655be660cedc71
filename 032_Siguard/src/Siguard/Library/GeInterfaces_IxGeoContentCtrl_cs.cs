using System;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    /// <summary>
    /// Items are addressed by an id string and Google Earth layers by a layer name. The two kinds
    /// of name are passed separately.
    /// </summary>
    public interface IxGeoContentCtrl
    {
        void ShowItem(String ItemId);
        void HideItem(String ItemId);
        void MarkItem(String ItemId);
        void ShowGoogleEarthLayer(String LayerName);
        void HideGoogleEarthLayer(String Layername);

        /// <summary>
        /// Dims the full background picture.
        /// </summary>
        /// <param name="amount">It is a percentage value! From 0.0 (minimal brightness)
        /// to 1.0 (full brightness)</param>
        void DimBackground(Double amount);
    }
}
