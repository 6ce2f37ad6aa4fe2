// Stand-in for the repository's older COM API (LFSO91Lib): the LFImage object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFImage : ILFImage
    {
        public int XDotsPerInch { get; set; }
        public int YDotsPerInch { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Rotation_Amount Rotation { get; set; }
        public int BitsPerPixel { get; set; }
        public bool IsEmpty { get; set; }
        public LFFileInfo FileInfo { get; set; }
        public LFImageReadStream ReadStream { get; set; }
    }
}
