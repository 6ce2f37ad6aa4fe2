// Stand-in for the repository's older COM API (LFSO91Lib): the License_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum License_Type
    {
        ENTERPRISE = 0,
        LT_READ_ONLY = 1,
        Workflow = 2,
    }
}
