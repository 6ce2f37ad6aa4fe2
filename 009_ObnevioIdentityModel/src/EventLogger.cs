using System;
using System.Diagnostics;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Writes the module's errors to the trace listeners of the hosting application.
    /// </summary>
    public static class EventLogger
    {
        public static void LogError(string source, Exception exception, LFIMLogEventLevel level)
        {
            Trace.WriteLine(string.Format("{0}: {1}", source, exception), level.ToString());
        }
    }
}
