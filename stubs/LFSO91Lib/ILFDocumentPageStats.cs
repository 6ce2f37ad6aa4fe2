// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDocumentPageStats interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDocumentPageStats
    {
        LFDatabase Database { get; }
        int TextCount { get; }
        int ImageCount { get; }
    }
}
