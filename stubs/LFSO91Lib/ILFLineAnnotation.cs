// Stand-in for the repository's older COM API (LFSO91Lib): the ILFLineAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFLineAnnotation : ILFAnnotation
    {
        int Opacity { get; set; }
        uint EndColor { get; set; }
        uint Color { get; set; }
        Line_Style LineStyle { get; set; }
        int Thickness { get; set; }
        Line_Ending BeginStyle { get; set; }
        Line_Ending EndStyle { get; set; }
        LFPoint BeginPosition { get; }
        LFPoint EndPosition { get; }
    }
}
