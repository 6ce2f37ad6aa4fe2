// Stand-in for the repository client SDK: the kinds of entry a folder listing shows (EntryFilter, on every listing's settings).
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingSettings
    {
        internal bool Lists(Store.EntryRecord entry)
        {
            return EntryFilter != EntryTypeFilter.FilterFolder || entry.Type == EntryType.Folder || entry.Type == EntryType.RecordSeries;
        }
    }
}
