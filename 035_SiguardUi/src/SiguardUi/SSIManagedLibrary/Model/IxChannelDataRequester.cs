/*
 * Declares a handle for requesting channel data over a time window. Channels are registered with
 * Add and dropped with Remove, Start takes a time range and a resolution, and results reach the
 * listener set through setCallback.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // interface for accessing requested times archive data
    // ****************************************************************************
    public interface IxChannelDataRequester
    {
        long Start(long TimeFrom, long TimeTo, long Resolution);
        long Start(long TimeFrom, long TimeTo, long Resolution, int PermanentId);
        void Stop();
        long Add(List<long> ChannelId, List<int> ChannelOptions, long TimeFrom, long TimeTo, int PermanentId);
        long Add(long ChannelId, int ChannelOptions, long TimeFrom, long TimeTo, int PermanentId);
        long Add(long ChannelId, int ChannelOptions);
        long Remove(long ChannelId);
        void Clear();
        void setCallback(IxChannelDataCallback callback);
        void Dispose();
        bool Busy();
    }
}
