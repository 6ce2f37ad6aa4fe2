using System;
using System.Collections.Concurrent;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Account names of SIDs, looked up once per repository and kept for the life of the process.
    /// </summary>
    public static class AccountNameCache
    {
        private static readonly ConcurrentDictionary<string, string> s_names = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string Lookup(SecurityIdentifier sid, WARepository repo)
        {
            return s_names.GetOrAdd(repo.Name + "|" + sid.Value, key => repo.GetAccountReference(sid).AccountName);
        }

        public static string Lookup(LFSecurityIdentifier sid, WARepository repo)
        {
            return Lookup(sid.ConvertToIdentityReference(), repo);
        }

        public static string Lookup(AccountReference account, WARepository repo)
        {
            return s_names.GetOrAdd(repo.Name + "|" + account.ToSecurityIdentifier().Value, key => account.AccountName);
        }
    }
}
