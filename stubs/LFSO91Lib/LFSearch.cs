// Stand-in for the repository's older COM API (LFSO91Lib): the LFSearch object with the members that 015 calls
using System.Linq;
namespace LFSO91Lib
{
    public partial class LFSearch
    {
        LFDatabase m_database;
        Obnevio.RepositoryAccess.Search m_search;

        public LFSearch()
        {
        }

        internal LFSearch(LFDatabase database)
        {
            m_database = database;
        }


        public int TotalHits
        {
            get { return m_search == null ? 0 : m_search.GetResultCount(); }
        }
        /// <summary>The results the session may still browse, with the columns and order of p0 (by relevance when it names none).</summary>
        public LFSearchResultListing GetSearchResultListing(LFSearchListingParams p0, int p1)
        {
            if (m_search == null)
                throw new System.InvalidOperationException("The search has not been run.");
            var session = m_database.Session;
            string id = m_search.Id.ToString();
            var listing = new LFSearchResultListing();
            session.Store.Read(data =>
            {
                Obnevio.RepositoryAccess.Store.SearchRecord record = data.Searches[id];
                var rows = record.Results.Where(data.Entries.ContainsKey).Select(e => data.Entries[e])
                    .Where(e => Obnevio.RepositoryAccess.Store.Entries.Has(data, session, e, Obnevio.RepositoryAccess.EntryRights.Browse));
                LFEntryListingParams settings = p0;
                if (settings == null || settings.SortBy.Count == 0)
                {
                    settings = settings ?? new LFSearchListingParams();
                    settings.AddColumnTypeToSortBy(Column_Type.COLUMN_TYPE_HITCOUNT, Sort_Direction.SD_DESCENDING);
                }
                listing.Fill(m_database, rows, settings, record.HitCounts, data);
                return 0;
            });
            return listing;
        }
        public string Command { get; set; }
        public LFDatabase Database
        {
            get { return m_database; }
        }
        public Search_Status SearchStatus
        {
            get { return m_search == null ? Search_Status.LFSO_SEARCH_STATUS_RUNNING : Search_Status.LFSO_SEARCH_STATUS_DONE; }
        }
        /// <summary>A search runs to its end when it begins, so there is nothing left to cancel.</summary>
        public void Cancel()
        {
        }
        public Search_Status UpdateSearchStatus()
        {
            return SearchStatus;
        }
        public LFSearch RefineSearch()
        {
            throw new System.NotSupportedException("LFSearch.RefineSearch is not kept by the repository store stand-in.");
        }
        public Fuzzy_Type Fuzzy { get; set; }
        public int FuzzyLetterNum { get; set; }
        public int FuzzyPercent { get; set; }
        public string DateFormat { get; set; }
        public int ContextHitLength { get; set; }
        public bool IncludeShortcut { get; set; }
        public string ComparisonCollation { get; set; }
        public bool EnableStemming { get; set; }
        public int FullTextSearchLimit { get; set; }
        public ILFContextHitListing GetContextHitListing(int p0, int p1)
        {
            throw new System.NotSupportedException("LFSearch.GetContextHitListing is not kept by the repository store stand-in.");
        }
        /// <summary>Runs the search command (the store's search syntax) at once; p0 (run in the background) makes no difference.</summary>
        public void BeginSearch(bool p0)
        {
            m_search = new Obnevio.RepositoryAccess.Search(m_database.Session, Command) { WillIncludeShortcuts = IncludeShortcut, IsStemmingEnabled = EnableStemming };
            m_search.Run();
        }
        public void Dispose()
        {
        }
    }
}
