/*
 * Serves browser calls sent as JSON posts. A derived handler exposes public methods marked with
 * WAWebMethod; the last URL segment picks which one runs, and its arguments are taken by name from
 * the JSON body. ProcessRequest stores the request in m_context, tags logging and metrics, and
 * opens stats, performance and timer scopes around ProcessRequestInternal. That method optionally
 * checks the referrer, parses the body, and compares the X-XSRF-TOKEN header with the session
 * token unless the name is whitelisted; it then records activity and repository names, builds
 * typed arguments and invokes the method through a cached delegate or reflection. The result goes
 * back as {"d": value}, or as an error dictionary with status 500, and large replies are
 * compressed.
 */
using System;
using System.Web;
using System.IO;
using System.IO.Compression;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text;
using System.DirectoryServices.ActiveDirectory;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using PerformanceMonitor = Obnevio.WebAccess.Common.PerformanceMonitor;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;
using Web.Util;
using Web.Util.Security;
using System.Threading;
using System.Net;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.DirectoryServices;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Diagnostics;
using App.Metrics;
using App.Metrics.Timer;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Adding a WAWebMethod attribute to a public function allow that function to be called from a javascript http handler
    /// </summary>
    public class WAWebMethod : Attribute
    {
         /// <summary>
        /// constructor
        /// </summary>
        public WAWebMethod()
        {
        }
    }

    /// <summary>
    /// Base class for Javascript Handlers
    /// </summary>
    public abstract class BaseWAIHttpHandler : IHttpHandler 
    {
        /// <summary>
        /// Caches delegates by method name. They are bound to this instance as target, which is why
        /// this cache lives per instance while s_methods is static. A null entry, for a method
        /// shape MakeDelegate cannot build, is cached as well and sends later calls straight to
        /// reflection.
        /// </summary>
        private ConcurrentDictionary<string, Delegate> m_delegates = new ConcurrentDictionary<string, Delegate>();

        /// <summary>
        /// Lazily filled by MachineDomainName. Null means not looked up yet; an empty string means
        /// the lookup failed, and referrer checks are then skipped.
        /// </summary>
        private static string s_machineDomainName = null;
        /// <summary>
        /// Method names that skip the X-XSRF-TOKEN header check in ProcessRequestInternal. Matching
        /// against the name taken from the URL is exact and case-sensitive, and a listed method is
        /// callable without the session's verification token.
        /// </summary>
        private static string[] XsrfMethodNameWhiteList = new string[]
            {
                // legacy javascript
                // methods in SessionService.cs
                "SetLanguage",
                "RecordOffset",
                "Login",
                "AutoReconnect",

                // Legacy LF Sign
                // Methods in SessionService.cs
                "GetManifestByIdVersion",
                "GetManifestByIdVersionWithAllSigs",
                "SignDocManifestByIdVersion",
                "SignDocManifestByIdVersionWithAllSigs",
                "SignDocManifestByIdVersionEx",
                "SignDocManifestByIdVersionWithAllSigsEx",

                // Methods in LFsignService
                "SignApplied",
                "SignCancelled",
                "SignAborted",

                // typescript: sign service (LogoutLFSign)
                "LogoutLFSign",

                // typescript: session business layer (GetSignaturesById)
                "GetSignaturesById",

                // typescript: session business layer (SignBriefcase)
                "SignBriefcase",

                // typescript: auto signing service (GetImportAutoSigningSettings, SetImportAutoSigningSettings, EnableImportAutoSigning)
                "GetImportAutoSigningSettings",
                "SetImportAutoSigningSettings",
                "EnableImportAutoSigning",

                // typescript: signing dialog service (GetSignatureThumbprintSet, GetSigningDialogSettingsKeys, SetSigningDialogSettingsKeys)
                "GetSignatureThumbprintSet",
                "GetSigningDialogSettingsKeys",
                "SetSigningDialogSettingsKeys",
                
                // typescript: session business layer (GetManifestByIdWithSigList, GetManifestByIdVersionWithSigList, SignDocManifestById)
                "GetManifestByIdWithSigList",
                "GetManifestByIdVersionWithSigList",
                "SignDocManifestById",

                // typescript: connection sharing service (ShareConnectionByKey, CheckSharedConnectionValid)
                "ShareConnectionByKey",
                "CheckSharedConnectionValid",

                // typescript: suite b (GetEnforceNSASuiteBSettings)
                "GetEnforceNSASuiteBSettings",

                // typescript: signatory (IsRegisteredRepository)
                "IsRegisteredRepository"
            };

        /// <summary>
        /// Process-wide reflection cache shared by all handler types, keyed as the type's short
        /// name plus '+' plus the method name, e.g. "BreadCrumbService+GetPathNodesToRoot". A
        /// lookup that found no method is stored as null too.
        /// </summary>
        private static ConcurrentDictionary<string, MethodInfo> s_methods = new ConcurrentDictionary<string, MethodInfo>();

         /// <summary>
         /// The domain of the computer this runs on, looked up once and reused; only
         /// CheckReferrerHeader reads it.
         /// </summary>
         private static string MachineDomainName
         {
             get
             {
                 if (s_machineDomainName == null)
                 {
                     try
                     {
                         // GetComputerDomain throws when the machine is not in a domain or the
                         // lookup is not permitted. Either way the catch stores "", so the lookup
                         // is not retried.
                         s_machineDomainName = Domain.GetComputerDomain().Name.Trim();
                     }
                     catch (Exception)
                     {
                         // if we are running under medium trust, just set to blank
                         s_machineDomainName = "";
                     }
                 }

                 return s_machineDomainName;
             }
         }

         /// <summary>
         /// Set at the start of each request by ProcessRequest and again by ProcessRequestInternal.
         /// </summary>
         private HttpContext m_context = null;
         /// <summary>
         /// Gives the request this handler is serving. Before m_context is set, for example when a
         /// method runs outside ProcessRequest, it reads the ambient HttpContext.Current instead.
         /// </summary>
         public HttpContext context
         {
             get
             {
                 if (m_context != null)
                 {
                     return m_context;
                 }
                 else
                 {
                     return HttpContext.Current;
                 }
             }
         }
        /// <summary>
        /// Both fields are set by the using statements in ProcessRequest, so ProcessRequestInternal
        /// can add a repository name taken from the call arguments. The objects are disposed when
        /// those using blocks end.
        /// </summary>
        private PerformanceWrapper m_perfWrapper = null;
        private Obnevio.WebAccess.Common.WebStatsWrapper m_webstatsWrapper = null;

        /// <summary>
        /// Looks the session object up from the current request's session on each read; nothing is
        /// cached on the handler.
        /// </summary>
        protected WebAccessSession WASession
        {
            get
            {
                return WebAccessSession.GetSessionObject(context.Session);
            }
        }

        /// <summary>
        /// Runs a service method's job on the repository the session is signed in to; what fails
        /// (a session not signed in included) reaches the browser in the standard error form.
        /// </summary>
        protected T OnRepository<T>(string repoName, Func<WARepository, T> job, [System.Runtime.CompilerServices.CallerMemberName] string method = "")
        {
            // The compiler fills method through CallerMemberName with the calling service method's
            // name, so callers need not pass it for the trace.
            CallTracer.GetCallTracer().TraceMethod(null, method);
            try
            {
                return job(ConnectionManager.GetRepositoryHelper(context.Session, repoName));
            }
            catch (Exception ex)
            {
                // Any failure, whether from the repository lookup or from the job, becomes the
                // standardized exception and is rethrown to the handler, which writes it as a JSON
                // error.
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Builds the "Class.Method" label used for stats, performance and timer tags. For type
        /// WebAccessServices.HttpHandlers.BreadCrumbService and a URL ending in /GetPathNodesToRoot
        /// it yields "BreadCrumbService.GetPathNodesToRoot". Any exception leaves "(unknown)".
        /// </summary>
        private string GetMethodFriendlyName()
        {
            string friendlyMethodName = "(unknown)";
            try
            {
                string classname = this.GetType().FullName;

                int iLastDot = classname.LastIndexOf('.');
                if (iLastDot >= 0)
                {
                    classname = classname.Substring(iLastDot + 1);
                }
                friendlyMethodName = string.Format("{0}.{1}", classname, GetMethodNameFromURL(context.Request.RawUrl));
            }
            catch (Exception)
            {
            }

            return friendlyMethodName;
        }

        /// <summary>
        /// Inherited function called by asp.net
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            // We don't really care what we return here, just that we want to set up for a web transaction
            OperationContext opData = new OperationContext();
            // m_context is set for this request first, so the property reads this request's URL.
            this.m_context = context;
            // Reads context through the property, so it relies on m_context having been set on the
            // line above.
            string friendlyMethodName = GetMethodFriendlyName();

            string repo = "";
            try
            {
                // A request without session state leaves SessionID and repo empty. A lookup that
                // throws is logged, and the request goes on with repo still "".
                if (context.Session != null && !string.IsNullOrEmpty(context.Session.SessionID))
                {
                    opData.SessionID = StringUtil.SafeSessionId(context.Session.SessionID);
                    // repo seeds the web stats wrapper below. When it is empty,
                    // ProcessRequestInternal may fill it from the call's arguments.
                    repo = WebAccessSessionInfo.LoggedInRepoFromSessionId(context.Session.SessionID);
                    opData.RepositoryName = repo;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            // Must run before the wrappers are created, so the operation ID, session ID and
            // sanitized URL are in the logical call context for everything logged during the
            // request.
            SetRequestContext(context, opData);

            // The assignment inside the using also stores the wrapper in a field, which
            // ProcessRequestInternal later uses to add the repository name.
            using (WebStatsWrapper webstatsWrapper = this.m_webstatsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.HttpHandler, repo, friendlyMethodName))
            {
                // By instantiating this, we'll get a start event and
                // also an end event, no matter what code path we take
                using (PerformanceWrapper perfWrapper = this.m_perfWrapper = PerformanceMonitor.GetPerformanceWrapper("Web Service Request", friendlyMethodName, opData))
                {
                    // The timer is tagged from the friendly method name. Disposing the context at
                    // the end of the using block records the request's elapsed time in
                    // milliseconds.
                    TimerContext? requestTimer = Obnevio.WebAccess.Common.Metrics.AppMetrics.WebClientAppMetrics.Time(
                    Obnevio.WebAccess.Common.Metrics.AppMetrics.WebClientAppMetrics.CreateTimer("Web Service Request Timer", Unit.Requests, TimeUnit.Milliseconds, TimeUnit.Milliseconds),
                    Obnevio.WebAccess.Common.Metrics.AppMetrics.GetMetricTagsFromWebServiceNames(friendlyMethodName));
                    using (requestTimer)
                    {
                        // Runs inside all three scopes, so they close even if
                        // ProcessRequestInternal throws, as the referrer check can.
                        ProcessRequestInternal(context);
                    }
                }
            }
        }

        /// <summary>
        /// Stores tracing values with CallContext.LogicalSetData, which makes them visible to code
        /// running on this logical call. A failure here is only logged and never stops the request.
        /// </summary>
        private void SetRequestContext(HttpContext context, OperationContext opData)
        {
            try
            {
                string operationId = RequestTracingModule.GetRequestIdHeader(context);
                CallContext.LogicalSetData("RepositoryAccess.CurrentOperationID", operationId);
                if (!string.IsNullOrEmpty(opData.SessionID))
                {
                    CallContext.LogicalSetData("WebAccess.CurrentSessionID", opData.SessionID);
                }
                // The URL passes through the sanitizer before it is stored as the operation name;
                // an empty result stores nothing.
                string requestInfo = StringUtil.SanitizeUrlForLogging(context);
                if (!string.IsNullOrEmpty(requestInfo))
                {
                    CallContext.LogicalSetData("WebAccess.CurrentOperationName", requestInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        private void ProcessRequestInternal(HttpContext context)
        {
            // Timing and the begin/end log lines are produced only when debug tracing is on. The
            // stopwatch is null otherwise and is read only under the same flag.
            bool logTiming = Logger.AnyTracingEnabled(Logger.LogLevel.Debug);
            Stopwatch stopWatch = null;
            if (logTiming)
            {
                Logger.LogMessage(Logger.LogLevel.Debug,
                    "begin ProcessRequest for request {0}",
                    Web.Util.RequestIdentificationModule.GetRequestGuid(context));

                stopWatch = new Stopwatch();
                stopWatch.Start();
            }

            // Set by either catch below. It decides whether the method's result is placed under
            // "d".
            bool caughtException = false;
            this.m_context = context;

            JavaScriptSerializer js = new JavaScriptSerializer();
            // Raises the serializer's limit to 104,857,600 characters. BuildFuncArgList sets the
            // same limit for its argument round trips.
            js.MaxJsonLength = 104857600;

            // Runs outside every try below, so a failed referrer check leaves this method with an
            // exception instead of a JSON error reply.
            if (WAConfigHelper.ValidateReferrer)
            {
                CheckReferrerHeader(context.Request);
            }

            try
            {
                // the current Web Storage providers are not considered full session providers, so we need to ping them
                // we want to ping them as soon as possible.
                if (WebStorageUtil.PersistentStorageMode()
                    && (context.Session != null && !string.IsNullOrEmpty(context.Session.SessionID))) {
                    // In persistent storage mode the session is pinged before anything else. A
                    // failure is logged and the request continues.
                    WebStorageUtil.PingSession(context.Session.SessionID);
                }
            }
            catch (Exception ex) {
                Logger.LogImportantException(ex);
            }
 
            // funcArgumentDict stays null if parsing throws or the body deserializes to null, and
            // later steps check for that.
            Dictionary<string, object> funcArgumentDict = null;
            object funcReturnValue = null;
            Dictionary<string, object> jsonRet = new Dictionary<string, object>();

            string funcName = string.Empty;
            string postdata = string.Empty;
            string newJsonContent;

            // Marks a failure before invocation. The method is then never called, but the activity
            // and stats steps still run.
            bool jsonFaultReturned = false;
            bool xsrfCheckFailed = false;
            try
            {
                // The method name comes only from the URL. The body carries just the named
                // arguments, for example {"repoName":"R","entryId":5}.
                funcName = GetMethodNameFromURL(context.Request.RawUrl);
                postdata = GetRequestPostString(context);
                // JSON objects become nested dictionaries and numbers become boxed numeric types
                // such as int. BuildFuncArgList later converts these to the declared parameter
                // types.
                funcArgumentDict = js.Deserialize<Dictionary<string,object>>(postdata);

                // only really interested in cross site scripting check for sensitive information
                // this is a simplistic check for this requirment because the AJAX framework
                // does not send these tokens - that is what we really want to check was done
                // on our pages, but with DOM xss being unreliable they may not be 'verified'
                //
                // this is just an extra precaution because given the request is a POST it should
                // just use the jsondata in the request.  if the token is present but wrong it should
                // not be used but currently we have no way to guarantee existing add-on's do not
                // use it.
                
                if (WAConfigHelper.CheckRequestVerificationToken && XsrfMethodNameWhiteList.Contains(funcName) == false)
                {
                    // The comparison needs session state. With no session, or with a brand-new
                    // session, no token is compared.
                    if (HttpContext.Current != null && HttpContext.Current.Session != null)
                    {
                        WebAccessSession session = WebAccessSession.GetSessionObject(context.Session);
                        //  "!HttpContext.Current.Session.IsNewSession" so that we don't flag users who logged in, closed the browser, and opened a new session
                        if (!context.Session.IsNewSession && context.Request.Headers["X-XSRF-TOKEN"] != session.RequestVerificationToken)
                        {
                            // Detect the shared cookie leaking into or from another web site: log referrer discrepancies
                            try
                            {
                                // This referrer logging is diagnostic only. Any error in it is
                                // swallowed, so the XSRF failure below is still raised.
                                HttpRequest request = context.Request;
                                string referrerHost = "<none>";
                                string referrerServer = "<none>";
                                if (request.UrlReferrer != null)
                                {
                                    referrerHost = request.UrlReferrer.Host;
                                    referrerServer = request.UrlReferrer.AbsoluteUri;
                                }

                                const StringComparison ignoreCase = StringComparison.InvariantCultureIgnoreCase;
                                if (!String.Equals(referrerHost, request.Url.Host, ignoreCase))
                                {
                                    Logger.LogMessage(Logger.LogLevel.Critical,
                                        "Request Verification Token error detected Host:[{0}( {1} )] Referrer:{2}",
                                        request.ServerVariables["REMOTE_HOST"] ?? "",
                                        request.ServerVariables["REMOTE_ADDR"] ?? "",
                                        referrerServer);
                                }
                            }
                            catch (Exception) { }

                            xsrfCheckFailed = true;
                            // Only the first 10 characters of the expected and received tokens are
                            // logged. A missing token shows as ''.
                            Logger.LogMessage(Logger.LogLevel.Critical, "Error 1779: was expecting XSRF token starting with '{0}', received token starting with '{1}'",
                                new string((session.RequestVerificationToken ?? "").Take(10).ToArray()), new string((context.Request.Headers["X-XSRF-TOKEN"] ?? "").Take(10).ToArray()));
                            // Caught by the catch below, which writes a 500 JSON error. Because
                            // xsrfCheckFailed is set, that catch passes false as
                            // MakeWebServiceReturn's second argument.
                            throw new Exception("Operation not allowed.  Please log out and log in again. [1779]");
                        }
                    }
                }
                if (funcArgumentDict != null)
                {
                    // Removed so the token is never handed to a method parameter of that name.
                    funcArgumentDict.Remove("__RequestVerificationToken");
                }
            }
            catch (Exception e)
            {
                // Client may have tricked us into seeing an exception, we didn't really end up
                // invoking a function.
                caughtException = true;
                // Parsing, URL and XSRF failures land here. jsonFaultReturned then stops the
                // invoke step.
                jsonRet = ErrorHandler.MakeWebServiceReturn(e, !xsrfCheckFailed);
                context.Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                try
                {
                    // Setting TrySkipIisCustomErrors keeps IIS from replacing the JSON error body
                    // with its own error page. A failure to set it is ignored.
                    context.Response.TrySkipIisCustomErrors = true;
                }
                catch (Exception) { }

                jsonFaultReturned = true;
            }

            // every request other than a keep alive signifies user activity
            if (funcName != "SessionKeepalive")
            {
                try
                {
                    // Runs only when idle disconnect is enabled. Requests that failed parsing or
                    // the XSRF check still count as activity here.
                    if (WAConfigHelper.GetConfiguration().SecuritySettings.UseRepositoryIdleDisconnect && (context.Session != null && !string.IsNullOrEmpty(context.Session.SessionID)))
                    {
                        WebAccessSession.MarkSessionActivity(context.Session.SessionID);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }

            // Both stats steps read "repoName" first, then "repository", from the arguments. A
            // value that is not a string is ignored.
            if (this.m_perfWrapper != null && this.m_perfWrapper.context != null && funcArgumentDict != null)
            {
                try
                {
                    object repoNameObj = null;
                    if (funcArgumentDict.TryGetValue("repoName", out repoNameObj) || funcArgumentDict.TryGetValue("repository", out repoNameObj))
                    {
                        if (repoNameObj is string && repoNameObj != null)
                        {
                            this.m_perfWrapper.context.RepositoryName = (string)repoNameObj;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // check to see if this request is for repository, and record that in webstats if so.
            // check for funcArgumentDict != null and also check for repoName is not yet set because:
            // - some request that are not repository specific may still have a "repoName" parameter in them.
            // - some request that are repository specific do not have a "repoName" parameter in them (like Repository)
            if (this.m_webstatsWrapper != null && funcArgumentDict != null && string.IsNullOrEmpty(this.m_webstatsWrapper.RepositoryName))
            {
                try
                {
                    object repoNameObj = null;
                    if (funcArgumentDict.TryGetValue("repoName", out repoNameObj) || funcArgumentDict.TryGetValue("repository", out repoNameObj))
                    {
                        if (repoNameObj is string && repoNameObj != null)
                        {
                            string curRepo = (string)repoNameObj;
                            // For web stats, a name of 32 characters or more is also skipped. The
                            // name is set only when the session lookup in ProcessRequest left it
                            // empty.
                            if (curRepo.Length < 32)
                            {
                                this.m_webstatsWrapper.RepositoryName = curRepo;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            bool functionInvoked = false;
            try
            {
                // BuildFuncArgList runs before InvokeFunction and throws "Unknown function" for a
                // name with no public method, so GetDelegate never receives a missing method.
                if (!jsonFaultReturned)
                {
                    List<object> funcArgumentList = BuildFuncArgList(funcName, funcArgumentDict);
                    // Set before the call, so an exception from inside the method is reported with
                    // false as MakeWebServiceReturn's second argument, while argument-building
                    // errors give true.
                    functionInvoked = true;
                    // A method returning void yields null here, which is written as "d": null.
                    funcReturnValue = InvokeFunction(funcName, funcArgumentList.ToArray());
                }
            }
            catch (Exception e)
            {
                // The function may or may not have actually been invoked, so functionInvoked
                // is separate from caughtException.
                caughtException = true;
                // Exceptions thrown by the invoked method arrive wrapped in
                // TargetInvocationException, from either DynamicInvoke or MethodInfo.Invoke, and
                // are passed on wrapped.
                jsonRet = ErrorHandler.MakeWebServiceReturn(e, !functionInvoked);
                context.Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                try
                {
                    context.Response.TrySkipIisCustomErrors = true;
                }
                catch (Exception) { }
            }

            if (!caughtException)
            {
                // A successful reply has the form {"d": value}. After a failure, jsonRet is the
                // error dictionary built in a catch and gets no "d" here.
                jsonRet["d"] = funcReturnValue;
            }

            try
            {
                newJsonContent = js.Serialize(jsonRet);

                // Applied after serialization, so the length test below measures the protected
                // string.
                newJsonContent = BreachDefense.ProtectJson(newJsonContent);

                // Replies of 2000 characters or fewer are sent uncompressed. Larger ones use gzip
                // when Accept-Encoding contains "gzip" or is "*", otherwise deflate when it is
                // listed, otherwise no compression.
                if (newJsonContent.Length > 2000)
                {
                    string acceptEncoding = context.Request.Headers["Accept-Encoding"];
                    // The compressing stream wraps the existing filter, so the filter already in
                    // place receives the compressed bytes.
                    Stream prevUncompressedStream = context.Response.Filter;

                    if (acceptEncoding != null)
                    {
                        if (acceptEncoding.Contains("gzip") || acceptEncoding == "*")
                        {
                            context.Response.Filter =
                                new System.IO.Compression.GZipStream(prevUncompressedStream, CompressionMode.Compress);
                            context.Response.AppendHeader("Content-Encoding", "gzip");
                        }
                        else if (acceptEncoding.Contains("deflate"))
                        {
                            context.Response.Filter = new DeflateStream(prevUncompressedStream, CompressionMode.Compress);
                            context.Response.AppendHeader("Content-Encoding", "deflate");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogImportantException(e);

                context.Response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                // If serialization or compression setup fails, the reply becomes a serialized
                // LfResult carrying only the exception message, with status 500.
                LfResult<string> result = new LfResult<string>(e.Message);

                newJsonContent = js.Serialize(result);
            }
            context.Response.ContentType = "application/json";

            // When a compressing filter was installed, this write passes through it.
            context.Response.Write(newJsonContent);
            if (logTiming)
            {
                Logger.LogMessage(Logger.LogLevel.Debug,
                    "end ProcessRequest for request {0} ({1} ms)",
                    Web.Util.RequestIdentificationModule.GetRequestGuid(context),
                    stopWatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Throws only when the referrer's host differs from the request host and its last two
        /// dot-separated labels differ from the machine domain, ignoring case. For example,
        /// referrer "docs.example.com" is compared as "example.com". Requests with no referrer, no
        /// known domain or a single-label referrer host pass.
        /// </summary>
        private static void CheckReferrerHeader(HttpRequest request)
        {
            if (request == null || request.UrlReferrer == null || string.IsNullOrEmpty(MachineDomainName))
            {
                return;
            }

            if (String.Equals(request.Url.Host, request.UrlReferrer.Host, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            string[] referrerDomainParts = request.UrlReferrer.Host.Split('.');
            if (referrerDomainParts.Length >= 2)
            {
                if (!String.Equals((referrerDomainParts[referrerDomainParts.Length - 2] + "." + referrerDomainParts[referrerDomainParts.Length - 1]).Trim(), MachineDomainName, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidOperationException(StringTable.GetString("REFERRER_CHECK_FAILED"));
                }
            }
        }

        /// <summary>
        /// Prefers the cached delegate. GetDelegate throws ArgumentException for a method without
        /// WAWebMethod and returns null only when MakeDelegate could not build a delegate type; the
        /// method is then called through reflection.
        /// </summary>
        private object InvokeFunction(string functionName, object[] listArgs)
        {
            Delegate s = GetDelegate(functionName);
            if (s != null)
            {
                return s.DynamicInvoke(listArgs);
            }
            else
            {
                MethodInfo methodInfo = GetMethod(functionName);
                return methodInfo.Invoke(this, listArgs);
            }
        }

        /// <summary>
        /// Chooses Action or Func by return type and arity, and closes it over the parameter types
        /// plus, for Func, the return type. For example, string F(string a, int b) gives
        /// Func&lt;string,int,string&gt; bound to target.
        /// </summary>
        private static Delegate MakeDelegate(MethodInfo method, object target)
        {
            // Build func/action signature
            ParameterInfo[] parameters = method.GetParameters();
            ParameterInfo returnValue = method.ReturnParameter;
            bool isAction = returnValue.ParameterType == typeof(void);

            if (isAction && parameters.Length == 0)
            {
                return Delegate.CreateDelegate(typeof(Action), target, method);
            }

            Type funcType;

            if (parameters.Length == 0)
            {
                funcType = typeof(Func<>);
            }
            else if (parameters.Length == 1)
            {
                if (isAction)
                {
                    funcType = typeof(Action<>);
                }
                else
                {
                    funcType = typeof(Func<,>);
                }
            }
            else if (parameters.Length == 2)
            {
                if (isAction)
                {
                    funcType = typeof(Action<,>);
                }
                else
                {
                    funcType = typeof(Func<,,>);
                }
            }
            else if (parameters.Length == 3)
            {
                if (isAction)
                {
                    funcType = typeof(Action<,,>);
                }
                else
                {
                    funcType = typeof(Func<,,,>);
                }
            }
            else if (parameters.Length == 4)
            {
                if (isAction)
                {
                    funcType = typeof(Action<,,,>);
                }
                else
                {
                    funcType = typeof(Func<,,,,>);
                }
            }
            else if (parameters.Length == 5)
            {
                if (isAction)
                {
                    funcType = typeof(Action<,,,,>);
                }
                else
                {
                    funcType = typeof(Func<,,,,,>);
                }
            }
            else if (parameters.Length == 6 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,>);
            }
            else if (parameters.Length == 7)
            {
                if (isAction)
                {
                    funcType = typeof(Action<,,,,,,>);
                }
                else
                {
                    funcType = typeof(Func<,,,,,,,>);
                }
            }
            // Now for stuff that's not in the API but is still needed!
            else if (parameters.Length == 8 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,,,>);
            }
            else if (parameters.Length == 9 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,,,,>);
            }
            else if (parameters.Length == 10 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,,,,,>);
            }
            else if (parameters.Length == 11 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,,,,,,>);
            }
            else if (parameters.Length == 14 && (!isAction))
            {
                funcType = typeof(Func<,,,,,,,,,,,,,,>);
            }
            else
            {
                // Shapes not listed above, such as an Action with 6 parameters or any method with
                // 12 or 13 parameters, are logged at debug level and return null.
                Logger.LogMessage(Logger.LogLevel.Debug, "MakeDelegate need {0} for {1} args",
                    isAction ? "action" : "func", parameters.Length);
                return null;
            }

            List<Type> types = parameters.Select(par => par.ParameterType).ToList();

            if (!isAction)
            {
                // Func's last type argument is the return type, so it is appended after the
                // parameter types.
                types.Add(returnValue.ParameterType);
            }

            // Build actual delegate object and bind to functionName
            return Delegate.CreateDelegate(funcType.MakeGenericType(types.ToArray()), target, method);
        }

        /// <summary>
        /// Type.GetMethod(string) finds only public methods and throws AmbiguousMatchException when
        /// the name is overloaded, so exposed methods need unique names.
        /// </summary>
        private MethodInfo GetMethod(string functionName)
        {
            string key = GetType().Name + '+' + functionName;
            if (s_methods.TryGetValue(key, out MethodInfo method))
            {
                return method;
            }
            method = this.GetType().GetMethod(functionName);
            // Concurrent first lookups may both reflect; both store the same lookup result.
            s_methods[key] = method;
            return method;
        }

        private Delegate GetDelegate(string functionName)
        {
            Delegate result;
            string key = functionName;

            if (m_delegates.TryGetValue(key, out result))
            {
                return result;
            }

            MethodInfo method = this.GetMethod(functionName);
            // The WAWebMethod attribute is checked here, only on the first call for a name; later
            // calls are served from m_delegates.
            if (System.Reflection.CustomAttributeExtensions.GetCustomAttribute(method, typeof(WAWebMethod)) == null)
            {
                throw new ArgumentException();
            }

            result = MakeDelegate(method, this);

            m_delegates[key] = result;

            return result;
        }

        /// <summary>
        /// Matches arguments to parameters by name, in the method's declared order. Extra keys in
        /// the dictionary are ignored.
        /// </summary>
        private List<object> BuildFuncArgList(string functionName, Dictionary<string, object> objDict)
        {
            JavaScriptSerializer js = null;
            MethodInfo m = this.GetType().GetMethod(functionName);
            List<object> bla = new List<object>();

            if (m == null)
            {
                throw new ArgumentException("Unknown function");
            }

            ParameterInfo[] methodParams = m.GetParameters();

            bla.Capacity = methodParams.Length;

            for (int i = 0; i < methodParams.Length; i++)
            {
                // A null dictionary is accepted only for a method with no parameters.
                if (objDict == null)
                {
                    throw new ArgumentException("Unknown parameter");
                }

                object ob = null;
                objDict.TryGetValue(methodParams[i].Name, out ob);
                // A missing key and a JSON null both become a null argument.
                if (ob == null)
                {
                    bla.Add(null);
                    continue;
                }

                // bool, int and string values that already match the parameter type pass through
                // without conversion.
                if (ob is bool && methodParams[i].ParameterType == typeof(bool))
                {
                    bla.Add(ob);
                    continue;
                }

                if (ob is int && methodParams[i].ParameterType == typeof(int))
                {
                    bla.Add(ob);
                    continue;
                }

                if (ob is string && methodParams[i].ParameterType == typeof(string))
                {
                    bla.Add(ob);
                    continue;
                }

                if (js == null)
                {
                    js = new JavaScriptSerializer();
                    js.MaxJsonLength = 104857600;
                }
                // Other values go through a round trip: serialized back to JSON, then passed to
                // Deserialize<T> with T the parameter type. For example, a JSON 5 arrives as int;
                // for a long parameter it becomes "5", then 5L. A nested dictionary becomes the
                // parameter's class.
                string ser = js.Serialize(ob);   // Re-serialize it so we can deserialize it later into a different
                // type.  We are taking advantage of the fact that comparing a serialized object is pretty easy
                // and deep copying of serialized objects is pretty easy

                object typedObj = typeof(JavaScriptSerializer).GetMethod("Deserialize", new Type[]{ typeof(string)}).MakeGenericMethod(methodParams[i].ParameterType).Invoke(js, new object[]{ser});
                
                bla.Add(typedObj);                  
            }

            return bla;
        }

        /// <summary>
        /// Reads ContentLength bytes into a buffer of that size and decodes them as UTF-8. With no
        /// body the result is an empty string.
        /// </summary>
        private static string GetRequestPostString(HttpContext context)
        {
            HttpRequest request = context.Request;
            byte[] bytes = new byte[request.ContentLength];
            request.InputStream.Read(bytes, 0, request.ContentLength);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Takes the last non-empty path segment and drops everything from its first '?'. For
        /// example, "/svc/BreadCrumbService.ashx/GetIconPathFromEntry?x" gives
        /// "GetIconPathFromEntry", and "/" gives "".
        /// </summary>
        private static string GetMethodNameFromURL(string url)
        {
            string funcName = string.Empty;

            string[] segments = url.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (segments.Length >= 1)
            {
                funcName = segments[segments.Length - 1];
            }

            // the method name is passed as a query param without a value.
            // Get rid of that so we use the right method name.
            segments = funcName.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);

            if (segments.Length >= 1)
            {
                funcName = segments[0];
            }

            return funcName;
        }

        /// <summary>
        /// inherited function
        /// </summary>
        public bool IsReusable
        {
            // Returning true lets ASP.NET reuse one handler instance for later requests. That is
            // why m_context is reassigned per request, while m_delegates persists across requests.
            get { return true; }
        }
       }
   }
