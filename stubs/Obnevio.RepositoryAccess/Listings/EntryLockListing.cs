// Stand-in for the repository client SDK: the repository's locked entries (check-outs and persistent locks: the store keeps no other locks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class EntryLockListing : IEnumerable<EntryLockListingRow>, IDisposable
    {
        private readonly Session m_session;
        private readonly List<EntryLockListingRow> m_rows;

        private EntryLockListing(Session session, List<EntryLockListingRow> rows)
        {
            m_session = session;
            m_rows = rows;
        }

        public static EntryLockListing GetListing(ISession session)
        {
            return GetListing(0, new EntryLockListingSettings(), session);
        }

        /// <summary>The locks of the repository (folderId 0) or of the entries under one folder; listing another account's locks needs the database privilege.</summary>
        public static EntryLockListing GetListing(int folderId, EntryLockListingSettings settings, ISession session)
        {
            Session s = Entries.Of(session);
            List<EntryLockListingRow> rows = s.Store.Read(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.ManageDatabase) == 0 && (settings.IdentityReference == null || settings.IdentityReference.Value != s.GetAccount(data).Sid))
                    throw new AccessDeniedException("Listing the locked entries needs the database privilege.");
                return data.Entries.Values
                    .Where(e => e.LockOwnerSid != null && (e.LockPersistent || !settings.PersistentLocksOnly) && (folderId == 0 || Entries.PathOf(data, e).StartsWith(Entries.PathOf(data, Entries.Get(data, folderId)) + "\\", StringComparison.OrdinalIgnoreCase)))
                    .Select(e => new EntryLockListingRow
                    {
                        LockLifeTime = 2,
                        EntryId = e.Id,
                        EntryName = e.Name,
                        Path = Entries.PathOf(data, e),
                        Sid = new SecurityIdentifier(e.LockOwnerSid),
                        CreationTime = e.Modified,
                        Extension = e.Edoc != null ? e.Edoc.Extension : "",
                        EntryType = e.Type,
                        Comment = e.Comment,
                        LockToken = e.LockToken,
                    }).Where(r => settings.IdentityReference == null || r.Sid.Value == settings.IdentityReference.Value).ToList();
            });
            Func<EntryLockListingRow, object> key;
            switch (settings.SortColumn)
            {
                case PersistentLockColumn.Path: key = r => r.Path; break;
                case PersistentLockColumn.Owner: key = r => r.Sid.Value; break;
                case PersistentLockColumn.CreationTime: key = r => r.CreationTime; break;
                default: key = r => r.EntryName; break;
            }
            rows = (settings.SortDirection == SortDirection.Descending ? rows.OrderByDescending(key) : rows.OrderBy(key)).ToList();
            return new EntryLockListing(s, rows);
        }

        public int RowCount { get { return m_rows.Count; } }

        /// <summary>Rows count from 1.</summary>
        public EntryLockListingRow GetRow(int row)
        {
            return m_rows[row - 1];
        }

        public PersistentLock GetPersistentLockFromRow(int row)
        {
            return new PersistentLock(m_session, GetRow(row).EntryId);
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
