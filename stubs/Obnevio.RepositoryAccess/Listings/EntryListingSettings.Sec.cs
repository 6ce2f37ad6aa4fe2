// Stand-in for the repository client SDK: the cursor a listing asks the server for.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingSettings
    {
        public ListingCursorType CursorType { get; set; }
    }
}
