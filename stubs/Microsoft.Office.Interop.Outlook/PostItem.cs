// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a post.
namespace Microsoft.Office.Interop.Outlook
{
    public class PostItem : OutlookItem
    {
    }
}
