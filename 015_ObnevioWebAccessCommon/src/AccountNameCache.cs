using System;
using System.Collections.Concurrent;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The names of accounts by SID, as listings and dialogs show owners, signers and trustees;
    /// a SID that names no account shows as itself.
    /// </summary>
    public static class AccountNameCache
    {
        static readonly ConcurrentDictionary<string, string> s_names = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string Lookup(SecurityIdentifier sid, WARepository repo)
        {
            if (sid == null)
                return string.Empty;
            return s_names.GetOrAdd(repo.RepoReg.ServerName + "\\" + repo.Name + "\\" + sid.Value, key => Lookup(new AccountReference(sid, repo.Session), repo));
        }

        public static string Lookup(LFSecurityIdentifier sid, WARepository repo)
        {
            return sid == null ? string.Empty : Lookup(sid.ConvertToIdentityReference(), repo);
        }

        public static string Lookup(AccountReference account, WARepository repo)
        {
            if (account.ToSecurityIdentifier().Value == "S-1-1-0")
                return Obnevio.WebAccess.Resources.StringTable.GetString("EVERYONE");
            return string.IsNullOrEmpty(account.LdapFriendlyName) ? account.AccountName : account.LdapFriendlyName;
        }
    }
}
