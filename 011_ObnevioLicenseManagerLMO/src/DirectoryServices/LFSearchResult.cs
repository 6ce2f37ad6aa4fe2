/*
 * Defines the search-result shape returned by LFDirectorySearcher.FindOne and maps either source
 * onto it. Both factories return null for a null input, which is how FindOne reports no match on
 * the DirectorySearcher route.
 */
using System;
using System.DirectoryServices;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public abstract class LFSearchResult
    {
        public abstract String Path { get; }

        public abstract LFResultPropertyCollection Properties { get; }

        internal static LFSearchResult Create(SearchResult sr)
        {
            if (sr == null)
            {
                return null;
            }

            return LFDirectoryEntrySearchResultWrapper.Create(sr);
        }

        internal static LFSearchResult Create(DirectorySearchResult sr)
        {
            if (sr == null)
            {
                return null;
            }

            return LFDSSearchResultWrapper.Create(sr);
        }
    }
}
