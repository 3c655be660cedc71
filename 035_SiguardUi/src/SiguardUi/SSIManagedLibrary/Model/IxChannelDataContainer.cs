/*
 * Declares read access to channel samples indexed by channel ID and timestamp. Callers can walk
 * timestamps or channel IDs, fetch one sample, a whole time instant through Values, or one
 * channel's history keyed by milliseconds through TimeSlice or by fractional seconds through
 * dTimeSlice.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // interface for accessing ChannelData container
    // ****************************************************************************
    public interface IxChannelDataContainer
    {
        IEnumerable<long> TimeStamps();
        IEnumerable<long> ChannelIds();
        bool ChannelChanged(long ChannelId);
        bool ChannelUpdateRight(long ChannelId);
        IxChannelData Value(long ChannelId, long timestamp);
        IxChannelData LastValue(long ChannelId);

        IDictionary<long, IxChannelData> Values(long timestamp);
        IDictionary<long, IxChannelData> TimeSlice(long ChannelId);
        /// <summary>
        /// The double key matches the fractional-second dTime of IxChannelData, while TimeSlice
        /// uses the long millisecond Time.
        /// </summary>
        IDictionary<double, IxChannelData> dTimeSlice(long ChannelId);

        /// <summary>
        /// maximum measurement time over all channels in milliseconds
        /// </summary>
        long MaxTime { get; }
        long MinTime { get; }

        long NextBestTime(long Time);
        IxChannelDataContainer LastUpdate();
        void clear();
    }
}
