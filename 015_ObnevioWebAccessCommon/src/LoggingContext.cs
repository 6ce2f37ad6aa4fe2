/*
 * Publishes web-server log messages through an event source and carries per-request session and
 * operation details in the logical call context. The event source has six methods, each writing
 * one message string at its own level and channel. A LoggingContext stores its non-null values
 * under fixed keys when it is built, so later code on the same logical flow can read them through
 * the static getters. Disposing it writes empty strings back for those same keys. The getters
 * return an empty string both when a key was never set and after a scope ends.
 */
using System;
using System.Diagnostics.Tracing;
using System.Runtime.Remoting.Messaging;

namespace Obnevio.WebAccess.Common
{
    [EventSource(Name = "Obnevio-WebClient-Server")]
    public sealed class WebClientEventSource  : EventSource
    {
        /// <summary>
        /// One shared instance that callers log through as WebClientEventSource.Log.
        /// </summary>
        public static WebClientEventSource Log = new WebClientEventSource();

        /// <summary>
        /// The id passed to WriteEvent must equal the id in the Event attribute above its method,
        /// or the written event will not match its declared metadata; ids 1 to 6 are each used
        /// once.
        /// </summary>
        [Event(1, Channel = EventChannel.Operational, Level = EventLevel.Informational, Message = "{0}")]
        public void AdministrativeMessage(string message)
        {
            WriteEvent(1, message);
        }

        [Event(2, Channel = EventChannel.Operational, Level = EventLevel.Critical, Message = "{0}")]
        public void CriticalError(string message)
        {
            WriteEvent(2, message);
        }

        [Event(3, Channel = EventChannel.Operational, Level = EventLevel.Error, Message = "{0}")]
        public void ImportantError(string message)
        {
            WriteEvent(3, message);
        }

        [Event(4, Channel = EventChannel.Operational, Level = EventLevel.Warning, Message = "{0}")]
        public void ImportantWarning(string message)
        {
            WriteEvent(4, message);
        }

        [Event(5, Channel = EventChannel.Analytic, Level = EventLevel.Informational, Message = "{0}")]
        public void InformationalMessage(string message)
        {
            WriteEvent(5, message);
        }

        [Event(6, Channel = EventChannel.Debug, Level = EventLevel.Verbose, Message = "{0}")]
        public void DebugMessage(string message)
        {
            WriteEvent(6, message);
        }
    }

    public class LoggingContext : IDisposable
    {
        /// <summary>
        /// These key strings are the only link between the code that writes the call context and
        /// the code that reads it, so renaming one breaks any lookup that still uses the old
        /// string.
        /// </summary>
        public const string OperationIdKey = "RepositoryAccess.CurrentOperationID";
        public const string SessionIdKey = "WebAccess.CurrentSessionID";
        public const string OperationNameKey = "WebAccess.CurrentOperationName";
        public const string OperationIdentifierKey = "WebAccess.CurrentIdentifier";

        public string SessionId { get; private set; }

        public string OperationId { get; private set; }

        public string OperationName { get; private set; }

        public string Identifier { get; private set; }

        public LoggingContext(string sessionId, string operationId, string operationName, string identifier)
        {
            SessionId = sessionId;
            OperationId = operationId;
            OperationName = operationName;
            Identifier = identifier;

            // A null argument leaves whatever the call context already holds for that key.
            if (SessionId != null)
            {
                CallContext.LogicalSetData(SessionIdKey, SessionId);
            }
            if (OperationId != null)
            {
                CallContext.LogicalSetData(OperationIdKey, OperationId);
            }
            if (OperationName != null)
            {
                CallContext.LogicalSetData(OperationNameKey, OperationName);
            }
            if (Identifier != null)
            {
                CallContext.LogicalSetData(OperationIdentifierKey, Identifier);
            }
        }

        public void Dispose()
        {
            // Only the keys this instance set are blanked, and they become an empty string, not
            // whatever value they held before the scope began.
            if (SessionId != null)
            {
                CallContext.LogicalSetData(SessionIdKey, "");
            }
            if (OperationId != null)
            {
                CallContext.LogicalSetData(OperationIdKey, "");
            }
            if (OperationName != null)
            {
                CallContext.LogicalSetData(OperationNameKey, "");
            }
            if (Identifier != null)
            {
                CallContext.LogicalSetData(OperationIdentifierKey, "");
            }
        }

        public static string GetCurrentSessionId()
        {
            // LogicalGetData returns null for a key that was never set, so both null and the empty
            // string left by Dispose come back as an empty string.
            string session = (string)CallContext.LogicalGetData(SessionIdKey);
            if (string.IsNullOrEmpty(session))
                session = "";
            return session;
        }

        public static string GetCurrentOperationId()
        {
            string operation = (string)CallContext.LogicalGetData(OperationIdKey);
            if (string.IsNullOrEmpty(operation))
                operation = "";
            return operation;
        }

        public static string GetCurrentOperationType()
        {
            string type = (string)CallContext.LogicalGetData(OperationNameKey);
            if (string.IsNullOrEmpty(type))
                type = "";
            return type;
        }

        public static string GetCurrentIdentifier()
        {
            string identifier = (string)CallContext.LogicalGetData(OperationIdentifierKey);
            if (string.IsNullOrEmpty(identifier))
                identifier = "";
            return identifier;
        }
    }
}
