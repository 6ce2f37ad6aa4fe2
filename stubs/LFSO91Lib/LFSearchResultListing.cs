// Stand-in for the repository's older COM API (LFSO91Lib): the listing of a search's results, with their hit counts.
namespace LFSO91Lib
{
    public partial class LFSearchResultListing : LFEntryListing
    {
    }
}
