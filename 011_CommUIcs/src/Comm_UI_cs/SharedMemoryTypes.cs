using System.Runtime.InteropServices;

namespace PMU_Comm_UI_cs
{
    public enum SharedMemoryCreationFlag
    {
        Attach
    }

    // PMU connection state and Start/Stop action codes (2 bytes in the PDP's segment)
    public enum eConnStat : short
    {
        eIdle,
        eStart,
        eStop,
        eStatOnline,
        eStatOffline,
        eStatStarted,
        eStatStopped,
        eStatFail,
        eStatConfErr,
        eStatTimeErr
    }

    // PDC-server client state (2 bytes in the PDCServer's segment); eIdle as eConnStat.eIdle
    public enum eConnStatPDC : short
    {
        eIdle,
        eStatOnline,
        eStatOffline,
        eStatFail,
        eStatStopped,
        eStatConfErr,
        eStatPdcDistd,
        eStatPdcFail
    }

    // Data transfer volumes behind the size field of the PDP's segment (6 counters)
    [StructLayout(LayoutKind.Sequential)]
    public struct tTransferInfo
    {
        public int PhasorsCurrent;
        public int PhasorsMax;
        public int AnalogsCurrent;
        public int AnalogsMax;
        public int DigitalsCurrent;
        public int DigitalsMax;
    }
}
