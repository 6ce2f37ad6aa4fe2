// Stand-in for the repository client SDK: the context hits of a search's results.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Search
    {
        /// <summary>The search whose results this one searches within, or null.</summary>
        string m_refines;

        /// <summary>How many characters of a hit's line its context shows (0: the whole line).</summary>
        public int ContextHitLength { get; set; }

        /// <summary>At most this many results, the most hits first (0: no limit).</summary>
        public int FullTextSearchResultLimit { get; set; }

        /// <summary>A new search that looks only among this search's results (it needs its own Command and Run).</summary>
        public Search RefineSearch()
        {
            m_session.Store.Read(data => Record(data));
            return new Search(m_session) { m_refines = Id.ToString(), WillIncludeShortcuts = WillIncludeShortcuts };
        }

        /// <summary>Where the search's words are found in one of its results (the size hint is not needed: every hit is listed).</summary>
        public ContextHitListing GetContextHitListing(int entryId, int initialSize)
        {
            return m_session.Store.Read(data =>
            {
                SearchRecord r = Record(data);
                if (!r.Results.Contains(entryId))
                    throw new ObjectNotFoundException("Entry " + entryId + " is not a result of the search.");
                return new ContextHitListing(data, m_session.Store, Entries.GetVisible(data, m_session, entryId), r.Query, ContextHitLength);
            });
        }
    }
}
