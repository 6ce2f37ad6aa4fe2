// Stand-in for the repository client SDK: when a recycled entry was deleted, and its identity.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class RecycleBinListingRow
    {
        public DateTime DeletedTimeUtc { get { return DeletedTime; } }

        /// <summary>The store keeps no identity with a recycled entry.</summary>
        public Guid EntryUuid { get { return Guid.Empty; } }
    }
}
