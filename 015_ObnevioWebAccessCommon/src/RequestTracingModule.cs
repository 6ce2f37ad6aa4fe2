/*
 * Traces each ASP.NET request through four pipeline events, using a GUID stored in
 * HttpContext.Items as the key into a static dictionary of open requests. On BeginRequest the
 * handler builds a WebRequestTraceInfo from the request's headers, session and path, and stores
 * it. Later events look the entry up, fill in the session and repository if they are still empty,
 * copy the IDs into the logical call context and raise OnRequestEvent. EndRequest removes the
 * entry and blanks the call-context values. The static Init is separate from the per-application
 * Init: it attaches the performance-trace subscriber and starts a timer that trims entries older
 * than an hour.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;
using System.Runtime.Remoting.Messaging;
using System.Configuration;

namespace Obnevio.WebAccess.Common
{
    public class RequestTracingModule : IHttpModule
    {
        public enum RequestEventType
        {
            BeginRequest,
            AuthenticateRequest,
            PostAuthenticateRequest,
            AuthorizeRequest,
            PostAuthorizeRequest,
            ResolveRequestCache,
            PostResolveRequestCache,
            MapRequestHandler,
            PostMapRequestHandler,
            AcquireRequestState,
            PostAcquireRequestState,
            PreRequestHandlerExecute,
            PostRequestHandlerExecute,
            ReleaseRequestState,
            PostReleaseRequestState,
            UpdateRequestCache,
            PostUpdateRequestCache,
            LogRequest,
            PostLogRequest,
            EndRequest,
            PreSendRequestContent,
            PreSendRequestHeaders,
            RequestCompleted,
            Error,
            Disposed
        };

        /// <summary>
        /// Key in HttpContext.Items under which BeginRequest stores the request GUID, so that later
        /// events and GetCurrentRequestInfo can find the same dictionary entry.
        /// </summary>
        private const string RequestIdKey = "TracingRequestGuid";
        /// <summary>
        /// Shared by all requests and threads. Entries are added at BeginRequest and removed at
        /// EndRequest, or by TrimRequests if they are still present an hour later.
        /// </summary>
        private static ConcurrentDictionary<Guid, WebRequestTraceInfo> s_openRequests = new ConcurrentDictionary<Guid, WebRequestTraceInfo>();

        /// <summary>
        /// Subscribers receive the same WebRequestTraceInfo instance on each event of a request, so
        /// values filled in by later events show up in that object.
        /// </summary>
        public static event Action<RequestEventType, WebRequestTraceInfo> OnRequestEvent;

        public class WebRequestTraceInfo
        {
            public string currentRequestId;
            public string sessionId;
            public string requestPath;
            public string operationName;
            public string repositoryName;
            public string username;
            public long requestLength;
            public long responseLength;
            /// <summary>
            /// Local time at construction, which is BeginRequest. TrimRequests measures an entry's
            /// age from this value.
            /// </summary>
            public DateTime startTime = System.DateTime.Now;
        };

        private class Helpers
        {
            private static string SessionIDCookieName;
            /// <summary>
            /// Resolves the session cookie name once and caches it in a static field. The default
            /// name is used unless the application's sessionState section supplies a cookie name.
            /// </summary>
            public static void LoadASPNetSessionIDCookieName()
            {
                if (SessionIDCookieName != null)
                    return;

                SessionIDCookieName = "ASP.NET_SessionId";
                string appPath = System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath;
                if (appPath != null)
                {
                    System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(appPath);
                    if (config != null)
                    {
                        System.Web.Configuration.SessionStateSection session = config.GetSection("system.web/sessionState") as System.Web.Configuration.SessionStateSection;
                        if (session != null)
                            SessionIDCookieName = session.CookieName;
                    }
                }
            }

            public static string GetCurrentSessionId(HttpContext context)
            {
                // Tries the live session first, then falls back to the session cookie. Any failure
                // along either path yields an empty string rather than an exception.
                if (context == null) return "";
                HttpSessionState session = context.Session;

                try
                {
                    // Reading SessionID can throw when session state is not usable at this point
                    // in the pipeline, so the exception is swallowed and the cookie is tried
                    // instead.
                    if (session != null)
                        return session.SessionID;
                }
                catch (Exception) { }

                try
                {
                    LoadASPNetSessionIDCookieName();
                    HttpCookie cookie = context.Request.Cookies.Get(SessionIDCookieName);
                    // The cookie value is URL-decoded before being used as the session ID.
                    if (cookie != null)
                        return HttpUtility.UrlDecode(cookie.Value);
                }
                catch (Exception) { }

                return "";
            }

            public static string GenerateRequestId()
            {
                // A new Random is created on each call and seeded from the first four bytes of a
                // fresh GUID rather than from the clock, so calls made close together get
                // different seeds.
                Random rand = new Random(BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0));
                Byte[] bytes = new Byte[16];
                rand.NextBytes(bytes);
                // The two fixed leading bytes each render as "11", so every generated ID is 32
                // lowercase hex characters that start with "1111".
                bytes[0] = 17; bytes[1] = 17;
                return BitConverter.ToString(bytes).Replace("-", "").ToLower();
            }

            private static string GetRequestHeader(HttpContext context, string headerName)
            {
                return !string.IsNullOrEmpty(context.Request.Headers[headerName]) ? context.Request.Headers[headerName] : null;
            }

            /// <summary>
            /// Header precedence is X-RequestID, then X-OperationID, then X-WA-OperationID, and a
            /// generated ID is used only when all three are empty. A null context returns an empty
            /// string instead of a generated ID.
            /// </summary>
            public static string GetRequestIdHeader(HttpContext context)
            {
                if (context == null)
                    return "";

                try
                {
                    if (context.Request != null && context.Request.Headers != null)
                    {
                        string requestID = GetRequestHeader(context, "X-RequestID");
                        if (!String.IsNullOrEmpty(requestID))
                            return requestID;

                        requestID = GetRequestHeader(context, "X-OperationID");
                        if (!String.IsNullOrEmpty(requestID))
                            return requestID;

                        requestID = GetRequestHeader(context, "X-WA-OperationID");
                        if (!String.IsNullOrEmpty(requestID))
                            return requestID;
                    }
                }
                catch (Exception) { }

                return GenerateRequestId();
            }

            /// <summary>
            /// Returns 0 when the Content-Length header is absent or cannot be parsed, because
            /// long.Parse throws on a value such as "abc" and the exception is caught.
            /// </summary>
            public static long GetRequestContentLength(HttpContext context)
            {
                if (context == null)
                    return 0;

                try
                {
                    if (context.Request != null && context.Request.Headers != null && context.Request.Headers["Content-Length"] != null)
                        return long.Parse(context.Request.Headers["Content-Length"]);
                }
                catch (Exception) { }

                return 0;
            }

            public static string GetCurrentRequestPath(HttpContext context)
            {
                // Combines the method and the path, for example "GET /api/items". It returns an
                // empty string when there is no path.
                if (context != null && context.Request != null && !string.IsNullOrEmpty(context.Request.Path))
                    return context.Request.HttpMethod + " " + context.Request.Path;
                return "";
            }
        }

        private class TraceEvents
        {
            public static void RequestTracingModule_LogRequestEvent(RequestEventType eventType
                , WebRequestTraceInfo evt)
            {
                // The event source is always "WebClient", and the event name is the enum member's
                // name. The last three arguments are fixed placeholders.
                PerformanceMonitor.PerformanceMonitorEventSource.Log.PerformanceTraceEvent
                        ("WebClient", eventType.ToString(), evt.requestPath, evt.currentRequestId, evt.sessionId, evt.repositoryName, evt.username, evt.requestLength, evt.responseLength, "", 0, "");
            }
        }

        /// <summary>
        /// Subscribes to four pipeline events. Each lambda adds its own enum value so that one
        /// handler can serve all four.
        /// </summary>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, e) => RequestEventHandler(sender, e, RequestEventType.BeginRequest);
            context.PreRequestHandlerExecute += (sender, e) => RequestEventHandler(sender, e, RequestEventType.PreRequestHandlerExecute);
            context.PostRequestHandlerExecute += (sender, e) => RequestEventHandler(sender, e, RequestEventType.PostRequestHandlerExecute);
            context.EndRequest += (sender, e) => RequestEventHandler(sender, e, RequestEventType.EndRequest);
        }

        private static Timer cleanupRequestsTimer;

        /// <summary>
        /// Must be called separately from the per-application Init. Each call adds another trace
        /// subscriber and replaces the timer reference.
        /// </summary>
        public static void Init()
        {
            OnRequestEvent += (eventType, evt) => TraceEvents.RequestTracingModule_LogRequestEvent(eventType, evt);

            // The first trim runs one hour after Init and then repeats every 20 minutes.
            cleanupRequestsTimer = new Timer(TrimRequests, null, TimeSpan.FromHours(1), TimeSpan.FromMinutes(20));
        }

        public void RequestEventHandler(object sender, EventArgs e, RequestEventType eventType)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            WebRequestTraceInfo requestInfo = null;

            Guid requestGuid = Guid.Empty;
            // BeginRequest always starts a fresh entry with a new GUID, so the GUID is independent
            // of any request ID taken from the headers.
            if (eventType == RequestEventType.BeginRequest)
            {
                requestGuid = Guid.NewGuid();
                context.Items[RequestIdKey] = requestGuid;

                requestInfo = new WebRequestTraceInfo
                {
                    currentRequestId = Helpers.GetRequestIdHeader(context),
                    sessionId = Helpers.GetCurrentSessionId(context),
                    requestPath = Helpers.GetCurrentRequestPath(context),
                    operationName = StringUtil.SanitizeUrlForLogging(context),
                    requestLength = Helpers.GetRequestContentLength(context)
                };

                // The repository lookup depends on the session ID. If the session ID is empty
                // here, later events retry both lookups.
                requestInfo.repositoryName = WebAccessSessionInfo.LoggedInRepoFromSessionId(requestInfo.sessionId);

                s_openRequests[requestGuid] = requestInfo;
            }
            else if (context != null)
            {
                // Events on a context that never saw BeginRequest find no GUID, and they do
                // nothing.
                object contextRequestId = context.Items[RequestIdKey];
                if (contextRequestId != null)
                {
                    requestGuid = (Guid)contextRequestId;
                    s_openRequests.TryGetValue(requestGuid, out requestInfo);
                }
            }

            if (requestInfo != null)
            {
                // The session may not be available yet at BeginRequest, so each later event
                // retries until a value is found.
                if (string.IsNullOrEmpty(requestInfo.sessionId))
                {
                    requestInfo.sessionId = Helpers.GetCurrentSessionId(context);
                }

                if (string.IsNullOrEmpty(requestInfo.repositoryName))
                {
                    requestInfo.repositoryName = WebAccessSessionInfo.LoggedInRepoFromSessionId(requestInfo.sessionId);
                }

                // Logical call-context data flows to code further along the same logical call,
                // which lets downstream logging pick up the operation, session and operation-name
                // IDs.
                CallContext.LogicalSetData("RepositoryAccess.CurrentOperationID", requestInfo.currentRequestId);
                if (!String.IsNullOrEmpty(requestInfo.sessionId))
                    CallContext.LogicalSetData("WebAccess.CurrentSessionID", requestInfo.sessionId);
                if (!String.IsNullOrEmpty(requestInfo.operationName))
                    CallContext.LogicalSetData("WebAccess.CurrentOperationName", requestInfo.operationName);

                // The four wired events all pass this check, so subscribers see BeginRequest,
                // PreRequestHandlerExecute, PostRequestHandlerExecute and EndRequest for each
                // traced request.
                if (eventType == RequestEventType.BeginRequest
                || eventType == RequestEventType.PreRequestHandlerExecute
                || eventType == RequestEventType.PostRequestHandlerExecute
                || eventType == RequestEventType.EndRequest)
                {
                    OnRequestEvent?.Invoke(eventType, requestInfo);
                }

                if (eventType == RequestEventType.EndRequest)
                {
                    // Removing the entry here keeps the dictionary sized to requests that are
                    // still in flight. Entries for requests that never reach EndRequest stay until
                    // TrimRequests removes them.
                    s_openRequests.TryRemove(requestGuid, out requestInfo);

                    // Clear thread storage. This is especially important on shared threads such as ThreadPool threads.
                    CallContext.LogicalSetData("RepositoryAccess.CurrentOperationID", ""/* do not set to null */);
                    CallContext.LogicalSetData("WebAccess.CurrentSessionID", ""/* do not set to null */);
                    CallContext.LogicalSetData("WebAccess.CurrentOperationName", ""/* do not set to null */);
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the WebRequestTraceInfo for the current request, or null when called outside a request context.
        /// Looks up the request by reading the TracingRequestGuid key from the current HttpContext.
        /// </summary>
        public static WebRequestTraceInfo GetCurrentRequestInfo()
        {
            try
            {
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    object contextRequestId = context.Items[RequestIdKey];
                    if (contextRequestId != null)
                    {
                        Guid requestGuid = (Guid)contextRequestId;
                        WebRequestTraceInfo requestInfo;
                        if (s_openRequests.TryGetValue(requestGuid, out requestInfo))
                            return requestInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogDebugException(ex);
            }

            return null;
        }

        /// <summary>
        /// Returns the X-RequestID of the current request, or an empty string when there is no active request context.
        /// </summary>
        public static string GetCurrentRequestID()
        {
            WebRequestTraceInfo requestInfo = GetCurrentRequestInfo();
            // The value may come from any of the three headers or may be a generated ID. The
            // X-RequestID header is not the only source.
            return requestInfo != null ? requestInfo.currentRequestId : "";
        }

        private static void TrimRequests(object o)
        {
            int requestsTrimmedCount = 0;
            // Snapshots the keys so that requests added or removed during the sweep do not affect
            // the enumeration.
            foreach (Guid requestGuid in s_openRequests.Keys.ToArray())
            {
                WebRequestTraceInfo requestInfo;
                // The second lookup skips keys already removed since the snapshot. An entry is
                // removed when it is more than 60 minutes old, so an entry started 61 minutes
                // before a run is removed.
                if (s_openRequests.TryGetValue(requestGuid, out requestInfo)
                    && (requestInfo == null || System.DateTime.Now.Subtract(requestInfo.startTime).TotalMinutes > 60))
                {
                    s_openRequests.TryRemove(requestGuid, out requestInfo);
                    requestsTrimmedCount++;
                }
            }

            if (requestsTrimmedCount > 0)
                Logger.LogMessage(Logger.LogLevel.Important, $"Cleaned up {requestsTrimmedCount} requests from open request dictionary.");
        }

        public static string GetRequestIdHeader(HttpContext context)
        {
            return Helpers.GetRequestIdHeader(context);
        }
    }
}
