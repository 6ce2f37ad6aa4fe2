// Stand-in for the repository client SDK: releasing the session's lock on an entry.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>
        /// Releases the lock this session took to write the entry. The store takes no session
        /// locks (a check-out stays until CheckIn or UndoCheckOut), so there is none to release.
        /// </summary>
        public void Unlock()
        {
        }
    }
}
