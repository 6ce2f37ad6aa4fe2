// Stand-in for the repository client SDK: audit event classes (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum AuditClasses
    {
        None = 0,
        Account = 1,
        Annotation = 2,
        AuditConfiguration = 4,
        CustomClient = 8,
        Entry = 16,
        EntryListing = 32,
        ExportEntry = 64,
        Metadata = 128,
        Page = 256,
        Privileged = 512,
        RecordsManagement = 1024,
        Rma = 2048,
        Search = 4096,
        Session = 8192,
        ViewContentItem = 16384,
        Volume = 32768,
        // the names of the access token pages
        Custom = CustomClient,
        EntryList = EntryListing,
        Export = ExportEntry,
        PrivilegedUse = Privileged,
        FilePlan = Rma,
        ViewAccess = ViewContentItem,
        Security = 65536,
        OTHER = 131072,
        EXPORTED_LF_BRIEFCASE = ExportEntry,
        /// <summary>Special events of the third category (documents handed to outside services).</summary>
        Cat3AuditSpecial = 262144,
        // the names of the management pages
        Auditing = AuditConfiguration,
        PrivilegedOperation = Privileged,
        View = ViewContentItem,
        /// <summary>The signatures of documents checked and reported on (the signature validation report).</summary>
        DocumentCertification = 524288,
    }
}
