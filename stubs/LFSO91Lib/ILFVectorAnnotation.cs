// Stand-in for the repository's older COM API (LFSO91Lib): the ILFVectorAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFVectorAnnotation : ILFAnnotation, System.Collections.IEnumerable
    {
        LFPoint this[int index] { get; }

        int Opacity { get; set; }
        uint Color { get; set; }
        Line_Style LineStyle { get; set; }
        int Thickness { get; set; }
        Fill_Style FillStyle { get; set; }
        uint FillColor { get; set; }
        int Count { get; }
        void AddBreak();
        LFPoint AddPoint();
        void Translate(int p0, int p1);
        void RemoveAllPoints();
    }
}
