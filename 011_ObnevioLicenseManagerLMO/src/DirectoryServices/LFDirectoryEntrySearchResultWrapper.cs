using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    /// <summary>
    /// A search result of Active Directory.
    /// </summary>
    public class LFDirectoryEntrySearchResultWrapper : LFSearchResult
    {
        private SearchResult m_SearchResult;

        protected LFDirectoryEntrySearchResultWrapper(SearchResult sr)
        {
            m_SearchResult = sr;
        }

        internal static LFDirectoryEntrySearchResultWrapper Create(SearchResult sr)
        {
            return new LFDirectoryEntrySearchResultWrapper(sr);
        }

        public override String Path
        {
            get { return m_SearchResult.Path; }
        }

        public override LFResultPropertyCollection Properties
        {
            get { return LFResultPropertyCollection.Create(m_SearchResult.Properties); }
        }
    }
}
