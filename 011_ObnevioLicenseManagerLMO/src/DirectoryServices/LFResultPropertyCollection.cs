/*
 * Defines the read-only property shape of a search result, with a factory for each search route. A
 * DirectorySearcher ResultPropertyCollection is wrapped live. A queryDirectory
 * DirectorySearchResult is copied into a dictionary when the wrapper is created.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public abstract class LFResultPropertyCollection
    {
        public abstract Int32 Count { get; }

        public abstract ICollection PropertyNames { get; }

        public abstract LFResultPropertyValueCollection this[String name] { get; }

        public abstract ICollection Values { get; }

        internal static LFResultPropertyCollection Create(ResultPropertyCollection col)
        {
            return LFDirectoryEntryResultPropertyCollectionWrapper.Create(col);
        }

        internal static LFResultPropertyCollection Create(DirectorySearchResult sr)
        {
            return LFDSResultPropertyCollectionWrapper.Create(sr);
        }
    }
}
