/*
 * Defines the property-collection shape shared by directory entries, plus a factory that picks the
 * wrapper by source. A library DirectoryEntry is forwarded live. A database trustee or device gets
 * a dictionary-backed collection built on first use.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public abstract class LFPropertyCollection
    {
        public abstract Int32 Count { get; }

        public abstract LFPropertyValueCollection this[String propertyName] { get; }

        /// <summary>
        /// Internal factories keep the wrapper constructors out of callers' reach, so a collection
        /// is created only from one of these three sources.
        /// </summary>
        internal static LFPropertyCollection Create(DirectoryEntry de)
        {
            return LFDirectoryEntryPropertyCollectionWrapper.Create(de);
        }

        internal static LFPropertyCollection Create(ITrustee trustee)
        {
            return LFTrusteePropertyCollectionWrapper.Create(trustee);
        }

        internal static LFPropertyCollection Create(Device device)
        {
            return LFDevicePropertyCollectionWrapper.Create(device);
        }
    }
}
