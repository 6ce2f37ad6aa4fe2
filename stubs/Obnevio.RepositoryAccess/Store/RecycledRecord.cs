// Stand-in for the repository server's recycle bin: one deleted entry with its subtree, ready to restore.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RecycledRecord
    {
        public int Id;
        public int EntryId;
        public string Name;
        public EntryType EntryType;
        public string ParentPath;
        public int ParentId;
        public DateTime Deleted;
        public DateTime Created;
        public string DeleterSid;
        public int PageCount;
        public long FileSize;
        public string Extension = "";
        /// <summary>The deleted entry and its descendants, as they were.</summary>
        public List<EntryRecord> Entries = new List<EntryRecord>();
    }
}
