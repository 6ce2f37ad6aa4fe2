// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentPageStats object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentPageStats : ILFDocumentPageStats
    {
        public int ImageCount { get; set; }
        public int TextCount { get; set; }
        public int PageCount { get; set; }
        public LFDatabase Database { get; set; }
    }
}
