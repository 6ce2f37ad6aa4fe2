// Stand-in for the repository's older COM API (LFSO91Lib): the LFRectangle object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRectangle
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Height
        {
            get { return Bottom - Top; }
        }
        public int Width
        {
            get { return Right - Left; }
        }
    }
}
