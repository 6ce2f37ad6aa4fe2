using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Web.Util.Security;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The pages' side of the session's connections: the check that sends a page without a
    /// signed-in repository to the login page, sign-in without a password (a configured profile),
    /// connections shared between sessions by key, and what the login page offers.
    /// </summary>
    public partial class ConnectionManager
    {
        private const string LastUsernameCookiePrefix = "LastUsername-";
        private const string MachineTagCookie = "MachineTag";
        private const string SecurityModeCookie = "SecurityMode";
        private const string AuthenticationProfileCookie = "AuthenticationProfile";

        /// <summary>
        /// True when the session is signed in to the repository (or signs in now with the
        /// repository's automatic sign-in profile); otherwise the response is redirected to
        /// redirectUrl (the login page) and false returned. The page goes on unless it stops.
        /// </summary>
        public static bool CheckConnected(HttpContext context, string repositoryName, string redirectUrl)
        {
            if (!string.IsNullOrEmpty(repositoryName))
            {
                if (IsLoggedIn(repositoryName, context.Session))
                {
                    return true;
                }
                IRepositoryConfiguration config;
                if (IConfiguration.TryRetrieveRepositoryConfiguration(repositoryName, out config)
                    && GetConnectionManager(context.Session).AutoLogon(repositoryName, context))
                {
                    return true;
                }
            }
            context.Response.Redirect(redirectUrl, false);
            return false;
        }

        /// <summary>
        /// Signs in without asking for a password: with the given profile, else the repository's
        /// automatic sign-in profile, when it holds an account and does not ask for a sign-in.
        /// Single sign-on through the directory server and Windows accounts need an identity that
        /// this server does not get; then, as without a usable profile, false.
        /// </summary>
        public bool AutoLogon(string repositoryName, HttpContext context, bool isSSO = false, IAutoLogon profile = null)
        {
            if (IsLoggedIn(repositoryName, context.Session))
            {
                return true;
            }
            profile = profile ?? GetRepositoryConfiguration(repositoryName).AutoLogon;
            if (isSSO || profile == null || profile.PromptForLogin || string.IsNullOrEmpty(profile.UserName))
            {
                Logger.LogMessage(Logger.LogLevel.Informational, "No automatic sign-in to {0}", repositoryName);
                return false;
            }
            return LoginCredentials(GetNewRepositoryByName(repositoryName), profile.UserName, profile.Password, context.Request, context.Response);
        }

        /// <summary>Signs in again, automatically, when the repository's session ended.</summary>
        public void AutoReconnect(string repositoryName, HttpContext context)
        {
            WARepository repo;
            if (!m_repositories.TryGetValue(repositoryName, out repo) || !IsLoggedIn(repo))
            {
                AutoLogon(repositoryName, context);
            }
        }

        /// <summary>The configured default repository, else the first one offered; null when none is configured.</summary>
        public string GetDefaultRepositoryName()
        {
            IList<IRepositoryConfiguration> repositories = WAConfigHelper.GetConfiguration().GetRepositories().ToList();
            IRepositoryConfiguration config = repositories.FirstOrDefault(r => r.Default) ?? repositories.FirstOrDefault();
            return config == null ? null : config.RepositoryName;
        }

        /// <summary>Sets the time zone (a time zone id) of a signed-in repository's session.</summary>
        public void UpdateTimeZone(string timezone, string repositoryName, HttpSessionState session, bool throwOnError)
        {
            try
            {
                WARepository repo = GetRepositoryHelper(session, repositoryName);
                ((Session)repo.Session).TimeZone = TimeZoneInfo.FindSystemTimeZoneById(timezone);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                if (throwOnError)
                {
                    throw;
                }
            }
        }

        /// <summary>A tag for the browser's machine, kept in a cookie so a shared connection can be matched to it.</summary>
        public static string GetMachineTag(HttpRequest request, HttpResponse response)
        {
            HttpCookie cookie = request.Cookies[MachineTagCookie];
            if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
            {
                return cookie.Value;
            }
            string tag = Guid.NewGuid().ToString("N");
            response.Cookies.Set(HttpCookieFactory.GetCookie(request, MachineTagCookie, tag, DateTime.Now.AddYears(1), true));
            return tag;
        }

        /// <summary>The profile the browser signed in with last (remembered in a cookie), empty when none.</summary>
        public static string GetAuthenticationProfile(HttpRequest request, HttpResponse response)
        {
            HttpCookie cookie = request.Cookies[AuthenticationProfileCookie];
            return cookie == null ? "" : cookie.Value ?? "";
        }

        /// <summary>The user name last signed in with to the repository from this browser (a cookie), else empty.</summary>
        public static string GetLastUsername(HttpRequest request, string repositoryName)
        {
            HttpCookie cookie = request.Cookies[LastUsernameCookiePrefix + repositoryName];
            return cookie == null ? "" : cookie.Value ?? "";
        }

        /// <summary>Whether the user said the browser is on a public or a private computer (a cookie); public when not said.</summary>
        public static SecurityMode GetAuthenticationSecurityMode(HttpRequest request, HttpResponse response)
        {
            HttpCookie cookie = request.Cookies[SecurityModeCookie];
            SecurityMode mode;
            return cookie != null && Enum.TryParse(cookie.Value, true, out mode) ? mode : SecurityMode.Public;
        }

        /// <summary>The licence regime of a repository's server as its configuration records it.</summary>
        public static LicenseRegime GetLFSLicenseType(IRepositoryConfiguration config)
        {
            if (!config.HasClassicLicenseRegimeValue)
            {
                return LicenseRegime.NotSpecified;
            }
            return config.IsClassicLicenseRegime ? LicenseRegime.Enterprise : LicenseRegime.Named;
        }

        /// <summary>
        /// Sets the language of the current session's connection to a repository, when it is
        /// signed in and the language is a known culture.
        /// </summary>
        public static bool SetSessionLanguage(string repositoryName, string language)
        {
            try
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(language);
                HttpSessionState session = HttpContext.Current.Session;
                if (string.IsNullOrEmpty(repositoryName) || !IsLoggedIn(repositoryName, session))
                {
                    return false;
                }
                ((Session)GetRepositoryHelper(session, repositoryName).Session).Locale = culture;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return false;
            }
        }

        /// <summary>The repository sessions of a web app session, serialized (null when it has none).</summary>
        public static byte[] GetSerializedSessions(string sessionId)
        {
            WebAccessSession waSession = WebAccessSession.GetExistingSessionObject(sessionId);
            if (waSession == null)
            {
                return null;
            }
            List<ISession> sessions = waSession.ConnectionManager.GetAllLoggedInRepos().Select(r => r.Session).ToList();
            if (sessions.Count == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, sessions);
                return stream.ToArray();
            }
        }

        /// <summary>Closes the repository sessions that GetSerializedSessions gave; never throws.</summary>
        public static void LogoutSerializedSessions(byte[] serializedSessionObjects)
        {
            if (serializedSessionObjects == null)
            {
                return;
            }
            try
            {
                BinaryFormatter formatter = new BinaryFormatter { Binder = new ValidSerializationBinder() };
                List<ISession> sessions = (List<ISession>)formatter.Deserialize(new MemoryStream(serializedSessionObjects));
                foreach (ISession session in sessions)
                {
                    try
                    {
                        ((Session)session).Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>Signs a web app session out of every repository.</summary>
        public static void LogoutSession(string sessionId)
        {
            WebAccessSession.LogoutSession(sessionId, null);
        }

        /// <summary>Releases the WOPI locks the user holds in the repository (before signing out of it).</summary>
        public void ClearWopiLocks(string repositoryName)
        {
            WARepository repo = GetRepositoryByName(repositoryName, false);
            if (repo != null && IsLoggedIn(repo))
            {
                Obnevio.Integration.Wopi.WopiLockApi.ReleaseAllLocks(new Wopi.WopiUtil(this, repo));
            }
        }

        /// <summary>
        /// Signs in to the repository with these credentials and closes the session at once:
        /// throws when the repository refuses them (nothing else is done with the session).
        /// </summary>
        public static void TestConnection(Obnevio.RepositoryAccess.Repository repository, string userName, string password, bool secure)
        {
            Session session = new Session();
            session.LogIn(userName, password, new RepositoryRegistration(repository.GetServer().Name, repository.Name));
            session.Close();
        }
    }
}
