using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository connections of one web app session, by repository name. A repository is
    /// one of those named in the web app's configuration; its object exists before sign-in
    /// (connected, not logged in) and carries the repository session once LoginCredentials
    /// succeeds.
    /// </summary>
    public partial class ConnectionManager
    {
        private readonly WebAccessSession m_waSession;
        private readonly ConcurrentDictionary<string, WARepository> m_repositories =
            new ConcurrentDictionary<string, WARepository>(StringComparer.OrdinalIgnoreCase);

        public ConnectionManager(WebAccessSession waSession)
        {
            m_waSession = waSession;
        }

        /// <summary>Reads the web app's configuration at start, so a broken settings file shows up at once.</summary>
        public static void Initialize()
        {
            WAConfigHelper.GetConfiguration();
        }

        public static ConnectionManager GetConnectionManager(HttpSessionState session)
        {
            return WebAccessSession.GetSessionObject(session).ConnectionManager;
        }

        /// <summary>The signed-in repository of that name; throws ConnectionException when it is not signed in.</summary>
        public static WARepository GetRepositoryHelper(HttpSessionState session, string repositoryName)
        {
            return GetRepositoryHelper(WebAccessSession.GetSessionObject(session), repositoryName);
        }

        public static WARepository GetRepositoryHelper(WebAccessSession waSession, string repositoryName)
        {
            WARepository repo = waSession.ConnectionManager.GetRepositoryByName(repositoryName, false);
            repo.CheckConnected();
            return repo;
        }

        /// <summary>The settings of the session's user in a signed-in repository.</summary>
        public static WAUserSettings GetSettingsHelper(WebAccessSession waSession, string repositoryName)
        {
            WARepository repo = GetRepositoryHelper(waSession, repositoryName);
            return repo.SettingsCache.GetUserSettings(repo, true);
        }

        public WAUserSettings GetUserSettings(WARepository repo, bool useCache = true)
        {
            return repo.SettingsCache.GetUserSettings(repo, useCache);
        }

        /// <summary>The configured repository of that name (case ignored); throws ArgumentException for another name.</summary>
        public static IRepositoryConfiguration GetRepositoryConfiguration(string repositoryName)
        {
            IRepositoryConfiguration config;
            if (string.IsNullOrEmpty(repositoryName) || !IConfiguration.TryRetrieveRepositoryConfiguration(repositoryName, out config))
            {
                throw new ArgumentException("Invalid repository name");
            }
            return config;
        }

        /// <summary>
        /// The session's object for a configured repository, signed in or not; made on first use.
        /// With verifyRepositoryNameMatch the name must be spelled as configured.
        /// </summary>
        public WARepository GetRepositoryByName(string repositoryName, bool verifyRepositoryNameMatch = true)
        {
            IRepositoryConfiguration config = GetRepositoryConfiguration(repositoryName);
            if (verifyRepositoryNameMatch && !string.Equals(config.RepositoryName, repositoryName, StringComparison.Ordinal))
            {
                throw new ArgumentException("Invalid repository name");
            }
            return m_repositories.GetOrAdd(config.RepositoryName, unused => NewRepository(config));
        }

        /// <summary>A new, not signed-in object for a configured repository, to sign in with.</summary>
        public WARepository GetNewRepositoryByName(string repositoryName)
        {
            return NewRepository(GetRepositoryConfiguration(repositoryName));
        }

        private WARepository NewRepository(IRepositoryConfiguration config)
        {
            return new WARepository(null, new RepositoryRegistration(config.ServerName, config.RepositoryName), m_waSession.SessionID, false);
        }

        /// <summary>
        /// Signs in to the repository with a user name and password. False when the repository
        /// refuses the credentials or the configuration does not let that user in; on success the
        /// repository becomes this session's signed-in connection (replacing one signed in
        /// before). The web app's licence must allow a connection to the repository's server, or
        /// LicenseException is thrown and the new session is closed.
        /// </summary>
        public bool LoginCredentials(WARepository repo, string userName, string password, HttpRequest request, HttpResponse response)
        {
            if (!Configuration.UserAllowed(repo.Name, userName))
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Sign-in to {0} refused by the repository's account list: {1}", repo.Name, userName);
                return false;
            }
            Session session = new Session();
            try
            {
                session.LogIn(userName, password, repo.RepoReg);
            }
            catch (AccessDeniedException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Sign-in to {0} failed for {1}: {2}", repo.Name, userName, ex.Message);
                return false;
            }
            try
            {
                License.GetLicense().CheckConnection(session.Repository);
            }
            catch
            {
                session.Close();
                throw;
            }
            repo.Session = session;
            m_waSession.CurrentTrusteeSID = session.UserIdentity.Value;
            WebAccessSessionInfo.GetCachedSessionInfo(m_waSession.SessionID).LoggedInRepository = repo.Name;
            WARepository previous = null;
            m_repositories.AddOrUpdate(repo.Name, repo, (name, old) => { previous = old; return repo; });
            if (previous != null && !ReferenceEquals(previous, repo))
            {
                previous.Destroy();
            }
            return true;
        }

        /// <summary>Whether the session of that session state is signed in to the repository of that name.</summary>
        public static bool IsLoggedIn(string repositoryName, HttpSessionState session)
        {
            WARepository repo;
            return GetConnectionManager(session).m_repositories.TryGetValue(repositoryName, out repo) && IsLoggedIn(repo);
        }

        public static bool IsLoggedIn(WARepository repo)
        {
            return repo != null && !repo.IsNullSession() && repo.SessionAdapter.IsConnected;
        }

        public static bool IsLoggedIn(Repository repo)
        {
            return repo != null && IsLoggedIn(repo.DB);
        }

        public static bool IsLoggedIn(LFSO91Lib.LFDatabase db)
        {
            return db != null && !db.CurrentConnection.get_IsTerminatedEx(false);
        }

        /// <summary>The name of the repository the session signed in to last, else of the first one it is signed in to; empty when none.</summary>
        public string GetLoggedInRepositoryName()
        {
            string name = WebAccessSessionInfo.GetCachedSessionInfo(m_waSession.SessionID).LoggedInRepository;
            WARepository repo;
            if (!string.IsNullOrEmpty(name) && m_repositories.TryGetValue(name, out repo) && IsLoggedIn(repo))
            {
                return repo.Name;
            }
            repo = GetFirstLoggedInRepo();
            return repo == null ? "" : repo.Name;
        }

        /// <summary>The repository the session signed in to last; throws ConnectionException when it is signed in to none.</summary>
        public WARepository GetLoggedInRepository()
        {
            string name = GetLoggedInRepositoryName();
            if (string.IsNullOrEmpty(name))
            {
                throw new ConnectionException(name);
            }
            return GetRepositoryHelper(m_waSession, name);
        }

        public WARepository GetFirstLoggedInRepo()
        {
            return m_repositories.Values.FirstOrDefault(IsLoggedIn);
        }

        public List<WARepository> GetAllLoggedInRepos()
        {
            return m_repositories.Values.Where(IsLoggedIn).ToList();
        }

        public int ConnectedRepositoryCount()
        {
            return GetAllLoggedInRepos().Count;
        }

        /// <summary>Signs out of one repository: its session is closed and its object forgotten.</summary>
        public void Disconnect(string repositoryName)
        {
            WARepository repo;
            if (m_repositories.TryRemove(repositoryName, out repo))
            {
                repo.Destroy();
            }
        }

        /// <summary>Signs out of every repository of the session.</summary>
        public void Disconnect()
        {
            foreach (string name in m_repositories.Keys.ToList())
            {
                Disconnect(name);
            }
        }

        /// <summary>A signed-in repository on the older repository API (LFSO91Lib), on the same session.</summary>
        public Repository GetRepositoryByNameEx(string repositoryName, bool verifyRepositoryNameMatch = true)
        {
            WARepository repo = GetRepositoryByName(repositoryName, verifyRepositoryNameMatch);
            return new Repository(repo.Database);
        }

        /// <summary>The repository the session signed in to last, on the older repository API.</summary>
        public Repository GetLoggedInRepositoryEx()
        {
            return new Repository(GetLoggedInRepository().Database);
        }

        public Repository GetLoggedInRepositoryEx(HttpSessionState session)
        {
            return GetLoggedInRepositoryEx();
        }

        /// <summary>The settings of the session's user in a repository on the older API.</summary>
        public UserSettings.UserSettings GetUserSettings(LFSO91Lib.LFDatabase db)
        {
            return UserSettings.UserSettings.GetUserSettings(db, m_waSession);
        }

        public UserSettings.UserSettings GetUserSettings(LFSO91Lib.LFDatabase db, WebAccessSession waSession)
        {
            return UserSettings.UserSettings.GetUserSettings(db, waSession);
        }

        public UserSettings.UserSettings GetUserSettings(Repository repo)
        {
            return GetUserSettings(repo.DB);
        }

        public UserSettings.UserSettings GetLoggedInUserSettings()
        {
            return GetUserSettings(GetLoggedInRepository().Database);
        }

        /// <summary>Forgets the repository connections of a session that ended.</summary>
        public static void ClearLoggedinRepositoryCache(string sessionId)
        {
            WebAccessSession.LogoutSession(sessionId, null);
        }

        private static readonly ConcurrentDictionary<string, KeyValuePair<string, string>> s_sharedConnections =
            new ConcurrentDictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// Runs an action on the older API's connection of a repository. When the repository
        /// reports the connection lost, the repository's connection is fetched anew (once, for
        /// all requests waiting on it) and the action runs again.
        /// </summary>
        public static void RunActionWithReconnect(Repository repository, HttpContext context, Action action)
        {
            try
            {
                action();
            }
            catch (NoConnectionException ex)
            {
                Logger.LogInformationalException(ex);
                repository.TryReconnect(repository.ClearCache);
                action();
            }
        }

        /// <summary>
        /// Runs a task on a signed-in repository's connection. When the repository reports the
        /// connection lost while the session is still signed in to it, the task runs once more;
        /// otherwise the lost connection is reported as such (ConnectionException).
        /// </summary>
        public static async System.Threading.Tasks.Task RunTaskWithReconnect(string repositoryName, HttpContext context, Func<System.Threading.Tasks.Task> task)
        {
            try
            {
                await task();
                return;
            }
            catch (NoConnectionException ex)
            {
                Logger.LogInformationalException(ex);
                if (!IsLoggedIn(repositoryName, context.Session))
                {
                    throw new ConnectionException(repositoryName);
                }
            }
            await task();
        }

        /// <summary>
        /// A key by which another session (a WOPI client, a desktop tool) may join this session's
        /// connection to the repository; the same key while the connection lasts.
        /// </summary>
        public string MakeAvailableForSharing(WARepository repo)
        {
            string connection = ((Session)repo.Session).SerializeToLFConnectionString();
            foreach (KeyValuePair<string, KeyValuePair<string, string>> shared in s_sharedConnections)
            {
                if (shared.Value.Key == repo.Name && shared.Value.Value == connection)
                    return shared.Key;
            }
            string key = Guid.NewGuid().ToString("N");
            s_sharedConnections[key] = new KeyValuePair<string, string>(repo.Name, connection);
            return key;
        }

        /// <summary>
        /// Signs this session in to the repository on the connection another session made
        /// available under the sharing key (for the user given, when one is given). False for an
        /// unknown key or another user, or when the repository's configuration does not allow
        /// sharing; the licence check runs as at sign-in.
        /// </summary>
        public bool ShareConnection(string repositoryName, string userName, string sharingKey, IRepositoryConfiguration config, bool verifyRepositoryNameMatch)
        {
            KeyValuePair<string, string> shared;
            if (!(config ?? GetRepositoryConfiguration(repositoryName)).AllowConnectionSharing || string.IsNullOrEmpty(sharingKey) || !s_sharedConnections.TryGetValue(sharingKey, out shared) || shared.Key != repositoryName)
                return false;
            Session session;
            try
            {
                session = Session.CreateFromSerializedLFConnectionString(shared.Value);
            }
            catch (NoConnectionException)
            {
                s_sharedConnections.TryRemove(sharingKey, out shared);
                return false;
            }
            if (!string.IsNullOrEmpty(userName) && !string.Equals(userName, session.UserName, StringComparison.OrdinalIgnoreCase))
                return false;
            License.GetLicense().CheckConnection(session.Repository);
            WARepository repo = GetRepositoryByName(repositoryName, verifyRepositoryNameMatch);
            repo.Session = session;
            m_waSession.CurrentTrusteeSID = session.UserIdentity.Value;
            WebAccessSessionInfo.GetCachedSessionInfo(m_waSession.SessionID).LoggedInRepository = repo.Name;
            m_repositories[repo.Name] = repo;
            return true;
        }

        /// <summary>The repository session of a signed-in repository.</summary>
        public static Session GetSessionHelper(WebAccessSession waSession, string repositoryName)
        {
            return (Session)GetRepositoryHelper(waSession, repositoryName).Session;
        }

        /// <summary>The repository connections signed in, over every session of the web app.</summary>
        public static int ConnectionCount
        {
            get { return WebAccessSession.AllSessions.Sum(s => s.ConnectionManager.ConnectedRepositoryCount()); }
        }

        /// <summary>The repository the session (or, with null, the current request's session) signed in to last.</summary>
        public static WARepository GetLoggedInRepositoryHelper(HttpSessionState session)
        {
            WebAccessSession waSession = session == null ? WebAccessSession.GetSessionObject() : WebAccessSession.GetSessionObject(session);
            return waSession.ConnectionManager.GetLoggedInRepository();
        }
    }
}
