/*
 * Bridges native event delivery to a managed callback. OnReceiveEvent hands the native event list
 * to convertEvents, then passes m_container and the handle to the callback registered through
 * setCallback. Status forwards status codes to that same callback. Both paths use m_EventCallBack
 * without a null check, so setCallback must have run before any native event or status arrives.
 * Dispose(true) runs ManagedDestructor and suppresses finalization.
 */
using System;

using System.Runtime.InteropServices;
namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public partial class ManagedEventRequester : SSIManagedLibrary.IxEventDataRequester, IDisposable
    {
        unsafe private Base.SSI.CEventdata* m_pEventRequester;
        SSIManagedLibrary.IxThickEventDataCallback m_EventCallBack;
        SSIManagedLibrary.EventDataContainer m_container;
        private long m_nFinalized;
        private bool m_bFinalized;
        unsafe NativeEventBackClient* m_pNativeEventClient;
        unsafe NativeEventBackClient* m_pNativeAlarmClient;

        #region Construction

        #region Destructor/Finalize
        #endregion
        #endregion

        #region IxEventRequester Members



        public virtual void setCallback(SSIManagedLibrary.IxThickEventDataCallback callBack)
        {
            // Once m_bFinalized is set, later registrations are ignored and the previous callback
            // stays in place.
            if (!m_bFinalized)
            {
                m_EventCallBack = callBack;
            }
        }

        #endregion

        #region NativeEventVectorBack Members

        public virtual unsafe void OnReceiveEvent(uint Handle, std.EventList* pEventVector)
        {
            convertEvents(pEventVector);
            m_EventCallBack.OnReceiveEvent(Convert.ToInt64(Handle), m_container);

            // After the callback returns, the two uint values at byte offsets 12 and 16 of the
            // native list are compared, and Module1._invalid_parameter_noinfo is called when the
            // first is larger.
            uint first = *(uint*)((byte*)pEventVector + 12);
            uint last = *(uint*)((byte*)pEventVector + 16);
            if (first > last)
            {
                Module1._invalid_parameter_noinfo();
            }
        }

        #endregion

        #region IManagedEventContainer Members

        public virtual void Status(long p_Status, long p_AddInfo)
        {
            m_EventCallBack.OnRequestMessage(p_Status, p_AddInfo);
        }

        #endregion

        #region Dispose

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ManagedDestructor();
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
