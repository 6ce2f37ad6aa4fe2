// Stand-in for the repository's older COM API (LFSO91Lib): the Audit_Event_Class constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Audit_Event_Class
    {
        ACE_EVENT_PAGE_EXPORTED = 1,
        ALE_DELETEENTRYEDOC = 2,
        ALE_DELETEPAGE = 4,
        ECLASS_VIEW = 8,
        eFile = 16,
        LFAUDIT_EVENT_CLASS_DOCDOWNLOAD = 32,
    }
}
