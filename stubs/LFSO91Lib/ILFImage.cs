// Stand-in for the repository's older COM API (LFSO91Lib): the ILFImage interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFImage
    {
        int Height { get; }
        int Width { get; }
        bool IsEmpty { get; }
        Rotation_Amount Rotation { get; }
        int YDotsPerInch { get; }
        int XDotsPerInch { get; }
    }
}
