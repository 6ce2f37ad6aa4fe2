// Stand-in for the repository client SDK: a trustee's record by SID or name (repository accounts from the store; other SIDs as Windows accounts the store knows nothing more of).
using System;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        public static TrusteeInfo GetInfo(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            AccountRecord a = s.Store.Read(data => data.Accounts.FirstOrDefault(x => x.Sid == sid.Value));
            return a != null
                ? new TrusteeInfo(a.Name, sid, a.IsUser ? TrusteeType.LocalUser : TrusteeType.LocalGroup, a.IsUser).Load(s)
                : new TrusteeInfo(sid.Value, sid, TrusteeType.WindowsAccount, true).Load(s);
        }

        public static TrusteeInfo GetInfo(LFSecurityIdentifier sid, ISession session)
        {
            return GetInfo(sid.ToSid(), session);
        }

        public static TrusteeInfo GetInfo(string accountName, ISession session)
        {
            return GetInfo(new AccountReference(accountName, session).ToSecurityIdentifier(), session);
        }
    }
}
