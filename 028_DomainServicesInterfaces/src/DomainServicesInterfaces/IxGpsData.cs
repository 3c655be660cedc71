/*
 * Read-only geographic point with Lon, Lat and Alt doubles, which renders itself as a string
 * through ToKmlString. IxGeoItemProperties and the IxGeoItemModel drag methods take these.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGpsData
    public interface IxGpsData
    {
        #region Methods
        string ToKmlString();
        #endregion

        #region Properties

        //##ModelId=44BE2570039F
        Double Lon
        {
            get;
        }

        //##ModelId=44BE25A40201
        Double Lat
        {
            get;
        }

        //##ModelId=44BE25B401EF
        Double Alt
        {
            get;
        }
        #endregion
    }
    #endregion
}
