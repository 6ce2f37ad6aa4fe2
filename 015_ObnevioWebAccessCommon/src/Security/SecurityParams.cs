/*
 * Groups permission and state values as public fields: booleans for creation, page and file
 * content, checkout, deletion, renaming, volume state and clipboard actions, plus an integer
 * Flags. Rights starts as an empty string, not null. Nothing here computes or checks the values;
 * callers set each field directly.
 */
namespace Obnevio.WebAccess.Common.Security
{
    /// <summary>
    /// A quick and dirty class to hold a bunch of parameters.
    /// </summary>
    public class SecurityParams
    {
        public bool CreateDoc;
        public bool CreateFolder;
        public string Rights = string.Empty;
        public bool InRB;
        public bool HasPage;
        public bool HasEfile;
        public bool HasImage;
        public bool HasText;
        public bool HasCheckedOut;
        public bool IsCheckedOut;
        public bool AllowDelete;
        public bool AllowRename;
        public bool VolReadOnly;
        public bool VolDisabled;
        public bool VolAddFiles;
        public bool AllDocuments;
        public int Flags;
        public bool  LoggedIn;
        public bool AllowCut;
        public bool AllowCopy;
        public bool AllowPaste;
        public bool AllowPasteSC;
        public bool AllowPasteFolOnly;
    }
}
