using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// A request of the given path and query (a GET, or the verb, headers and body given) whose
    /// answer is kept (status, headers and body), for running a page or handler in the web app's domain.
    /// </summary>
    internal sealed class CapturingWorkerRequest : HttpWorkerRequest
    {
        private readonly string m_path;
        private readonly string m_query;
        private readonly string m_verb;
        private readonly Dictionary<string, string> m_requestHeaders;
        private readonly byte[] m_body;
        public MemoryStream Body { get; } = new MemoryStream();
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        /// <summary>The headers in the order sent, each one (a Set-Cookie per cookie).</summary>
        public List<string> SentHeaders { get; } = new List<string>();
        public int Status { get; private set; } = 200;
        /// <summary>Set once ASP.NET has ended the request.</summary>
        public ManualResetEventSlim Ended { get; } = new ManualResetEventSlim();

        public CapturingWorkerRequest(string path, string query, string verb = "GET", Dictionary<string, string> headers = null, byte[] body = null)
        {
            m_path = path;
            m_query = query;
            m_verb = verb;
            m_requestHeaders = headers ?? new Dictionary<string, string>();
            m_body = body ?? new byte[0];
        }

        public override string GetUriPath() { return m_path; }
        public override string GetFilePath() { return m_path; }
        public override string GetFilePathTranslated() { return MapPath(m_path); }
        public override string GetPathInfo() { return ""; }
        public override string GetQueryString() { return m_query; }
        public override string GetRawUrl() { return m_path + "?" + m_query; }
        public override string GetHttpVerbName() { return m_verb; }
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetKnownRequestHeader(int index) { string value; return m_requestHeaders.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null; }
        public override string GetUnknownRequestHeader(string name) { string value; return m_requestHeaders.TryGetValue(name, out value) ? value : null; }
        public override string[][] GetUnknownRequestHeaders() { return m_requestHeaders.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray(); }
        public override byte[] GetPreloadedEntityBody() { return m_body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int GetTotalEntityBodyLength() { return m_body.Length; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override int GetRemotePort() { return 50000; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return 80; }
        public override string GetServerName() { return "localhost"; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return AppDomain.CurrentDomain.BaseDirectory; }
        public override string MapPath(string virtualPath) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('/', '~')); }
        public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; SentHeaders.Add(name); SentHeaders.Add(value); }
        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Ended.Set(); }
    }
}
