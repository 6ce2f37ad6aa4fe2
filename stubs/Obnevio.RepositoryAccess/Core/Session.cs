// Stand-in for the repository client SDK: a logged-in session on a repository of the on-disk store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.ClientHelper;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    /// <summary>
    /// A session is logged in with LogIn against the repository's own accounts. It is serializable:
    /// a copy (made with BinaryFormatter in another process, or from the serialized connection
    /// string "Repository=NAME;Server=NAME;Session=TOKEN") goes on using the same session, which
    /// the store keeps until Close.
    /// </summary>
    [Serializable]
    public partial class Session : ISession, IDisposable
    {
        string m_repositoryName;
        string m_serverName;
        string m_token;
        string m_userName;
        string m_userSid;
        string m_culture = "en-US";
        Guid m_guid = Guid.NewGuid();

        public Session()
        {
        }

        /// <summary>Logs in with a repository account name and password.</summary>
        public void LogIn(string userName, string password, RepositoryRegistration repository)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            // The store holds a repository as its folder: a name it does not hold is no repository.
            if (!System.IO.Directory.Exists(StoreLocation.RepositoryFolder(repository.Name)))
                throw new ObjectNotFoundException("The repository " + repository.Name + " does not exist.");
            RepositoryStore store = RepositoryStore.Open(repository.Name);
            string token = Guid.NewGuid().ToString("N");
            AccountRecord account = store.Write(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.IsUser && string.Equals(x.Name, userName, StringComparison.OrdinalIgnoreCase));
                if (a == null || a.IsDisabled || !RepositoryStore.CheckPassword(a, password))
                    return null;
                data.Sessions[token] = new SessionRecord { Token = token, UserSid = a.Sid, UserName = a.Name, Created = DateTime.UtcNow, LastUsed = DateTime.UtcNow };
                return a;
            });
            if (account == null)
            {
                store.Audit(userName, "LogInFailed", 0, repository.Name);
                throw new AccessDeniedException("The user name or password is incorrect.");
            }
            m_repositoryName = repository.Name;
            m_serverName = repository.ServerName;
            m_token = token;
            m_userName = account.Name;
            m_userSid = account.Sid;
            store.Audit(m_userName, "LogIn", 0, repository.Name);
        }

        /// <summary>Opens a session from its serialized connection string (see SerializedConnectionString).</summary>
        public static Session CreateFromSerializedLFConnectionString(string connectionString)
        {
            SerializedConnectionString parsed = SerializedConnectionString.Parse(connectionString);
            string repositoryName = parsed.Repository, server = parsed.Server, token = parsed.SessionToken;
            var session = new Session { m_repositoryName = repositoryName, m_serverName = server ?? "localhost", m_token = token };
            SessionRecord record = session.Store.Read(data =>
            {
                SessionRecord r;
                return data.Sessions.TryGetValue(token, out r) ? r : null;
            });
            if (record == null)
                throw new NotConnectedException("The session is not connected to the repository.");
            session.m_userName = record.UserName;
            session.m_userSid = record.UserSid;
            return session;
        }

        internal RepositoryStore Store
        {
            get
            {
                if (m_repositoryName == null)
                    throw new NotConnectedException("The session is not connected to the repository.");
                return RepositoryStore.Open(m_repositoryName);
            }
        }

        internal string Token { get { return m_token; } }

        /// <summary>The string CreateFromSerializedLFConnectionString opens this session from.</summary>
        public string SerializeToLFConnectionString()
        {
            return new SerializedConnectionString(m_repositoryName, m_serverName, m_token).ToString();
        }

        internal string UserSidString { get { return m_userSid; } }

        /// <summary>The session's account, checked against the store; throws when the session ended.</summary>
        internal AccountRecord GetAccount(StoreData data)
        {
            SessionRecord record;
            if (m_token == null || !data.Sessions.TryGetValue(m_token, out record))
                throw new NotConnectedException("The session is not connected to the repository.");
            AccountRecord account = data.Accounts.FirstOrDefault(a => a.Sid == record.UserSid);
            if (account == null || account.IsDisabled)
                throw new NotConnectedException("The session is not connected to the repository.");
            return account;
        }

        /// <summary>The SIDs the session acts as: its user, the groups holding it, and Everyone.</summary>
        internal HashSet<string> GetSids(StoreData data)
        {
            return Security.SidsOf(data, GetAccount(data).Sid);
        }

        public Guid Guid { get { return m_guid; } }

        public bool IsConnected
        {
            get
            {
                if (m_token == null)
                    return false;
                try
                {
                    return Store.Read(data => data.Sessions.ContainsKey(m_token));
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool IsAuthenticated { get { return IsConnected; } }

        public bool KeepAlive { get; set; }

        public bool AutoReconnect { get; set; }

        public string UserName { get { return m_userName; } }

        public SecurityIdentifier UserSid { get { return m_userSid == null ? null : new SecurityIdentifier(m_userSid); } }

        public Repository Repository { get { return new Repository(this); } }

        public CultureInfo Locale
        {
            get { return CultureInfo.GetCultureInfo(m_culture); }
            set { m_culture = value.Name; }
        }

        public SessionLocale GetSessionLocale()
        {
            return new SessionLocale(this);
        }

        public FeatureRights FeatureRights
        {
            get { return (FeatureRights)Store.Read(data => GetAccount(data).FeatureRights); }
        }

        public Privileges Privileges
        {
            get { return (Privileges)Store.Read(data => Security.PrivilegesOf(data, GetSids(data))); }
        }

        public AuditClasses SuccessAuditMask
        {
            get { return (AuditClasses)Store.Read(data => GetAccount(data).SuccessAuditMask); }
        }

        public AuditClasses FailureAuditMask
        {
            get { return (AuditClasses)Store.Read(data => GetAccount(data).FailureAuditMask); }
        }

        /// <summary>The groups the session's user belongs to, Everyone included.</summary>
        public IReadOnlyCollection<SecurityIdentifier> GetGroupIdentities()
        {
            return Store.Read(data =>
            {
                string own = GetAccount(data).Sid;
                return GetSids(data).Where(s => s != own).Select(s => new SecurityIdentifier(s)).ToList().AsReadOnly();
            });
        }

        public WatermarkCollection GetWatermarks()
        {
            return new WatermarkCollection(Store.Read(data => GetAccount(data).Watermarks.ToList()));
        }

        /// <summary>The tags the session's user may assign or see.</summary>
        public TagInfoReader EnumAuthorizedTags()
        {
            return new TagInfoReader(Store.Read(data =>
            {
                AccountRecord account = GetAccount(data);
                bool all = (Security.PrivilegesOf(data, GetSids(data)) & (int)Privileges.TagAdmin) != 0;
                return data.Tags.Where(t => !t.IsSecure || all || account.Tags.Contains(t.Id)).Select(t => new TagInfo(t, this)).ToList();
            }));
        }

        /// <summary>Ends the session; copies of it in other processes end too.</summary>
        public void Close()
        {
            if (m_token == null)
                return;
            string token = m_token;
            Store.Write(data => { data.Sessions.Remove(token); });
            Store.Audit(m_userName, "LogOut", 0, m_repositoryName);
            m_token = null;
        }

        public void Dispose()
        {
        }
    }
}
