namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A custom tab as the pages and the administration service exchange it: a page (Url) shown
    /// in a tab, limited to some folders, entry types, templates and trustees.
    /// </summary>
    public class WACustomTab
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Guid { get; set; }
        /// <summary>A CustomTabLocation value.</summary>
        public int Location { get; set; }
        /// <summary>The folders the tab is limited to; null when it is not limited by folder.</summary>
        public WACustomTabFolderPath[] Paths { get; set; }
        /// <summary>EntryType values.</summary>
        public int[] EntryTypes { get; set; }
        public bool LimitToTemplates { get; set; }
        public int[] TemplateIDs { get; set; }
        public bool LimitToTrustees { get; set; }
        public string[] TrusteeIDs { get; set; }
    }

    /// <summary>A folder a custom tab is limited to, by path.</summary>
    public class WACustomTabFolderPath
    {
        public string Path { get; set; }
        public bool IncludeSubfolders { get; set; }
    }

    /// <summary>A folder a custom tab is limited to, by entry id (kept so the tab follows the folder when it is renamed or moved).</summary>
    public class WACustomTabEntryId
    {
        public int EntryId { get; set; }
        public bool IncludeSubfolders { get; set; }
    }
}
