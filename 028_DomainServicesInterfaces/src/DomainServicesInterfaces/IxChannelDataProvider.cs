/*
 * Channel data provider keyed by IxChannelDataCallback. A subscriber registers a callback, either
 * alone or with a set of channel ids. It then grows or shrinks that set with AddChannelId(s) and
 * RemoveChannelId(s), passing the same callback each time, and leaves through UnsubscribeCallBack.
 * SetPixelWidth and SetProvidedTimeRange configure the provider, and SubscriptedChannelIds reports
 * the subscribed ids.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region enum eDataProviderTimeRange
    /// <summary>
    /// The two values SetProvidedTimeRange accepts: fromLeftToRight or
    /// fromLeftLocatorToRightLocator.
    /// </summary>
    public enum  eDataProviderTimeRange { fromLeftToRight, fromLeftLocatorToRightLocator };
    #endregion

    #region interface IxChannelDataProvider
    //##ModelId=4276477C0001
    public interface IxChannelDataProvider
    {
        #region Methods

        //##ModelId=427AE93C02BC
        void SetPixelWidth(Int32 Pixel);

        void SetProvidedTimeRange(eDataProviderTimeRange eTimeRange);

        //##ModelId=42764E9102AD
        void SubscribeCallBack(IxChannelDataCallback Callback);

        /// <summary>
        /// A separate entry point from SubscribeCallBack that takes the same callback type.
        /// </summary>
        void SubscribeRawCallBack(IxChannelDataCallback Callback);

        //##ModelId=427A567F015B
        void SubscribeCallBack(IxChannelDataCallback Callback, IEnumerable<Int64> ChannelIds);

        //##ModelId=427A5DDD0244
        void UnsubscribeCallBack(IxChannelDataCallback Callback);

        //##ModelId=427A53E50149
        void AddChannelId(IxChannelDataCallback Callback, Int64 ChannelId);

        //##ModelId=4279A3FA00C2
        void AddChannelIds(IxChannelDataCallback CallBack, IEnumerable<Int64> ChannelIds);

        //##ModelId=427A56B20244
        void RemoveChannelId(IxChannelDataCallback CallBack, Int64 ChannelId);

        //##ModelId=4279A4C10245
        void RemoveChannelIds(IxChannelDataCallback CallBack, IEnumerable<Int64> ChannelId);

        /// <summary>
        /// Switches one channel, given by id, on or off through the Active flag.
        /// </summary>
        void SetReferencePhasor(Int64 ChannelId, Boolean Active);

        #endregion

        #region Properties

        //##ModelId=474D49FB03C9
        String Name
        {
            get;
        }

        IEnumerable<Int64> SubscriptedChannelIds
        {
            get;
        }

        #endregion
    }

    #endregion
}
