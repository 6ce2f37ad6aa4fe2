// Stand-in for the repository's older COM API (LFSO91Lib): the Audit_Event constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Audit_Event
    {
        ACE_EVENT_PAGE_EXPORTED = 0,
        ALEV_DELETE_VERSION_RELEASE = 1,
        ALEV_DELETEEDOC = 2,
        ALEV_DELETEENTRY = 3,
        ALEV_DELETEPAGE = 4,
        AUDIT_EVENT_VIEW = 5,
        EE_AE_Export = 6,
        FL_AUDIT_EVENT_DELETE = 7,
        LFAE_EXPORT = 8,
        LFAUDIT_EVENT_BRIEFCASE_EXPORTED = 9,
        LFAUDIT_EVENT_FILE_EXPORTED_TO_DISK = 10,
    }
}
