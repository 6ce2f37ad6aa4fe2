// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a distribution list.
namespace Microsoft.Office.Interop.Outlook
{
    public class DistListItem : OutlookItem
    {
    }
}
