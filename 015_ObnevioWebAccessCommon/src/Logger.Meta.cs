using System;
using System.Collections.Concurrent;
using System.Configuration;

namespace Obnevio.WebAccess.Common
{
    public partial class Logger
    {
        private static readonly ConcurrentDictionary<string, string> s_sessionTraceIds = new ConcurrentDictionary<string, string>();

        /// <summary>Whether users may turn on tracing of their own session (appSettings "AllowSessionTracing", on unless "false").</summary>
        public static bool AllowSessionTracing()
        {
            bool allowed;
            return !bool.TryParse(ConfigurationManager.AppSettings["AllowSessionTracing"], out allowed) || allowed;
        }

        /// <summary>The id of the session's current trace (a new one each time tracing is turned on); empty when the session is not traced.</summary>
        public static string GetSessionTraceID(string sessionId)
        {
            if (!IsSessionTracingEnabled(sessionId))
            {
                string unused;
                s_sessionTraceIds.TryRemove(sessionId, out unused);
                return string.Empty;
            }
            return s_sessionTraceIds.GetOrAdd(sessionId, id => Guid.NewGuid().ToString("N"));
        }
    }
}
