/*
 * Exposes a collection of limits as a mutable list of LimitData objects.
 */
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface ILimits
    {
        List<LimitData> Limits { get; }
    }
}
