// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentClass object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentClass : LFDocument
    {
    }
}
