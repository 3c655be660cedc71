/*
 * Holds a fixed set of public string constants with no behavior or state, grouped by blank lines
 * into general, buffer, cache, current request and perf-prefixed names.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Every member is const, so its value is copied into each assembly that references it at
    /// compile time; a changed string here reaches that assembly only after it is recompiled.
    /// </summary>
    public class ChannelDataProviderTraceNames
    {
        public const string Context = "Context";
        /// <summary>
        /// Unlike its neighbours, this value is lowercase and differs from its identifier, so
        /// case-sensitive matching must use "busy".
        /// </summary>
        public const string Busy = "busy";
        public const string NewChannelSize = "NewChannelSize";
        public const string NewChannelUpdate = "NewChannelUpdate";

        public const string BufferChannels = "BufferChannels";
        public const string BufferTimeStamps = "BufferTimeStamps";
        public const string BufferTimeTo = "BufferTimeTo";
        public const string BufferTimeFrom = "BufferTimeFrom";

        public const string CacheUpdate = "CacheUpdate";
        public const string CacheChannels = "CacheChannels";
        public const string CacheTimeStamps = "CacheTimeStamps";
        public const string CacheTimeTo = "CacheTimeTo";
        public const string CacheTimeFrom = "CacheTimeFrom";
        public const string CacheSize = "CacheSize";

        /// <summary>
        /// The value spells out Resolution in full while the identifier is shortened, so text
        /// matched against the value must use the longer form.
        /// </summary>
        public const string CurrentRequestRes = "CurrentRequestResolution";
        public const string CurrentRequestFrom = "CurrentRequestFrom";
        public const string CurrentRequestTo = "CurrentRequestTo";
        public const string CountRequests = "CountRequests";

        public const string PerfNewContainer = "PerfNewContainer";
        public const string PerfFormula = "PerfFormula";
        public const string PerfProcess = "PerfProcess";
        public const string PerfCache = "PerfCache";
        public const string PerfDispatch = "PerfDispatch";
        public const string PerfBuffer = "PerfBuffer";
        public const string PerfLatency = "PerfLatency";
        /// <summary>
        /// From here on the prefix grouping lapses: Left, Right, their locators, OpenEvents and two
        /// more names follow the perf entries.
        /// </summary>
        public const string Left = "Left";
        public const string Right = "Right";
        public const string LeftLocator = "LeftLocator";
        public const string RightLocator = "RightLocator";
        public const string OpenEvents = "OpenEvents";
        public const string PerfLastDispatch = "PerfLastDispatch";
        public const string CurrentRequestPerm = "CurrentRequestPerm";
    }
}
