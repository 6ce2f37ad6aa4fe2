// Stand-in for the repository's older COM API (LFSO91Lib): the LFQuery object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFQuery : ILFQuery
    {
        public string Command { get; set; }
        public void BeginSearch(bool p0)
        {
            throw new System.NotSupportedException("LFQuery.BeginSearch is not kept by the repository store stand-in.");
        }
        public LFQueryResult GetResult()
        {
            throw new System.NotSupportedException("LFQuery.GetResult is not kept by the repository store stand-in.");
        }
        public void Dispose()
        {
            throw new System.NotSupportedException("LFQuery.Dispose is not kept by the repository store stand-in.");
        }
    }
}
