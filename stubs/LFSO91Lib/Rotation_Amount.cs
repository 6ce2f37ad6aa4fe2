// Stand-in for the repository's older COM API (LFSO91Lib): the Rotation_Amount constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Rotation_Amount
    {
        LFROT_ROTATED_0 = 0,
        LFROT_ROTATED_180 = 1,
        RA_90degrees = 2,
    }
}
