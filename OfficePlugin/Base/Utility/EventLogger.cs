using System;
using System.Diagnostics;

namespace Obnevio.OfficePlugin.Base.Utility
{
    /// <summary>
    /// The add-ins' log: every entry goes to the trace listeners (System.Diagnostics.Trace) as one
    /// line "Obnevio.OfficePlugin: [Level] text".
    /// </summary>
    public static class EventLogger
    {
        private const string Category = "Obnevio.OfficePlugin";

        private static void Write(string level, string text)
        {
            Trace.WriteLine("[" + level + "] " + text, Category);
        }

        public static void TraceDebug(Exception ex)
        {
            Write("Debug", ex.ToString());
        }

        public static void TraceDebug(string format, params object[] args)
        {
            Write("Debug", args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public static void LogException(Exception ex)
        {
            Write("Error", ex.ToString());
        }

        public static void LogWarning(string message)
        {
            Write("Warning", message);
        }

        public static void LogInformation(string format, params object[] args)
        {
            Write("Information", args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
