// Stand-in for the repository's older COM API (LFSO91Lib): the LFWord object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFWord
    {
        public string Text { get; set; }
        public string TrailingDelimiters { get; set; }
    }
}
