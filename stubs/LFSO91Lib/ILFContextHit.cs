// Stand-in for the repository's older COM API (LFSO91Lib): the ILFContextHit interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFContextHit
    {
        Hit_Type HitType { get; }
        object EdocHitCount { get; }
        string PropHitName { get; }
        int PageNumber { get; }
        int AnnotationID { get; }
        int OffsetOfOutputLineWithinPage { get; }
        int OffsetOfFirstHighlightWithinLine { get; }
        int LengthOfFirstHighlight { get; }
        int OffsetOfSecondHighlightWithinLine { get; }
        int LengthOfSecondHighlight { get; }
        string Outputline { get; }
    }
}
