// Stand-in for the repository's older COM API (LFSO91Lib): the Page_Part constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Page_Part
    {
        Image_Page_Part = 0,
        PG_IMAGE = 1,
        PG_TEXT = 2,
        Text_Page_Part = 3,
    }
}
