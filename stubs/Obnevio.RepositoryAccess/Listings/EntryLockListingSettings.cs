// Stand-in for the repository client SDK: what the entry lock listing shows and in which order.
namespace Obnevio.RepositoryAccess
{
    public class EntryLockListingSettings
    {
        /// <summary>Only the locks of this account (null: every account's).</summary>
        public System.Security.Principal.IdentityReference IdentityReference { get; set; }
        public bool PersistentLocksOnly { get; set; }
        public PersistentLockColumn SortColumn { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
