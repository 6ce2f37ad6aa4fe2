using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using System.Xml.Serialization;
using Obnevio.OfficePlugin;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Connector;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Svc = Obnevio.WebAccess.App_Services.OfficeIntegrationService;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// The web app (014) hosted by the test as a web server hosts it: its site folder (markup,
    /// web.config, bin/) is an ASP.NET application of its own domain, and an HttpListener on a
    /// free port hands it each request. The repository store is fresh, with the repository "Repo"
    /// (admin password Password). It sets the process's repository store setting: tests using it
    /// run in a collection with parallelization off.
    /// </summary>
    public sealed class HostedWebAccessSite : IDisposable
    {
        public const string Repository = "Repo";
        public const string Password = "s3cret-Pw";
        private readonly HttpListener m_listener = new HttpListener();
        private readonly WebAppHost m_host;
        private readonly string m_oldStore;

        public string Store { get; } = Path.Combine(Path.GetTempPath(), "store014-" + Guid.NewGuid().ToString("N"));
        public string SiteFolder { get; } = Path.Combine(Path.GetTempPath(), "site014-" + Guid.NewGuid().ToString("N"));
        public string Url { get; } = "http://127.0.0.1:" + ServerProcess.FreePort() + "/";

        public HostedWebAccessSite() : this(null)
        {
        }

        /// <param name="webConfig">The site's web.config as its administrator edited it, given the
        /// part's; null: the part's own.</param>
        internal HostedWebAccessSite(Func<string, string> webConfig)
        {
            Directory.CreateDirectory(Path.Combine(Store, Repository));
            File.WriteAllText(Path.Combine(Store, Repository, "settings.json"), "{ \"AdminUser\": \"admin\", \"AdminPassword\": \"" + Password + "\" }");
            // the site folder as scripts/serve-site.sh makes it, with this assembly (the host) in its bin
            string bin = ServerProcess.Program("014_ObnevioWebAccess", ""), src = Path.Combine(bin, "..", "..", "src");
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".cs")))
            {
                string copy = Path.Combine(SiteFolder, file.Substring(src.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            if (webConfig != null)
                File.WriteAllText(Path.Combine(SiteFolder, "web.config"), webConfig(File.ReadAllText(Path.Combine(SiteFolder, "web.config"))));
            // the administrator lets the add-ins share a user's web session
            string config = Path.Combine(SiteFolder, "Config", "WebAccessConfig.xml");
            File.WriteAllText(config, File.ReadAllText(config).Replace("<Repository ", "<Repository AllowConnectionSharing=\"true\" "));
            Directory.CreateDirectory(Path.Combine(SiteFolder, "bin"));
            foreach (string file in Directory.GetFiles(bin).Append(typeof(WebAppHost).Assembly.Location))
                File.Copy(file, Path.Combine(SiteFolder, "bin", Path.GetFileName(file)), true);
            m_oldStore = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", Store);
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "true");

            m_host = (WebAppHost)ApplicationHost.CreateApplicationHost(typeof(WebAppHost), "/", SiteFolder);
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string ServiceUrl
        {
            get { return Url + "App_Services/OfficeIntegrationService.asmx"; }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(unused => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            using (HttpListenerResponse response = context.Response)
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                int status;
                string[] headers;
                byte[] answer = m_host.Serve(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                    request.Headers.AllKeys.SelectMany(k => new[] { k, request.Headers[k] }).ToArray(), body.ToArray(), out status, out headers);
                response.StatusCode = status;
                // each answer closes its connection: no idle one is left for a later request (or a
                // later site on the same port) to find closed
                response.KeepAlive = false;
                for (int i = 0; i < headers.Length; i += 2)
                {
                    if (headers[i] != "Content-Length" && headers[i] != "Transfer-Encoding" && headers[i] != "Connection")
                        response.AppendHeader(headers[i], headers[i + 1]);
                }
                response.ContentLength64 = answer.Length;
                response.OutputStream.Write(answer, 0, answer.Length);
            }
        }

        /// <summary>
        /// The add-in's connection to this site as a successful Authenticate leaves it: its first
        /// call (Authenticate with the settings' sharing key) makes the service's session and is
        /// refused at the licence check; that session is then signed in behind the check, as
        /// SignInBehindLicence does, and the connector holds its authentication result. The web
        /// app shares the signed-in session under sharingKey, as it shares a user's web session
        /// with the add-ins.
        /// </summary>
        public OPWebServiceConnector SignedInConnector(out string sharingKey)
        {
            var connector = new OPWebServiceConnector(ServiceUrl, Repository);
            try
            {
                connector.Connect(OPSettings.SharingKey, OPSettings.UserName);
            }
            catch (OPServiceException)
            {
            }
            var cookies = (CookieContainer)Field(Field(connector, "client"), "cookies");
            string result = m_host.SignInBehindLicence(cookies.GetCookies(new Uri(Url))["ASP.NET_SessionId"].Value, Repository, "admin", Password, out sharingKey);
            typeof(OPWebServiceConnector).GetField("authentication", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(connector, XElement.Parse(result));
            return connector;
        }

        /// <summary>
        /// Hands the add-in a signed-in connection to this site where its task provider keeps the
        /// connection it chose (the one SelectConnector finds for the settings' repository).
        /// </summary>
        public void SignIn(LfIntegrationBase addIn)
        {
            object saver = Field(addIn, addIn is SaveToLFOutlook ? "docSaver" : "_docSaver");
            var connectors = (Dictionary<string, IOPConnector>)Field(Field(saver, "taskProvider"), "connectors");
            string sharingKey;
            OPWebServiceConnector connector = SignedInConnector(out sharingKey);
            connectors[connector.RepositoryAdapter.GetWebServer() + "|" + connector.Name] = connector;
        }

        /// <summary>The key under which the web app shares a user's web session, signed in behind the licence check.</summary>
        public string SharedSession()
        {
            string sharingKey;
            SignedInConnector(out sharingKey).Dispose();
            return sharingKey;
        }

        /// <summary>A session of the test's own on the site's repository, to see what a job left there.</summary>
        public Obnevio.RepositoryAccess.Session RepositorySession()
        {
            var session = new Obnevio.RepositoryAccess.Session();
            session.LogIn("admin", Password, new Obnevio.RepositoryAccess.RepositoryRegistration("localhost", Repository));
            return session;
        }

        private static object Field(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(target);
            }
        }

        public void Dispose()
        {
            m_listener.Close();
            m_host.Stop();
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", m_oldStore);
            Directory.Delete(Store, true);
            Directory.Delete(SiteFolder, true);
        }
    }

    /// <summary>The web app's side of HostedWebAccessSite, in the web app's domain.</summary>
    public sealed class WebAppHost : MarshalByRefObject
    {
        /// <summary>Runs one request through ASP.NET: the answer's body, its status and headers (name, value, ...).</summary>
        public byte[] Serve(string verb, string path, string query, string[] headers, byte[] body, out int status, out string[] responseHeaders)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < headers.Length; i += 2)
                values[headers[i]] = headers[i + 1];
            var request = new CapturingWorkerRequest(path, query, verb, values, body);
            HttpRuntime.ProcessRequest(request);
            request.Ended.Wait();
            status = request.Status;
            responseHeaders = request.SentHeaders.ToArray();
            return request.Body.ToArray();
        }

        /// <summary>
        /// Signs the web app session in behind the licence check, as SignInBehindLicence does, and
        /// shares it (sharingKey): the Office add-in service's sign-in result for it (AuthenticateResult).
        /// </summary>
        public string SignInBehindLicence(string sessionId, string repositoryName, string userName, string password, out string sharingKey)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(sessionId);
            WARepository repo = WebAccessDomain.SignInBehindLicence(waSession, repositoryName, userName, password);
            sharingKey = waSession.ConnectionManager.MakeAvailableForSharing(repo);
            var serializer = new XmlSerializer(typeof(Svc.AuthenticationResult), null, null, new XmlRootAttribute("AuthenticateResult"), "http://tempuri.org/");
            var text = new StringWriter();
            serializer.Serialize(text, Svc.AuthenticationResult.Create(repo));
            return text.ToString();
        }

        /// <summary>Ends the web app, as the web server does when it stops (its domain is unloaded).</summary>
        public void Stop()
        {
            HttpRuntime.UnloadAppDomain();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
