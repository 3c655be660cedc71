// Stands in for the PDP and PDCServer processes on a run of PMU_Comm_UI (./run.sh commui): publishes the PMU
// connections and PDC-server clients named on its command line in their shared segments (PdpSegment), marks
// the online PMUs' time stamps every second, answers the monitor's Start/Stop action codes with the state
// they ask for, and keeps the segments until its standard input closes.
//   pdphost pmu:<id>:<name>:<ip>:<port> ... pdc:<id>:<name>:<ip>:<port> ...
using System;
using System.Linq;
using System.Threading;
using Stubs.SharedMemory;

namespace Stubs.PdpHost
{
    internal static class PdpHost
    {
        // eConnStat: eStart 1, eStop 2, eStatOnline 3, eStatStopped 6; eConnStatPDC: eStatOnline 1, eStatStopped 4
        private const short Start = 1, Stop = 2;

        // the state a Start or Stop action asks for, else the state as it is
        private static short Answer(short action, short state, short online, short stopped)
        {
            return action == Start ? online : action == Stop ? stopped : state;
        }

        private static void Main(string[] args)
        {
            string[][] pmus = args.Where(a => a.StartsWith("pmu:")).Select(a => a.Split(':')).ToArray();
            string[][] pdcs = args.Where(a => a.StartsWith("pdc:")).Select(a => a.Split(':')).ToArray();
            short[] pmuStates = pmus.Select(p => (short)3).ToArray();
            short[] pdcStates = pdcs.Select(p => (short)1).ToArray();
            long[] stamps = new long[pmus.Length];
            Thread input = new Thread(() => Console.In.ReadToEnd()) { IsBackground = true };
            input.Start();
            using (PdpSegment pdp = PdpSegment.Pdp(pmus.Length))
            using (PdpSegment pdcServer = PdpSegment.PdcServer(pdcs.Length))
            {
                while (input.IsAlive)
                {
                    for (int i = 0; i < pmus.Length; i++)
                    {
                        pmuStates[i] = Answer(pdp.TakeAction(i), pmuStates[i], 3, 6);
                        stamps[i] = pmuStates[i] == 3 ? DateTime.UtcNow.Ticks : stamps[i];
                        pdp.WritePmu(i, ushort.Parse(pmus[i][1]), ushort.Parse(pmus[i][4]), pmus[i][3], pmus[i][2], 0, stamps[i], pmuStates[i]);
                    }
                    for (int i = 0; i < pdcs.Length; i++)
                    {
                        pdcStates[i] = Answer(pdcServer.TakeAction(i), pdcStates[i], 1, 4);
                        pdcServer.WritePdc(i, ushort.Parse(pdcs[i][1]), ushort.Parse(pdcs[i][4]), pdcs[i][3], pdcs[i][2], 0, 0, pdcStates[i]);
                    }
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
