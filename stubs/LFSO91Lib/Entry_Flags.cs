// Stand-in for the repository's older COM API (LFSO91Lib): the Entry_Flags constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Entry_Flags
    {
        Has_Electronic_Document = 1,
        Is_Record = 2,
    }
}
