// Stand-in for the repository's older COM API (LFSO91Lib): the Annot_Access_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Annot_Access_Type
    {
        EVERYONEELSEDONT = 1,
    }
}
