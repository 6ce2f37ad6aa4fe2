// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBriefcaseTemplateField interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBriefcaseTemplateField
    {
        ILFCollection ValidMatches { get; }
        object Name { get; }
        LFTemplateField MatchField { get; set; }
        Briefcase_Property_Action Action { get; set; }
    }
}
