/*
 * Collects periodic web statistics when configuration enables them. Initialize sets the static
 * monitorWebStats flag and subscribes to storage and repository-access performance events, which
 * feed WebStats and app-metrics timers. LogWebStats does nothing until monitoring is enabled; it
 * then snapshots and clears the request stats, adds current activity and thread-pool stats, and
 * writes them as one JSON entry. The static timestamp lets each entry report the seconds since the
 * previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Script.Serialization;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using App.Metrics;

namespace Obnevio.WebAccess
{
    public class WebStatsMonitor
    {
        /// <summary>
        /// MinValue marks "never logged", which makes the first entry report ElapsedSeconds as -1.
        /// </summary>
        private static DateTime m_lastCheckTimestamp = DateTime.MinValue;
        private static bool monitorWebStats = false;

        public static void Initialize()
        {
            if (!MonitorWebStats())
                return;

            // Set before subscribing, so LogWebStats still works if the subscription below fails.
            monitorWebStats = true;

            WebStats.Initialize();

            try
            {
                StorageEvents.OnPerformanceEvent += WebStoragePerformanceEvent;
                Obnevio.RepositoryAccess.PerformanceMonitor.PerformanceEvent += RepositoryAccessPerformanceEvent;
                Obnevio.RepositoryAccess.PerformanceMonitor.InitializePerformanceMonitor();
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// A failure to read the configuration is logged as critical and treated as disabled.
        /// </summary>
        public static bool MonitorWebStats()
        {
            try
            {
                return Common.WAConfigHelper.GetConfiguration().LoggingOptions.WebStatsMonitoringEnabled;
            }
            catch (Exception ex)
            {
                Common.Logger.LogCriticalException(ex);
            }

            return false;
        }

        public static void LogWebStats()
        {
            if (!monitorWebStats)
                return;

            Dictionary<string, object> stats = new Dictionary<string, object>();

            stats["Timestamp"] = DateTime.Now;
            stats["WAVersion"] = GetProductVersion();

            // On the first call this value is discarded in favor of -1; later, a previous log at
            // 10:00:00 and a call at 10:05:00 give 300.
            int elapsedSeconds = (int)DateTime.Now.Subtract(m_lastCheckTimestamp).TotalSeconds;
            if (m_lastCheckTimestamp == DateTime.MinValue)
                stats["ElapsedSeconds"] = -1;
            else
                stats["ElapsedSeconds"] = elapsedSeconds;

            // Request stats are cleared when read, so each entry covers only the interval since
            // the previous call.
            stats["WebStats"] = Common.WebStats.GetAndClearRequestStats();
            stats["CurrentActivity"] = Common.WebStats.GetCurrentlyRunningOperations();
            stats["LowPriorityThreadPoolStats"] = Common.Util.LowPriorityThreadPool.CurrentStats;

            m_lastCheckTimestamp = DateTime.Now;

            Common.PerformanceMonitor.LogWebStats(new JavaScriptSerializer().Serialize(stats));
        }

        public static string GetProductVersion()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        private static void WebStoragePerformanceEvent(PerformanceEvent evt)
        {
            try
            {
                // Only DynamoDB events with an operation name are recorded, under the repository
                // found from the event's truncated session ID and a timer named "DynamoDB " plus
                // the operation name.
                if (evt != null && !string.IsNullOrEmpty(evt.operationName) && evt.operationType == "DynamoDB")
                {
                    var repo = WebAccessSessionInfo.LoggedInRepoFromTruncatedSessionId(evt.sessionID);
                    Common.WebStats.LogRequest(WebStats.RequestHandlerType.DynamoDBOperation, repo, evt.operationName, evt.elapsedTime);
                    Common.Metrics.AppMetrics.WebClientAppMetrics.Time(Common.Metrics.AppMetrics.WebClientAppMetrics.CreateTimer("DynamoDB " + evt.operationName, Unit.Requests, TimeUnit.Milliseconds, TimeUnit.Milliseconds), evt.elapsedTime);
                }
            }
            catch (Exception) { } // do not want to crash WA if handling webstorage event fails
        }

        private static void RepositoryAccessPerformanceEvent(Obnevio.RepositoryAccess.PerformanceMonitor.PerformanceEventArgs evt)
        {
            try
            {
                // Only "HTTP Request" events with an operation name are recorded; any exception in
                // handling is swallowed.
                if (evt != null && !string.IsNullOrEmpty(evt.OperationName) && evt.OperationType == "HTTP Request")
                {
                    Common.WebStats.LogRequest(WebStats.RequestHandlerType.RepositoryAccessHttpRequest, evt.Repository, evt.OperationName, evt.ElapsedTime);
                    Common.Metrics.AppMetrics.WebClientAppMetrics.Time(Common.Metrics.AppMetrics.WebClientAppMetrics.CreateTimer("RepositoryAccessHttpRequest " + evt.OperationName, Unit.Requests, TimeUnit.Milliseconds, TimeUnit.Milliseconds), evt.ElapsedTime);
                }
            }
            catch (Exception) { } // do not want to crash WA if handling performance event fails
        }
    }
}
