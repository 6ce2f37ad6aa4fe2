// Stand-in for the repository's older COM API (LFSO91Lib): the ILFVersionHistory interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFVersionHistory : System.Collections.IEnumerable
    {
        LFDocumentVersion this[int index] { get; }

        int Count { get; }
        LFDocumentVersion get_VersionByNumber(object p0);
    }
}
