using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxSsiCommandFacade
    {
        void SetCallback(IxSsiCommandClient client);

        long CreateClassBChannel(ChannelInfo channelInfo, int ForumlaId, IEnumerable<ParamData> Params);
        long SetLimit(long ChannelId, IEnumerable<ILimitData> limitdata);
        long SaveToCsv(string FileName, long TimeFrom, long TimeTo, int PermanentNumber);
        long ExportTimeSlice(string TimeSliceName, long TimeFrom, long TimeTo, int PermanentNumber);
        /// <summary>
        /// Takes a string id, while IxTimeSliceInfo.Id is an int, so the id has to be converted
        /// before calling.
        /// </summary>
        long DeleteTimeSlice(string TimeSliceId);

        long StartConnection(eEventElement elementtype, long Id);
        long StopConnection(eEventElement elementtype, long Id);

        /// <summary>
        /// Get unique measurement ID number from SSI
        /// </summary>
        /// <returns>Unique ID number</returns>
        long GetUniqueId();

        /// <summary>
        /// Frees the unique ID measurement number
        /// </summary>
        /// <param name="Id">ID number</param>
        void FreeUniqueId(Int64 Id);
        long ServerTime();

        /// <summary>
        /// Release goes through ManagedDispose rather than IDisposable, so a using statement cannot
        /// free the facade.
        /// </summary>
        void ManagedDispose();
        IEnumerable<IxTimeSliceInfo> GetTimeSliceInfo();
    }
}
