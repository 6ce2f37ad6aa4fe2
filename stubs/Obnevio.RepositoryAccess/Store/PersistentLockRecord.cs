// Stand-in for the repository server's lock table: a persistent lock an account holds on an entry.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class PersistentLockRecord
    {
        public int EntryId;
        public string OwnerSid;
        public string Token;
        public string Comment = "";
        public DateTime Created;
        public LockExtent Extent;
    }
}
