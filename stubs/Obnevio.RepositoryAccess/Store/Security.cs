// Stand-in for the repository server's security: group membership, privileges and effective entry rights.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    internal static class Security
    {
        /// <summary>The account's own SID, every group holding it (directly or through groups), and Everyone.</summary>
        public static HashSet<string> SidsOf(StoreData data, string sid)
        {
            var sids = new HashSet<string> { sid, RepositoryStore.EveryoneSid };
            bool grown = true;
            while (grown)
            {
                grown = false;
                foreach (AccountRecord g in data.Accounts)
                    if (!g.IsUser && !sids.Contains(g.Sid) && g.Members.Any(sids.Contains))
                        grown = sids.Add(g.Sid) || grown;
            }
            return sids;
        }

        public static int PrivilegesOf(StoreData data, HashSet<string> sids)
        {
            int p = 0;
            foreach (AccountRecord a in data.Accounts)
                if (sids.Contains(a.Sid))
                    p |= a.Privileges;
            return p;
        }

        /// <summary>
        /// The entry's own access control entries and those of its ancestors whose scope reaches it, up to
        /// the first entry that does not inherit; denials win. An account holding the EntryAccess
        /// privilege has every right.
        /// </summary>
        public static int EffectiveRights(StoreData data, EntryRecord entry, HashSet<string> sids)
        {
            if ((PrivilegesOf(data, sids) & (int)Privileges.EntryAccess) != 0)
                return (int)EntryRights.AllAccessRights;
            int allow = 0, deny = 0;
            EntryRecord e = entry;
            int levelsUp = 0;
            while (e != null)
            {
                foreach (AceRecord ace in e.Acl)
                {
                    if (EntryAccessRule.Applies(ace.EffectiveScope, levelsUp, entry.Type) && sids.Contains(ace.Sid))
                    {
                        allow |= ace.Allow;
                        deny |= ace.Deny;
                    }
                }
                if (!e.InheritAcl)
                    break;
                levelsUp++;
                EntryRecord parent;
                e = (e.ParentId != 0 && e.ParentId != e.Id && data.Entries.TryGetValue(e.ParentId, out parent)) ? parent : null;
            }
            return allow & ~deny & (int)EntryRights.AllAccessRights;
        }
    }
}
