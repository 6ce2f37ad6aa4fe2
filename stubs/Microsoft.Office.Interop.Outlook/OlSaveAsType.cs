// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): formats of SaveAs, with Outlook's numbers.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlSaveAsType
    {
        olTXT = 0,
        olMSG = 3,
        olMSGUnicode = 9,
    }
}
