/*
 * SubscribeForTrace takes one IxTraceCallback, and UnsubscribeForTrace takes no argument.
 * GetCacheCopy and GetEventCopy return channel and event data containers.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxTraceProvider

    public interface IxTraceProvider
    {
        #region Methods

        //##ModelId=476BFC220286
        void SubscribeForTrace( IxTraceCallback cb );

        void UnsubscribeForTrace();

        IxChannelDataContainer GetCacheCopy();

        IxEventDataContainer GetEventCopy();
        #endregion
    }

    #endregion interface IxTraceProvider
}
