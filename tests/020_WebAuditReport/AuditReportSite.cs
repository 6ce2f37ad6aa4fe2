using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.Tests.Support;

namespace Obnevio.Tests.WebAuditReport
{
    /// <summary>
    /// The audit report site started as the README starts it (scripts/serve-site.sh), with the
    /// audit service configured for one repository, Main, whose audit database lives on a
    /// throw-away PostgreSQL server and holds 60 events; a tiny HTTP client with a session cookie.
    /// </summary>
    public class AuditReportSite : IDisposable
    {
        private readonly Process m_server;
        private readonly CookieContainer m_cookies = new CookieContainer();
        public PostgresServer Database { get; } = new PostgresServer();
        public string SiteFolder { get; } = Path.Combine(Path.GetTempPath(), "site020-" + Guid.NewGuid().ToString("N"));
        public string Store { get; } = Path.Combine(Path.GetTempPath(), "store020-" + Guid.NewGuid().ToString("N"));
        public string Url { get; }

        public static readonly int DeleteEntry = (int)global::WebAuditReport.EventType.AUDITEVT_DELETE_ENTRY;
        public static readonly int CreateDocument = (int)global::WebAuditReport.EventType.AUDITEVT_CREATE_DOCUMENT;
        public static readonly int Logon = (int)global::WebAuditReport.EventType.AUDITEVT_LOGON;

        public AuditReportSite()
        {
            // The audit service's configuration as the configuration site (019) writes it: the
            // repository, its audit database on the PostgreSQL server and root allowed its reports.
            Directory.CreateDirectory(Store);
            File.WriteAllText(Path.Combine(Store, "auditservice.xml"),
                "<AuditStore><Repositories><RepositoryRecord><Info><RepositoryName>Main</RepositoryName><ServerName>localhost</ServerName>" +
                "<AuditDBName>audit_main</AuditDBName><UseSSL>false</UseSSL><IsAuditLogSource>true</IsAuditLogSource></Info>" +
                "<Allowed><TrusteeInfo><DisplayName>root</DisplayName><TrusteeSid>S-1-22-1-" + UserId() + "</TrusteeSid><IsUser>true</IsUser></TrusteeInfo></Allowed>" +
                "</RepositoryRecord></Repositories><Connection><dbType>SQLE</dbType><server>127.0.0.1," + Database.Port + "</server><authType>winAuth</authType></Connection></AuditStore>");

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "scripts", "serve-site.sh"))) root = Path.GetDirectoryName(root);
            int port = ServerProcess.FreePort(), fastCgiPort = ServerProcess.FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            var start = new ProcessStartInfo("bash", $"scripts/serve-site.sh 020_WebAuditReport {port} {fastCgiPort} {SiteFolder}")
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.EnvironmentVariables["AUDIT_SERVICE_STORE"] = Store;
            m_server = Process.Start(start);
            m_server.OutputDataReceived += (s, e) => { };
            m_server.ErrorDataReceived += (s, e) => { };
            m_server.BeginOutputReadLine();
            m_server.BeginErrorReadLine();
            ServerProcess.WaitForPort(port);
            for (int i = 0; i < 240 && Get("ErrorPage.aspx").Status != 200; i++) System.Threading.Thread.Sleep(500);

            // The first report creates the audit database; then the events: one an hour from
            // 2026-01-01 09:00 (UTC), event i a deletion (i % 3 = 0), a new document (1) or a logon (2),
            // by alice (even i) or bob, failed when i % 5 = 0, on the document "doc<i>".
            NewReport();
            Database.Sql("INSERT INTO audit_event (event_type, event_time, trustee, succeeded, entry_id, name) " +
                $"SELECT CASE i % 3 WHEN 0 THEN {DeleteEntry} WHEN 1 THEN {CreateDocument} ELSE {Logon} END, timestamp '2026-01-01 08:00' + i * interval '1 hour', " +
                "CASE WHEN i % 2 = 0 THEN 'alice' ELSE 'bob' END, (i % 5 <> 0)::int, i, 'doc' || i FROM generate_series(1, 60) i", "audit_main");
        }

        private static string UserId()
        {
            using (var id = Process.Start(new ProcessStartInfo("id", "-u") { UseShellExecute = false, RedirectStandardOutput = true }))
                return id.StandardOutput.ReadToEnd().Trim();
        }

        public class Reply
        {
            public int Status;
            public string Body;
            public string Location;
            public string ContentType;
            public byte[] Bytes;
        }

        /// <summary>"New report" for Main on the start page; the new report's id (searchId).</summary>
        public string NewReport()
        {
            Reply start = Get("Default.aspx");
            Reply created = PostBack("Default.aspx", start.Body, "SourceList", "Main", "NewReportButton", "New report");
            return Regex.Match(created.Location ?? "", "searchId=([^&]+)").Groups[1].Value;
        }

        public Reply Get(string path)
        {
            return Send(path, null, null);
        }

        /// <summary>Posts a page's form back: its hidden fields and the given name/value pairs.</summary>
        public Reply PostBack(string path, string page, params string[] pairs)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            for (int i = 0; i < pairs.Length; i += 2) fields[pairs[i]] = pairs[i + 1];
            var body = new StringBuilder();
            foreach (var field in fields) body.Append(WebUtility.UrlEncode(field.Key)).Append('=').Append(WebUtility.UrlEncode(field.Value)).Append('&');
            return Send(path, "application/x-www-form-urlencoded", body.ToString());
        }

        /// <summary>Calls a method of the site's script service WS.asmx; the JSON reply.</summary>
        public string Ws(string method, string json)
        {
            Reply reply = Send("WS.asmx/" + method, "application/json; charset=utf-8", json);
            if (reply.Status != 200) throw new WebException(reply.Status + ": " + reply.Body);
            return reply.Body;
        }

        private Reply Send(string path, string contentType, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            request.CookieContainer = m_cookies;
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
            using (var copy = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(copy);
                byte[] bytes = copy.ToArray();
                return new Reply
                {
                    Status = (int)response.StatusCode, Bytes = bytes, Body = Encoding.UTF8.GetString(bytes),
                    Location = response.Headers["Location"], ContentType = response.ContentType,
                };
            }
        }

        public void Dispose()
        {
            using (var kill = Process.Start("kill", "-TERM " + m_server.Id)) kill.WaitForExit();
            if (!m_server.WaitForExit(20000)) m_server.Kill();
            m_server.Dispose();
            Database.Dispose();
            Directory.Delete(Store, true);
            Directory.Delete(SiteFolder, true);
        }
    }
}
