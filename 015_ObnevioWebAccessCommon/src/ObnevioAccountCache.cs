using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Data;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository's own accounts (users and groups), read from its trustee table and kept per
    /// repository for a minute, for the trustee pickers, the security reports and the user count
    /// of the management page.
    /// </summary>
    public static class ObnevioAccountCache
    {
        class CachedAccounts
        {
            public DateTime Expires;
            public List<LFAccountInfo> Accounts;
        }

        static readonly Dictionary<string, CachedAccounts> s_caches = new Dictionary<string, CachedAccounts>(StringComparer.OrdinalIgnoreCase);
        static readonly object s_lock = new object();

        /// <summary>Reads the accounts again when they are older than a minute, or at once with forceUpdateCache.</summary>
        public static void UpdateCache(WARepository repo, bool forceUpdateCache = false)
        {
            GetAccounts(repo, forceUpdateCache);
        }

        private static List<LFAccountInfo> GetAccounts(WARepository repo, bool force)
        {
            string key = repo.RepoReg.ServerName + "\\" + repo.Name;
            lock (s_lock)
            {
                CachedAccounts cached;
                if (!force && s_caches.TryGetValue(key, out cached) && DateTime.Now < cached.Expires)
                    return cached.Accounts;
            }
            List<LFAccountInfo> accounts = ReadAccounts(repo);
            lock (s_lock)
            {
                s_caches[key] = new CachedAccounts { Expires = DateTime.Now.AddMinutes(1), Accounts = accounts };
            }
            return accounts;
        }

        /// <summary>The users and groups of the trustee table; names ending in "$" are the server's own accounts and are left out.</summary>
        private static List<LFAccountInfo> ReadAccounts(WARepository repo)
        {
            var accounts = new List<LFAccountInfo>();
            using (var connection = new LfConnection(repo.Session))
            {
                connection.Open();
                using (var command = new LfCommand("SELECT trustee_name, sid, type FROM LF.trustee WHERE trustee_id IS NOT NULL", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = (string)reader[0];
                        string type = (string)reader[2];
                        if (name.EndsWith("$") || (type != "U" && type != "G"))
                            continue;
                        accounts.Add(new LFAccountInfo { Name = name, Sid = new SecurityIdentifier((string)reader[1]), IsUser = type == "U" });
                    }
                }
            }
            return accounts.OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }

        public static IEnumerable<LFAccountInfo> EnumAll(WARepository repo, bool includeUsers, bool includeGroups, int count)
        {
            return Search(repo, includeUsers, includeGroups, null, false, 0, count);
        }

        /// <summary>
        /// The accounts whose name starts with (or, with startsWith false, contains) the search
        /// text, ignoring case; an empty text matches every account.
        /// </summary>
        public static IEnumerable<LFAccountInfo> Search(WARepository repo, bool includeUsers, bool includeGroups, string searchString, bool startsWith, int start, int count)
        {
            return GetAccounts(repo, false)
                .Where(a => a.IsUser ? includeUsers : includeGroups)
                .Where(a => string.IsNullOrEmpty(searchString)
                    || (startsWith ? a.Name.StartsWith(searchString, StringComparison.OrdinalIgnoreCase)
                                   : a.Name.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0))
                .Skip(start).Take(count).ToList();
        }

        /// <summary>The repository account of the SID; null when it is no repository account.</summary>
        public static LFAccountInfo LookupAccount(WARepository repo, SecurityIdentifier sid)
        {
            return GetAccounts(repo, false).FirstOrDefault(a => a.Sid == sid);
        }

        public static long GetCachedUserCount(WARepository repo)
        {
            return GetAccounts(repo, false).LongCount(a => a.IsUser);
        }
    }
}
