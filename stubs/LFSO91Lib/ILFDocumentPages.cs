// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDocumentPages interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDocumentPages : System.Collections.IEnumerable
    {
        LFDatabase Database { get; }
        int Count { get; }
        LFPage CreateNewPage(int p0);
        void Update();
    }
}
