// Stand-in for the repository client SDK: static entry operations (lookup, rights, delete).
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        public static EntryInfo GetEntryInfo(int entryId, ISession session)
        {
            Session s = Entries.Of(session);
            EntryRecord record = s.Store.Read(data => Entries.GetVisible(data, s, entryId));
            return EntryInfo.Wrap(record, s);
        }

        /// <summary>Looks an entry up by its full path, such as "\Folder\Document".</summary>
        public static EntryInfo GetEntryInfo(string path, ISession session)
        {
            Session s = Entries.Of(session);
            EntryRecord record = s.Store.Read(data =>
            {
                EntryRecord e = Entries.Get(data, RepositoryStore.RootFolderId);
                foreach (string name in (path ?? "").Split(new[] { '\\', '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    e = Entries.Children(data, e.Id).FirstOrDefault(c => string.Equals(c.Name, name, System.StringComparison.OrdinalIgnoreCase));
                    if (e == null)
                        throw new ObjectNotFoundException("Entry " + path + " not found.");
                }
                return Entries.GetVisible(data, s, e.Id);
            });
            return EntryInfo.Wrap(record, s);
        }

        public static bool TryGetEntryInfo(int entryId, ISession session, out EntryInfo entry)
        {
            try
            {
                entry = GetEntryInfo(entryId, session);
                return true;
            }
            catch (ObjectNotFoundException)
            {
                entry = null;
                return false;
            }
        }

        public static void Delete(int entryId, ISession session)
        {
            GetEntryInfo(entryId, session).Delete();
        }

        /// <summary>The rights the account (with its groups) has on the entry.</summary>
        public static EntryRights GetEffectiveRights(int entryId, SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => (EntryRights)Security.EffectiveRights(data, Entries.Get(data, entryId), Security.SidsOf(data, sid.Value)));
        }

        public static Dictionary<int, Dictionary<SecurityIdentifier, int>> BatchGetEffectiveRights(List<int> entryIds, List<SecurityIdentifier> sids, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => entryIds.Distinct().ToDictionary(id => id,
                id => sids.Distinct().ToDictionary(sid => sid, sid => Security.EffectiveRights(data, Entries.Get(data, id), Security.SidsOf(data, sid.Value)))));
        }

        public static Dictionary<int, Dictionary<AccountReference, int>> BatchGetEffectiveRights(List<int> entryIds, List<AccountReference> accounts, ISession session)
        {
            Dictionary<int, Dictionary<SecurityIdentifier, int>> bySid = BatchGetEffectiveRights(entryIds, accounts.Select(a => a.ToSecurityIdentifier()).ToList(), session);
            return bySid.ToDictionary(kv => kv.Key, kv => accounts.Distinct().ToDictionary(a => a, a => kv.Value[a.ToSecurityIdentifier()]));
        }
    }
}
