// Stand-in for the repository client SDK: what the entry lock listing shows and in which order.
namespace Obnevio.RepositoryAccess
{
    public class EntryLockListingSettings
    {
        public bool PersistentLocksOnly { get; set; }
        public PersistentLockColumn SortColumn { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
