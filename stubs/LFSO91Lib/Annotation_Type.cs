// Stand-in for the repository's older COM API (LFSO91Lib): the Annotation_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Annotation_Type
    {
        AnnoText = 0,
        ATTACHMENTANN = 1,
        BITMAPANN = 2,
        CALLOUTANN = 3,
        FREEHANDANN = 4,
        GENERIC = 5,
        HIGHLIGHTANN = 6,
        LINEANN = 7,
        POLYGONANN = 8,
        RECTANGLEANN = 9,
        REDACTANN = 10,
        Redaction = 11,
        STAMPANN = 12,
        STICKYNOTEANN = 13,
        STRIKEANN = 14,
        TEXTBOXANN = 15,
        UNDERLINEANN = 16,
    }
}
