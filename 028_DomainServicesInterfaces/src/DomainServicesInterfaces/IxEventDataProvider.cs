/*
 * Event provider with two kinds of subscriber, IxEventPresentationCallback and
 * IxEventDataCallback, each with its own Subscribe, Unsubscribe and SetClientBusy overloads. Data
 * callbacks can also subscribe with a filter by channel ids and PmuDevice ids. They register
 * separately for configuration changes through SubscribeConfigChange and UnsubscribeConfigChange.
 * Presentation callbacks report their shown rows through SetShownRange.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxEventDataProvider

    //##ModelId=42911E3C0162
    public interface IxEventDataProvider
    {
        #region Methods

        //##ModelId=469D64370163
        void SetClientBusy(IxEventPresentationCallback callback, Boolean Busy);

        //##ModelId=48B1B3A9023E
        void SetClientBusy(IxEventDataCallback callback, Boolean Busy);

        /// <summary>
        /// Takes no callback, unlike the two SetClientBusy overloads, so it addresses the filtered
        /// clients as a group.
        /// </summary>
        void SetAllFilteredEventClientsBusy(Boolean busy);

        //##ModelId=469D6A3902FC
        void SetShownRange(IxEventPresentationCallback callback, Int64 Top, Int64 Bottom, Int64 Rows);

        //##ModelId=432916030190
        void Subscribe(IxEventPresentationCallback callback, eEventSubscriptionType options);

        //##ModelId=4329162E0164
        void Unsubscribe(IxEventPresentationCallback callBack);

        void Subscribe(IxEventDataCallback callback, eEventSubscriptionType options);

        void SubscribeFiltered(IxEventDataCallback callback, eEventSubscriptionType options, IEnumerable<Int64> channelIds, IEnumerable<Int64> PmuDevice);
        /// <summary>
        /// Overload without the channel id and PmuDevice id lists.
        /// </summary>
        void SubscribeFiltered(IxEventDataCallback callback, eEventSubscriptionType options);

        void Unsubscribe(IxEventDataCallback callback);

        void SubscribeConfigChange(IxEventDataCallback callback, eEventSubscriptionType options);

        /// <summary>
        /// Pairs with SubscribeConfigChange; the plain Unsubscribe overloads are separate methods.
        /// </summary>
        void UnsubscribeConfigChange(IxEventDataCallback callback);
        #endregion

        #region Properties

        //##ModelId=4777B3310391
        string Name
        {
            get;
        }

        #endregion
    }

    #endregion interface IxEventDataProvider
}
