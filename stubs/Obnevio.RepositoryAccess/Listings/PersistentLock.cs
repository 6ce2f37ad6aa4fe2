// Stand-in for the repository client SDK: a check-out of a document, which an administrator may end.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class PersistentLock
    {
        private readonly Session m_session;
        private bool m_deleted;

        internal PersistentLock(Session session, int entryId)
        {
            m_session = session;
            EntryId = entryId;
        }

        public int EntryId { get; private set; }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Ends the check-out when Delete was called.</summary>
        public void Save()
        {
            if (!m_deleted)
                return;
            int id = EntryId;
            m_session.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, m_session.GetSids(data)) & (int)Privileges.ManageDatabase) == 0)
                    throw new AccessDeniedException("Ending a check-out needs the database privilege.");
                EntryRecord e = Entries.Get(data, id);
                e.LockOwnerSid = null;
                e.LockToken = null;
            });
        }
    }
}
