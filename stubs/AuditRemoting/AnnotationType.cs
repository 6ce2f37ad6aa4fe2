// Stand-in for the repository's annotation kinds as the audit service records them.
namespace AuditRemoting
{
    public enum AnnotationType
    {
        ANNO_UNKNOWN,
        ANNO_HIGHLIGHT,
        ANNO_BLACKOUT,
        ANNO_STRIKEOUT,
        ANNO_UNDERLINE,
        ANNO_STICKYNOTE,
        ANNO_ATTACHMENT,
        ANNO_TEXTBOX,
        ANNO_BITMAP,
        ANNO_LINE,
        ANNO_RECTANGLE,
        ANNO_POLYGON,
        ANNO_CALLOUT,
        ANNO_STAMP,
        ANNO_FREEHAND,
    }
}
