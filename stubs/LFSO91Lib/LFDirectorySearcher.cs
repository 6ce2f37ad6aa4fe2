// Stand-in for the repository's older COM API (LFSO91Lib): the LFDirectorySearcher object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDirectorySearcher
    {
        public Directory_Search_Flag SearchFlags { get; set; }
        public object SearchBase { get; set; }
        public Directory_Search_Scope SearchScope { get; set; }
        public string SearchFilter { get; set; }
        public void FindAll(int p0, bool p1, bool p2)
        {
            throw new System.NotSupportedException("LFDirectorySearcher.FindAll is not kept by the repository store stand-in.");
        }
        public bool GetNextPage()
        {
            throw new System.NotSupportedException("LFDirectorySearcher.GetNextPage is not kept by the repository store stand-in.");
        }
        public LFCollection SearchResults { get; set; }
    }
}
