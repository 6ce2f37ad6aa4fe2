using System;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    /// <summary>
    /// A search result of the license manager's directory (queryDirectory).
    /// </summary>
    public class LFDSSearchResultWrapper : LFSearchResult
    {
        private DirectorySearchResult m_SearchResult;

        protected LFDSSearchResultWrapper(DirectorySearchResult sr)
        {
            m_SearchResult = sr;
        }

        internal static LFDSSearchResultWrapper Create(DirectorySearchResult sr)
        {
            return new LFDSSearchResultWrapper(sr);
        }

        public override String Path
        {
            get { return m_SearchResult.Path; }
        }

        public override LFResultPropertyCollection Properties
        {
            get { return LFResultPropertyCollection.Create(m_SearchResult); }
        }
    }
}
