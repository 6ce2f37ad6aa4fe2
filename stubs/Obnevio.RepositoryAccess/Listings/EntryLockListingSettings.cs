// Stand-in for the repository client SDK: which locks a lock listing shows and how it is sorted.
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryLockListingSettings
    {
        /// <summary>Only the locks of this account (null: every account's).</summary>
        public IdentityReference IdentityReference { get; set; }
        /// <summary>Persistent locks only, or also the check-outs.</summary>
        public bool PersistentLocksOnly { get; set; }
        public PersistentLockColumn SortColumn { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
