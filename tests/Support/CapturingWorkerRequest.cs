using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Obnevio.Tests.Support
{
    /// <summary>A request of the given path and query whose answer is kept (headers and body), for running a page or handler in the web app's domain.</summary>
    internal sealed class CapturingWorkerRequest : HttpWorkerRequest
    {
        private readonly string m_path;
        private readonly string m_query;
        public MemoryStream Body { get; } = new MemoryStream();
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public CapturingWorkerRequest(string path, string query)
        {
            m_path = path;
            m_query = query;
        }

        public override string GetUriPath() { return m_path; }
        public override string GetFilePath() { return m_path; }
        public override string GetPathInfo() { return ""; }
        public override string GetQueryString() { return m_query; }
        public override string GetRawUrl() { return m_path + "?" + m_query; }
        public override string GetHttpVerbName() { return "GET"; }
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override int GetRemotePort() { return 50000; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return 80; }
        public override string GetServerName() { return "localhost"; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return AppDomain.CurrentDomain.BaseDirectory; }
        public override string MapPath(string virtualPath) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('/', '~')); }
        public override void SendStatus(int statusCode, string statusDescription) { }
        public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { }
    }
}
