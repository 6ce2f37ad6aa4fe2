// Stand-in for the repository client SDK: the kinds of entry a folder listing shows.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingSettings
    {
        public EntryTypeFilter EntryFilter { get; set; }

        internal bool Lists(Store.EntryRecord entry)
        {
            return EntryFilter != EntryTypeFilter.FilterFolder || entry.Type == EntryType.Folder || entry.Type == EntryType.RecordSeries;
        }
    }
}
