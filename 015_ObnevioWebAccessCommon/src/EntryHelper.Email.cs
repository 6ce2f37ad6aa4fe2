using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>
        /// The icon class of an entry at a size ("20"): "folder-20", "recordseries-20",
        /// "document-20" for a document without an electronic file, else "edoc-&lt;extension&gt;-20";
        /// a shortcut shows what it points to.
        /// </summary>
        public static string GetIconClassFromEntry(WARepository repo, int entryId, string size)
        {
            EntryInfo entry = GetRealEntry(Entry.GetEntryInfo(entryId, repo.Session));
            string suffix = string.IsNullOrEmpty(size) ? "" : "-" + size;
            switch (entry.EntryType)
            {
                case EntryType.Folder:
                    return "folder" + suffix;
                case EntryType.RecordSeries:
                    return "recordseries" + suffix;
                default:
                    string extension = entry is DocumentInfo ? ((DocumentInfo)entry).Extension : null;
                    return string.IsNullOrEmpty(extension) ? "document" + suffix : "edoc-" + extension.Trim('.').ToLowerInvariant() + suffix;
            }
        }
    }
}
