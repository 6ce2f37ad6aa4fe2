// Stand-in for the repository server: entry lookups, paths, names and rights shared by the entry classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    internal static class Entries
    {
        public static Session Of(ISession session)
        {
            var s = session as Session;
            if (s == null)
                throw new NotConnectedException("The session is not connected to the repository.");
            return s;
        }

        public static EntryRecord Get(StoreData data, int id)
        {
            EntryRecord e;
            if (!data.Entries.TryGetValue(id, out e))
                throw new ObjectNotFoundException("Entry " + id + " not found.");
            return e;
        }

        /// <summary>The entry, if the session may at least browse it.</summary>
        public static EntryRecord GetVisible(StoreData data, Session session, int id)
        {
            EntryRecord e = Get(data, id);
            if (!Has(data, session, e, EntryRights.Browse))
                throw new ObjectNotFoundException("Entry " + id + " not found.");
            return e;
        }

        public static bool Has(StoreData data, Session session, EntryRecord e, EntryRights right)
        {
            return ((EntryRights)Security.EffectiveRights(data, e, session.GetSids(data)) & right) == right;
        }

        public static void Demand(StoreData data, Session session, EntryRecord e, EntryRights right)
        {
            if (!Has(data, session, e, right))
                throw new AccessDeniedException("Access denied to entry " + e.Id + ".");
        }

        public static string PathOf(StoreData data, EntryRecord e)
        {
            var names = new List<string>();
            while (e != null && e.Id != RepositoryStore.RootFolderId)
            {
                names.Insert(0, e.Name);
                EntryRecord parent;
                e = data.Entries.TryGetValue(e.ParentId, out parent) ? parent : null;
            }
            return "\\" + string.Join("\\", names);
        }

        public static IEnumerable<EntryRecord> Children(StoreData data, int folderId)
        {
            return data.Entries.Values.Where(e => e.ParentId == folderId && e.Id != folderId);
        }

        public static IEnumerable<EntryRecord> Descendants(StoreData data, int folderId)
        {
            foreach (EntryRecord child in Children(data, folderId).ToList())
            {
                yield return child;
                if (child.Type == EntryType.Folder || child.Type == EntryType.RecordSeries)
                    foreach (EntryRecord d in Descendants(data, child.Id))
                        yield return d;
            }
        }

        /// <summary>A free name in the folder: with a taken name, "name (2)", "name (3)" and so on, or an error.</summary>
        public static string FreeName(StoreData data, int parentId, string name, EntryNameOption option, int exceptId)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(new[] { '\\', '/', '*', '?', '"', '<', '>', '|', ':' }) >= 0)
                throw new ObnevioRepositoryException("Invalid entry name: " + name, 11);
            Func<string, bool> taken = n => Children(data, parentId).Any(c => c.Id != exceptId && string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
            if (!taken(name))
                return name;
            if (option == EntryNameOption.None)
                throw new ObjectExistsException("An entry named " + name + " already exists.");
            for (int i = 2; ; i++)
            {
                string candidate = string.Format("{0} ({1})", name, i);
                if (!taken(candidate))
                    return candidate;
            }
        }

        public static EntryRecord Create(StoreData data, Session session, int parentId, string name, EntryType type, EntryNameOption option)
        {
            EntryRecord parent = GetVisible(data, session, parentId);
            if (parent.Type != EntryType.Folder && parent.Type != EntryType.RecordSeries)
                throw new ObnevioRepositoryException("Entry " + parentId + " is not a folder.", 12);
            Demand(data, session, parent, type == EntryType.Folder || type == EntryType.RecordSeries ? EntryRights.CrF : EntryRights.CrD);
            DateTime now = DateTime.UtcNow;
            string sid = session.GetAccount(data).Sid;
            var e = new EntryRecord
            {
                Id = data.NextId++,
                Name = FreeName(data, parentId, name, option, 0),
                ParentId = parentId,
                Type = type,
                Created = now,
                Modified = now,
                CreatorSid = sid,
                ModifierSid = sid,
                Uuid = Guid.NewGuid().ToString(),
            };
            data.Entries[e.Id] = e;
            RecordRules.FileRecords(data, e.Id);
            return e;
        }

        public static string AccountName(StoreData data, string sid)
        {
            AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid);
            return a != null ? a.Name : sid ?? "";
        }
    }
}
