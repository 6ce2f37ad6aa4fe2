/*
 * Adapts a System.DirectoryServices DirectoryEntry's property collection to LFPropertyCollection.
 * Each call forwards to the wrapped entry, and nothing is copied or cached.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDirectoryEntryPropertyCollectionWrapper : LFPropertyCollection
    {
        private DirectoryEntry m_DirectoryEntry;

        protected LFDirectoryEntryPropertyCollectionWrapper(DirectoryEntry de)
        {
            m_DirectoryEntry = de;
        }

        internal static LFDirectoryEntryPropertyCollectionWrapper Create(DirectoryEntry de)
        {
            return new LFDirectoryEntryPropertyCollectionWrapper(de);
        }

        public override Int32 Count
        {
            get
            {
                return m_DirectoryEntry.Properties.Count;
            }
        }

        public override LFPropertyValueCollection this[String propertyName]
        {
            get
            {
                // Creates a fresh value wrapper over the entry's PropertyValueCollection on every
                // lookup. No wrapper is stored between calls.
                return LFPropertyValueCollection.Create(m_DirectoryEntry.Properties[propertyName]);
            }
        }
    }
}
