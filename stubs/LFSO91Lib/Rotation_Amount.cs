// Stand-in for the repository's older COM API (LFSO91Lib): the Rotation_Amount constants that 015 names, in degrees (the web app casts degrees to and from them)
namespace LFSO91Lib
{
    public enum Rotation_Amount
    {
        LFROT_ROTATED_0 = 0,
        RA_90degrees = 90,
        LFROT_ROTATED_180 = 180,
    }
}
