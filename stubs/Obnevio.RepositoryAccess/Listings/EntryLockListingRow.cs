// Stand-in for the repository client SDK: one lock in a lock listing.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryLockListingRow
    {
        public int EntryId { get; internal set; }
        public string EntryName { get; internal set; }
        public string LockToken { get; internal set; }
        public string OwnerName { get; internal set; }
        public string OwnerSid { get; internal set; }
        public bool IsPersistent { get; internal set; }
        public DateTime CreationTime { get; internal set; }
        public string Comment { get; internal set; }
    }
}
