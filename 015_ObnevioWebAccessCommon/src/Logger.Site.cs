using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The critical errors the health service reports, the clean-up and upload of the log files
    /// in the temp folder's Logs folder, and the repository tracing switch.
    /// </summary>
    public partial class Logger
    {
        private const int MaxHealthServiceErrors = 100;
        private static readonly ConcurrentQueue<LogMessageDetails> s_healthServiceErrors = new ConcurrentQueue<LogMessageDetails>();
        private static readonly ConcurrentDictionary<string, bool> s_uploadedLogs = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>One message written to the log.</summary>
        public class LogMessageDetails
        {
            public LogLevel LogLevel;
            public string TextEventLogMessage;
            public DateTime Time;
        }

        /// <summary>The address of the site (scheme, host and application path), kept from the first session's request.</summary>
        public static string ServerPath { get; private set; }

        private static void RememberForHealthService(LogLevel level, string message)
        {
            if (level != LogLevel.Critical)
            {
                return;
            }
            s_healthServiceErrors.Enqueue(new LogMessageDetails { LogLevel = level, TextEventLogMessage = message, Time = DateTime.Now });
            LogMessageDetails unused;
            while (s_healthServiceErrors.Count > MaxHealthServiceErrors && s_healthServiceErrors.TryDequeue(out unused))
            {
            }
        }

        /// <summary>The critical errors logged since the last call (at most the last 100).</summary>
        public static void GetHealthServiceErrors(ref List<LogMessageDetails> messages)
        {
            messages = new List<LogMessageDetails>();
            LogMessageDetails message;
            while (s_healthServiceErrors.TryDequeue(out message))
            {
                messages.Add(message);
            }
        }

        public static void CacheServerPath(HttpContext context)
        {
            ServerPath = context.Request.Url.GetLeftPart(UriPartial.Authority) + context.Request.ApplicationPath;
        }

        /// <summary>The folder of the web app's log files (Logs in the temp folder).</summary>
        public static string GetLogsDirectory()
        {
            return Path.Combine(Configuration.GetTempDirectoryPath(), "Logs");
        }

        /// <summary>Deletes the logs of operations (exports, imports, …) older than LogRetentionDays (appSettings, 30 by default).</summary>
        public static void DeleteOldEventLogs()
        {
            DeleteOldLogs(file => !Path.GetFileName(file).StartsWith("traceLog_", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Deletes the session trace logs older than LogRetentionDays.</summary>
        public static void DeleteOldTraceLogs()
        {
            DeleteOldLogs(file => Path.GetFileName(file).StartsWith("traceLog_", StringComparison.OrdinalIgnoreCase));
        }

        private static void DeleteOldLogs(Func<string, bool> which)
        {
            string folder = GetLogsDirectory();
            if (!Directory.Exists(folder))
            {
                return;
            }
            DateTime limit = DateTime.Now.AddDays(-WebServerUtil.GetWebConfigInt("LogRetentionDays", 30, 1, int.MaxValue));
            foreach (string file in Directory.GetFiles(folder, "*.log").Where(which))
            {
                try
                {
                    if (File.GetLastWriteTime(file) < limit)
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    LogInformationalException(ex);
                }
            }
        }

        /// <summary>
        /// Sends the operation logs not sent yet to the log store (the cloud store when the web app
        /// keeps its files there), named by the token that is their file name.
        /// </summary>
        public static void UploadLogs()
        {
            string folder = GetLogsDirectory();
            if (!Directory.Exists(folder))
            {
                return;
            }
            ILogDataStore store = LogDataStore.GetLogDataStore();
            foreach (string file in Directory.GetFiles(folder, "*.log"))
            {
                Token token = Token.TryParse(Path.GetFileNameWithoutExtension(file));
                if (s_uploadedLogs.ContainsKey(file) || token == null)
                {
                    continue;
                }
                store.UploadLog(token, file);
                s_uploadedLogs[file] = true;
            }
        }

        /// <summary>
        /// Turns the repository SDK's method tracing on at start-up when the logging settings ask
        /// for it (as RepositoryAccessTraceService.EnableTracing leaves them).
        /// </summary>
        public static void InitializeRepositoryAccessTracing()
        {
            ILoggingOptions options = Configuration.GetConfiguration().LoggingOptions;
            if (options.RepositoryAccessTracingEnabled && !string.IsNullOrEmpty(options.RepositoryAccessTracePath))
            {
                Obnevio.RepositoryAccess.MethodTracer.InitializeMethodTracer(options.RepositoryAccessTracePath.TrimEnd('\\') + "\\WebAccess");
            }
        }
    }
}
