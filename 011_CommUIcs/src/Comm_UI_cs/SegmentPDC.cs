/*
 * Opens a second existing named file mapping and reads PDC connection entries from it. The layout
 * is a 4-byte size header followed by 48-byte records, with no transfer block. getConnCount scans
 * the records, stores the indexes of those that look filled in pdc2entry, and returns how many it
 * found. Every other per-connection method takes that dense index and translates it through
 * pdc2entry, so getConnCount must run before them; until then every index maps to record 0.
 */
using System.Text;
using System.Runtime.InteropServices;
using System;
using System.Threading;

namespace PMU_Comm_UI_cs
{
    public sealed class SegmentPDC : IDisposable
    {
        /// <summary>
        /// Record size of 48 bytes: ID 2, port 2, address 16, name 16, frames queued 4, frames sent
        /// 4, status 2 and action 2.
        /// </summary>
        public int ConnDataSize()
        {
            return 48;
        }
        private const string MAPFILENAME = "SiemensEnergySiguardPDCServerMapFileUI";

        /// <summary>
        /// Offsets inside one record: 36 for frames queued, 40 for frames sent, 44 for status and
        /// 46 for action.
        /// </summary>
        private const int offsetQueued = 2 + 2 + 16 + 16;
        private const int offsetSent = offsetQueued + 4;
        private const int offsetStatus = offsetSent + 4;
        private const int offsetAction = offsetStatus + 2;

        private Mutex guard;
        private nint nativeHandle = IntPtr.Zero;
        private nint nativePointer = IntPtr.Zero;
        private string segmentName = string.Empty;
        private int segmentSize = 0;
        /// <summary>
        /// Maps the dense index that callers use to the raw record index. It has room for 10
        /// entries, and each getConnCount refills it from slot 0.
        /// </summary>
        private int[] pdc2entry = new int[10];

        public SegmentPDC(SharedMemoryCreationFlag creationFlag, int size)
        {
            guard = new Mutex(false, "SiemensEnergySiguardPDCServerMapFileUIMutex");

            nativeHandle = Win32Native.OpenFileMapping(Win32Native.FileMap.FILE_MAP_ALL_ACCESS, true, MAPFILENAME);

            if (nativeHandle == IntPtr.Zero)
            {
                uint lastError = Win32Native.GetLastError();

                if (lastError == 6)
                {
                    throw new SharedMemoryException("Shared memory segment PDC already in use");
                }

                throw new SharedMemoryException("Unable to access shared memory segment PDC. GetLastError = " + lastError);
            }

            nativePointer = Win32Native.MapViewOfFile(nativeHandle, Win32Native.FileMap.FILE_MAP_ALL_ACCESS, 0, 0, 0);

            if (nativePointer == IntPtr.Zero)
            {
                uint lastError = Win32Native.GetLastError();

                Win32Native.CloseHandle(nativeHandle);
                nativeHandle = IntPtr.Zero;

                throw new SharedMemoryException("Unable to map shared memory segment PDC. GetLastError = " + lastError);
            }

            segmentSize = Marshal.ReadInt32(nativePointer);
            segmentName = MAPFILENAME;
        }

        ~SegmentPDC()
        {
            Dispose(false);
        }

        public int getSegmentSize()
        {

            segmentSize = Marshal.ReadInt32(nativePointer);

            return segmentSize;
        }

        public int getConnCount()
        {
            int iCount;
            int ConnCount;

            iCount = 0;
            // Divides the whole segment size by 48 and tests each record in turn. Example: if
            // records 0 and 2 are filled and record 1 is empty, the result is pdc2entry[0] = 0,
            // pdc2entry[1] = 2 and a return value of 2.
            ConnCount = (getSegmentSize() / ConnDataSize());

            for (int Cntr = 0; Cntr < ConnCount; Cntr++)
            {
                if (isPDCAvail(Cntr))
                {
                    pdc2entry[iCount++] = Cntr;
                }
            }
            return (iCount);
        }

        /// <summary>
        /// Counts a record as present when the 4 bytes starting at its port field are not all zero;
        /// those bytes are the port plus the first two address bytes. Indx here is a raw record
        /// index, not a dense one.
        /// </summary>
        public bool isPDCAvail(int Indx)
        {

            int Offset;
            IntPtr Pntr;

            Offset = 4 + (Indx * ConnDataSize());
            Pntr = nativePointer + Offset + 2;

            if (0 == Marshal.ReadInt32(Pntr))

                return (false);

            else
            {

                return (true);
            }
        }

        public void getConnConfig(int pdcIndx, ref string strPDCName, ref string strPDCID, ref string strIPAddr, ref string strPort)
        {
            int Offset;
            IntPtr Pntr;

            byte[] Buffer = new byte[16];
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding(1252);

            // Finds the raw record through pdc2entry, then reads the same field layout as the PMU
            // records: ID, port, and two 16-byte code page 1252 strings that keep any '\0'
            // padding.
            Offset = 4 + (pdc2entry[pdcIndx] * ConnDataSize());

            //Read PDC ID
            Pntr = nativePointer + Offset;
            strPDCID = ((UInt16)Marshal.ReadInt16(Pntr)).ToString();

            //Read Port
            Pntr = nativePointer + Offset + 2;
            strPort = ((UInt16)Marshal.ReadInt16(Pntr)).ToString();

            //Read IP Address
            Pntr = nativePointer + Offset + 2 + 2;
            Marshal.Copy(Pntr, Buffer, 0, 16);
            strIPAddr = enc.GetString(Buffer);

            //Read PDC Name
            Pntr = nativePointer + Offset + 2 + 2 + 16;
            Marshal.Copy(Pntr, Buffer, 0, 16);
            strPDCName = enc.GetString(Buffer);
        }

        public eConnStatPDC getConnStatus(int pdcIndx)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + (pdc2entry[pdcIndx] * ConnDataSize()) + offsetStatus);         
            Pntr = nativePointer + Offset;
            // Reads the 16-bit status at record offset 44 as an eConnStatPDC value.
            return ((eConnStatPDC)Marshal.ReadInt16(Pntr));
        }

        public UInt64 getFramesQueued(int pdcIndx)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + (pdc2entry[pdcIndx] * ConnDataSize()) + offsetQueued);
            Pntr = nativePointer + Offset;
            // Reads the 32-bit queued counter at record offset 36 and widens it to UInt64.
            return ((UInt64)Marshal.ReadInt32(Pntr));        }

        public UInt64 getFramesSent(int pdcIndx)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + (pdc2entry[pdcIndx] * ConnDataSize()) + offsetSent);
            Pntr = nativePointer + Offset;
            return ((UInt64)Marshal.ReadInt32(Pntr));        
            }

        public void setAction(int pdcIndx, eConnStat Action)
        {
            int Offset;
            IntPtr Pntr;

            // Writes the action as a 16-bit value at record offset 46 of the record that pdc2entry
            // points to.
            Offset = (4 + (pdc2entry[pdcIndx] * ConnDataSize()) + offsetAction);
            Pntr = nativePointer + Offset;
            Marshal.WriteInt16(Pntr, (short)Action);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        
        /// <summary>
        /// Releases in the same order as the PMU segment: the mutex only on explicit Dispose, then
        /// the view is unmapped, then the handle is closed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                guard.Close();
            }

            if (nativePointer != IntPtr.Zero)
            {
                _ = Win32Native.UnmapViewOfFile(nativePointer);
            }

            if (nativeHandle != IntPtr.Zero)
            {
                _ = Win32Native.CloseHandle(nativeHandle);
            }
        }
    }
}
