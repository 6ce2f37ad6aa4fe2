// Stand-in for the repository's older COM API (LFSO91Lib): where a page part or electronic file is kept on disk, and its size.
namespace LFSO91Lib
{
    public partial class LFFileInfo
    {
        public int Size { get; set; }
        public string Path { get; set; }
    }
}
