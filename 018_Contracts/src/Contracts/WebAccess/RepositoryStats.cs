/*
 * Serializable snapshot of repository activity: session counts, plus current action, checked-out
 * and locked document counts.
 */
using System;
using Obnevio.WebAccess.Common.Management;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class RepositoryStats
    {
        public SessionCounts SessionInfo;
        public int CurrentActionCount;
        public int CheckedOutDocCount;
        public int LockedDocCount;
    }
}
