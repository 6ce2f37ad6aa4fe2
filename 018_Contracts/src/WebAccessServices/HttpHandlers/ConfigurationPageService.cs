using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Web.SessionState;
using System.Xml.Linq;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The configuration page's calls (/svc/ConfigurationPageService.ashx/Method): each reads the
    /// web app's settings file (Config/WebAccessConfig.xml), changes and saves it, and hands back
    /// the settings as the page shows them. Only the configuration managers reach it, as the page
    /// itself (AccessControl.EnforceAdminAccess).
    /// </summary>
    public class ConfigurationPageService : BaseWAIHttpHandler, IRequiresSessionState, IConfigurationPageService
    {
        private WAConfiguration Configuration()
        {
            Obnevio.WebAccess.Common.Security.AccessControl.EnforceAdminAccess(context.Request, context);
            return WAConfigHelper.GetConfiguration();
        }

        private static IRepositoryConfiguration Find(WAConfiguration config, string serverName, string repoName)
        {
            return config.GetRepositories().FirstOrDefault(r => string.Equals(r.RepositoryName, repoName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(r.ServerName, serverName, StringComparison.OrdinalIgnoreCase));
        }

        private static T Fail<T>(string message) where T : TestResult, new()
        {
            return new T { Success = false, ResultType = ResultType.Failure, Message = message };
        }

        private OperationResult Saved(WAConfiguration config)
        {
            config.Save();
            return new OperationResult { Success = true, ResultType = ResultType.Success, WAConfig = WAConfigObj.GetConfigObj(config) };
        }

        /// <summary>Signs in to the repository and out again: null when it worked, else what refused it.</summary>
        private static Exception TryLogIn(string serverName, string repoName, string username, string password)
        {
            Session session = new Session();
            try
            {
                session.LogIn(username, password, new RepositoryRegistration(serverName, repoName));
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
            finally
            {
                session.Close();
            }
        }

        [WAWebMethod]
        public bool TestConnection(string serverName, string repoName, string username, string password, bool usingSSL)
        {
            Configuration();
            return TryLogIn(serverName, repoName, username, password) == null;
        }

        /// <summary>Located when the server answers for the repository: a refused sign-in still means it is there, an unknown repository does not.</summary>
        [WAWebMethod]
        public TestResult ValidateRepository(string serverName, string repoName, bool usingSsl)
        {
            Configuration();
            if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(repoName))
            {
                return Fail<TestResult>("A server and a repository name are needed.");
            }
            Exception refused = TryLogIn(serverName, repoName, "", "");
            if (refused is ObjectNotFoundException)
            {
                return Fail<TestResult>(refused.Message);
            }
            try
            {
                Dns.GetHostAddresses(serverName);
            }
            catch (Exception ex)
            {
                return Fail<TestResult>(ex.Message);
            }
            return new TestResult { Success = true, ResultType = ResultType.Success, Message = refused == null ? "" : refused.Message };
        }

        [WAWebMethod]
        public RepoOperationResult RegisterRepository(string serverName, string repoName, bool usingSSL, bool isVisible, ConnectChoice connOpt, string domain, string lfUsername, string lfPassword)
        {
            WAConfiguration config = Configuration();
            if (Find(config, serverName, repoName) != null)
            {
                return Fail<RepoOperationResult>(string.Format("The repository {0} on {1} is already registered.", repoName, serverName));
            }
            TestResult located = ValidateRepository(serverName, repoName, usingSSL);
            if (!located.Success)
            {
                return Fail<RepoOperationResult>(located.Message);
            }
            IRepositoryConfiguration rep = config.AddConfiguration();
            rep.RepositoryName = repoName;
            rep.ServerName = serverName;
            rep.UseSSL = usingSSL;
            rep.IsVisible = isVisible;
            rep.AllowObnevioAccounts = true;
            rep.Default = !config.GetRepositories().Any(r => r.Default);
            SetLoginOption(rep, connOpt, domain, lfUsername, lfPassword);
            config.Save();
            return new RepoOperationResult { Success = true, ResultType = ResultType.Success, RepoConfig = RepoConfigObj.GetRepoConfig(rep) };
        }

        [WAWebMethod]
        public TestResult DeleteRepository(RepoConfigObj repoConfig)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration rep = Find(config, repoConfig.ServerName, repoConfig.RepositoryName);
            if (rep == null)
            {
                return Fail<TestResult>(string.Format("The repository {0} is not registered.", repoConfig.RepositoryName));
            }
            rep.RemoveRepository();
            config.Save();
            return new TestResult { Success = true, ResultType = ResultType.Success };
        }

        [WAWebMethod]
        public RepoOperationResult UpdateRepository(RepoConfigObj oriRepo, RepoConfigObj newRepo)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration rep = Find(config, oriRepo.ServerName, oriRepo.RepositoryName);
            if (rep == null)
            {
                return Fail<RepoOperationResult>(string.Format("The repository {0} is not registered.", oriRepo.RepositoryName));
            }
            newRepo.UpdateRepository(rep);
            config.Save();
            return new RepoOperationResult { Success = true, ResultType = ResultType.Success, RepoConfig = RepoConfigObj.GetRepoConfig(rep) };
        }

        [WAWebMethod]
        public OperationResult SaveTrusteeList(RepoConfigObj repoObj)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration rep = Find(config, repoObj.ServerName, repoObj.RepositoryName);
            if (rep == null)
            {
                return Fail<OperationResult>(string.Format("The repository {0} is not registered.", repoObj.RepositoryName));
            }
            repoObj.UpdateRepository(rep);
            rep.RepositoryTrusteeList.Verified = repoObj.TrusteesVerified;
            return Saved(config);
        }

        [WAWebMethod]
        public bool SetDefaultRepository(string serverName, string repoName)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration chosen = Find(config, serverName, repoName);
            if (chosen == null)
            {
                return false;
            }
            foreach (IRepositoryConfiguration rep in config.GetRepositories())
            {
                rep.Default = string.Equals(rep.RepositoryName, chosen.RepositoryName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(rep.ServerName, chosen.ServerName, StringComparison.OrdinalIgnoreCase);
            }
            config.Save();
            return true;
        }

        /// <summary>Empty when saved, else the reason.</summary>
        [WAWebMethod]
        public string SaveLoginOption(string serverName, string repoName, ConnectChoice connOpt, string domain, string username, string password)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration rep = Find(config, serverName, repoName);
            if (rep == null)
            {
                return string.Format("The repository {0} is not registered.", repoName);
            }
            if (connOpt == ConnectChoice.User && TryLogIn(serverName, repoName, username, password) != null)
            {
                return TryLogIn(serverName, repoName, username, password).Message;
            }
            SetLoginOption(rep, connOpt, domain, username, password);
            config.Save();
            return "";
        }

        /// <summary>
        /// The sign-in choice as the page's repository object writes it back: an auto-logon only
        /// for a named user (and the Windows account, which adds its own); none for the other two.
        /// </summary>
        private static void SetLoginOption(IRepositoryConfiguration rep, ConnectChoice connOpt, string domain, string username, string password)
        {
            if (connOpt == ConnectChoice.ObnevioLogin || connOpt == ConnectChoice.DomainLogin)
            {
                rep.RemoveAutoLogon();
            }
            RepoConfigObj repoConfig = RepoConfigObj.GetRepoConfig(rep);
            repoConfig.ConnOpt = connOpt;
            repoConfig.LoginDomain = connOpt == ConnectChoice.DomainLogin ? domain : "";
            repoConfig.AutoLogon = connOpt == ConnectChoice.User ? new AutoLogonObj { UserName = username, Password = password } : null;
            repoConfig.UpdateRepository(rep);
        }

        /// <summary>Saves the sign-in choices of each repository; empty when saved, else the repositories not registered.</summary>
        [WAWebMethod]
        public string UpdateAuthentication(IEnumerable<RepoConfigObj> repConfigs)
        {
            WAConfiguration config = Configuration();
            List<string> missing = new List<string>();
            foreach (RepoConfigObj repoConfig in repConfigs)
            {
                IRepositoryConfiguration rep = Find(config, repoConfig.ServerName, repoConfig.RepositoryName);
                if (rep == null)
                {
                    missing.Add(repoConfig.RepositoryName);
                    continue;
                }
                rep.AllowObnevioAccounts = repoConfig.AllowObnevioAccounts;
                rep.AllowWindowsAccounts = repoConfig.AllowWindowsAccounts;
                rep.LoginDomain = repoConfig.LoginDomain;
            }
            config.Save();
            return string.Join(", ", missing);
        }

        [WAWebMethod]
        public OperationResult SaveDiagnosticsSettings(WAConfigObj waConfig)
        {
            WAConfiguration config = Configuration();
            ILoggingOptions logging = config.LoggingOptions;
            logging.EventLogLevel = waConfig.LogLevel;
            logging.EventLogDirectory = waConfig.EventLogDirectory;
            logging.RepositoryAccessTracePath = waConfig.RepositoryAccessTracePath;
            logging.RepositoryAccessTracingEnabled = waConfig.RepositoryAccessTracingEnabled;
            logging.WATracePath = waConfig.WATracePath;
            logging.WATracingEnabled = waConfig.WATracingEnabled;
            return Saved(config);
        }

        /// <summary>
        /// Sends a test message with the page's mail server settings (a placeholder password keeps
        /// the stored one); saves them, marked verified, when it went out. Empty, or the error.
        /// </summary>
        [WAWebMethod]
        public string VerifySMTPSetting(string receiverAddress, WAConfigObj waConfig)
        {
            WAConfiguration config = Configuration();
            MailSettings mail = config.MailSettings;
            string password = waConfig.SMTPPassword == WAConfigObj.DummyString ? mail.Password : waConfig.SMTPPassword;
            try
            {
                using (SmtpClient client = new SmtpClient(waConfig.SMTPHost, waConfig.SMTPPort == 0 ? 25 : waConfig.SMTPPort))
                {
                    client.EnableSsl = waConfig.SMTPUseSSL;
                    client.Timeout = waConfig.Timeout > 0 ? waConfig.Timeout * 1000 : client.Timeout;
                    if (!string.IsNullOrEmpty(waConfig.SMTPUser))
                    {
                        client.Credentials = new NetworkCredential(waConfig.SMTPUser, password);
                    }
                    client.Send(new MailMessage(string.IsNullOrEmpty(waConfig.ReplyEmail) ? receiverAddress : waConfig.ReplyEmail, receiverAddress,
                        "Web Access mail settings", "This message was sent to verify the mail settings of the web app."));
                }
            }
            catch (Exception ex)
            {
                mail.Verified = "no";
                config.Save();
                return (ex.InnerException ?? ex).Message;
            }
            mail.Host = waConfig.SMTPHost;
            mail.Port = waConfig.SMTPPort;
            mail.UseSSL = waConfig.SMTPUseSSL;
            mail.Timeout = waConfig.Timeout;
            mail.User = waConfig.SMTPUser;
            mail.Password = password;
            mail.ReplyEmail = waConfig.ReplyEmail;
            mail.ReplyDisplayName = waConfig.ReplyDisplayName;
            mail.Verified = "yes";
            config.Save();
            return "";
        }

        /// <summary>The page's application settings: mail, security and the fast metadata listing.</summary>
        [WAWebMethod]
        public OperationResult SaveApplicationSettings(WAConfigObj waConfig)
        {
            WAConfiguration config = Configuration();
            MailSettings mail = config.MailSettings;
            if (mail.Host != waConfig.SMTPHost || mail.Port != waConfig.SMTPPort || mail.User != waConfig.SMTPUser)
            {
                mail.Verified = "no";
            }
            mail.Host = waConfig.SMTPHost;
            mail.Port = waConfig.SMTPPort;
            mail.UseSSL = waConfig.SMTPUseSSL;
            mail.User = waConfig.SMTPUser;
            if (waConfig.SMTPPassword != WAConfigObj.DummyString)
            {
                mail.Password = waConfig.SMTPPassword;
            }
            mail.ReplyEmail = waConfig.ReplyEmail;
            mail.ReplyDisplayName = waConfig.ReplyDisplayName;
            config.SecuritySettings.AllowRemoteAccess = waConfig.AllowRemoteAccess;
            config.SecuritySettings.UseRepositoryIdleDisconnect = waConfig.UseRepositoryIdleDisconnect;
            config.SecuritySettings.ShowRepositoryPicker = waConfig.ShowRepositoryPicker;
            config.FastMetadataSettings.Enabled = waConfig.FastMetadataEnabled;
            config.FastMetadataSettings.FastMetadataThreshold = waConfig.FastMetadataThreshold;
            return Saved(config);
        }

        /// <summary>The addresses of the related applications and services.</summary>
        [WAWebMethod]
        public OperationResult SaveExternalSettings(WAConfigObj waConfig)
        {
            WAConfiguration config = Configuration();
            config.ExternalLinks.MobileEnabled = waConfig.MobileEnabled;
            config.ExternalLinks.MobileServer = waConfig.MobileServer;
            config.ExternalLinks.AuditEnabled = waConfig.AuditEnabled;
            config.ExternalLinks.AuditTrailServer = waConfig.AuditTrailServer;
            config.WebAdminIntegrationSettings.Url = waConfig.WACUrl;
            config.WebAdminIntegrationSettings.Enabled = waConfig.WACEnabled;
            config.OfficeWebAppsSettings.Enabled = waConfig.OwaEnabled;
            config.OfficeWebAppsSettings.BaseUrl = waConfig.OfficeUrl;
            config.LfWopiServerSettings.Enabled = waConfig.LfWopiEnabled;
            config.LfWopiServerSettings.BaseUrl = waConfig.LfWopiUrl;
            config.OfficeAddinsSettings.Enabled = waConfig.OfficeAddinsEnabled;
            config.OfficeAddinsSettings.BaseUrl = waConfig.OfficeAddinsUrl;
            config.BPMServerSettings.Enabled = waConfig.BPMServerEnabled;
            config.BPMServerSettings.Url = waConfig.BPMServerUrl;
            config.CloudImportServicesSettings.Url = waConfig.CSIUrl;
            return Saved(config);
        }

        /// <summary>The directory server's sign-in and the site's address.</summary>
        [WAWebMethod]
        public OperationResult SaveConnectionSettings(WAConfigObj waConfig)
        {
            WAConfiguration config = Configuration();
            config.LFDSSettings.Enabled = waConfig.LFDSEnabled;
            config.LFDSSettings.IssuerUrl = waConfig.LFDSIssuerUrl;
            config.LFDSSettings.UseSSO = waConfig.LFDSUseSSO;
            config.HttpsSettings.Redirect = waConfig.HttpsRedirect;
            return Saved(config);
        }

        /// <summary>
        /// The Exchange web service address that the mail domain's autodiscover service gives for
        /// the address (signed in with the stored EWS account); empty when none answers.
        /// </summary>
        [WAWebMethod]
        public string DiscoverWESUrl(string emailAddress)
        {
            WAConfiguration config = Configuration();
            string domain = (emailAddress ?? "").Split('@').Last();
            string request = "<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006\"><Request><EMailAddress>"
                + System.Security.SecurityElement.Escape(emailAddress) + "</EMailAddress><AcceptableResponseSchema>http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a</AcceptableResponseSchema></Request></Autodiscover>";
            foreach (string url in new[] { "https://" + domain + "/autodiscover/autodiscover.xml", "https://autodiscover." + domain + "/autodiscover/autodiscover.xml" })
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Credentials = new NetworkCredential(config.MailSettings.EWSUser, config.MailSettings.EWSPassword);
                        client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                        XElement ewsUrl = XDocument.Parse(client.UploadString(url, request)).Descendants().FirstOrDefault(e => e.Name.LocalName == "EwsUrl");
                        if (ewsUrl != null)
                        {
                            return ewsUrl.Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }
            return "";
        }

        /// <summary>
        /// Signs in to the repository and looks up each account of the list: null when all are
        /// known (the list is then marked verified), else the unknown accounts' names.
        /// </summary>
        [WAWebMethod]
        public object VerifyTrustees(bool loginWinAcc, string username, string password, TrusteeListType type, RepoConfigObj repoConfig)
        {
            WAConfiguration config = Configuration();
            IRepositoryConfiguration rep = Find(config, repoConfig.ServerName, repoConfig.RepositoryName);
            if (rep == null)
            {
                return new[] { repoConfig.RepositoryName };
            }
            ITrusteeList list = type == TrusteeListType.Management ? rep.ManagementTrusteeList : rep.RepositoryTrusteeList;
            List<string> invalid = new List<string>();
            Session session = new Session();
            try
            {
                session.LogIn(username, password, new RepositoryRegistration(rep.ServerName, rep.RepositoryName));
                foreach (WATrustee trustee in list.GetTrustees())
                {
                    try
                    {
                        Obnevio.RepositoryAccess.Trustee.GetInfo(trustee.TrusteeName, session);
                    }
                    catch (Exception)
                    {
                        invalid.Add(trustee.TrusteeName);
                    }
                }
            }
            finally
            {
                session.Close();
            }
            list.Verified = invalid.Count == 0;
            config.Save();
            return invalid.Count == 0 ? null : invalid.ToArray();
        }

        /// <summary>Saves the distributed computing scheduler when it accepts a connection on that port.</summary>
        [WAWebMethod]
        public bool TestDCCSettings(string SchedulerName, string port)
        {
            WAConfiguration config = Configuration();
            int portNumber;
            if (!int.TryParse(port, out portNumber) || !Reachable(SchedulerName, portNumber))
            {
                return false;
            }
            config.DistributedComputingClusterSettings.SchedulerName = SchedulerName;
            config.DistributedComputingClusterSettings.PortNumber = portNumber;
            config.Save();
            return true;
        }

        /// <summary>Saves the discussions service's address when its OData service answers.</summary>
        [WAWebMethod]
        public bool TestSocialBPMSettings(string baseUrl, string WABaseUrl)
        {
            WAConfiguration config = Configuration();
            if (Get(baseUrl.TrimEnd('/') + "/odata") == null)
            {
                return false;
            }
            config.SocialBPMSettings.BaseUrl = baseUrl;
            config.Save();
            return true;
        }

        /// <summary>Whether the directory server at that address answers; saved as its address when it does.</summary>
        [WAWebMethod]
        public TestResult TestLFDSSettings(string issuer)
        {
            WAConfiguration config = Configuration();
            string error;
            if (Get(issuer, out error) == null)
            {
                return Fail<TestResult>(error);
            }
            config.LFDSSettings.IssuerUrl = issuer;
            config.Save();
            return new TestResult { Success = true, ResultType = ResultType.Success, Message = "" };
        }

        /// <summary>Saves the map portal's address when its information service answers; empty, or the error.</summary>
        [WAWebMethod]
        public string TestEsriPortalUrl(string esriPortalUrl)
        {
            WAConfiguration config = Configuration();
            string error;
            if (Get(esriPortalUrl.TrimEnd('/') + "/sharing/rest/info?f=json", out error) == null)
            {
                return error;
            }
            config.MapSettings.EsriPortalUrl = esriPortalUrl;
            config.Save();
            return "";
        }

        /// <summary>Saves the geocoding client when the map portal gives it a token; empty, or the error.</summary>
        [WAWebMethod]
        public string TestEsriGeocodingSecret(string clientID, string clientSecret)
        {
            WAConfiguration config = Configuration();
            IMapIntegrationSettings maps = config.MapSettings;
            string secret = clientSecret == WAConfigObj.DummyString ? maps.EsriGeocodingClientSecret : clientSecret;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    string answer = client.UploadString(maps.EsriPortalUrl.TrimEnd('/') + "/sharing/rest/oauth2/token",
                        "client_id=" + WebUtility.UrlEncode(clientID) + "&client_secret=" + WebUtility.UrlEncode(secret) + "&grant_type=client_credentials&f=json");
                    if (Newtonsoft.Json.Linq.JObject.Parse(answer)["access_token"] == null)
                    {
                        return answer;
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            maps.EsriGeocodingClientID = clientID;
            maps.EsriGeocodingClientSecret = secret;
            config.Save();
            return "";
        }

        private static bool Reachable(string host, int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    return client.ConnectAsync(host, port).Wait(5000) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Get(string url)
        {
            string error;
            return Get(url, out error);
        }

        /// <summary>The answer of a GET, or null with the error.</summary>
        private static string Get(string url, out string error)
        {
            error = null;
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }
    }
}
