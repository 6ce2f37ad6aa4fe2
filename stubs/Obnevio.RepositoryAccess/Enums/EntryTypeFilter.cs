// Stand-in for the repository client SDK: which kinds of entry a listing leaves out.
namespace Obnevio.RepositoryAccess
{
    public enum EntryTypeFilter
    {
        /// <summary>Every entry is listed.</summary>
        None = 0,
        /// <summary>Only folders (record series included) are listed.</summary>
        FilterFolder = 1,
        LIST_ALL_ITEMS = None,
    }
}
