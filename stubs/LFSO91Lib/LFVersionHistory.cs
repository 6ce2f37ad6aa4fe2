// Stand-in for the repository's older COM API (LFSO91Lib): the LFVersionHistory object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFVersionHistory : ILFVersionHistory
    {
        /// <summary>The item at a one-based position.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public LFDocumentVersion this[int index]
        {
            get { return (LFDocumentVersion)Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public LFDocumentVersion get_VersionByLabel(string p0)
        {
            throw new System.NotSupportedException("LFVersionHistory.get_VersionByLabel is not kept by the repository store stand-in.");
        }
        public LFDocumentVersion get_Item(int p0)
        {
            throw new System.NotSupportedException("LFVersionHistory.get_Item is not kept by the repository store stand-in.");
        }
        public int Count
        {
            get { return Items.Count; }
        }
        public LFDocumentVersion get_VersionByNumber(object p0)
        {
            throw new System.NotSupportedException("LFVersionHistory.get_VersionByNumber is not kept by the repository store stand-in.");
        }
        public LFVersionControlInfo VersionControlInfo { get; set; }
    }
}
