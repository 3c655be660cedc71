using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // interface for accessing EventData container
    // ****************************************************************************
    public interface IxEventDataContainer
    {
        IxEventDataContainer GetSubSet(TimeRange range);
        IxEventDataContainer Delta(IxEventDataContainer otherContainer);

        /// <returns>Nur Metrik weil wir uns um Arrays nicht kümmern. 
        /// Aber leicht für Array umzusetzen - nicht C#-Framework</returns>
        SortedDictionary<long, List<IxEventData>> Events();
        /// <summary>
        /// Events() holds a list per long key, so several events can share one timestamp; this
        /// overload yields the events for one time.
        /// </summary>
        IEnumerable<IxEventData> Events(long Time);
        IxEventData Event(int Row);
        IEnumerable<IxEventData> EventsBackwards();
        IEnumerable<long> TimeStamps();

        /// <summary>
        /// maximum measurement time over all channels in milliseconds
        /// </summary>
        long MaxTime { get; }
        long MinTime { get; }
        int Count { get; }

        void Clear();
        /// <summary>
        /// Declared directly rather than through ICloneable, and it returns the interface type, so
        /// callers need no cast.
        /// </summary>
        IxEventDataContainer Clone();
    }
}
