namespace Obnevio.OfficePlugin.Connector.LFSOWrapper
{
    /// <summary>
    /// A repository entry (folder or document) as the service describes it.
    /// </summary>
    public class CommonEntry
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>The full path, e.g. "\Mail\Budget".</summary>
        public string Path { get; set; }
        public bool IsFolder { get; set; }
        public string Extension { get; set; }
        public bool IsVersioned { get; set; }
        public int LinkGroupId { get; set; }
    }
}
