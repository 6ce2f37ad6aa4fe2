// Stand-in for the repository client SDK: the kinds of change a subscription reports (flags).
using System;

namespace Obnevio.RepositoryAccess.Activity
{
    [Flags]
    public enum NotificationActivities
    {
        None = 0,
    }
}
