using System;

namespace Contracts.WebAccess
{
    /// <summary>
    /// One attachment of the e-mail basket as the basket listing shows it.
    /// </summary>
    [Serializable]
    public class MailListItem
    {
        public string attachmentID;
        public string repositoryName;
        public int emailEntryID;
        public bool attachEDoc;
        public bool attachImage;
        public bool attachText;
        public int[] imagePages;
        public int pageCount;
        public string entryName;
        public string documentName;
        public string entryPath;
        public bool openBrowser;
        public string iconPath;
        public string pageRange;
        public int versionSelected;
        public int pagesSelected;
        public bool isFolder;
    }
}
