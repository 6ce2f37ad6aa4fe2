// Stand-in for the repository client SDK: the server's registrations of repository users as named users (kept with the user's record in the store).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Admin
{
    public class ObnevioNamedUserDatabase
    {
        private readonly Session m_session;

        private ObnevioNamedUserDatabase(Session session)
        {
            m_session = session;
        }

        public static ObnevioNamedUserDatabase GetFromServerInstance(Server server)
        {
            return new ObnevioNamedUserDatabase(server.Session);
        }

        public int ObnevioUserCount
        {
            get { return GetObnevioNamedUserCollection().Count; }
        }

        public List<ObnevioNamedUser> GetObnevioNamedUserCollection()
        {
            string repository = m_session.Repository.Name;
            return m_session.Store.Read(data => data.Accounts
                .Where(a => a.IsUser && a.Sid.StartsWith(RepositoryStore.LocalSidPrefix) && data.TrusteeExtras.ContainsKey(a.Sid) && data.TrusteeExtras[a.Sid].NamedUserStatus != 0)
                .Select(a => new ObnevioNamedUser(a.Name, repository, new SecurityIdentifier(a.Sid), (NamedUserStatus)data.TrusteeExtras[a.Sid].NamedUserStatus))
                .ToList());
        }

        public void RegisterObnevioNamedUser(string userName, string repositoryName, NamedUserStatus status)
        {
            Change(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.IsUser && string.Equals(x.Name, userName, StringComparison.OrdinalIgnoreCase));
                if (a == null)
                    throw new ObjectNotFoundException("User " + userName + " not found.");
                data.ExtraOf(a.Sid).NamedUserStatus = (int)status;
            });
        }

        public void UnregisterObnevioNamedUser(SecurityIdentifier sid)
        {
            Change(data => data.ExtraOf(sid.Value).NamedUserStatus = 0);
        }

        private void Change(Action<StoreData> change)
        {
            Session s = m_session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.Administrator) == 0)
                    throw new AccessDeniedException("Named users are registered by a server administrator.");
                change(data);
            });
        }
    }
}
