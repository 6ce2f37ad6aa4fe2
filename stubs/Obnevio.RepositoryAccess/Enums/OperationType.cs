// Stand-in for the repository client SDK: kinds of long operation (values as the web app's WebOperationType, which it casts to).
namespace Obnevio.RepositoryAccess
{
    public enum OperationType
    {
        Unknown = -1,
        LdapQueryAll = 0,
        LdapQueryChildren = 1,
        Search = 2,
        LfQuery = 3,
        VolumeExport = 4,
        VolumeImport = 5,
        VolumeUpdate = 6,
        BriefcaseExport = 7,
        BriefcaseImport = 8,
        EntryCopy = 9,
        EntryDelete = 10,
        EntryMigrate = 11,
        EntryRestore = 12,
        SystemDeleteFiles = 13,
        SystemPurgeRecycleBin = 14,
        SystemRemoveExpiredLocks = 15,
        SystemGenerateThumbnails = 16,
        SystemSendEmails = 17,
        VolumeVerifyChecksums = 18,
        // the names of the data migration operations
        Copy = EntryCopy,
        Move = EntryMigrate,
        Register = VolumeImport,
        DHUpdate = VolumeUpdate,
        DHRegister = VolumeExport,
    }
}
