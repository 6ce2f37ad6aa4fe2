// Stand-in for the repository's older COM API (LFSO91Lib): the LFFolderStats object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFFolderStats : ILFFolderStats
    {
        public int NumberOfDocuments { get; set; }
        public int NumberOfFolders { get; set; }
    }
}
