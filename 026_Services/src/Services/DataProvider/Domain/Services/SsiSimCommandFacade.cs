/*
 * Stands in for the command side of the SSI library when no server is present. The channel, limit,
 * CSV, time-slice and connection commands return 0 without doing anything. Ids, server time and
 * the PDP state are produced locally instead. SetCallback reports the PDP as up through a posted
 * callback, GetUniqueId hands out ascending ids, and ServerTime reads the local clock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class SsiSimCommandFacade : SSIManagedLibrary.IxSsiCommandFacade
    {
        // ids of the channels made here (formulas), above those of the configuration
        private long _uniqueId = 1000000;

        public void SetCallback(SSIManagedLibrary.IxSsiCommandClient client)
        {
            // the simulated PDP is up: reported once the UI has started, as a server's answer would come
            SynchronizationContext ui = SynchronizationContext.Current ?? new SynchronizationContext();
            // With no context on the calling thread, the default SynchronizationContext posts to
            // the thread pool; either way OnPdpMessage runs after SetCallback has returned, never
            // inside it.
            ui.Post(delegate { client.OnPdpMessage(SSIManagedLibrary.ePdpState.Up); }, null);
        }
        /// <summary>
        /// Returns 0 without creating anything; none of the arguments are read.
        /// </summary>
        public long CreateClassBChannel(SSIManagedLibrary.ChannelInfo channelInfo, int ForumlaId, IEnumerable<SSIManagedLibrary.ParamData> Parameter)
        {
            return 0;
        }


        public long SetReferencePhasor(long ChannelId, bool bActive)
        {
            return 0;
        }


        public long SetLimit(long ChannelID, IEnumerable<SSIManagedLibrary.ILimitData> limitdata)
        {
            return 0;
        }

        public void ManagedDispose()
        {

        }

        public long SaveToCsv(string FileName, long TimeFrom, long TimeTo, int PermanentNumber)
        {
            return 0;
        }

        public long ExportTimeSlice(string TimeSliceName, long TimeFrom, long TimeTo, int PermanentNumber)
        {
            return 0;
        }

        public long ImportTimeSlice(string TimeSliceId)
        {
            return 0;
        }

        public long DeleteTimeSlice(string TimeSliceName)
        {
            return 0;
        }

        public long AbortTimeSlice()
        {
            return 0;
        }

        public long StartConnection(SSIManagedLibrary.eEventElement elementtype, long Id)
        {
            return 0;
        }

        public long StopConnection(SSIManagedLibrary.eEventElement elementtype, long Id)
        {
            return 0;
        }

        /// <summary>
        /// Pre-increment: the first id handed out is 1000001, then 1000002, and so on.
        /// </summary>
        public long GetUniqueId()
        {
            return ++_uniqueId;
        }

        /// <summary>
        /// Does nothing, so the counter only grows and a freed id is never handed out again.
        /// </summary>
        public void FreeUniqueId(long id)
        {
        }
        /// <summary>
        /// Ticks are 100-nanosecond units of UTC time, the same clock the simulators compare their
        /// sample and event times against.
        /// </summary>
        public long ServerTime()
        {
            return DateTime.UtcNow.Ticks;
        }
        /// <summary>
        /// A new empty list on every call, since no time slices exist here.
        /// </summary>
        public IEnumerable<SSIManagedLibrary.IxTimeSliceInfo> GetTimeSliceInfo()
        {
            return new List<SSIManagedLibrary.IxTimeSliceInfo>();
        }
    }
}
