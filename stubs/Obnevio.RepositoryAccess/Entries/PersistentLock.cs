// Stand-in for the repository client SDK: a persistent lock on an entry (made by LockPersistently, kept once saved).
using System;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class PersistentLock
    {
        readonly Session m_session;
        readonly int m_entryId;
        bool m_deleted;

        internal PersistentLock(Session session, int entryId, PersistentLockRecord record)
        {
            m_session = session;
            m_entryId = entryId;
            Load(record);
        }

        void Load(PersistentLockRecord record)
        {
            Owner = new SecurityIdentifier(record.OwnerSid);
            LockToken = record.Token;
            Comment = record.Comment;
            CreationTimestampUtc = record.Created;
            Extent = record.Extent;
        }

        public int EntryId { get { return m_entryId; } }
        public SecurityIdentifier Owner { get; private set; }
        public AccountReference LFOwner { get { return new AccountReference(Owner, m_session); } }
        public string LockToken { get; private set; }
        public string Comment { get; set; }
        public DateTime CreationTimestampUtc { get; private set; }
        public LockExtent Extent { get; private set; }

        /// <summary>Marks the lock to be removed on Save.</summary>
        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Writes the lock (or its removal); only its owner may change or remove it.</summary>
        public void Save()
        {
            bool deleted = m_deleted;
            PersistentLockRecord kept = m_session.Store.Write(data =>
            {
                string me = m_session.GetAccount(data).Sid;
                PersistentLockRecord r;
                data.PersistentLocks.TryGetValue(m_entryId, out r);
                if (r != null && r.Token != LockToken)
                    throw new ObnevioRepositoryException("The entry is locked by " + Entries.AccountName(data, r.OwnerSid) + ".", 14);
                if (r != null && r.OwnerSid != me)
                    throw new AccessDeniedException("The lock belongs to " + Entries.AccountName(data, r.OwnerSid) + ".");
                if (deleted)
                {
                    data.PersistentLocks.Remove(m_entryId);
                    return null;
                }
                if (r == null)
                {
                    Entries.GetVisible(data, m_session, m_entryId);
                    r = new PersistentLockRecord { EntryId = m_entryId, OwnerSid = Owner.Value, Token = LockToken, Created = CreationTimestampUtc, Extent = Extent };
                    data.PersistentLocks[m_entryId] = r;
                }
                r.Comment = Comment ?? "";
                return r;
            });
            m_session.Store.Audit(m_session.UserName, deleted ? "Unlock" : "Lock", m_entryId, Comment);
        }

        /// <summary>Reads the lock again (the argument asks for its owner's details, which are always read).</summary>
        public void Refresh(bool p0)
        {
            PersistentLockRecord r = m_session.Store.Read(data =>
            {
                PersistentLockRecord x;
                return data.PersistentLocks.TryGetValue(m_entryId, out x) ? x : null;
            });
            if (r != null && r.Token == LockToken)
                Load(r);
        }
    }
}
