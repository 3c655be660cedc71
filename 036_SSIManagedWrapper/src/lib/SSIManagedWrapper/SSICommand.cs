/*
 * Wraps a native command client for managed callers. Native status responses arrive through
 * OnResponseMessage. Some status codes become process-state notifications on the registered
 * client, and codes 4 and 5 complete the matching pending CommandInfo through finishCommand.
 * Pending entries live in m_pCommandInfos, and that list is also the lock object, so it must be
 * non-null before any command finishes. Dispose(true) tears down the native client through
 * ManagedDestructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Siguard.UI.SSIManagedWrapper
{
    public class ManagedSSICommand : SSIManagedLibrary.IxSsiCommandFacade, IDisposable
    {
        unsafe private NativeCommandClient* m_pCommandClient;
        unsafe private Base.SSI.CCommandData* m_CommandData;
        private SSIManagedLibrary.IxSsiCommandClient m_pCallback;
        private List<SSIManagedLibrary.CommandInfo> m_pCommandInfos;

        // Folgende Variable nur aus Gründen der Kompatibilität erforderlich
        private List<SSIManagedLibrary.IxTimeSliceInfo> m_pTsList;

        private bool m_bManagedLock;

        private uint m_UniqueId;




        #region Destructor/Finalize
        unsafe private void ManagedDestructor()
        {
            NativeCommandClient* pClient = this.m_pCommandClient;
            if (0 != (long)(void*)pClient)
            {
                NativeCommandClient* pDeleteClient = pClient;
                {
                    // The native client holds a GCHandle stored as an int at byte offset 4. That
                    // handle is freed and zeroed before the client memory is deleted. The pointer
                    // field is then cleared, so a second call finds null and does nothing.
                    GCHandle resource1 = (GCHandle)new IntPtr(*(int*)((byte*)pDeleteClient + 4));
                    resource1.Free();
                    *((int*)((byte*)pDeleteClient + 4)) = 0;
                    Module1.delete((void*)pDeleteClient);
                    this.m_pCommandClient = (NativeCommandClient*)0;
                }
            }
        }
        #endregion


        #region IxSsiCommandClient Members

        public virtual void SetCallback(SSIManagedLibrary.IxSsiCommandClient client)
        {
            m_pCallback = client;
        }

        /// <summary>
        /// Ignores both arguments and always returns 0.
        /// </summary>
        public virtual long SetReferencePhasor(long ChannelId, [MarshalAs(UnmanagedType.U1)] bool Active)
        {
            return 0;
        }

        public virtual void ManagedDispose()
        {
            Module1.CommandCleanup();
        }
        #endregion

        public void OnUniqueId(uint Id)
        {
            m_UniqueId = Id;
        }

        public void OnResponseMessage(int p_Status, int p_ReqNum, int p_AddInfo)
        {
            switch (p_Status)
            {
                case 1:
                    m_pCallback.OnPdpMessage(SSIManagedLibrary.ePdpState.PDP_RUNNING);
                    break;
                case 2:
                    break;
                case 3:
                    m_pCallback.OnPdpMessage(SSIManagedLibrary.ePdpState.PDP_OFFLINE);
                    break;
                // Codes 4 and 5 both finish the command whose handle equals p_ReqNum. They stamp
                // the current UTC time in ticks and record the code itself as the ErrorCode. Codes
                // 2, 7, 8 and 9, and any value outside 1 to 10, are ignored. The other codes call
                // m_pCallback without a null check.
                case 4:
                case 5:
                    DateTime Value_t = System.DateTime.UtcNow;
                    finishCommand(p_ReqNum, Value_t.Ticks, p_Status);
                    break;
                case 6:
                    m_pCallback.OnPdpMessage(SSIManagedLibrary.ePdpState.PDP_IN_WORK);
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    m_pCallback.OnPdpMessage(SSIManagedLibrary.ePdpState.PDP_STOPPED);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Holds the list lock while it scans for the first entry whose handle equals Handle. It
        /// sets that entry's return time and error code, reports it to the callback if one is set,
        /// and removes it from the list. When nothing matches, the list is left unchanged and no
        /// callback fires.
        /// </summary>
        private void finishCommand(long Handle, long EndTime, long Status)
        {
            System.Threading.Monitor.Enter(m_pCommandInfos);
            try
            {
                foreach (SSIManagedLibrary.CommandInfo info in m_pCommandInfos)
                {
                    if (info.handle == Handle)
                    {
                        info.Returned = EndTime;
                        info.ErrorCode = Status;

                        SSIManagedLibrary.IxSsiCommandClient client = this.m_pCallback;
                        if (null != (object)client)
                        {
                            client.OnCommandFinished(info);
                        }
                        // Removing an item inside the foreach is only allowed because the loop
                        // breaks right after it; if the loop went on, the enumerator would throw
                        // InvalidOperationException.
                        m_pCommandInfos.Remove(info);
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pCommandInfos);
            }
        }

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
