using System.IO;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    public partial class Logger
    {
        private static readonly object s_sessionTraceLock = new object();

        /// <summary>The file a traced session's messages go to, one per trace (as GetSessionTraceID names it), in the logs folder.</summary>
        public static string GetSessionTracePath(string sessionId)
        {
            return WAConfigHelper.GetTempDirectoryPath() + "\\Logs\\sessionTrace_" + StringUtil.SafeSessionId(sessionId) + "_" + GetSessionTraceID(sessionId) + ".log";
        }

        /// <summary>The session of the current request, when it is traced at the message's level or above.</summary>
        private static string TracedSessionOfRequest(LogLevel messageLogLevel)
        {
            HttpContext context = HttpContext.Current;
            string sessionId = context == null || context.Session == null ? null : context.Session.SessionID;
            LogLevel level;
            return sessionId != null && s_sessionLevels.TryGetValue(sessionId, out level) && messageLogLevel != LogLevel.None && messageLogLevel <= level ? sessionId : null;
        }

        /// <summary>Adds the message to the trace of the current request's session, when that session is traced at its level.</summary>
        private static void WriteSessionTrace(LogLevel messageLogLevel, string finalMessage)
        {
            string sessionId = TracedSessionOfRequest(messageLogLevel);
            if (sessionId == null)
            {
                return;
            }
            try
            {
                lock (s_sessionTraceLock)
                {
                    File.AppendAllText(GetSessionTracePath(sessionId), finalMessage);
                }
            }
            catch (IOException)
            {
                // the trace is lost, not the request
            }
        }
    }
}
