// Stand-in for the repository's older COM API (LFSO91Lib): the text direction of an annotation, in quarter turns (the web app multiplies and divides by 90)
namespace LFSO91Lib
{
    public enum Direction
    {
        DIRECTION_0 = 0,
        DIRECTION_90 = 1,
        DIRECTION_180 = 2,
        DIRECTION_270 = 3,
    }
}
