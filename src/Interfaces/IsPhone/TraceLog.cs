using System;
using System.Diagnostics;

namespace IsPhone
{
    public enum LogMessageType
    {
        Error
    }

    /// <summary>
    /// Writes one line per message to the trace listeners.
    /// </summary>
    public static class TraceLog
    {
        public static void WriteLine(LogMessageType type, string methodName, string stackTrace, Exception ex)
        {
            Trace.WriteLine(type + " in " + methodName + ": " + ex.Message + " " + stackTrace);
        }
    }
}
