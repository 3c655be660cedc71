/*
 * Opens an existing named file mapping, maps a view over all of it, and reads and writes a fixed
 * binary layout inside it. The segment starts with a 4-byte total size, then a transfer block of
 * sizeof(tTransferInfo) bytes, then consecutive 52-byte connection records. Each per-connection
 * accessor computes 4 + TransDataSize() + index * 52 + field offset and accesses that address
 * directly, so the index must stay below getConnCount(). setAction is this class's only write into
 * the segment; Dispose or the finalizer unmaps the view and closes the handle.
 */
using System.Text;
using System.Runtime.InteropServices;
using System;
using System.Threading;

namespace PMU_Comm_UI_cs
{
    public class SharedMemoryException : ApplicationException
    {
        public SharedMemoryException(string msg) : base(msg)
        {
        }
    }

    public sealed class SegmentPMU : IDisposable
    {
        private unsafe int TransDataSize()
        {
            return sizeof(tTransferInfo);
        }
        /// <summary>
        /// Record size of 52 bytes: ID 2, port 2, address 16, name 16, receive-error count 4,
        /// timestamp 8, status 2 and action 2.
        /// </summary>
        public int ConnDataSize()
        {
            return 52;
        }
        private const string MAPFILENAME = "Global\\SiemensEnergySiguardBaseProtocolMapFileUI";
        /// <summary>
        /// Offsets inside one record. The config fields fill bytes 0 to 35, so the counters start
        /// at 36, which puts the timestamp at 40, status at 48 and action at 50.
        /// </summary>
        private const int offsetRcvErr = 36;
        private const int offsetTimeStamp = offsetRcvErr + 4;                 // 8 Bytes
        private const int offsetStatus = offsetTimeStamp + 8;                  // 2 Bytes
        private const int offsetAction = offsetStatus + 2;                  // 2 Bytes


        private Mutex guard;
        private nint nativeHandle = IntPtr.Zero;
        private nint nativePointer = IntPtr.Zero;
        private string segmentName = string.Empty;
        private int segmentSize = 0;

        public SegmentPMU(SharedMemoryCreationFlag creationFlag, int size)
        {
            guard = new Mutex(false, "Global\\SiemensEnergySiguardBaseProtocolMapFileUIMutex");

            // This opens the mapping and does not create it, so the mapping must already exist. A
            // zero handle ends construction with an exception that carries the Win32 error code.
            nativeHandle = Win32Native.OpenFileMapping(Win32Native.FileMap.FILE_MAP_ALL_ACCESS, true, MAPFILENAME);

            if (nativeHandle == IntPtr.Zero)
            {
                uint lastError = Win32Native.GetLastError();

                if (lastError == 6)
                {
                    throw new SharedMemoryException("Shared memory segment already in use");
                }

                throw new SharedMemoryException("Unable to access shared memory segment. GetLastError = " + lastError);
            }

            nativePointer = Win32Native.MapViewOfFile(nativeHandle, Win32Native.FileMap.FILE_MAP_ALL_ACCESS, 0, 0, 0);

            // If mapping fails, the handle opened above is closed and zeroed so that
            // Dispose(false) from the finalizer does not close it again.
            if (nativePointer == IntPtr.Zero)
            {
                uint lastError = Win32Native.GetLastError();

                Win32Native.CloseHandle(nativeHandle);
                nativeHandle = IntPtr.Zero;

                throw new SharedMemoryException("Unable to map shared memory segment. GetLastError = " + lastError);
            }

            // The first 4 bytes of the segment hold its total size; getConnCount uses this cached
            // value.
            segmentSize = Marshal.ReadInt32(nativePointer);
            segmentName = MAPFILENAME;
        }

        ~SegmentPMU()
        {
            Dispose(false);
        }

        /// <summary>
        /// Re-reads the size header on each call and refreshes the cached value that getConnCount
        /// uses.
        /// </summary>
        public int getSegmentSize()
        {

            segmentSize = Marshal.ReadInt32(nativePointer);

            return segmentSize;
        }

        public int getConnCount()
        {
            int Count;

            // Example: a size of 4 + TransDataSize() + 3 * 52 gives 3 records. Integer division
            // drops a partial trailing record, and any size no larger than the header gives 0.
            Count = ((segmentSize - 4 - TransDataSize()) / ConnDataSize());

            if (Count > 0)
                return Count;
            else
                return (0);
        }

        public void getConnConfig(int Indx, ref string strPMUName, ref string strPMUID, ref string strIPAddr, ref string strPort)
        {
            int Offset;
            IntPtr Pntr;

            byte[] Buffer = new byte[16];
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding(1252);


            Offset = 4 + TransDataSize() + (Indx * ConnDataSize());

            //Read PMU ID
            Pntr = nativePointer + Offset;
            strPMUID = ((UInt16)Marshal.ReadInt16(Pntr)).ToString();

            //Read Port
            Pntr = nativePointer + Offset + 2;
            strPort = ((UInt16)Marshal.ReadInt16(Pntr)).ToString();

            //Read IP Address
            Pntr = nativePointer + Offset + 2 + 2;
            // Each text field is 16 bytes decoded with code page 1252. All 16 bytes become
            // characters, so zero padding stays in the string as '\0' characters.
            Marshal.Copy(Pntr, Buffer, 0, 16);
            strIPAddr = enc.GetString(Buffer);

            //Read PMU Name
            Pntr = nativePointer + Offset + 2 + 2 + 16;
            Marshal.Copy(Pntr, Buffer, 0, 16);
            strPMUName = enc.GetString(Buffer);
        }

        public eConnStat getConnStatus(int Indx)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + TransDataSize() + (Indx * ConnDataSize()) + offsetStatus);
            Pntr = nativePointer + Offset;
            return ((eConnStat)Marshal.ReadInt16(Pntr));
        }

        public Int64 getTimeStamp(int Indx)        
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + TransDataSize() + (Indx * ConnDataSize()) + offsetTimeStamp);
            Pntr = nativePointer + Offset;
            return (Marshal.ReadInt64(Pntr));     
        }

        public UInt64 getRcvErrCnt(int Indx)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + TransDataSize() + (Indx * ConnDataSize()) + offsetRcvErr);
            Pntr = nativePointer + Offset;

            return ((UInt64)Marshal.ReadInt32(Pntr));     
        }

        public int[] getTransData()
        {
            IntPtr Pntr;
            int[] Buffer = new int[6];

            Pntr = nativePointer + 4;                        //Offset 4

            // Copies TransDataSize() / 4 whole ints from just after the size header; slots of the
            // 6-int buffer past that count stay 0.
            Marshal.Copy(Pntr, Buffer, 0, (TransDataSize() / 4));

            return(Buffer);
        }

        public void setAction(int Indx, eConnStat Action)
        {
            int Offset;
            IntPtr Pntr;

            Offset = (4 + TransDataSize() + (Indx * ConnDataSize()) + offsetAction);
            Pntr = nativePointer + Offset;
            Marshal.WriteInt16(Pntr, (short)Action);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
       
        /// <summary>
        /// The mutex is managed, so it is closed only on the explicit Dispose path. The view is
        /// unmapped before its handle is closed.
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
