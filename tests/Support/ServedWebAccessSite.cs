using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// The web app (014) served as the README serves it (scripts/serve-site.sh: fastcgi-mono-server4
    /// behind nginx, on free ports), on a fresh repository store with the repository "Repo" (admin
    /// password Password). Browser gives a client with its own cookies (a browser session).
    /// </summary>
    public class ServedWebAccessSite : IDisposable
    {
        public const string Repository = "Repo";
        public const string Password = "s3cret-Pw";
        private readonly Process m_server;

        public string Store { get; } = Path.Combine(Path.GetTempPath(), "store014-" + Guid.NewGuid().ToString("N"));
        /// <summary>The site's folder, alone in a folder of its own, beside which the site keeps its temp and cache folders.</summary>
        public string SiteFolder { get; } = Path.Combine(Path.GetTempPath(), "site014-" + Guid.NewGuid().ToString("N"), "site");
        public string Url { get; }

        public ServedWebAccessSite() : this(null)
        {
        }

        /// <param name="settings">The web app's settings file (Config/WebAccessConfig.xml) as the
        /// site's administrator wrote it, given the site's address; null: the part's own.</param>
        protected ServedWebAccessSite(Func<string, string> settings)
        {
            Directory.CreateDirectory(Path.Combine(Store, Repository));
            File.WriteAllText(Path.Combine(Store, Repository, "settings.json"), "{ \"AdminUser\": \"admin\", \"AdminPassword\": \"" + Password + "\" }");
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "scripts", "serve-site.sh"))) root = Path.GetDirectoryName(root);
            int port = ServerProcess.FreePort(), fastCgiPort = ServerProcess.FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            if (settings != null)
            {
                Directory.CreateDirectory(Path.Combine(SiteFolder, "Config"));
                File.WriteAllText(Path.Combine(SiteFolder, "Config", "WebAccessConfig.xml"), settings(Url));
            }
            var start = new ProcessStartInfo("bash", $"scripts/serve-site.sh 014_ObnevioWebAccess {port} {fastCgiPort} {SiteFolder}")
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            start.EnvironmentVariables["OBNEVIO_REPOSITORY_STORE"] = Store;
            // The metrics tags ask the cloud host for its instance id; off the cloud nothing answers.
            start.EnvironmentVariables["AWS_EC2_METADATA_DISABLED"] = "true";
            m_server = Process.Start(start);
            m_server.OutputDataReceived += (s, e) => { };
            m_server.ErrorDataReceived += (s, e) => { };
            m_server.BeginOutputReadLine();
            m_server.BeginErrorReadLine();
            ServerProcess.WaitForPort(port);
            // The first request starts the application.
            Browser first = new Browser(this);
            for (int i = 0; i < 240 && first.Get("JavascriptStrings.ashx").Status != 200; i++) System.Threading.Thread.Sleep(500);
        }

        public Browser NewBrowser()
        {
            return new Browser(this);
        }

        public class Reply
        {
            public int Status;
            public string Body;
            public string Location;
            public WebHeaderCollection Headers;
        }

        /// <summary>A browser: its cookies (the session, the request verification token) go with every request.</summary>
        public class Browser
        {
            private readonly ServedWebAccessSite m_site;
            public CookieContainer Cookies { get; } = new CookieContainer();

            public Browser(ServedWebAccessSite site)
            {
                m_site = site;
            }

            /// <summary>The token the site gave this browser's session (cookie XSRF-TOKEN).</summary>
            public string XsrfToken
            {
                get { return Cookies.GetCookies(new Uri(m_site.Url))["XSRF-TOKEN"]?.Value; }
            }

            public Reply Get(string path, params string[] headers)
            {
                return Send(path, null, null, headers);
            }

            /// <summary>Calls a JSON service method (/svc/&lt;Service&gt;.ashx/&lt;Method&gt;) with name/value headers.</summary>
            public Reply PostJson(string path, string json, params string[] headers)
            {
                return Send(path, "application/json; charset=utf-8", json, headers);
            }

            /// <summary>Sends a request to the site (a path) or to another server (an address).</summary>
            public Reply Send(string path, string contentType, string body, params string[] headers)
            {
                var request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : m_site.Url + path);
                request.AllowAutoRedirect = false;
                request.Timeout = 120000;
                request.CookieContainer = Cookies;
                for (int i = 0; i < headers.Length; i += 2) request.Headers[headers[i]] = headers[i + 1];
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
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return new Reply { Status = (int)response.StatusCode, Body = reader.ReadToEnd(), Location = response.Headers["Location"], Headers = response.Headers };
            }
        }

        public virtual void Dispose()
        {
            using (var kill = Process.Start("kill", "-TERM " + m_server.Id)) kill.WaitForExit();
            if (!m_server.WaitForExit(20000)) m_server.Kill();
            m_server.Dispose();
            Directory.Delete(Store, true);
            Directory.Delete(Path.GetDirectoryName(SiteFolder), true);
        }
    }
}
