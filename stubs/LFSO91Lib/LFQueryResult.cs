// Stand-in for the repository's older COM API (LFSO91Lib): the LFQueryResult object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFQueryResult : ILFQueryResult
    {
        public long ColumnCount { get; set; }
        public bool Next()
        {
            throw new System.NotSupportedException("LFQueryResult.Next is not kept by the repository store stand-in.");
        }
        public LFQueryColumn GetColumnByIndex(int p0)
        {
            throw new System.NotSupportedException("LFQueryResult.GetColumnByIndex is not kept by the repository store stand-in.");
        }
        public LFQueryColumn GetColumnByName(string p0)
        {
            throw new System.NotSupportedException("LFQueryResult.GetColumnByName is not kept by the repository store stand-in.");
        }
    }
}
