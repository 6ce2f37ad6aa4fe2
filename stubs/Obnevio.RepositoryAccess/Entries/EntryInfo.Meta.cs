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

        /// <summary>Whether the entry is locked (checked out).</summary>
        public bool IsLocked
        {
            get
            {
                int id = Id;
                return m_session.Store.Read(data => Entries.Get(data, id).LockOwnerSid != null);
            }
        }
    }
}
