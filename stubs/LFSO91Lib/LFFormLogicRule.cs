// Stand-in for the repository's older COM API (LFSO91Lib): the LFFormLogicRule object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFFormLogicRule : ILFFormLogicRule
    {
        public bool IsSimple { get; set; }
        public LFQuery GetQuery(LFFieldData p0)
        {
            throw new System.NotSupportedException("LFFormLogicRule.GetQuery is not kept by the repository store stand-in.");
        }
        public LFQuery GetNextQuery(LFFieldData p0, ref int p1)
        {
            throw new System.NotSupportedException("LFFormLogicRule.GetNextQuery is not kept by the repository store stand-in.");
        }
        public int TemplateFieldID { get; set; }
        public bool ValueRequired { get; set; }
        public System.Collections.IEnumerable ParentFieldIDs { get; set; }
    }
}
