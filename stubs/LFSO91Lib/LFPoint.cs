// Stand-in for the repository's older COM API (LFSO91Lib): the LFPoint object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFPoint
    {
        public int x { get; set; }
        public int y { get; set; }
    }
}
