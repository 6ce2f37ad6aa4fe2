// Stand-in for the repository's older COM API (LFSO91Lib): the Trustee_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Trustee_Type
    {
        LTT_GROUP = 0,
        Trustee_Type_ObnevioUserAccount = 1,
    }
}
