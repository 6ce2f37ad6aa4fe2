/*
 * Adapts a ResultPropertyValueCollection from a DirectorySearcher result to
 * LFResultPropertyValueCollection by forwarding Count and the index lookup. Code reading search
 * results then need not know whether they came from the directory library or the queryDirectory
 * service.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDirectoryEntryResultPropertyValueCollectionWrapper : LFResultPropertyValueCollection
    {
        private ResultPropertyValueCollection m_ResultPropertyValueCollection;

        protected LFDirectoryEntryResultPropertyValueCollectionWrapper(ResultPropertyValueCollection col)
        {
            m_ResultPropertyValueCollection = col;
        }

        internal static LFDirectoryEntryResultPropertyValueCollectionWrapper Create(ResultPropertyValueCollection col)
        {
            return new LFDirectoryEntryResultPropertyValueCollectionWrapper(col);
        }

        public override Int32 Count
        {
            get
            {
                return m_ResultPropertyValueCollection.Count;
            }
        }

        public override Object this[Int32 index]
        {
            get
            {
                // Range checking on the index is left to the library collection.
                return m_ResultPropertyValueCollection[index];
            }
        }
    }
}
