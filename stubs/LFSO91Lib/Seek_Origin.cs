// Stand-in for the repository's older COM API (LFSO91Lib): the Seek_Origin constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Seek_Origin
    {
        Seek_Origin_Begin = 0,
        Seek_Origin_Current = 1,
        Seek_Origin_End = 2,
    }
}
