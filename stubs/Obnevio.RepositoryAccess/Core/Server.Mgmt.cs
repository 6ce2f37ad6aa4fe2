// Stand-in for the repository client SDK: the server's licence regime and administrator check, and its disposal.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Server : IDisposable
    {
        private Session m_session;

        /// <summary>The store's setting "LicenseRegime", else Named (every enabled repository user holds a named licence).</summary>
        public LicenseRegime LicenseRegime
        {
            get
            {
                m_store.Read(data => 0);
                string regime;
                LicenseRegime value;
                return m_store.Settings.TryGetValue("LicenseRegime", out regime) && Enum.TryParse(regime, out value) ? value : LicenseRegime.Named;
            }
        }

        /// <summary>True when the server was reached through a session whose user is an administrator.</summary>
        public bool CheckHasAdministratorAccess()
        {
            return m_session != null && m_store.Read(data => (Security.PrivilegesOf(data, m_session.GetSids(data)) & (int)Privileges.Administrator) != 0);
        }

        internal Session Session
        {
            get { return m_session; }
        }

        public void Dispose()
        {
        }
    }
}
