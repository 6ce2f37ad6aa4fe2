// Stand-in for the repository client SDK: how a checked-out document is checked in.
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum CheckInOptions
    {
        None = 0,
        KeepCheckedOut = 1,
    }
}
