namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A tab of the tab bar as the pages and the administration service show it: a built-in tab or
    /// a custom tab, in the order the administrator set.
    /// </summary>
    public class WADisplayTab
    {
        /// <summary>The built-in tab's name (its string table key), or the custom tab's Guid.</summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsCustom { get; set; }
        /// <summary>A CustomTabLocation value: the pages the tab is shown on.</summary>
        public int Location { get; set; }
        /// <summary>False for a tab the administrator hid; such tabs are shown to administrators only.</summary>
        public bool Visible { get; set; }
    }
}
