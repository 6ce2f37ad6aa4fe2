// Stand-in for the repository client SDK: kinds of page annotation.
namespace Obnevio.RepositoryAccess
{
    public enum AnnotationType
    {
        Highlight = 0,
        Redaction = 1,
        Underline = 2,
        Strikeout = 3,
        StickyNote = 4,
        Text = 5,
        Rectangle = 6,
        Line = 7,
        Freehand = 8,
        Stamp = 9,
        Attachment = 10,
        Callout = 11,
        Polygon = 12,
        Bitmap = 13,
    }
}
