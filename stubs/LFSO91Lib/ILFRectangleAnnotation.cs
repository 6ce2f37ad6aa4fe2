// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRectangleAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRectangleAnnotation : ILFAnnotation
    {
        int Opacity { get; set; }
        uint FillColor { get; set; }
        uint LineColor { get; set; }
        Line_Style LineStyle { get; set; }
        int Thickness { get; set; }
        Box_Style BoxStyle { get; set; }
        LFRectangle Rectangle { get; }
    }
}
