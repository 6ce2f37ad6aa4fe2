// Stand-in for the repository client SDK: the kinds of entry a listing shows, set on any listing's settings.
namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBaseSettings
    {
        public EntryTypeFilter EntryFilter { get; set; }
    }
}
