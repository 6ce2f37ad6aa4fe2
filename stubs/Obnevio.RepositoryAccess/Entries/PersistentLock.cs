// Stand-in for the repository client SDK: the lasting lock (check-out) of a document.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class PersistentLock
    {
        private readonly DocumentInfo m_document;
        private bool m_deleted;

        internal PersistentLock(DocumentInfo document)
        {
            m_document = document;
        }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Removes a deleted lock (the document's records management privilege lets it remove anyone's).</summary>
        public void Save()
        {
            if (!m_deleted)
                return;
            int id = m_document.Id;
            m_document.Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, m_document.Session, e, EntryRights.WMe);
                e.LockOwnerSid = null;
                e.LockToken = null;
            });
        }
    }
}
