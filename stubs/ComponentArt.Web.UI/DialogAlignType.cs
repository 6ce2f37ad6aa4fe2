// Stand-in for the ComponentArt web controls: where a dialog shows on the page.
namespace ComponentArt.Web.UI
{
    public enum DialogAlignType
    {
        MiddleCenter,
    }
}
