// Stand-in for the repository's older COM API (LFSO91Lib): the columns and sort order of a search result listing.
namespace LFSO91Lib
{
    public partial class LFSearchListingParams : LFEntryListingParams
    {
    }
}
