/*
 * Wraps a ResultPropertyCollection from a DirectorySearcher result. Callers then see the same
 * LFResultPropertyCollection shape they get from the queryDirectory service route. Every member
 * forwards to the wrapped collection, and nothing is copied.
 */
using System;
using System.Collections;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDirectoryEntryResultPropertyCollectionWrapper : LFResultPropertyCollection
    {
        private ResultPropertyCollection m_ResultPropertyCollection;

        protected LFDirectoryEntryResultPropertyCollectionWrapper(ResultPropertyCollection col)
        {
            m_ResultPropertyCollection = col;
        }

        internal static LFDirectoryEntryResultPropertyCollectionWrapper Create(ResultPropertyCollection col)
        {
            return new LFDirectoryEntryResultPropertyCollectionWrapper(col);
        }

        public override Int32 Count
        {
            get
            {
                return m_ResultPropertyCollection.Count;
            }
        }

        public override ICollection PropertyNames
        {
            get
            {
                // Returns the library's own collections for PropertyNames and Values, not copies.
                return m_ResultPropertyCollection.PropertyNames;
            }
        }

        public override LFResultPropertyValueCollection this[String name]
        {
            get
            {
                // Each lookup wraps the library's value collection in a new
                // LFResultPropertyValueCollection. How an unknown name behaves is up to the
                // library indexer.
                return LFResultPropertyValueCollection.Create(m_ResultPropertyCollection[name]);
            }
        }

        public override ICollection Values
        {
            get
            {
                return m_ResultPropertyCollection.Values;
            }
        }
    }
}
