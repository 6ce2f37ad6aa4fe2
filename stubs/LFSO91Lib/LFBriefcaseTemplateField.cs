// Stand-in for the repository's older COM API (LFSO91Lib): the LFBriefcaseTemplateField object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFBriefcaseTemplateField : ILFBriefcaseTemplateField
    {
        public Briefcase_Property_Action Action { get; set; }
        public ILFCollection ValidMatches { get; set; }
        public object Name { get; set; }
        public LFTemplateField MatchField { get; set; }
    }
}
