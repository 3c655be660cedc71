/*
 * Channel data requester that forwards each request method to a Module1 routine on the native
 * requester pointer. When that pointer is null it returns a default instead: 0 for Start, -2 for
 * Add and Remove, and nothing for Stop and Clear. Responses from the native side reach the
 * callback set through setCallback via OnResponseMessage. Busy reports a flag that Start raises.
 */
using System;
using System.Runtime.InteropServices;


namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public partial class ManagedChannelDataRequester : SSIManagedLibrary.IxChannelDataRequester, IDisposable
    {

        unsafe private Base.SSI.CChanneldata* m_pUnmanagedChannelDataRequester;
        private SSIManagedLibrary.IxChannelDataCallback m_ManagedCallBack;
        private SSIManagedLibrary.ChannelDataContainer m_Container;
        private SSIManagedLibrary.IxChannelData m_EmptyChannelValue;
        private bool _bBusy;
        unsafe UnmanagedCallBackClient* m_pClient;


        #region Construction

        #region Destructor/Finalize
        private void ManagedFinalizer()
        {
        }
        #endregion
        #endregion

        #region Member functions

        #region IxChannelDataRequester Members

        public virtual long Start(long TimeFrom, long TimeTo, long Resolution, int PermanentId)
        {
            long result = 0;
            // The busy flag is raised before the null check, so Busy() turns true even when there
            // is no native requester and Start returns 0.
            _bBusy = true;
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    result = Module1.ManagedChannelDataRequester_Start(m_pUnmanagedChannelDataRequester, TimeFrom, TimeTo, Resolution, (uint)PermanentId);
                }
            }
            return result;
        }

        /// <summary>
        /// This overload passes 0 as the permanent id.
        /// </summary>
        public virtual long Start(long TimeFrom, long TimeTo, long Resolution)
        {
            return Start(TimeFrom, TimeTo, Resolution, 0);
        }

        /// <summary>
        /// Does nothing when the native requester pointer is null.
        /// </summary>
        public virtual void Stop()
        {
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    Module1.ManagedChannelDataRequester_Stop(m_pUnmanagedChannelDataRequester);
                }
            }
        }

        public virtual long Add(long ChannelId, int ChannelOptions, long TimeFrom, long TimeTo, int PermanentId)
        {
            long result = -2;
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    // Convert.ToUInt32 throws OverflowException for a ChannelId outside the uint
                    // range, for example -1 or 4294967296, before any native call is made.
                    result = Module1.ManagedChannelDataRequester_Add(m_pUnmanagedChannelDataRequester, Convert.ToUInt32(ChannelId), ChannelOptions, TimeFrom, TimeTo, (uint)PermanentId);
                }
            }
            return result;
        }

        public virtual long Add(long ChannelId, int ChannelOptions)
        {
            long result = -2;
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    // Behaves like the full overload with both times and the permanent id set to
                    // zero.
                    result = Module1.ManagedChannelDataRequester_Add(m_pUnmanagedChannelDataRequester, Convert.ToUInt32(ChannelId), ChannelOptions, 0, 0, 0);
                }
            }
            return result;
        }

        public virtual long Remove(long ChannelId)
        {
            long result = -2;
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    // Uses the same channel id conversion as Add, so out-of-range ids throw before
                    // the native call.
                    result = Module1.ManagedChannelDataRequester_Remove(m_pUnmanagedChannelDataRequester, Convert.ToUInt32(ChannelId));
                }
            }
            return result;
        }

        public virtual void Clear()
        {
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    Module1.ManagedChannelDataRequester_Clear(m_pUnmanagedChannelDataRequester);
                }
            }
        }

        public virtual void setCallback(SSIManagedLibrary.IxChannelDataCallback callback)
        {
            m_ManagedCallBack = callback;
        }

        /// <summary>
        /// Only stops the native request; it neither clears the pointer nor releases anything.
        /// </summary>
        public virtual void ManagedDispose()
        {
            unsafe
            {
                if (null != m_pUnmanagedChannelDataRequester)
                {
                    Module1.ManagedChannelDataRequester_Stop(m_pUnmanagedChannelDataRequester);
                }
            }
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public virtual bool Busy()
        {
            return _bBusy;
        }

        #endregion

        #region IxChannelDataCallback Members

        /// <summary>
        /// Native response messages are passed on unchanged as OnRequestMessage. m_ManagedCallBack
        /// must already be set, because it is used here without a null check.
        /// </summary>
        public virtual void OnResponseMessage(long ResponseMessageType, long ResponseMessage)
        {
            m_ManagedCallBack.OnRequestMessage(ResponseMessageType, ResponseMessage);
        }

        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose(true) runs ManagedDestructor, and Dispose(false) runs ManagedFinalizer, which
        /// has an empty body.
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
