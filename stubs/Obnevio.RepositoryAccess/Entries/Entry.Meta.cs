// Stand-in for the repository client SDK: entry operations that run as long operations of the server, and lock removal.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>Moves the entry with its subtree to the recycle bin (the option only decides about empty volume files, which the store has none of).</summary>
        public static LongOperation DeleteAsync(int entryId, EntryNameOption option, ISession session)
        {
            return new LongOperation(() => Delete(entryId, session));
        }

        /// <summary>Removes the lock (persistent lock or check-out) with this token from the entry.</summary>
        public static void Unlock(int entryId, string lockToken, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                EntryRecord e = Entries.GetVisible(data, s, entryId);
                PersistentLockRecord l;
                if (data.PersistentLocks.TryGetValue(entryId, out l) && l.Token == lockToken)
                    data.PersistentLocks.Remove(entryId);
                else if (e.LockToken != null && e.LockToken == lockToken)
                {
                    e.LockOwnerSid = null;
                    e.LockToken = null;
                }
                else
                    throw new ObjectNotFoundException("The entry holds no lock with that token.");
            });
            s.Store.Audit(s.UserName, "Unlock", entryId, "");
        }
    }
}
