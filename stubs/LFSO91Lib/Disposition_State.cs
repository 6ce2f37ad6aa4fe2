// Stand-in for the repository's older COM API (LFSO91Lib): the Disposition_State constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Disposition_State
    {
        Finalized = 0,
        PartiallyFinalized = 1,
    }
}
