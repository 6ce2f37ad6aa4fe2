// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTextboxAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTextboxAnnotation : ILFAnnotation
    {
        int Opacity { get; set; }
        uint FillColor { get; set; }
        uint LineColor { get; set; }
        Line_Style LineStyle { get; set; }
        int Thickness { get; set; }
        string Text { get; set; }
        object Direction { get; set; }
        int TextSize { get; set; }
        LFRectangle Rectangle { get; }
    }
}
