/*
 * Declares a computed channel that applies a function ID to parameter channels. Invoke takes
 * timestamps and an argument container and returns results keyed by a long value.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxFormula
    {
        string Name();
        long ChannelId();
        int FunctionId();
        IEnumerable<long> ParameterChannelIds();
        IDictionary<long, IxChannelData> Invoke(IEnumerable<long> timestamps, IxChannelDataContainer arguments);

        IEnumerable<ParamData> Parameter();

        eChannelDataType ChannelDataType();
    }
}
