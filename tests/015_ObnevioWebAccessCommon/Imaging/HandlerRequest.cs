using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.Tests.Imaging
{
    /// <summary>
    /// One request to a handler of the web app run in the test's domain: the request (method,
    /// address, headers, body) as a browser or WOPI client sends it, and the status, headers and
    /// body the handler answers, with the domain's browser session attached.
    /// </summary>
    internal sealed class HandlerRequest : HttpWorkerRequest
    {
        private readonly string m_method;
        private readonly Uri m_url;
        private readonly Dictionary<string, string> m_headers;
        private readonly byte[] m_body;
        private readonly MemoryStream m_output = new MemoryStream();

        public int Status = 200;
        public readonly Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body { get { return m_output.ToArray(); } }

        private HandlerRequest(string method, string url, Dictionary<string, string> headers, byte[] body)
        {
            m_method = method;
            m_url = new Uri(url);
            m_headers = headers ?? new Dictionary<string, string>();
            m_body = body ?? new byte[0];
        }

        /// <summary>Runs a handler (plain or asynchronous) on the request, with HttpContext.Current set as during a request.</summary>
        public static HandlerRequest Run(IHttpHandler handler, HttpSessionState session, string method, string url, Dictionary<string, string> headers = null, byte[] body = null)
        {
            // The web configuration that System.Web reads during a request is that of an application
            // at the domain's folder (as for a site at "/").
            if (AppDomain.CurrentDomain.GetData(".appPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
            }
            HandlerRequest worker = new HandlerRequest(method, url, headers, body);
            HttpContext context = new HttpContext(worker);
            IHttpSessionState container = (IHttpSessionState)typeof(HttpSessionState)
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => typeof(IHttpSessionState).IsAssignableFrom(f.FieldType)).GetValue(session);
            SessionStateUtility.AddHttpSessionStateToContext(context, container);
            HttpContext previous = HttpContext.Current;
            HttpContext.Current = context;
            try
            {
                IHttpAsyncHandler async = handler as IHttpAsyncHandler;
                if (async != null)
                {
                    async.EndProcessRequest(async.BeginProcessRequest(context, null, null));
                }
                else
                {
                    handler.ProcessRequest(context);
                }
                context.Response.Flush();
            }
            catch (System.Threading.ThreadAbortException)
            {
                System.Threading.Thread.ResetAbort();
            }
            finally
            {
                HttpContext.Current = previous;
            }
            return worker;
        }

        /// <summary>Runs code of the web app as during a GET request of the session (HttpContext.Current set).</summary>
        public static T InRequest<T>(HttpSessionState session, Func<T> code)
        {
            T result = default(T);
            Exception failure = null;
            Run(new DelegateHandler(() =>
            {
                try { result = code(); }
                catch (Exception ex) { failure = ex; }
            }), session, "GET", "http://localhost/");
            if (failure != null)
                throw new InvalidOperationException(failure.GetType().Name + ": " + failure.Message, failure);
            return result;
        }

        /// <summary>A handler running code on the request's context.</summary>
        public sealed class Handler : IHttpHandler
        {
            private readonly Action<HttpContext> m_code;
            public Handler(Action<HttpContext> code) { m_code = code; }
            public bool IsReusable { get { return false; } }
            public void ProcessRequest(HttpContext context) { m_code(context); }
        }

        private sealed class DelegateHandler : IHttpHandler
        {
            private readonly Action m_code;
            public DelegateHandler(Action code) { m_code = code; }
            public bool IsReusable { get { return false; } }
            public void ProcessRequest(HttpContext context) { m_code(); }
        }

        public override string GetUriPath() { return m_url.AbsolutePath; }
        public override string GetQueryString() { return m_url.Query.TrimStart('?'); }
        public override string GetRawUrl() { return m_url.PathAndQuery; }
        public override string GetHttpVerbName() { return m_method; }
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override int GetRemotePort() { return 50000; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return m_url.Port; }
        public override string GetServerName() { return m_url.Host; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return (string)AppDomain.CurrentDomain.GetData(".appPath"); }
        public override string GetFilePath() { return m_url.AbsolutePath; }
        public override string GetFilePathTranslated() { return MapPath(m_url.AbsolutePath); }
        public override string MapPath(string virtualPath)
        {
            return System.IO.Path.Combine((string)AppDomain.CurrentDomain.GetData(".appPath"), (virtualPath ?? "").TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
        }
        public override bool IsClientConnected() { return true; }
        public override string GetKnownRequestHeader(int index)
        {
            string value;
            return m_headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
        }
        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return m_headers.TryGetValue(name, out value) ? value : null;
        }
        public override string[][] GetUnknownRequestHeaders()
        {
            return m_headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
        }
        public override byte[] GetPreloadedEntityBody() { return m_body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { ResponseHeaders[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { ResponseHeaders[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { m_output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length) { throw new NotSupportedException(); }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { throw new NotSupportedException(); }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { }

        public string Text { get { return Encoding.UTF8.GetString(Body); } }
    }
}
