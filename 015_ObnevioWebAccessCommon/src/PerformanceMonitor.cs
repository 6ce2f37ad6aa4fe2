using System;
using System.Diagnostics.Tracing;
using System.IO;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's performance records: timed operations (PerformanceWrapper), request trace
    /// events, and the periodic web statistics and health checks, written to the log when the
    /// LoggingOptions attribute PerformanceMonitoringEnabled is "Yes".
    /// </summary>
    public static class PerformanceMonitor
    {
        private static bool s_enabled;

        /// <summary>Reads the monitoring switch once at start-up.</summary>
        public static void InitializePerformanceMonitor()
        {
            s_enabled = WAConfigHelper.GetConfiguration().LoggingOptions.PerformanceMonitoringEnabled;
        }

        public static bool MonitoringEnabled()
        {
            return s_enabled;
        }

        /// <summary>A wrapper timing one operation until it is disposed, or null when monitoring is off.</summary>
        public static PerformanceWrapper GetPerformanceWrapper(string category, string operation, OperationContext context)
        {
            return s_enabled ? new PerformanceWrapper(category, operation, context) : null;
        }

        /// <summary>"File.Member" from a caller's file path and member name.</summary>
        public static string GetCallerFriendlyName(string callerPath, string callerName)
        {
            string file = string.IsNullOrEmpty(callerPath) ? "" : Path.GetFileNameWithoutExtension(callerPath.Replace('\\', '/'));
            return string.IsNullOrEmpty(file) ? callerName : file + "." + callerName;
        }

        public static void LogWebStats(string stats)
        {
            Logger.LogMessage(Logger.LogLevel.Important, "WebStats: {0}", stats);
        }

        public static void LogHealthCheck(string health)
        {
            Logger.LogMessage(Logger.LogLevel.Important, "HealthCheck: {0}", health);
        }

        internal static void LogOperation(string category, string operation, OperationContext context, long elapsedMilliseconds)
        {
            if (s_enabled)
            {
                Logger.LogMessage(Logger.LogLevel.Informational, "Performance: {0} {1} ({2} ms) session {3} repository {4}",
                    category, operation, elapsedMilliseconds, context?.SessionID, context?.RepositoryName);
            }
        }

        /// <summary>The event source of the request trace events (one event per request stage).</summary>
        [EventSource(Name = "Obnevio-WebAccess-Performance")]
        public sealed class PerformanceMonitorEventSource : EventSource
        {
            public static readonly PerformanceMonitorEventSource Log = new PerformanceMonitorEventSource();

            [Event(1, Level = EventLevel.Informational)]
            public void PerformanceTraceEvent(string source, string eventType, string path, string requestId, string sessionId, string repositoryName,
                string userName, long requestLength, long responseLength, string operation, long elapsedMilliseconds, string details)
            {
                if (IsEnabled())
                {
                    WriteEvent(1, source, eventType, path, requestId, sessionId, repositoryName, userName, requestLength, responseLength, operation, elapsedMilliseconds, details);
                }
            }
        }
    }
}
