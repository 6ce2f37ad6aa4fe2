/*
 * Defines the indexed value list behind one search-result property. It chooses the wrapper by
 * input: a library ResultPropertyValueCollection is forwarded, while an Object array built from a
 * service result is held directly.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public abstract class LFResultPropertyValueCollection
    {
        public abstract Int32 Count { get; }

        public abstract Object this[Int32 index] { get; }

        internal static LFResultPropertyValueCollection Create(ResultPropertyValueCollection col)
        {
            return LFDirectoryEntryResultPropertyValueCollectionWrapper.Create(col);
        }

        internal static LFResultPropertyValueCollection Create(Object[] vals)
        {
            return LFDSResultPropertyValueCollectionWrapper.Create(vals);
        }
    }
}
