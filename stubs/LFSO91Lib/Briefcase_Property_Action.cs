// Stand-in for the repository's older COM API (LFSO91Lib): the Briefcase_Property_Action constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Briefcase_Property_Action
    {
        Briefcase_Property_Ignore = 0,
        Briefcase_Property_Match = 1,
        Briefcase_Property_New = 2,
    }
}
