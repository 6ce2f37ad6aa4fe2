/*
 * Turns a DirectorySearchResult returned by the queryDirectory service into a name-to-values map
 * that reads like any other result property collection. The constructor copies every binary and
 * string property into Object arrays up front. Each indexer call then wraps the stored array in a
 * new value collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDSResultPropertyCollectionWrapper : LFResultPropertyCollection
    {
        private Dictionary<String, Object[]> m_ResultPropertyCollection;

        protected LFDSResultPropertyCollectionWrapper(DirectorySearchResult sr)
        {
            m_ResultPropertyCollection = new Dictionary<String, Object[]>();

            // Each byte array becomes one element, so a property with three binary values yields a
            // three-element Object array.
            foreach (KeyValuePair<String, Byte[][]> kvp in sr.BinaryProperties)
            {
                m_ResultPropertyCollection[kvp.Key] = new Object[kvp.Value.Length];

                for (int i = 0; i < kvp.Value.Length; i++)
                {
                    m_ResultPropertyCollection[kvp.Key][i] = kvp.Value[i];
                }
            }

            // Runs after the binary pass and assigns by key, so a name present in both maps keeps
            // only its string values. For example, a name with two byte arrays and one string ends
            // up as a one-element array holding the string.
            foreach (KeyValuePair<String, String[]> kvp in sr.StringProperties)
            {
                m_ResultPropertyCollection[kvp.Key] = new Object[kvp.Value.Length];

                for (int i = 0; i < kvp.Value.Length; i++)
                {
                    m_ResultPropertyCollection[kvp.Key][i] = kvp.Value[i];
                }
            }
        }

        internal static LFDSResultPropertyCollectionWrapper Create(DirectorySearchResult sr)
        {
            return new LFDSResultPropertyCollectionWrapper(sr);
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
                // Keys and Values hand out the dictionary's own views rather than copies.
                return m_ResultPropertyCollection.Keys;
            }
        }

        public override LFResultPropertyValueCollection this[String name]
        {
            get
            {
                // Uses the dictionary indexer, so an unknown name throws KeyNotFoundException
                // instead of returning an empty collection.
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
