/*
 * Defines the seven limit levels and the contract for one limit: its level, a normalized value and
 * an enabled flag.
 */
using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public enum eLimitType : int
    {
        //enum defines order of limits:
        LOW_3 = -3,
        LOW_2 = -2,
        LOW_1 = -1,
        /// <summary>
        /// NOMINAL is zero, so the sign of a level separates low from high and its size gives the
        /// step, e.g. HIGH_2 = 2.
        /// </summary>
        NOMINAL = 0,
        HIGH_1 = 1,
        HIGH_2 = 2,
        HIGH_3 = 3,
    }

    public interface ILimitData
    {
        eLimitType Type { get;}
        /// <summary>
        /// normalized value
        /// </summary>
        double Value { get; set; }
        bool Enabled { get; set; }
    }
}
