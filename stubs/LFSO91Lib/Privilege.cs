// Stand-in for the repository's older COM API (LFSO91Lib): the Privilege constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Privilege
    {
        LF_PRIV_JUST_MY_STUFF = 1,
        LF_PRIV_SHUTDOWN = 2,
        LFPRIVILEGE_EDOC_MANAGEMENT = 4,
        PRIV_BYPASS_ACL_CHECK = 1,
        Privilege_DatabaseAdministration = 4096,
        Privilege_TemplateFieldDefEditing = 64,
        PrivilegeManageRetention = 2,
        PRV_ADMINISTER_RECORDS_CENTER = 2,
        PRV_ADMINISTER_SECURITY = 8,
        PRV_ADMINISTER_TAGS = 256,
        PRV_DELETE_VERSION = 8388608,
        PRV_EDIT_VERSION_COMMENTS = 4194304,
        PRV_FILTER_EXPRESSIONS = 16,
        PRV_PURGE_ENTRY = 8192,
    }
}
