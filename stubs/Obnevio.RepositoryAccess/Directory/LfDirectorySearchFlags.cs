// Stand-in for the repository client SDK: options of a directory (LDAP) search.
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum LfDirectorySearchFlags
    {
        None = 0,
        LfRecursive = 1,
        LfGroupMembers = 2,
    }
}
