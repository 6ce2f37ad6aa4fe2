namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The ids that the listings give their views that are no repository entries; a report,
    /// briefcase or export started on one of them covers the entries that view lists.
    /// </summary>
    public enum SpecialEntry
    {
        RecycleBin = -1,
        SearchWindow = -2,
        RecentEntries = -4,
        RecentlyLockedDocs = -5,
        StarredEntries = -6,
        RecordsView = -7,
    }
}
