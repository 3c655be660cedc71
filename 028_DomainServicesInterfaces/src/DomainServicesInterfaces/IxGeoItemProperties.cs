/*
 * Editable property set for one geo item. Coordinates can be replaced all at once with
 * SetCoordinates or edited by index, and AddCoordinate accepts either a string or an IxGpsData.
 * GPS returns them read-only as strings, and MaxCoordinates is a settable count beside them.
 * Channels are managed both through AddChannel and RemoveChannel and through the settable
 * ChannelIds list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoItemProperties
    /// <summary>
    /// Clone, inherited from ICloneable, returns object, so callers cast the result back to
    /// IxGeoItemProperties.
    /// </summary>
    public interface IxGeoItemProperties : ICloneable
    {
        #region Methods

        void SetCoordinates(IEnumerable<IxGpsData> coordinates);

        void AddCoordinate(Int32 index, String GpsData);

        void AddCoordinate(Int32 index, IxGpsData GpsData);

        void RemoveCoordinate(Int32 index);

        void AddChannel(Int64 ChannelId);

        void RemoveChannel(Int64 ChannelId);
        #endregion

        #region Properties

        String Id
        {
            get;
            set;
        }

        String TypeId
        {
            get;
            set;
        }

        String TypeName
        {
            get;
            set;
        }

        String Name
        {
            get;
            set;
        }

        String DisplayedName
        {
            get;
            set;
        }

        String Description
        {
            get;
            set;
        }

        String Snippet
        {
            get;
            set;
        }

        Boolean IsSelectable
        {
            get;
            set;
        }

        Boolean IsDecoration
        {
            get;
            set;
        }

        Boolean IsHiddenOnStart
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only and typed as strings, unlike the IxGpsData values that SetCoordinates takes.
        /// </summary>
        IEnumerable<string> GPS
        {
           get;
        }

        Int32 MaxCoordinates
        {
            get;
            set;
        }

        /// <summary>
        /// A settable List, so callers can change it directly as well as through AddChannel and
        /// RemoveChannel.
        /// </summary>
        List<Int64> ChannelIds
        {
            get;
            set;
        }

        List<Int64> PmuIds
        {
            get;
            set;
        }

        IEnumerable<String> StyleNames
        {
            get;
        }

        IxLevelOfDetail LevelOfDetails
        {
            get;
        }

        IxGeoCameraData CameraInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as IDictionary here, while IxGeoItemTypeProperties uses a concrete Dictionary for
        /// its property of the same name.
        /// </summary>
        IDictionary<String, String> GeometryProperties
        {
            get;
            set;
        }

        ImageList Images
        {
            get;
            set;
        }
        #endregion
    }
    #endregion
}
