// Stand-in for the repository's older COM API (LFSO91Lib): the LFDirectoryEntry object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDirectoryEntry
    {
        public string DistinguishedName { get; set; }
        public Directory_Entry_Type Type { get; set; }
    }
}
