// Stand-in for the repository client SDK: where an entry's access rule applies (the entry itself, the entries below it, or both).
namespace Obnevio.RepositoryAccess
{
    public enum EntryAccessScope
    {
        ThisEntryOnly = 0,
        ThisEntryAndSubEntries = 1,
        ThisEntryAndSubFolders = 2,
        ThisEntryAndSubfiles = 3,
        SubEntriesOnly = 4,
        SubFoldersOnly = 5,
        SubFilesOnly = 6,
        /// <summary>The folders and documents directly in the folder, not deeper.</summary>
        SubFoldersAndSubfiles = 7,
    }
}
