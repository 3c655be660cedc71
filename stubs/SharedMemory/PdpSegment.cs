// Stands in for the PDP and the PDCServer, the native processes that publish their connections to the
// communication monitor (PMU_Comm_UI): creates their named segment through the kernel32 stand-in, writes it
// in the layout the monitor reads and reads back the action code the monitor writes.
// PDP: int32 size, 24-byte transfer info, 52-byte PMU connection records.
// PDCServer: int32 size, 48-byte client records.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Stubs.SharedMemory
{
    public sealed class PdpSegment : IDisposable
    {
        public const string PmuConnections = "Global\\SiemensEnergySiguardBaseProtocolMapFileUI";
        public const string PdcClients = "SiemensEnergySiguardPDCServerMapFileUI";

        private readonly IntPtr handle;
        private readonly IntPtr view;
        private readonly int header;
        private readonly int record;

        private PdpSegment(string name, int header, int record, int count, int size)
        {
            this.header = header;
            this.record = record;
            handle = Kernel32.CreateFileMapping(name, header + count * record);
            view = Kernel32.MapViewOfFile(handle, 0, 0, 0, 0);
            Marshal.WriteInt32(view, size);
        }

        // The PDP: the size counts the whole segment.
        public static PdpSegment Pdp(int connections)
        {
            return new PdpSegment(PmuConnections, 4 + 24, 52, connections, 4 + 24 + connections * 52);
        }

        // The PDCServer: the size counts the client records.
        public static PdpSegment PdcServer(int clients)
        {
            return new PdpSegment(PdcClients, 4, 48, clients, clients * 48);
        }

        public void WritePmu(int index, ushort id, ushort port, string ip, string name, int receiveErrors, long timeStamp, short status)
        {
            IntPtr entry = WriteEntry(index, id, port, ip, name, receiveErrors);
            Marshal.WriteInt64(entry, 40, timeStamp);
            Marshal.WriteInt16(entry, 48, status);
        }

        public void WritePdc(int index, ushort id, ushort port, string ip, string name, int queued, int sent, short status)
        {
            IntPtr entry = WriteEntry(index, id, port, ip, name, queued);
            Marshal.WriteInt32(entry, 40, sent);
            Marshal.WriteInt16(entry, 44, status);
        }

        // The action code (Start/Stop) sits in the last two bytes of each record.
        public short ReadAction(int index)
        {
            return Marshal.ReadInt16(view, header + index * record + record - 2);
        }

        // Reads the action code and clears it, as the PDP does once it has acted on it.
        public short TakeAction(int index)
        {
            short action = ReadAction(index);
            Marshal.WriteInt16(view, header + index * record + record - 2, 0);
            return action;
        }

        private IntPtr WriteEntry(int index, ushort id, ushort port, string ip, string name, int counter)
        {
            IntPtr entry = view + header + index * record;
            Marshal.WriteInt16(entry, 0, (short)id);
            Marshal.WriteInt16(entry, 2, (short)port);
            WriteText(entry + 4, ip);
            WriteText(entry + 20, name);
            Marshal.WriteInt32(entry, 36, counter);
            return entry;
        }

        private static void WriteText(IntPtr at, string text)
        {
            byte[] bytes = new byte[16];
            Encoding.GetEncoding(1252).GetBytes(text, 0, Math.Min(text.Length, 16), bytes, 0);
            Marshal.Copy(bytes, 0, at, 16);
        }

        public void Dispose()
        {
            Kernel32.UnmapViewOfFile(view);
            Kernel32.CloseHandle(handle);
        }
    }
}
