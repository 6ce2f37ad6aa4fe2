// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBriefcaseTemplate interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBriefcaseTemplate
    {
        string Name { get; set; }
        Briefcase_Property_Action Action { get; set; }
        LFTemplate MatchTemplate { get; set; }
        ILFCollection ValidMatches { get; }
    }
}
