// Stand-in for the repository client SDK: the parts of an entry a lock covers (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum LockExtent
    {
        None = 0,
        VersionContent = 1,
        Annotations = 2,
        EntireEntry = 3,
        WithAllLinks = 4,
        Exclusive = EntireEntry,
    }
}
