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
        /// <summary>The kept version with that number, read from the store; an unknown number throws.</summary>
        public LFDocumentVersion get_VersionByNumber(object p0)
        {
            int number = System.Convert.ToInt32(p0);
            LFDocument document = VersionControlInfo.Document;
            Obnevio.RepositoryAccess.DocumentVersion version = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Cast<Obnevio.RepositoryAccess.DocumentVersion>(document.DocInfo.GetVersionHistory()), v => v.Version == number);
            if (version == null)
                throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Version " + number + " of document " + document.ID + " not found.");
            return new LFDocumentVersion
            {
                VersionNumber = number,
                EntryID = document.ID,
                Comment = version.Comment,
                CreatorName = version.Creator,
                CreateDate = version.CreationTime,
                Database = document.Database,
                VersionHistory = this,
                FieldData = new LFFieldData(document, version.GetFieldValues()),
            };
        }
        public LFVersionControlInfo VersionControlInfo { get; set; }
    }
}
