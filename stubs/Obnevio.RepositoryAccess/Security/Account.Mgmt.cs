// Stand-in for the repository client SDK: creating, finding by name and deleting repository accounts.
using System;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Account
    {
        public static AccountInfo Create(AccountInfo account, bool unused, ISession session)
        {
            account.Session = Entries.Of(session);
            account.Save();
            return GetInfo(account.Sid, session);
        }

        public static AccountInfo GetInfo(string accountName, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => string.Equals(x.Name, accountName, StringComparison.OrdinalIgnoreCase));
                if (a == null)
                    throw new ObjectNotFoundException("Account " + accountName + " not found.");
                return Info(data, a, s);
            });
        }

        /// <summary>Deletes a repository user or group; it leaves the groups it was in. Needs the trustee privilege.</summary>
        public static void Delete(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Deleting accounts needs the trustee privilege.");
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid.Value);
                if (a == null)
                    throw new ObjectNotFoundException("Account " + sid + " not found.");
                if (a.Sid == s.GetAccount(data).Sid || a.Sid == RepositoryStore.EveryoneSid)
                    throw new InvalidOperationException("The account " + a.Name + " cannot be deleted.");
                data.Accounts.Remove(a);
                data.TrusteeExtras.Remove(a.Sid);
                data.TrusteeAttributes.Remove(a.Sid);
                foreach (AccountRecord g in data.Accounts)
                    g.Members.Remove(a.Sid);
            });
        }

        public static void Delete(LFSecurityIdentifier sid, ISession session)
        {
            Delete(sid.ConvertToIdentityReference(), session);
        }
    }
}
