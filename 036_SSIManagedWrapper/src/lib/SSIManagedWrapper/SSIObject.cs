/*
 * Acts as the factory for the wrapper objects. Each Create or Get method builds a new channel
 * requester, event requester, command facade or formula. Every requester and the command facade
 * receive the factory's m_ServerHandle, while formulas get a native function looked up by id.
 * Disposal in either mode and ManagedDispose all end in Module1.cleanup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;


namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public class SsiManagedObjectFactory : IxSsiManagedFactory, IDisposable
    {
        private string m_ServerName;
        private int m_PortNumber;
        private uint m_ServerHandle;



        #region Destructor/Finalize
        private void ManagedDestructor()
        {
            Module1.cleanup();
        }

        private void ManagedFinalizer()
        {
            Module1.cleanup();
        }
        #endregion

        #region Member functions
        #region IxSsiManagedFactory Members

        public virtual IxChannelDataRequester CreateChannelRequester(SSIManagedLibrary.IxChannelDataCallback CallBack)
        {
            return new ManagedChannelDataRequester(m_ServerHandle, CallBack);
        }

        public virtual IxChannelDataRequester CreateChannelRequester()
        {
            return new ManagedChannelDataRequester(m_ServerHandle);
        }
        
        public virtual IxEventDataRequester CreateEventRequester(SSIManagedLibrary.IxThickEventDataCallback CallBack)
        {
            return new ManagedEventRequester(m_ServerHandle, CallBack);
        }

        public virtual IxEventDataRequester CreateEventRequester()
        {
            return new ManagedEventRequester(m_ServerHandle);
        }

        public virtual IxSsiCommandFacade GetCommandFacade(SSIManagedLibrary.IxSsiCommandClient client)
        {
            return new ManagedSSICommand(m_ServerHandle, client);
        }

        /// <summary>
        /// Looks up the native function for FormulaId on the process interface and wraps it
        /// together with the channel id and parameters. The int id is cast straight to the native
        /// id type, with no range check at this point.
        /// </summary>
        unsafe public virtual SSIManagedLibrary.IxFormula CreateFormula(long ChannelId, int FormulaId, IEnumerable<SSIManagedLibrary.ParamData> Parameter)
        {
            
            Base.Pcl.Function* func = Module1.GetFunction(Module1.GetProcessInterface(), (Base.Pcl.Function.ID)FormulaId);
            
            return new ManagedFormula(ChannelId, func, Parameter);
        }

        public virtual void ManagedDispose()
        {
            Module1.cleanup();
        }
        #endregion
        #endregion

        #region Dispose

        /// <summary>
        /// Dispose(true) and Dispose(false) both end in Module1.cleanup, and ManagedDispose calls
        /// it too, so cleanup can run more than once for one factory.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ManagedDestructor();
            }
            else
            {
                this.ManagedFinalizer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
