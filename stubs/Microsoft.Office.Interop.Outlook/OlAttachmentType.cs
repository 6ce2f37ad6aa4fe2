// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): attachment kinds, with Outlook's numbers.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAttachmentType
    {
        olByValue = 1,
        olByReference = 4,
        olEmbeddeditem = 5,
    }
}
