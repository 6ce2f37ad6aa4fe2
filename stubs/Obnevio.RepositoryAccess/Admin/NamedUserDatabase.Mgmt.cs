// Stand-in for the repository client SDK: registering named users on the server (repository users hold a full licence while enabled; other accounts as registered).
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Admin
{
    public partial class NamedUserDatabase
    {
        public static NamedUserDatabase GetFromServerInstance(Server server)
        {
            return new NamedUserDatabase(server.Session);
        }

        /// <summary>The named user of the SID, or null when it holds no licence.</summary>
        public NamedUser GetNamedUser(SecurityIdentifier sid)
        {
            return m_session.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid.Value);
                TrusteeExtraRecord x2;
                NamedUserStatus status = data.TrusteeExtras.TryGetValue(sid.Value, out x2) ? (NamedUserStatus)x2.NamedUserStatus : NamedUserStatus.None;
                if (status == NamedUserStatus.None && a != null && a.IsUser && !a.IsDisabled && a.Sid.StartsWith(RepositoryStore.LocalSidPrefix))
                    status = NamedUserStatus.Full;
                return status == NamedUserStatus.None ? null : new NamedUser(a != null ? a.Name : sid.Value, sid) { Status = status };
            });
        }

        public void RegisterNamedUser(string name, SecurityIdentifier sid, NamedUserStatus status)
        {
            SetStatus(sid, status);
        }

        public void UpdateNamedUser(SecurityIdentifier sid, NamedUserStatus status)
        {
            SetStatus(sid, status);
        }

        public void UnregisterNamedUser(SecurityIdentifier sid)
        {
            SetStatus(sid, NamedUserStatus.None);
        }

        private void SetStatus(SecurityIdentifier sid, NamedUserStatus status)
        {
            Session s = m_session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.Administrator) == 0)
                    throw new AccessDeniedException("Named users are registered by a server administrator.");
                data.ExtraOf(sid.Value).NamedUserStatus = (int)status;
            });
        }
    }
}
