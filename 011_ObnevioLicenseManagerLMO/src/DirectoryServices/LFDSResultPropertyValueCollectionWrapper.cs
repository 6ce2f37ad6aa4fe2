/*
 * Exposes an Object array, built from a queryDirectory search result, as a read-only indexed value
 * collection. It keeps the array it was given instead of copying it, so Count and the indexer read
 * that same array.
 */
using System;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDSResultPropertyValueCollectionWrapper : LFResultPropertyValueCollection
    {
        private Object[] m_Values;

        protected LFDSResultPropertyValueCollectionWrapper(Object[] vals)
        {
            m_Values = vals;
        }

        internal static LFDSResultPropertyValueCollectionWrapper Create(Object[] vals)
        {
            return new LFDSResultPropertyValueCollectionWrapper(vals);
        }

        public override Int32 Count
        {
            get
            {
                return m_Values.Length;
            }
        }

        public override Object this[Int32 index]
        {
            get
            {
                // An index outside 0 to Count-1 throws IndexOutOfRangeException from the array.
                return m_Values[index];
            }
        }
    }
}
