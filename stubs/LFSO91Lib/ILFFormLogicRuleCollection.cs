// Stand-in for the repository's older COM API (LFSO91Lib): the ILFFormLogicRuleCollection interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFFormLogicRuleCollection
    {
        int Count { get; }
        LFFormLogicRule GetRule(int p0);
    }
}
