/*
 * Pairs an active flag with a value, and gives nose-curve info fields as an int enum numbered from
 * 0.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    public struct LiNo
    {
        public bool isActive;
        public double Value;
    }

    public enum NoseCurveTypeOfInfo : int
    {
        Name,
        CI,
        CO,
        VI,
        VO,
        Pmax,
        Umax,
        ID,
        Type,
        X,
        R,
        G,
        B
    }
}
