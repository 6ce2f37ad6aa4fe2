// Stand-in for the repository client SDK: the recycle bin, where deleted entries wait to be restored or purged.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class RecycleBin
    {
        internal static void Recycle(StoreData data, Session session, int entryId)
        {
            if (entryId == RepositoryStore.RootFolderId)
                throw new AccessDeniedException("The root folder cannot be deleted.");
            EntryRecord e = Entries.GetVisible(data, session, entryId);
            Entries.Demand(data, session, e, EntryRights.Del);
            var subtree = new List<EntryRecord> { e };
            subtree.AddRange(Entries.Descendants(data, e.Id));
            EntryRecord parent;
            data.Entries.TryGetValue(e.ParentId, out parent);
            data.RecycleBin.Add(new RecycledRecord
            {
                Id = data.NextRecycleId++,
                EntryId = e.Id,
                Name = e.Name,
                EntryType = e.Type,
                ParentId = e.ParentId,
                ParentPath = parent != null ? Entries.PathOf(data, parent) : "\\",
                Deleted = DateTime.UtcNow,
                Created = e.Created,
                DeleterSid = session.GetAccount(data).Sid,
                PageCount = e.Pages.Count,
                FileSize = e.Edoc != null ? e.Edoc.Size : 0,
                Extension = e.Edoc != null ? e.Edoc.Extension : "",
                Entries = subtree,
            });
            foreach (EntryRecord x in subtree)
                data.Entries.Remove(x.Id);
        }

        /// <summary>The deleted entries, sorted by the column.</summary>
        public static RecycleBinListing GetListing(RecycleBinColumn sortColumn, SortDirection direction, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                var rows = data.RecycleBin.Select(r => new RecycleBinListingRow(s, r, Entries.AccountName(data, r.DeleterSid))).ToList();
                Func<RecycleBinListingRow, object> key;
                switch (sortColumn)
                {
                    case RecycleBinColumn.DELETEDDATETIME: key = r => r.DeletedTime; break;
                    case RecycleBinColumn.CREATEDDATETIME: key = r => r.CreatedTime; break;
                    case RecycleBinColumn.DELETERNAME: key = r => r.DeleterName; break;
                    case RecycleBinColumn.PARENTPATH: key = r => r.ParentPath; break;
                    case RecycleBinColumn.PAGECOUNT: key = r => r.PageCount; break;
                    case RecycleBinColumn.FILESIZE: key = r => r.FileSize; break;
                    case RecycleBinColumn.ID: key = r => r.EntryId; break;
                    default: key = r => r.Name; break;
                }
                rows = (direction == SortDirection.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key)).ToList();
                return new RecycleBinListing(rows);
            });
        }

        internal static void Restore(Session session, int recycleId, string targetPath)
        {
            session.Store.Write(data =>
            {
                RecycledRecord r = data.RecycleBin.FirstOrDefault(x => x.Id == recycleId);
                if (r == null)
                    throw new ObjectNotFoundException("Recycle bin item " + recycleId + " not found.");
                int parentId = r.ParentId;
                if (!string.IsNullOrEmpty(targetPath))
                    parentId = data.Entries.Values.First(e => Entries.PathOf(data, e).Equals(targetPath.TrimEnd('\\').Length == 0 ? "\\" : targetPath.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase)).Id;
                if (!data.Entries.ContainsKey(parentId))
                    throw new ObjectNotFoundException("The folder to restore into no longer exists.");
                Entries.Demand(data, session, data.Entries[parentId], EntryRights.CrD);
                EntryRecord top = r.Entries[0];
                top.ParentId = parentId;
                top.Name = Entries.FreeName(data, parentId, top.Name, EntryNameOption.AutoRename, top.Id);
                foreach (EntryRecord x in r.Entries)
                    data.Entries[x.Id] = x;
                data.RecycleBin.Remove(r);
            });
            session.Store.Audit(session.UserName, "RestoreEntry", 0, recycleId.ToString());
        }

        internal static void Purge(Session session, int recycleId)
        {
            RecycledRecord purged = session.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, session.GetSids(data)) & (int)Privileges.PurgeDeletedEntries) == 0)
                    throw new AccessDeniedException("Purging needs the purge privilege.");
                RecycledRecord r = data.RecycleBin.FirstOrDefault(x => x.Id == recycleId);
                if (r == null)
                    throw new ObjectNotFoundException("Recycle bin item " + recycleId + " not found.");
                data.RecycleBin.Remove(r);
                return r;
            });
            foreach (EntryRecord x in purged.Entries)
            {
                string dir = session.Store.ContentFolder(x.Id);
                if (System.IO.Directory.Exists(dir))
                    System.IO.Directory.Delete(dir, true);
            }
            session.Store.Audit(session.UserName, "PurgeEntry", purged.EntryId, purged.Name);
        }
    }
}
