namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The ids that the listings give their folders that are no repository entries (the export
    /// dialog names them; the column layouts are kept under the same ids).
    /// </summary>
    public enum Reserved_Entry
    {
        SEARCH_FOLDER = -2,
        STARRED_ITEMS_FOLDER = -6,
        RECORDS_SUBVIEW_FOLDER = -7,
    }
}
