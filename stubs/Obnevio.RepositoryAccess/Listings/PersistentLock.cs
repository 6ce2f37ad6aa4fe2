// Stand-in for the repository client SDK: the persistent lock of an entry (a lock apart from a check-out, which it may join): its owner takes and ends it, an administrator may end it.
using System;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class PersistentLock
    {
        private readonly Session m_session;
        private bool m_deleted;
        private bool m_new;

        internal PersistentLock(Session session, int entryId)
        {
            m_session = session;
            EntryId = entryId;
            Refresh(false);
        }

        /// <summary>A lock the session's user takes on the entry when it is saved.</summary>
        internal static PersistentLock New(Session session, int entryId, string comment)
        {
            var l = new PersistentLock(session, entryId);
            l.m_new = true;
            l.Owner = new SecurityIdentifier(session.Store.Read(data => session.GetAccount(data).Sid));
            l.LockToken = Guid.NewGuid().ToString("N");
            l.Comment = comment ?? "";
            l.CreationTimestampUtc = DateTime.UtcNow;
            return l;
        }

        public int EntryId { get; private set; }
        public SecurityIdentifier Owner { get; private set; }
        public AccountReference LFOwner { get { return Owner == null ? null : new AccountReference(Owner, m_session); } }
        public string LockToken { get; private set; }
        /// <summary>The lock's comment (the entry's comment while it is locked).</summary>
        public string Comment { get; set; }
        public DateTime CreationTimestampUtc { get; private set; }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>
        /// Takes a new lock, writes the comment, or ends the lock when Delete was called; only the
        /// owner may change the lock, and ending another account's lock needs the database privilege
        /// (a lock already ended, as a check-in ends it, needs none).
        /// </summary>
        public void Save()
        {
            int id = EntryId;
            bool deleted = m_deleted, created = m_new;
            string token = LockToken, comment = Comment;
            m_session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                string me = m_session.GetAccount(data).Sid;
                if (created)
                {
                    if (e.LockOwnerSid != null && e.LockOwnerSid != me)
                        throw new ObnevioRepositoryException("The entry is locked by " + Entries.AccountName(data, e.LockOwnerSid) + ".", 14);
                    // a check-out of the user's own stays with the lock
                    e.LockCheckedOut &= e.LockOwnerSid != null;
                    e.LockPersistent = true;
                    e.LockOwnerSid = me;
                    e.LockToken = token;
                    e.LockTime = DateTime.UtcNow;
                }
                else if (e.LockOwnerSid != null && e.LockOwnerSid != me && (Security.PrivilegesOf(data, m_session.GetSids(data)) & (int)Privileges.ManageDatabase) == 0)
                    throw new AccessDeniedException("Ending a check-out needs the database privilege.");
                if (deleted)
                {
                    e.LockOwnerSid = null;
                    e.LockToken = null;
                }
                if (comment != null)
                    e.Comment = comment;
            });
            m_new = false;
            m_session.Store.Audit(m_session.UserName, deleted ? "Unlock" : "Lock", id, comment);
        }

        /// <summary>Reads the lock again (the argument asks for its owner's details, which are always read).</summary>
        public void Refresh(bool p0)
        {
            int id = EntryId;
            EntryRecord e = m_session.Store.Read(data => Entries.Get(data, id));
            Owner = e.LockOwnerSid == null ? null : new SecurityIdentifier(e.LockOwnerSid);
            LockToken = e.LockToken;
            Comment = e.Comment;
            CreationTimestampUtc = DateTime.SpecifyKind(e.LockTime == default(DateTime) ? e.Modified : e.LockTime, DateTimeKind.Utc);
        }
    }
}
