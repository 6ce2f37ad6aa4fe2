// Stand-in for the repository client SDK: whether a listing shows shortcuts (the store's listings always do).
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingSettings
    {
        public bool IncludeShortcuts { get; set; } = true;
    }
}
