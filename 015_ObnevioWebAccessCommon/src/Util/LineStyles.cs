namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>The line patterns, as the annotation dialogs offer them (the value stored as an annotation's line style).</summary>
    public enum LineStyles
    {
        Solid,
        Dashed,
        Dotted,
        DashDotted,
        DashDotDotted,
    }
}
