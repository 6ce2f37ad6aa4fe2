// Stand-in for the repository client SDK: settings of a folder or user area listing.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingSettings : EntryListingBaseSettings
    {
    }
}
