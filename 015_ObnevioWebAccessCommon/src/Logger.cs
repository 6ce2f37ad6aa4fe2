using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This class provides a way to write Obnevio Web Access diagnostic messages to the trace log or event log
    /// in a thread-safe manner similar to Debug.WriteLine.
    /// </summary>
    public partial class Logger
    {
        /// <summary>
        /// The Log importance levels correspond loosely with the importance values found in Microsoft TraceSouce classes.
        /// </summary>
        public enum LogLevel
        {
            /// <summary>
            /// Message will never be logged.
            /// </summary>
            None = 0,
            /// <summary>
            /// Extremely high priority messages such as an unhandled exception or loss od functionality.
            /// </summary>
            Critical = 1,
            /// <summary>
            /// Messages that are of interest
            /// </summary>
            Important = 5,
            /// <summary>
            /// Details of important operations, such as how long a search took.
            /// </summary>
            ImportantVerbose = 7,
            /// <summary>
            /// Messages added for debugging that you want to remain in the code for a while but could eventually be removed.
            /// </summary>
            Informational = 10,
            /// <summary>
            /// Messages for debug use only.
            /// </summary>
            Debug = 100,
            /// <summary>The names of other versions: the least kept, timings, call traces.</summary>
            Minimal = Critical,
            Performance = Informational,
            Trace = Debug
        }

        /// <summary>
        /// This function writes messages to the log and provides a consistent format.
        /// Messages are only logged if they match the log level set in the configuration.
        /// </summary>
        /// <param name="messageLogLevel">If the callers message has a logLevel less than or equal to the level indicated in the configuration file it
        /// will be logged. Using enum values allows us to evaluate whether a message will be logged before constructing the finalMessage which could be expensive.
        /// Otherwise we would just build the message and rely on the configuration to determine whether it was logged.</param>
        /// <param name="messageFormat">the messageformat specifies how messagesParams should be placed within the message. E.g. "This thing is awesome: {0}"</param>
        /// <param name="messageParams">Params for the messageFormat. Nulls and empty collections are handled properly.</param>
        public static void LogMessage(LogLevel messageLogLevel, string messageFormat, params object[] messageParams)
        {
            // Returns before formatting when neither the event log nor trace would take the
            // message, so disabled levels cost almost nothing.
            if (!CheckLogLevel(messageLogLevel))
            {
                return;
            }

            string finalMessage = ConstructMessage(messageFormat, messageParams);
            
            WriteLogEntry(messageLogLevel, finalMessage);
        }

        private static string ConstructMessage(string messageFormat, object[] messageParams)
        {
            // Handle a null as the first param so that the user way not have to pass an array of nulls to the func for this parameter
            string theMessage = null;
            // With no parameters the format is used as is, so a message containing braces is not
            // passed to string.Format.
            if (messageParams == null || messageParams.Length == 0)
            {
                theMessage = messageFormat;
            }
            else
            {
                theMessage = string.Format(messageFormat, messageParams);
            }
            // This causes the message to contain session id, timestamp and url.
            StringBuilder finalMessage = new StringBuilder();
            HttpContext context = HttpContext.Current;
            // HttpContext.Current can be null when call to Server.Transfer was made in an ASPX page and exception thrown within transfered page.
            DateTime timestamp = DateTime.Now;
            string sessionId = "";
            string requestUrl = "";
            if(context != null)
            {
                // The request timestamp is preferred over the current time, so all entries from
                // one request show the same time.
                timestamp = context.Timestamp;
                HttpSessionState session = context.Session;
                if (session != null)
                    sessionId = session.SessionID;
                HttpRequest request = context.Request;
                if (request != null)
                    requestUrl = request.RawUrl;
            }

            finalMessage.AppendLine(String.Format("{0} | Session: {1} | URL: {2}", timestamp, sessionId, requestUrl));
            finalMessage.AppendLine(String.Format("  Message: {0}", theMessage));
            return finalMessage.ToString();
        }

        public static void TraceMessage(LogLevel messageLogLevel, string tracer, string messageFormat, params object[] messageParams)
        {
            if (!CheckLogLevel(messageLogLevel))
            {
                return;
            }
            // Only an empty name maps to the default listener; a null name never matches a
            // listener and the message is dropped.
            if (tracer == string.Empty)
            {
                tracer = "Default";
            }
            foreach (TraceListener listener in Trace.Listeners)
            {
                // Only the first listener with this name receives the message.
                if (listener.Name == tracer)
                {
                    string finalMessage = ConstructMessage(messageFormat, messageParams);
                    listener.WriteLine(finalMessage);
                    break;
                }
            }
        }
        public static void LogClientStats()
        {
            // Unlike the other methods this one requires a current request and session, or it
            // fails with a null reference.
            HttpContext context = HttpContext.Current;

            if(!CheckLogLevel(LogLevel.Important))
            {
                return;
            }

            // This causes the message to contain session id, timestamp, browser and remote IP address.
            StringBuilder finalMessage = new StringBuilder();
            HttpSessionState session = context.Session;
            HttpRequest request = context.Request;


            finalMessage.AppendLine(String.Format("{0} | Session: {1} | Client information", context.Timestamp, session.SessionID)); finalMessage.AppendLine(String.Format("  Browser: {0}", request.UserAgent));
            finalMessage.AppendLine(String.Format("  IP Address: {0}", request.UserHostAddress));

            WriteLogEntry(LogLevel.Important, finalMessage.ToString());
        }

        public static void LogException(Exception ex)
        {
            // If we are logging critical messages on the server, then log the exceptions.
            if (!CheckLogLevel(LogLevel.Critical))
            {
                return;
            }

            DateTime timestamp = DateTime.Now;
            HttpContext context = HttpContext.Current;
            String sessionId = "";
            String requestUrl = "";
            if (context != null)
            {
                timestamp = context.Timestamp;
                HttpSessionState session = context.Session;
                if (session != null)
                    sessionId = session.SessionID;
                HttpRequest request = context.Request;
                if (request != null)
                    requestUrl = request.RawUrl;
            }

            // This causes the message to contain session id, timestamp and url.
            StringBuilder finalMessage = new StringBuilder();

            finalMessage.AppendLine(String.Format("{0}: Session {1}: URL: {2} An unhandled exception has occured.", timestamp, sessionId, requestUrl));
            // The whole InnerException chain is written, outermost first.
            for (Exception currentException = ex; currentException != null; currentException = currentException.InnerException)
            {
                finalMessage.AppendLine(String.Format("  Message: {0}", currentException.Message));
                finalMessage.AppendLine(String.Format("  Stack trace: {0}", currentException.StackTrace));
            }

            WriteLogEntry(LogLevel.Critical, finalMessage.ToString());
        }

        private static void WriteLogEntry(LogLevel messageLogLevel, string finalMessage)
        {
            RememberForHealthService(messageLogLevel, finalMessage);
            WriteSessionTrace(messageLogLevel, finalMessage);

            // Report the message to the event viewer based on EventLogLevel in config file.
            if (messageLogLevel <= EventLogLevel)
            {
                try
                {
                    EventLog eventLog = GetEventLog();
                    eventLog.WriteEntry(finalMessage);
                }
                catch (Exception e)
                {
                    // Failures writing to the event log are swallowed so logging never breaks the
                    // request; trace output below still runs.
                    string tmp = e.Message;
                }

            }

            // Report the message to the trace listeners based on TraceLogLevel in config file.
            // The use of trace listeners allows us to route the messages to log files, IIS logs, etc...
            if (messageLogLevel <= TraceLogLevel)
            {
                // The message is already formatted, so it goes through with no parameters and its
                // braces are never reformatted.
                TraceMessage(messageLogLevel, "TestTractor", finalMessage);
            }

        }

        public static LogLevel TraceLogLevel
        {
            get
            {
                return Configuration.GetConfiguration().LoggingOptions.TraceLogLevel;
            }
        }
        
        public static LogLevel EventLogLevel
        {
            get
            {
                return Configuration.GetConfiguration().LoggingOptions.EventLogLevel;
            }
        }

        private static bool CheckLogLevel(LogLevel messageLogLevel)
        {
            LogLevel traceLogLevel = TraceLogLevel;
            LogLevel eventLogLevel = EventLogLevel;
            // LogLevel.None turns a sink off even though None is numerically lower than every
            // level.
            if ((messageLogLevel > traceLogLevel || traceLogLevel == LogLevel.None) 
            && (messageLogLevel > eventLogLevel || eventLogLevel == LogLevel.None)
            && TracedSessionOfRequest(messageLogLevel) == null)
            {
                // No where to log (nor a traced session), so just return.
                return false;
            }

            return true;
        }

        private static EventLog GetEventLog()
        {
            if (!EventLog.SourceExists("Obnevio Web Access"))
            {
                // Creating an event source needs administrative rights; that failure lands in the
                // catch in WriteLogEntry.
                EventLog.CreateEventSource("Obnevio Web Access", "Application");
            }
            EventLog log = new EventLog();
            log.Source = "Obnevio Web Access";
            return log;
        }

    }
}
