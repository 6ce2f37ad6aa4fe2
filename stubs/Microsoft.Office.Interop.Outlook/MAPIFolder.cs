// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a mail folder.
namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        public string FullFolderPath { get; internal set; }
    }
}
