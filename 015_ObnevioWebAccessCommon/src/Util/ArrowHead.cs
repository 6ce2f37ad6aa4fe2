namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>The ends of a line or callout arrow, as the annotation dialogs offer them (the value stored as its begin or end style).</summary>
    public enum ArrowHead
    {
        None,
        Open,
        Closed,
        OpenReversed,
        ClosedReversed,
        Bar,
        Diamond,
        Round,
        Square,
        Slash,
    }
}
