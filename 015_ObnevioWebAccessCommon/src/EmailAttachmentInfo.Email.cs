using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The newer e-mail basket's names and the item's repository, path, kind and time of adding.</summary>
    public partial class EmailAttachmentInfo
    {
        /// <summary>The repository connection the entry is read with (the item's own repository).</summary>
        [NonSerialized]
        public WARepository repo;

        public string entryPath;

        public bool isFolder;

        /// <summary>When the item was put into the basket; the listing shows the oldest first.</summary>
        public DateTime added = DateTime.Now;

        public int emailEntryID
        {
            get { return documentID; }
        }

        public string entryName
        {
            get { return documentName; }
            set { documentName = value; }
        }

        /// <summary>The version chosen (0: the current document).</summary>
        public int versionSelected
        {
            get { return versions; }
            set { versions = value; }
        }
    }
}
