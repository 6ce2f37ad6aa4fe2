// Stand-in for the repository client SDK: privileges of a session (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum Privileges
    {
        None = 0,
        EntryAccess = 1,
        RecordsManagement = 2,
        AuditAdmin = 4,
        TrusteeAdmin = 8,
        VolumeAdmin = 16,
        MetadataAdmin = 32,
        TemplateFieldAdmin = 64,
        StampAdmin = 128,
        TagAdmin = 256,
        LinkAdmin = 512,
        SetPrivileges = 1024,
        ConnectionAdmin = 2048,
        ConfigurationAdmin = 4096,
        PurgeDeletedEntries = 8192,
        SearchConfiguration = 16384,
        ActivityLog = 32768,
        BypassFFE = 65536,
        BypassBrowse = 131072,
        ManageFFE = 262144,
        ExternalData = 524288,
        RetrieveAudit = 1048576,
        CertificateAdmin = 2097152,
        EntryVersionComment = 4194304,
        ClearEntryVersionHistory = 8388608,
        ClassificationLevel = 16777216,
        ManageSecurity = 33554432,
        ManageBusinessProcesses = 67108864,
        ManageLocks = 134217728,
        ManageWatermarks = 268435456,
        Administrator = 536870912,
        AllPrivileges = 1073741823,
        ManageTrustees = TrusteeAdmin,
        ManageVolumes = VolumeAdmin,
        ManageRecords = RecordsManagement,
        ManageEntryAccess = EntryAccess,
        ManageAudit = AuditAdmin,
        ManageTags = TagAdmin,
        ManageStamps = StampAdmin,
        ManageTemplatesAndFields = TemplateFieldAdmin,
        ManageClassifications = ClassificationLevel,
        ManageLinks = LinkAdmin,
        ManageConnections = ConnectionAdmin,
        ManageDatabase = ManageLocks,
    }
}
