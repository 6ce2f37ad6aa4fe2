// Stand-in for the repository's older COM API (LFSO91Lib): the ILFQueryResult interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFQueryResult
    {
        long ColumnCount { get; }
        bool Next();
        LFQueryColumn GetColumnByIndex(int p0);
    }
}
