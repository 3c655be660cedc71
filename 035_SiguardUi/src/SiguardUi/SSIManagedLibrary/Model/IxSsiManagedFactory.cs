/*
 * Declares the entry point that creates channel and event requesters, with or without a callback.
 * It also builds formulas from a channel, a function and parameters, lists the available
 * functions, and hands out a command facade bound to a client.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxSsiManagedFactory
    {
        IxChannelDataRequester CreateChannelRequester();
        IxChannelDataRequester CreateChannelRequester(IxChannelDataCallback CallBack);

        IxEventDataRequester CreateEventRequester();
        IxEventDataRequester CreateEventRequester(IxThickEventDataCallback CallBack);

        IxFormula CreateFormula(long ChannelId, int FunctionId, IEnumerable<ParamData> Parameter);

        List<IxFunctionData> GetFunctionList();

        IxSsiCommandFacade GetCommandFacade(IxSsiCommandClient client);

        void ManagedDispose();
    }

}
