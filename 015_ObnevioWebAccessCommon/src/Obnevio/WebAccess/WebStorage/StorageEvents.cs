using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// What the web storage reports: its messages and errors go to the web app's log, and its
    /// timed operations to the listeners of OnPerformanceEvent (the web statistics).
    /// </summary>
    public static class StorageEvents
    {
        public static event Action<PerformanceEvent> OnPerformanceEvent;

        public static void PerformanceOccurred(PerformanceEvent evt)
        {
            Action<PerformanceEvent> handler = OnPerformanceEvent;
            if (handler != null)
            {
                handler(evt);
            }
        }

        public static void CriticalExceptionOccurred(Exception ex)
        {
            Logger.LogCriticalException(ex);
        }

        public static void ExceptionOccurred(Exception ex)
        {
            Logger.LogImportantException(ex);
        }

        public static void MessageOccurred(LogLevel level, string messageFormat, params object[] messageParams)
        {
            Logger.LogMessage(ToLoggerLevel(level), messageFormat, messageParams);
        }

        public static bool IsMessageLoggingEnabled(LogLevel level)
        {
            return Logger.AnyTracingEnabled(ToLoggerLevel(level));
        }

        private static Logger.LogLevel ToLoggerLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Critical: return Logger.LogLevel.Critical;
                case LogLevel.Important: return Logger.LogLevel.Important;
                case LogLevel.Informational: return Logger.LogLevel.Informational;
                default: return Logger.LogLevel.Debug;
            }
        }
    }
}
