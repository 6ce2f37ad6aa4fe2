using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The same repository connection on the older repository API (LFSO91Lib), for the files
    /// written on it: its database object works on this connection's session.
    /// </summary>
    public partial class WARepository
    {
        [System.NonSerialized]
        private LFSO91Lib.LFDatabase m_database;
        [System.NonSerialized]
        private ISession m_databaseSession;

        /// <summary>The connection's database on the older API; throws ConnectionException when not signed in.</summary>
        public LFSO91Lib.LFDatabase Database
        {
            get
            {
                ISession session = Session;
                if (m_database == null || !ReferenceEquals(m_databaseSession, session))
                {
                    m_database = new LFSO91Lib.LFConnection((Obnevio.RepositoryAccess.Session)session).Database;
                    m_databaseSession = session;
                }
                return m_database;
            }
        }

        /// <summary>All attributes of a trustee of this repository; timeout, a cache time, is not used by the older API either.</summary>
        public LFSO91Lib.LFTrusteeAttributes GetTrusteeAttributesBySid(string sid, int timeout)
        {
            return Database.GetTrusteeAttributesBySidEx(sid, "", timeout);
        }

        public static implicit operator LFSO91Lib.LFDatabase(WARepository repo)
        {
            return repo == null ? null : repo.Database;
        }
    }
}
