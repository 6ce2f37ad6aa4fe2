using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// The web app's side of one browser session, run in an application domain of its own: the
    /// library's configuration and System.Web's session state stay out of the test process.
    /// A test's own domain class derives from this one and returns its results as text, so no
    /// exception has to cross the domains.
    /// </summary>
    public class WebAccessDomain : MarshalByRefObject
    {
        protected HttpSessionState Session { get; private set; }

        /// <summary>The request of the session; a domain method sets HttpContext.Current to it where the code reads the current request.</summary>
        protected HttpContext Context { get; private set; }

        /// <summary>Reads the web app's settings from installPath/Config/WebAccessConfig.xml and opens a browser session.</summary>
        public void Start(string installPath)
        {
            Configuration.SetConfiguration(new WAConfiguration(installPath));
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("web-access-test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            Session = context.Session;
            Context = context;
        }

        /// <summary>
        /// Makes the session signed in to the repository as ConnectionManager.LoginCredentials leaves
        /// it after the licence check, which refuses here: the test begins behind that check.
        /// </summary>
        public void SignInBehindLicence(string repositoryName, string userName, string password)
        {
            SignInBehindLicence(WebAccessSession.GetSessionObject(Session), repositoryName, userName, password);
        }

        /// <summary>Signs the web app session in behind the licence check (see above); the signed-in repository.</summary>
        public static WARepository SignInBehindLicence(WebAccessSession waSession, string repositoryName, string userName, string password)
        {
            WARepository repo = waSession.ConnectionManager.GetRepositoryByName(repositoryName);
            Session session = new Session();
            session.LogIn(userName, password, repo.RepoReg);
            typeof(WARepository).GetProperty("Session").GetSetMethod(true).Invoke(repo, new object[] { session });
            waSession.CurrentTrusteeSID = session.UserIdentity.Value;
            WebAccessSessionInfo.GetCachedSessionInfo(waSession.SessionID).LoggedInRepository = repo.Name;
            return repo;
        }

        /// <summary>Signs the session out of every repository, as the web app does when a session ends.</summary>
        public void SignOut()
        {
            ConnectionManager.GetConnectionManager(Session).Disconnect();
        }

        /// <summary>
        /// Makes the session's request the current one, as a page's or service's code sees it; System.Web then
        /// reads the settings as a web site's, so the domain names its application folder (appPath, else the
        /// test folder) as a web server would.
        /// </summary>
        protected void BeginRequest(string appPath = null)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", appPath ?? AppDomain.CurrentDomain.BaseDirectory);
            HttpContext.Current = Context;
        }

        /// <summary>Makes the current request one of the browser session, as a request to a JSON service is.</summary>
        protected void EnterRequest()
        {
            System.Reflection.FieldInfo field = typeof(HttpSessionState).GetField("container", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                ?? typeof(HttpSessionState).GetField("_container", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // the web app's folder, as the web server gives it: System.Web reads its settings from there once a request is current
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Configuration.GetInstallPath());
            var context = new HttpContext(new HttpRequest("", "http://localhost/svc/Service.ashx/Method", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, (IHttpSessionState)field.GetValue(Session));
            HttpContext.Current = context;
        }

        /// <summary>
        /// Moves an entry into a folder with the clipboard service, as the clipboard dialogs do (cut, then paste onto
        /// the folder, the objects as the service gets them from the browser's JSON), in the current request, and
        /// waits for it: "state" or "state error".
        /// </summary>
        protected static string MoveWithClipboard(string repository, int entryId, int folderId)
        {
            var clipboard = new WebAccessServices.HttpHandlers.ClipboardService();
            var json = new System.Web.Script.Serialization.JavaScriptSerializer();
            clipboard.SetClipboard(repository, ClipboardCommand.CUT, json.DeserializeObject("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + entryId + "}]}"));
            clipboard.SetClipboardTarget(repository, ClipboardCommand.PASTE, json.DeserializeObject("{\"type\":\"ENTRIES\",\"item\":{\"id\":" + folderId + "}}"));
            clipboard.ExecuteClipboardCommand(repository, new System.Collections.Generic.Dictionary<string, object>());
            ClipboardStatus status = clipboard.GetClipboardStatus(repository);
            for (DateTime until = DateTime.Now.AddSeconds(60); (status.State == (int)ClipboardState.IN_PROGRESS || status.State == (int)ClipboardState.NOT_STARTED) && DateTime.Now < until; status = clipboard.GetClipboardStatus(repository))
            {
                System.Threading.Thread.Sleep(50);
            }
            return (ClipboardState)status.State + (string.IsNullOrEmpty(status.errorMessage) ? "" : " " + status.errorMessage);
        }

        /// <summary>The call's result, or the exception's type and message.</summary>
        protected static string Try(Func<string> call)
        {
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>The session's state for a new request of this browser session (the same items).</summary>
        protected IHttpSessionState SessionContainer
        {
            get
            {
                var items = new SessionStateItemCollection();
                foreach (string key in Session.Keys)
                {
                    items[key] = Session[key];
                }
                return new HttpSessionStateContainer(Session.SessionID, items, new HttpStaticObjectsCollection(), 20, false, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            }
        }

        /// <summary>The page answers a request of this browser session; then the result is read from it, or the exception comes back as text.</summary>
        protected string Run(IHttpHandler page, string path, string query, Func<string> result)
        {
            BeginRequest();
            HttpContext context = new HttpContext(new CapturingWorkerRequest(path, query));
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                page.ProcessRequest(context);
                return result();
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Requests Dialogs/Export/GetExportFile.aspx?token=…&amp;repo=… in this session (the page's
        /// own code): "content type|content disposition|body as base64".
        /// </summary>
        protected string DownloadExport(string token, string repositoryName)
        {
            BeginRequest();
            var worker = new CapturingWorkerRequest("/Dialogs/Export/GetExportFile.aspx", "token=" + token + "&repo=" + repositoryName);
            HttpContext context = new HttpContext(worker);
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                ((IHttpHandler)new Obnevio.WebAccess.Dialogs.Export.GetExportFile()).ProcessRequest(context);
                context.Response.Flush();
                string disposition;
                worker.Headers.TryGetValue("Content-Disposition", out disposition);
                return context.Response.ContentType + "|" + disposition + "|" + Convert.ToBase64String(worker.Body.ToArray());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// A request of this browser session to a JSON service (POST /svc/&lt;service&gt;.ashx/&lt;method&gt;,
        /// the handler web.config registers there) with the session's XSRF token: "status body".
        /// </summary>
        protected string PostJson(string service, string method, string json)
        {
            IHttpHandler handler = (IHttpHandler)Activator.CreateInstance(Type.GetType("WebAccessServices.HttpHandlers." + service + ", Contracts", true), true);
            byte[] body = System.Text.Encoding.UTF8.GetBytes(json);
            var headers = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Content-Type", "application/json; charset=utf-8" },
                { "Content-Length", body.Length.ToString() },
                { "X-XSRF-TOKEN", WebAccessSession.GetSessionObject(Session).RequestVerificationToken },
            };
            var request = Imaging.HandlerRequest.Run(handler, Session, "POST", "http://localhost/svc/" + service + ".ashx/" + method, headers, body);
            return request.Status + " " + System.Text.Encoding.UTF8.GetString(request.Body);
        }

        /// <summary>The signed-in repository, as the web app's pages and services get it.</summary>
        protected WARepository Repository(string repositoryName)
        {
            return ConnectionManager.GetRepositoryHelper(Session, repositoryName);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// A fresh repository store ("Repo", admin password set in its settings.json), the web app's
    /// settings naming that repository, and one browser session of the web app in its own domain.
    /// It sets the process's repository store setting: tests using it run in a collection of
    /// their own with parallelization off.
    /// </summary>
    public sealed class WebAccessSite<TDomain> : IDisposable where TDomain : WebAccessDomain
    {
        public const string Repository = "Repo";
        public const string Password = "s3cret-Pw";
        private readonly string m_oldStore;
        private readonly string m_oldMetadata;
        private readonly AppDomain m_domain;

        public string Store { get; } = Path.Combine(Path.GetTempPath(), "store015-" + Guid.NewGuid().ToString("N"));
        public string Install { get; } = Path.Combine(Path.GetTempPath(), "site015-" + Guid.NewGuid().ToString("N"));
        public TDomain Site { get; }

        public WebAccessSite(string repositoryAttributes = "")
        {
            Directory.CreateDirectory(Path.Combine(Store, Repository));
            File.WriteAllText(Path.Combine(Store, Repository, "settings.json"), "{ \"AdminUser\": \"admin\", \"AdminPassword\": \"" + Password + "\" }");
            Directory.CreateDirectory(Path.Combine(Install, "Config"));
            File.WriteAllText(Path.Combine(Install, "Config", "WebAccessConfig.xml"),
                "<WebAccessConfiguration TempPath=\"" + Path.Combine(Install, "Temp") + "\"><LoggingOptions><LogLevel>5</LogLevel><TraceLogLevel>5</TraceLogLevel><EventLogLevel>1</EventLogLevel></LoggingOptions><Repositories><Repository Name=\"" + Repository + "\" Server=\"localhost\" " + repositoryAttributes + "/></Repositories></WebAccessConfiguration>");
            m_oldStore = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", Store);
            // The web app's metrics ask the cloud's instance metadata service (a fixed address)
            // for the machine's id; this machine is no cloud instance.
            m_oldMetadata = Environment.GetEnvironmentVariable("AWS_EC2_METADATA_DISABLED");
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "true");

            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            };
            m_domain = AppDomain.CreateDomain("web app " + Guid.NewGuid().ToString("N"), null, setup);
            Site = (TDomain)m_domain.CreateInstanceAndUnwrap(typeof(TDomain).Assembly.FullName, typeof(TDomain).FullName);
            Site.Start(Install);
        }

        /// <summary>The events of the repository's audit log, in order.</summary>
        public string[] AuditEvents()
        {
            string log = Path.Combine(Store, Repository, "audit.log");
            return File.Exists(log)
                ? File.ReadAllLines(log).Select(line => Newtonsoft.Json.Linq.JObject.Parse(line)["Event"].ToString()).ToArray()
                : new string[0];
        }

        public void Dispose()
        {
            Site.SignOut();
            // Mono can wait for ever on a thread the library left in the domain: the domain is
            // given ten seconds to unload, then left to the end of the test run.
            var unload = new System.Threading.Thread(() => { try { AppDomain.Unload(m_domain); } catch (CannotUnloadAppDomainException) { } }) { IsBackground = true };
            unload.Start();
            unload.Join(10000);
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", m_oldStore);
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", m_oldMetadata);
            Directory.Delete(Store, true);
            Directory.Delete(Install, true);
        }
    }

    /// <summary>Tests on a WebAccessSite change the process's repository store setting, so they run alone.</summary>
    [Xunit.CollectionDefinition("Web app session", DisableParallelization = true)]
    public class WebAccessSiteCollection
    {
    }
}
