namespace Obnevio.WebAccess.Common
{
    /// <summary>One tab's place in the tab order the administrator saves (the order of the array).</summary>
    public class WATabOrder
    {
        /// <summary>The built-in tab's name or the custom tab's Guid.</summary>
        public string Id { get; set; }
        /// <summary>A CustomTabLocation value; a custom tab keeps its own.</summary>
        public int Location { get; set; }
        public bool Visible { get; set; }
    }
}
