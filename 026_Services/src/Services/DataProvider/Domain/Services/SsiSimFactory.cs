/*
 * Builds the simulated SSI objects. The constructor creates one SsiSimProcessor from the
 * configuration service. Every channel requester made here shares that processor and its single
 * worker thread, while each event requester starts its own SSIEventSimulator thread.
 * GetCommandFacade returns the same SsiSimCommandFacade to every caller, ignores the client and
 * does not call SetCallback on it.
 */
using System.Collections.Generic;

using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class SsiSimFactory : SSIManagedLibrary.IxSsiManagedFactory
    {
        private SsiSimProcessor _processor;
        
        public void ManagedDispose()
        {

        }

        /// <summary>
        /// Created with the factory, so every caller of GetCommandFacade shares its id counter.
        /// </summary>
        private SSIManagedLibrary.IxSsiCommandFacade _SsiSimCommandFacade = new SsiSimCommandFacade();
        public SsiSimFactory(IConfigurationService config)
        {
            // The processor starts its worker thread here, before any requester exists.
            _processor = new SsiSimProcessor(config);
        }

        public SSIManagedLibrary.IxChannelDataRequester CreateChannelRequester()
        {
            return new SsiSimDataChannelRequester(_processor);
        }

        public SSIManagedLibrary.IxChannelDataRequester CreateChannelRequester(SSIManagedLibrary.IxChannelDataCallback CallBack)
        {
            return new SsiSimDataChannelRequester(_processor, CallBack);
        }

        public SSIManagedLibrary.IxEventDataRequester CreateEventRequester()
        {
            return new SsiSimEventDataRequester();
        }
        public SSIManagedLibrary.IxEventDataRequester CreateEventRequester(SSIManagedLibrary.IxThickEventDataCallback CallBack)
        {
            return new SsiSimEventDataRequester(CallBack);
        }
        public SSIManagedLibrary.IxFormula CreateFormula(long ChannelId, int FormulaId, IEnumerable<SSIManagedLibrary.ParamData> Parameter)
        {
            return new SSIManagedWrapper.ManagedFormula(ChannelId, FormulaId, Parameter);
        }
        public SSIManagedLibrary.IxFormula CreateFormula(long ChannelId, string FormulaName, IEnumerable<SSIManagedLibrary.ParamData> Parameter)
        {
            // Returns null for every name, so callers of this overload get no formula object.
            return null;
        }

        public List<SSIManagedLibrary.IxFunctionData> GetFunctionList()
        {
            // A new empty list on every call.
            List<SSIManagedLibrary.IxFunctionData> list = new List<IxFunctionData>();
            return list;
        }

        public SSIManagedLibrary.IxSsiCommandFacade GetCommandFacade(SSIManagedLibrary.IxSsiCommandClient client)
        {
            return _SsiSimCommandFacade;
        }


    }
}
