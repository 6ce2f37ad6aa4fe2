// Stand-in for the repository's older COM API (LFSO91Lib): the ILFLinkedAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFLinkedAnnotation : ILFAnnotation
    {
        int Start { get; set; }
        int End { get; set; }
        uint Color { get; set; }
        object Direction { get; set; }
        int RectangleCount { get; }
        LFRectangle get_Rectangle(int p0);
        LFRectangle AddRectangle();
        void RemoveRectangle(object p0);
        void RemoveAllRectangles();
    }
}
