// Stand-in for the repository's older COM API (LFSO91Lib): the InvalidChecksumType constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum InvalidChecksumType
    {
        ATTACHMENT = 0,
        EDOC = 1,
        IMAGE = 2,
        NONE = 3,
    }
}
