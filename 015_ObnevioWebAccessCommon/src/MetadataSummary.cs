using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// What a metadata summary holds, as the metadata service's flags name it.
    /// </summary>
    public static class MetadataSummary
    {
        /// <summary>
        /// The sections of an entry's metadata (the values of MetadataSectionFlags) and the
        /// repository's definitions kept in the connection's caches (templates and fields, tags).
        /// NotModified: nothing.
        /// </summary>
        [Flags]
        public enum MetadataInfoFlags
        {
            NotModified = 0,
            Fields = MetadataSectionFlags.Fields,
            Tags = MetadataSectionFlags.Tags,
            Links = MetadataSectionFlags.Links,
            LinkGroup = MetadataSectionFlags.LinkGroup,
            VersionControl = MetadataSectionFlags.VersionControl,
            DigitalSignatures = MetadataSectionFlags.DigitalSignatures,
            FieldInfo = 0x00000040,
            TagInfo = 0x00000080,
        }
    }
}
