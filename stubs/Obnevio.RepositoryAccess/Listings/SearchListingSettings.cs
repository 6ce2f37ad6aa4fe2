// Stand-in for the repository client SDK: settings of a search result listing.
namespace Obnevio.RepositoryAccess
{
    public partial class SearchListingSettings : EntryListingBaseSettings
    {
    }
}
