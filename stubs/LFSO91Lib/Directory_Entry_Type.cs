// Stand-in for the repository's older COM API (LFSO91Lib): the Directory_Entry_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Directory_Entry_Type
    {
        LFLDED_USER = 0,
    }
}
