// Stand-in for the repository client SDK: when the lock (check-out) was taken.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class PersistentLock
    {
        public DateTime CreationTimestamp { get { return CreationTimestampUtc; } }
    }
}
