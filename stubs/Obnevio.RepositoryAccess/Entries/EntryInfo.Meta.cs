// Stand-in for the repository client SDK: reading an entry again and whether it is locked.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>Reads the entry again from the repository (the store holds no cached copy to keep, so the argument changes nothing).</summary>
        public void Refresh(bool force)
        {
            Refresh();
        }

        /// <summary>
        /// Whether the entry is locked against this session. The store keeps no session locks: an
        /// entry checked out by another account is locked, one checked out by the session's own
        /// user is not (IsPersistentlyLocked tells the check-out).
        /// </summary>
        public bool IsLocked
        {
            get
            {
                int id = Id;
                string user = m_session.UserIdentity.Value;
                return m_session.Store.Read(data => { string owner = Entries.Get(data, id).LockOwnerSid; return owner != null && owner != user; });
            }
        }
    }
}
