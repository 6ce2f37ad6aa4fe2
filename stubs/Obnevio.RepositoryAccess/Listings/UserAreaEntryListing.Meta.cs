// Stand-in for the repository client SDK: the user area a listing was read from.
namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaEntryListing
    {
        public UserAreaInfo UserArea { get; internal set; }
    }
}
