using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoSelectionCtrl

    //##ModelId=44167890012B
    /// <summary>
    /// Schnittstelle zur Markierung von aktiven Objekten im Kartenfenster
    /// </summary>
    public interface IxGeoSelectionCtrl
    {
        #region Methods

        //##ModelId=441678900189
        /// <summary>
        /// Ermittelt alle an einem Punkt befindlichen Channels.
        /// </summary>
        /// <param name="x">x-Koordinate des Punkts</param>
        /// <param name="y">y-Koordinate des Punkts</param>
        /// <returns>ID aller am Punkt liegenden Channels</returns>
        IEnumerable<Int64> ChannelsOnPoint(Int32 x, Int32 y);

        //##ModelId=441678900199
        IEnumerable<Int64> ChannelsOnRect(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

        //##ModelId=4416789001A8
        IEnumerable<Int64> GetSelectedChannelIds();


        //##ModelId=4416789001C6
        /// <summary>
        /// Selektiert alle in der Liste mit ChannelIds befindlichen Channels.
        /// Alle bereits vorhandenen Selektionen werden entfernt.
        /// </summary>
        /// <param name="ChannelIds">Liste mit Derived-Channelids</param>
        void Select(IEnumerable<Int64> ChannelIds);

        //##ModelId=4416789001F5
        void AddSelection(IEnumerable<Int64> ChannelIds);

        //##ModelId=441678900212
        void RemoveSelection(IEnumerable<Int64> ChannelIds);


        //##ModelId=44BBDF86000F
        /// <summary>
        /// Selektiert alle Channels des angegeben Views.
        /// Alle bereits vorhandenen Selektionen werden entfernt.
        /// </summary>
        /// <param name="ViewName">Viewname</param>
        void Select(String ViewName);

        //##ModelId=44BBDF860063
        void AddSelection(String ViewName);

        //##ModelId=44BBDF860081
        void RemoveSelection(String ViewName);


        //##ModelId=4416789001F5
        void Select(Int32 x, Int32 y);

        //##ModelId=441678900212
        void AddSelection(Int32 x, Int32 y);

        //##ModelId=441678900222
        void RemoveSelection(Int32 x, Int32 y);


        //##ModelId=441678900231
        void Select(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

        //##ModelId=441678900250
        void AddSelection(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

        //##ModelId=44167890025F
        void RemoveSelection(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

        //##ModelId=44BBDF860081
        void RemoveSelection();
        #endregion
    }

    #endregion
}
