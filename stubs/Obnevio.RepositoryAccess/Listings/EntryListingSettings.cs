// Stand-in for the repository client SDK: settings of a folder or user area listing.
namespace Obnevio.RepositoryAccess
{
    public class EntryListingSettings : EntryListingBaseSettings
    {
    }
}
