// Stand-in for the repository's older COM API (LFSO91Lib): the LFCycle object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFCycle
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
