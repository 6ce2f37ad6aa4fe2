// Stand-in for the repository's older COM API (LFSO91Lib): the LFPagePartLoadParams object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFPagePartLoadParams
    {
        internal readonly System.Collections.Generic.List<Page_Part> Parts = new System.Collections.Generic.List<Page_Part>();

        /// <summary>Asks for a part of the page to be loaded.</summary>
        public void AddPagePart(Page_Part p0)
        {
            Parts.Add(p0);
        }
    }
}
