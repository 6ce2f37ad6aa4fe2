/*
 * Exposes a trustee's claims and attributes as one name-keyed property collection. The dictionary
 * is built on the first Count or indexer call and is not rebuilt afterwards. EnsureProperties
 * builds it under a lock with a second null check, so concurrent first calls build it only once.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFTrusteePropertyCollectionWrapper : LFPropertyCollection
    {
        private ITrustee m_Trustee;
        private Dictionary<String, LFPropertyValueCollection> m_Properties;

        protected LFTrusteePropertyCollectionWrapper(ITrustee trustee)
        {
            m_Trustee = trustee;
        }

        internal static LFTrusteePropertyCollectionWrapper Create(ITrustee trustee)
        {
            return new LFTrusteePropertyCollectionWrapper(trustee);
        }
        
        public override Int32 Count
        {
            get
            {
                EnsureProperties();

                return m_Properties.Count;
            }
        }

        public override LFPropertyValueCollection this[String propertyName]
        {
            get
            {
                EnsureProperties();

                // Reads straight from the dictionary, so an unknown name throws
                // KeyNotFoundException.
                return m_Properties[propertyName];
            }
        }

        private void EnsureProperties()
        {
            if (m_Properties == null)
            {
                // Locks on this instance. The inner check stops a thread that waited on the lock
                // from building the dictionary a second time.
                lock (this)
                {
                    if (m_Properties == null)
                    {
                        m_Properties = GetProperties();
                    }
                }
            }
        }

        private Dictionary<String, LFPropertyValueCollection> GetProperties()
        {
            Dictionary<String, LFPropertyValueCollection> dictionary = new Dictionary<string, LFPropertyValueCollection>();

            // Claims go in first. Each becomes its own value collection, with Binary and String
            // claims split into one value per element.
            foreach (KeyValuePair<string, ClaimValue> kvp in m_Trustee.GetClaims().Claims)
            {
                dictionary[kvp.Key] = LFPropertyValueCollection.Create(kvp.Key, kvp.Value);
            }

            // Attributes are added after claims by indexer assignment, so an attribute with a
            // claim's name replaces it. For example, a claim and an attribute both named mail
            // leave only the attribute's value, and Count counts the name once.
            foreach (KeyValuePair<string, AttributeValue> kvp in m_Trustee.GetTrusteeAttributes().Attributes)
            {
                dictionary[kvp.Key] = LFPropertyValueCollection.Create(kvp.Key, kvp.Value);
            }

            return dictionary;
        }
    }
}
