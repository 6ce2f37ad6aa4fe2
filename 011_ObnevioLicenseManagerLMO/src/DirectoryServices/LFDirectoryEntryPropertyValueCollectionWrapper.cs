/*
 * Forwards Count, PropertyName, indexed values and Value to a System.DirectoryServices
 * PropertyValueCollection. Library-backed entries thereby offer the same value interface as
 * database trustees.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDirectoryEntryPropertyValueCollectionWrapper : LFPropertyValueCollection
    {
        private PropertyValueCollection m_PropertyValueCollection;

        protected LFDirectoryEntryPropertyValueCollectionWrapper(PropertyValueCollection col)
        {
            m_PropertyValueCollection = col;
        }

        internal static LFDirectoryEntryPropertyValueCollectionWrapper Create(PropertyValueCollection col)
        {
            return new LFDirectoryEntryPropertyValueCollectionWrapper(col);
        }

        public override Int32 Count
        {
            get
            {
                return m_PropertyValueCollection.Count;
            }
        }

        public override String PropertyName
        {
            get
            {
                return m_PropertyValueCollection.PropertyName;
            }
        }

        public override Object this[Int32 index]
        {
            get
            {
                // Range checking is left to the library collection.
                return m_PropertyValueCollection[index];
            }
        }

        public override Object Value
        {
            get
            {
                // Passes the library's Value through unchanged, so its shape (null, one object or
                // an array) is whatever PropertyValueCollection.Value yields.
                return m_PropertyValueCollection.Value;
            }
        }
    }
}
