// Stand-in for the repository's older COM API (LFSO91Lib): the ILFFormLogicRule interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFFormLogicRule
    {
        int TemplateFieldID { get; }
        bool ValueRequired { get; }
        System.Collections.IEnumerable ParentFieldIDs { get; }
        LFQuery GetQuery(LFFieldData p0);
    }
}
