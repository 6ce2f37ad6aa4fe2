// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBitmapAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBitmapAnnotation : ILFAnnotation
    {
        int Opacity { get; set; }
        Rotation_Amount Rotation { get; set; }
        LFRectangle Rectangle { get; }
        object Bitmap { get; set; }
    }
}
