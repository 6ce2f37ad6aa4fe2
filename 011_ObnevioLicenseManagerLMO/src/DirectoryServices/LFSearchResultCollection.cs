using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    /// <summary>
    /// The results of LFDirectorySearcher.FindAll, from Active Directory or from the license
    /// manager's directory.
    /// </summary>
    public class LFSearchResultCollection : IEnumerable<LFSearchResult>
    {
        private List<LFSearchResult> m_Results;
        private string[] m_PropertiesLoaded;

        private LFSearchResultCollection(IEnumerable<LFSearchResult> results, string[] propertiesLoaded)
        {
            m_Results = results.ToList();
            m_PropertiesLoaded = propertiesLoaded ?? new string[0];
        }

        public int Count
        {
            get { return m_Results.Count; }
        }

        public LFSearchResult this[int index]
        {
            get { return m_Results[index]; }
        }

        public string[] PropertiesLoaded
        {
            get { return m_PropertiesLoaded; }
        }

        public IEnumerator<LFSearchResult> GetEnumerator()
        {
            return m_Results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The results are read at once, so the collection outlives the searcher.
        /// </summary>
        internal static LFSearchResultCollection Create(SearchResultCollection src)
        {
            return new LFSearchResultCollection(src.Cast<SearchResult>().Select(LFSearchResult.Create), src.PropertiesLoaded);
        }

        internal static LFSearchResultCollection Create(DirectorySearchResult[] results, List<String> propertiesToLoad)
        {
            return new LFSearchResultCollection(results.Select(LFSearchResult.Create), propertiesToLoad == null ? null : propertiesToLoad.ToArray());
        }
    }
}
