// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): an attachment, kept by value as Outlook does.
namespace Microsoft.Office.Interop.Outlook
{
    public class Attachment
    {
        internal Attachment(string displayName, byte[] data)
        {
            DisplayName = displayName;
            FileName = displayName;
            Data = data;
        }

        public string DisplayName { get; private set; }
        public string FileName { get; private set; }
        internal byte[] Data { get; private set; }

        public void SaveAsFile(string Path)
        {
            System.IO.File.WriteAllBytes(Path, Data);
        }
    }
}
