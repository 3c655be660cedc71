using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    /// <summary>
    /// Implements ICloneable. Clone returns object, so callers must cast the result back to this
    /// interface.
    /// </summary>
    public interface IxGeoItemProperties : ICloneable{
        //---
        //--- Everything besides Id and TypeId is editable
        //---
        String Id { get; set; }
        String TypeId { get; set; }

        String TypeName { get; set; }
        String Name { get; set; }
        String DisplayedName{ get; set; } 
        String Description { get; set; }
        Boolean IsSelectable { get; set; }
        Boolean IsDecoration { get; set; }
        Boolean IsHiddenOnStart { get; set; }

        //---
        //--- Handling the coordinates
        //---
        IEnumerable<String> GPS { get; }
        void SetCoordinates(IEnumerable<IxGpsData> coordinates);
        void AddCoordinate(int index, String GpsData);
        void AddCoordinate(int index, IxGpsData GpsData, int selection);
        void RemoveCoordinate(int index);
        void CreateCoordinate(int index);
        int MaxCoordinates { get; set; }


        //---
        //--- Handling the channel objects
        //---
        void AddChannel(Int64 ChannelId);
        void RemoveChannel(Int64 ChannelId);
        /// <summary>
        /// The list can be replaced as a whole or changed one id at a time through AddChannel and
        /// RemoveChannel.
        /// </summary>
        List<Int64> ChannelIds { get; set; }


        //---
        //--- Linking to pmu objects
        //---
        List<Int64> PmuIds { get; set; }


        //--- Style
        IEnumerable<String> StyleNames { get; }


        //--- Is allowed to change!
        // The List that returns has an item, that is editable!
        IxLevelOfDetail LevelOfDetails { get; }


        IxGeoCameraData CameraInfo { get; set; }


        // This property is allowed to change
        IDictionary<String, String> GeometryProperties { get; set; }


        ImageList Images { get; set; }

        /// <summary>
        /// Returns a List, while IValidator.Validate returns IEnumerable. This interface does not
        /// inherit IValidator.
        /// </summary>
        List<ValidationInfo> Validate();
    }
}
