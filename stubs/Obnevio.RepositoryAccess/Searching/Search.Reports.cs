// Stand-in for the repository client SDK: a run search's hits by rank and its summary counts.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class Search
    {
        /// <summary>
        /// Fills the list's slots from listIndex on with count hits from the hit numbered firstHit
        /// (from 0), the most relevant first; slots past the last hit are left as they are.
        /// </summary>
        public void GetRankedSearchHits(List<RankedSearchHit> list, int listIndex, int firstHit, int count, RankedSearchHitOptions options)
        {
            using (SearchResultListing listing = GetResultListing(new SearchListingSettings()))
            {
                for (int i = 0; i < count && firstHit + i < listing.RowCount && listIndex + i < list.Count; i++)
                {
                    int id = (int)listing.GetDatum(firstHit + i + 1, SystemColumn.Id), rank;
                    listing.HitCounts.TryGetValue(id, out rank);
                    list[listIndex + i] = new RankedSearchHit { EntryId = id, Rank = rank };
                }
            }
        }

        /// <summary>How many documents, folders and other entries the search found.</summary>
        public SearchStatistics GetSummaryStats()
        {
            var settings = new SearchListingSettings();
            settings.AddColumn(SystemColumn.EntryType);
            using (SearchResultListing listing = GetResultListing(settings))
            {
                var types = Enumerable.Range(1, listing.RowCount).Select(row => (EntryType)listing.GetDatum(row, SystemColumn.EntryType)).ToList();
                return new SearchStatistics
                {
                    DocumentCount = types.Count(t => t == EntryType.Document),
                    FolderCount = types.Count(t => t == EntryType.Folder || t == EntryType.RecordSeries),
                    ShortcutCount = types.Count(t => t == EntryType.Shortcut),
                };
            }
        }
    }
}
