/*
 * Holds the property set for a device entry. The dictionary is built on the first use of Count or
 * the indexer and reused after that. EnsureProperties builds it under a lock with a second null
 * check, so concurrent first calls build it only once.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDevicePropertyCollectionWrapper : LFPropertyCollection
    {
        private Device m_Device;
        private Dictionary<String, LFPropertyValueCollection> m_Properties;

        protected LFDevicePropertyCollectionWrapper(Device device)
        {
            m_Device = device;
        }

        internal static LFDevicePropertyCollectionWrapper Create(Device device)
        {
            return new LFDevicePropertyCollectionWrapper(device);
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

                // Reads straight from the dictionary, so an absent name throws
                // KeyNotFoundException.
                return m_Properties[propertyName];
            }
        }

        private void EnsureProperties()
        {
            if (m_Properties == null)
            {
                // Locks on this instance. The outer check skips the lock once the dictionary
                // exists. The inner check stops a thread that waited on the lock from rebuilding
                // it.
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
            return new Dictionary<string, LFPropertyValueCollection>();
        }
    }
}
