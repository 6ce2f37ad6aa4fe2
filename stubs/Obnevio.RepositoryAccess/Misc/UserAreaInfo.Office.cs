// Stand-in for the repository client SDK: a user area's listing read ahead a number of rows (the store reads every row at once).
namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaInfo
    {
        public UserAreaEntryListing GetEntryListing(EntryListingSettings settings, int prefetch)
        {
            return GetEntryListing(settings);
        }
    }
}
