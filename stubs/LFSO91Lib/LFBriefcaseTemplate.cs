// Stand-in for the repository's older COM API (LFSO91Lib): the LFBriefcaseTemplate object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFBriefcaseTemplate : ILFBriefcaseTemplate
    {
        public Briefcase_Property_Action Action { get; set; }
        public string Name { get; set; }
        public LFTemplate MatchTemplate { get; set; }
        public ILFCollection ValidMatches { get; set; }
    }
}
