// Stand-in for the repository client SDK: one locked entry of the entry lock listing.
using System;
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public class EntryLockListingRow
    {
        /// <summary>1 for a lock that ends with its session, 2 for a persistent lock (a check-out).</summary>
        public int LockLifeTime { get; internal set; }
        public int EntryId { get; internal set; }
        public string EntryName { get; internal set; }
        public string Path { get; internal set; }
        public SecurityIdentifier Sid { get; internal set; }
        public DateTime CreationTime { get; internal set; }
        public string Extension { get; internal set; }
        public EntryType EntryType { get; internal set; }
        public string Comment { get; internal set; }
        public string LockToken { get; internal set; }
    }
}
