/*
 * Describes an event view update: the full event set, the events added and removed, time ranges to
 * delete, and the update time, time bounds and count.
 */
using System.Collections.Generic;
using System.Collections;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxEventDataPresentationContainer
    {
        IxEventDataContainer AllEvents { get; }
        IxEventDataContainer AddEvents { get; }
        IxEventDataContainer DelEvents { get; }
        IEnumerable<TimeRange> DeleteTimeRange {get;}

        long LastUpdate { get; }
        long MaxTime { get; }
        long MinTime { get; }
        long Count { get; }
    }
}
