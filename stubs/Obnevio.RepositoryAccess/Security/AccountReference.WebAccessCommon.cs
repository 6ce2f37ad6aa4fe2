// Stand-in for the repository client SDK: account references by name, and the kinds of SID.
using System;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountReference : IAccountReference
    {
        /// <summary>The repository account of that name; throws ObjectNotFoundException when there is none.</summary>
        public AccountReference(string accountName, ISession session)
            : this(FindSid(accountName, session), session)
        {
        }

        private static SecurityIdentifier FindSid(string accountName, ISession session)
        {
            Session s = Entries.Of(session);
            string sid = s.Store.Read(data => data.Accounts
                .Where(a => string.Equals(a.Name, accountName, StringComparison.OrdinalIgnoreCase))
                .Select(a => a.Sid).FirstOrDefault());
            if (sid == null)
                throw new ObjectNotFoundException("Account " + accountName + " not found.");
            return new SecurityIdentifier(sid);
        }

        /// <summary>True for the SIDs of the repository's own accounts.</summary>
        public static bool IsAccountSid(SecurityIdentifier sid)
        {
            return sid.Value.StartsWith("S-1-9-1-");
        }
    }
}
