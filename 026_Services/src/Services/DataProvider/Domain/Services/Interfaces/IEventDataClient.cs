/*
 * Declares the kinds of event data client and the contract such a client offers. The contract has
 * read-only views of its two callbacks, time range, subscription type, client type and busy flag,
 * and methods to clear, dispatch, test and take event containers, and set times and busy state.
 */
using System;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Each member has an explicit value from 0 to 4, so numeric values stored or passed elsewhere
    /// stay the same if members are reordered.
    /// </summary>
    public enum eEventDataClientType
    {
        eRaw = 0x00000000,
        ePresentation = 0x00000001,
        eRawFiltered = 0x00000002,
        eRawFilteredIsd = 0x00000003,
        eConfigChange = 0x00000004
    }

    /// <summary>
    /// All properties are get-only here, so callers change a client's range, time and busy state
    /// only through the Set methods.
    /// </summary>
    public interface IxEventDataClient
    {
        SSIManagedLibrary.IxEventPresentationCallback Callback
        {
            get;
        }
        SSIManagedLibrary.IxEventDataCallback RawCallback
        {
            get;
        }
        SSIManagedLibrary.TimeRange TimeRange
        {
            get;
        }
        SSIManagedLibrary.eEventSubscriptionType Type
        {
            get;
        }
        eEventDataClientType ClientType
        {
            get;
        }
        bool Busy
        {
            get;
        }

        void Clear();
        void Dispatch();

        bool IsAffected(SSIManagedLibrary.IxEventDataContainer container);
        void AddContainer(SSIManagedLibrary.IxEventDataContainer container);

        void SetTimeRange(SSIManagedLibrary.TimeRange tr);
        void SetCurrentTime(long time);

        void SetClientTimeRange(SSIManagedLibrary.TimeRange tr);

        void SetClientBusy(bool busy);

    }
}
