// Stand-in for the repository client SDK: static entry operations (an administrator releasing a lock by its token).
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        public static void Unlock(int entryId, string lockToken, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, entryId);
                if (e.LockOwnerSid != s.GetAccount(data).Sid && (Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.ManageLocks) == 0)
                    throw new AccessDeniedException("Releasing a lock needs the lock privilege.");
                if (e.LockToken == lockToken)
                {
                    e.LockOwnerSid = null;
                    e.LockToken = null;
                }
            });
        }
    }
}
