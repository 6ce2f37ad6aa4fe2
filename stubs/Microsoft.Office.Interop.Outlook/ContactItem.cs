// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a contact.
namespace Microsoft.Office.Interop.Outlook
{
    public class ContactItem : OutlookItem
    {
    }
}
