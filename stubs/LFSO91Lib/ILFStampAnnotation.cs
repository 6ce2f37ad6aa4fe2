// Stand-in for the repository's older COM API (LFSO91Lib): the ILFStampAnnotation interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFStampAnnotation : ILFAnnotation
    {
        uint Color { get; set; }
        int Opacity { get; set; }
        Rotation_Amount Rotation { get; set; }
        LFRectangle Rectangle { get; }
        byte[] Data { get; set; }
        bool IsCommon { get; }
        bool IsPublic { get; }
        int StampID { get; }
        LFCommonStamp Stamp { get; set; }
    }
}
