using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Exceptions logged at a chosen level, and tracing turned on for single sessions.
    /// </summary>
    public partial class Logger
    {
        private static readonly ConcurrentDictionary<string, LogLevel> s_sessionLevels = new ConcurrentDictionary<string, LogLevel>();

        public static void LogCriticalException(Exception ex)
        {
            LogExceptionAt(LogLevel.Critical, ex);
        }

        public static void LogImportantException(Exception ex)
        {
            LogExceptionAt(LogLevel.Important, ex);
        }

        public static void LogInformationalException(Exception ex)
        {
            LogExceptionAt(LogLevel.Informational, ex);
        }

        public static void LogDebugException(Exception ex)
        {
            LogExceptionAt(LogLevel.Debug, ex);
        }

        /// <summary>Logs an exception with its inner exceptions when messages of that level are logged.</summary>
        private static void LogExceptionAt(LogLevel level, Exception ex)
        {
            if (ex == null || !CheckLogLevel(level))
            {
                return;
            }
            StringBuilder message = new StringBuilder();
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                message.AppendFormat("{0}: {1}", current.GetType().FullName, current.Message).AppendLine();
                message.AppendLine(current.StackTrace);
            }
            WriteLogEntry(level, ConstructMessage(message.ToString(), null));
        }

        /// <summary>Traces one session's messages at a level of its own (None turns it off).</summary>
        public static void EnableSessionTracing(string sessionId, LogLevel level, WARepository repo)
        {
            if (level == LogLevel.None)
            {
                LogLevel unused;
                s_sessionLevels.TryRemove(sessionId, out unused);
            }
            else
            {
                s_sessionLevels[sessionId] = level;
            }
        }

        public static bool IsSessionTracingEnabled(string sessionId)
        {
            return sessionId != null && s_sessionLevels.ContainsKey(sessionId);
        }

        /// <summary>The session's own trace level as a number, 0 when it has none.</summary>
        public static int GetSessionLogLevel(string sessionId)
        {
            LogLevel level;
            return sessionId != null && s_sessionLevels.TryGetValue(sessionId, out level) ? (int)level : 0;
        }

        /// <summary>True when messages of that level are traced, for all sessions or for some session.</summary>
        public static bool AnyTracingEnabled(LogLevel level)
        {
            return CheckLogLevel(level) || s_sessionLevels.Values.Any(l => level <= l);
        }
    }
}
