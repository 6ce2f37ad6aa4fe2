// Stand-in for the repository's older COM API (LFSO91Lib): the LFSearchQueryHelper object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFSearchQueryHelper
    {
        public static int QuotedStringEndIndex(string p0, int p1)
        {
            throw new System.NotSupportedException("LFSearchQueryHelper.QuotedStringEndIndex is not kept by the repository store stand-in.");
        }
        public static int CurlyBracesStringEndIndex(string p0, int p1)
        {
            throw new System.NotSupportedException("LFSearchQueryHelper.CurlyBracesStringEndIndex is not kept by the repository store stand-in.");
        }
    }
}
