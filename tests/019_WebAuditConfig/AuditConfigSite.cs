using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.Tests.Support;

namespace Obnevio.Tests.WebAuditConfig
{
    /// <summary>
    /// The audit configuration site started as the README starts it (scripts/serve-site.sh), with a
    /// PostgreSQL server for its audit databases and an empty repository store; a tiny HTTP client.
    /// </summary>
    public class AuditConfigSite : IDisposable
    {
        private readonly Process m_server;
        public PostgresServer Database { get; } = new PostgresServer();
        public string SiteFolder { get; } = Path.Combine(Path.GetTempPath(), "site019-" + Guid.NewGuid().ToString("N"));
        public string RepositoryStore { get; } = Path.Combine(Path.GetTempPath(), "repo019-" + Guid.NewGuid().ToString("N"));
        public string Url { get; }

        public AuditConfigSite()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "scripts", "serve-site.sh"))) root = Path.GetDirectoryName(root);
            int port = ServerProcess.FreePort(), fastCgiPort = ServerProcess.FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            Directory.CreateDirectory(RepositoryStore);
            var start = new ProcessStartInfo("bash", $"scripts/serve-site.sh 019_WebAuditConfig {port} {fastCgiPort} {SiteFolder}")
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.EnvironmentVariables["OBNEVIO_REPOSITORY_STORE"] = RepositoryStore;
            m_server = Process.Start(start);
            m_server.OutputDataReceived += (s, e) => { };
            m_server.ErrorDataReceived += (s, e) => { };
            m_server.BeginOutputReadLine();
            m_server.BeginErrorReadLine();
            ServerProcess.WaitForPort(port);
            // The first request compiles the site.
            for (int i = 0; i < 240 && Get("ErrorPage.aspx").Status != 200; i++) System.Threading.Thread.Sleep(500);
        }

        public string StoreFile => Path.Combine(SiteFolder, "App_Data", "auditservice.xml");

        public void Reset()
        {
            if (File.Exists(StoreFile)) File.Delete(StoreFile);
        }

        public class Reply
        {
            public int Status;
            public string Body;
            public string Location;
        }

        public Reply Get(string path)
        {
            return Send(path, null, null);
        }

        /// <summary>
        /// Posts a page's form back: its hidden fields (view state, event validation) and the given
        /// name/value pairs (a name may repeat).
        /// </summary>
        public Reply PostBack(string path, string page, params string[] pairs)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2) fields.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                if (!fields.Exists(f => f.Key == m.Groups[1].Value))
                    fields.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
            var body = new StringBuilder();
            foreach (var field in fields) body.Append(WebUtility.UrlEncode(field.Key)).Append('=').Append(WebUtility.UrlEncode(field.Value)).Append('&');
            return Send(path, "application/x-www-form-urlencoded", body.ToString());
        }

        /// <summary>Calls a script-service web method with a JSON body; returns the JSON reply.</summary>
        public string Json(string path, string json)
        {
            Reply reply = Send(path, "application/json; charset=utf-8", json);
            if (reply.Status != 200) throw new WebException(reply.Status + ": " + reply.Body);
            return reply.Body;
        }

        private Reply Send(string path, string contentType, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            catch (WebException) { return new Reply { Status = 0 }; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return new Reply { Status = (int)response.StatusCode, Body = reader.ReadToEnd(), Location = response.Headers["Location"] };
        }

        public void Dispose()
        {
            using (var kill = Process.Start("kill", "-TERM " + m_server.Id)) kill.WaitForExit();
            if (!m_server.WaitForExit(20000)) m_server.Kill();
            m_server.Dispose();
            Database.Dispose();
            Directory.Delete(RepositoryStore, true);
            Directory.Delete(SiteFolder, true);
        }
    }
}
