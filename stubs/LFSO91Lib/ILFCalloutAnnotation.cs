// Stand-in for the repository's older COM API (LFSO91Lib): the ILFCalloutAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFCalloutAnnotation : ILFAnnotation
    {
        int Opacity { get; set; }
        uint FillColor { get; set; }
        uint LineColor { get; set; }
        Line_Style LineStyle { get; set; }
        int Thickness { get; set; }
        Line_Ending FocusStyle { get; set; }
        string Text { get; set; }
        object Direction { get; set; }
        int TextSize { get; set; }
        LFPoint FocusPosition { get; }
        LFRectangle Rectangle { get; }
    }
}
