// Stand-in for the Enterprise Library Logging Application Block
// (Microsoft.Practices.EnterpriseLibrary.Logging): a log entry written to the trace listeners.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        private readonly ICollection<string> _categories = new List<string>();
        private TraceEventType _severity = TraceEventType.Information;

        public LogEntry()
        {
            TimeStamp = DateTime.Now;
        }

        public string Message { get; set; }

        public string Title { get; set; }

        public DateTime TimeStamp { get; set; }

        public ICollection<string> Categories { get { return _categories; } }

        public TraceEventType Severity { get { return _severity; } set { _severity = value; } }

        public override string ToString()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + " " + Severity + " [" + string.Join(",", new List<string>(_categories).ToArray()) + "] " + Title + " " + Message;
        }
    }

    public static class Logger
    {
        /// <summary>
        /// Writes straight to Trace, unlike the library's Logger, which routes each entry by
        /// category through its configured sources.
        /// </summary>
        public static void Write(LogEntry log)
        {
            Trace.WriteLine(log.ToString());
        }
    }
}
