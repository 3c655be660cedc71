/*
 * Defines ISD split quality levels and a zone record holding its ID, its quality and a set of long
 * channel values.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public enum eIsdQuality
    {
        eNone,
        eSplit,
        ePotentialSplit,
        ePotentialSubSplit,
        eTransitions
    }

    public interface IxIsdZoneData
    {
        long ZoneId { get; }
        eIsdQuality Quality { get; }
        IEnumerable<long> Channels { get; }
    };
}
