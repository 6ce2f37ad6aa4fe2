// Stand-in for the repository client SDK: the locks held on the repository's entries (persistent locks and check-outs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryLockListing : IEnumerable<EntryLockListingRow>, IDisposable
    {
        readonly List<EntryLockListingRow> m_rows;

        EntryLockListing(List<EntryLockListingRow> rows)
        {
            m_rows = rows;
        }

        /// <summary>The locks (the first argument, a starting entry, is 0 for the whole repository).</summary>
        public static EntryLockListing GetListing(int entryId, EntryLockListingSettings settings, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                var rows = new List<EntryLockListingRow>();
                foreach (PersistentLockRecord l in data.PersistentLocks.Values.Where(l => data.Entries.ContainsKey(l.EntryId)))
                    rows.Add(new EntryLockListingRow { EntryId = l.EntryId, EntryName = data.Entries[l.EntryId].Name, LockToken = l.Token, OwnerSid = l.OwnerSid, OwnerName = Entries.AccountName(data, l.OwnerSid), IsPersistent = true, CreationTime = l.Created, Comment = l.Comment });
                if (!settings.PersistentLocksOnly)
                    foreach (EntryRecord e in data.Entries.Values.Where(e => e.LockOwnerSid != null))
                        rows.Add(new EntryLockListingRow { EntryId = e.Id, EntryName = e.Name, LockToken = e.LockToken, OwnerSid = e.LockOwnerSid, OwnerName = Entries.AccountName(data, e.LockOwnerSid), IsPersistent = false, CreationTime = e.Modified, Comment = e.Comment });
                if (settings.IdentityReference != null)
                    rows = rows.Where(r => r.OwnerSid == settings.IdentityReference.Value).ToList();
                Func<EntryLockListingRow, object> key;
                switch (settings.SortColumn)
                {
                    case PersistentLockColumn.OwnerName: key = r => r.OwnerName; break;
                    case PersistentLockColumn.CreationTime: key = r => r.CreationTime; break;
                    case PersistentLockColumn.EntryId: key = r => r.EntryId; break;
                    case PersistentLockColumn.TypeName: key = r => r.IsPersistent ? 0 : 1; break;
                    default: key = r => r.EntryName; break;
                }
                rows = (settings.SortDirection == SortDirection.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key)).ToList();
                return new EntryLockListing(rows);
            });
        }

        public int RowCount { get { return m_rows.Count; } }

        /// <summary>The row at this 1-based number.</summary>
        public EntryLockListingRow GetRow(int row)
        {
            return m_rows[row - 1];
        }

        public IEnumerator<EntryLockListingRow> GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
