// Stand-in for the repository's older COM API (LFSO91Lib): the ILFBriefcaseRequest interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFBriefcaseRequest
    {
        Briefcase_Request_Type Type { get; }
        LFCollection MatchTemplates { get; }
        System.Collections.IEnumerable MatchFields { get; }
        int ProcessingProgress { get; }
        int DataAmount { get; }
        object SeekOrigin { get; }
        long SeekOffset { get; }
    }
}
