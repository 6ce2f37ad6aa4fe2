// Stand-in for the repository's older COM API (LFSO91Lib): the Folder_Conflict_Action constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Folder_Conflict_Action
    {
    }
}
