/*
 * Defines the value-collection shape for one named property, with factories for its two sources. A
 * library PropertyValueCollection is forwarded as-is. Trustee claims and attributes are copied by
 * name and value into LFTrusteePropertyValueCollectionWrapper, which splits Binary and String
 * claims into one entry per element.
 */
using System;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public abstract class LFPropertyValueCollection
    {
        public abstract Int32 Count { get; }

        public abstract String PropertyName { get; }

        public abstract Object Value { get; }

        public abstract Object this[Int32 index] { get; }

        internal static LFPropertyValueCollection Create(PropertyValueCollection col)
        {
            return LFDirectoryEntryPropertyValueCollectionWrapper.Create(col);
        }

        internal static LFPropertyValueCollection Create(String name, ClaimValue val)
        {
            return LFTrusteePropertyValueCollectionWrapper.Create(name, val);
        }

        internal static LFPropertyValueCollection Create(String name, AttributeValue val)
        {
            return LFTrusteePropertyValueCollectionWrapper.Create(name, val);
        }
    }
}
