// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a mail.
namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem : OutlookItem
    {
    }
}
