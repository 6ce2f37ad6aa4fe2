// Stand-in for the repository's older COM API (LFSO91Lib): the Briefcase_Request_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Briefcase_Request_Type
    {
        Briefcase_Request_End = 0,
        Briefcase_Request_Match = 1,
        Briefcase_Request_Seek = 2,
        Briefcase_Request_Start_Template = 3,
        Briefcase_Request_Tell = 4,
        Briefcase_Request_Wait = 5,
        Briefcase_Request_Write = 6,
    }
}
