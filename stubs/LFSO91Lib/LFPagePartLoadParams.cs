// Stand-in for the repository's older COM API (LFSO91Lib): the LFPagePartLoadParams object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFPagePartLoadParams
    {
        public void AddPagePart(Page_Part p0)
        {
            throw new System.NotSupportedException("LFPagePartLoadParams.AddPagePart is not kept by the repository store stand-in.");
        }
    }
}
