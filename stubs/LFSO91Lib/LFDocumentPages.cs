// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentPages object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentPages : ILFDocumentPages
    {
        readonly LFDocument m_document;

        public LFDocumentPages()
        {
        }

        internal LFDocumentPages(LFDocument document)
        {
            m_document = document;
            foreach (Obnevio.RepositoryAccess.PageInfo page in document.DocInfo.GetPageInfos())
                Items.Add(new LFPage(document, page.PageNumber, page.Id));
        }


        /// <summary>The item at a one-based position.</summary>
        public LFPage this[int index]
        {
            get { return (LFPage)Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public void MarkAllPages()
        {
            foreach (LFPage page in Items)
                Marked.Add(page);
        }
        /// <summary>Deletes the marked pages from the document (the later pages move up).</summary>
        public void DeleteMarkedPages()
        {
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            foreach (LFPage page in Marked)
                ids.Add(page.PageID);
            Obnevio.RepositoryAccess.DocumentInfo info = m_document.DocInfo;
            System.Collections.Generic.List<int> numbers = new System.Collections.Generic.List<int>();
            foreach (Obnevio.RepositoryAccess.PageInfo page in info.GetPageInfos())
                if (ids.Contains(page.Id.ToString()))
                    numbers.Add(page.PageNumber);
            numbers.Sort();
            for (int i = numbers.Count - 1; i >= 0; i--)
                info.DeletePages(new Obnevio.RepositoryAccess.PageSet(new Obnevio.RepositoryAccess.PageRange(numbers[i], numbers[i])));
            Items.RemoveAll(item => Marked.Contains((LFPage)item));
            Marked.Clear();
        }
        public int Count
        {
            get { return Items.Count; }
        }
        /// <summary>Marks the page at a one-based position.</summary>
        public void MarkPageByIndex(int p0)
        {
            Marked.Add(this[p0]);
        }
        public void CopyMarkedPages(int p0, LFDocumentPages p1)
        {
            throw new System.NotSupportedException("LFDocumentPages.CopyMarkedPages is not kept by the repository store stand-in.");
        }
        public void Update()
        {
            throw new System.NotSupportedException("LFDocumentPages.Update is not kept by the repository store stand-in.");
        }
        public void LockObject(Lock_Type p0)
        {
            throw new System.NotSupportedException("LFDocumentPages.LockObject is not kept by the repository store stand-in.");
        }
        public void MoveMarkedPages(int p0, LFDocumentPages p1)
        {
            throw new System.NotSupportedException("LFDocumentPages.MoveMarkedPages is not kept by the repository store stand-in.");
        }
        public void UnmarkAllPages()
        {
            Marked.Clear();
        }
        public void UnlockObject()
        {
            throw new System.NotSupportedException("LFDocumentPages.UnlockObject is not kept by the repository store stand-in.");
        }
        public void MarkPage(LFPage p0)
        {
            foreach (LFPage page in Items)
                if (page.PageID == p0.PageID)
                    Marked.Add(page);
        }
        public LFDatabase Database
        {
            get { return m_document.Database; }
        }
        public LFDocument Document
        {
            get { return m_document; }
        }
        public LFPage CreateNewPage(int p0)
        {
            throw new System.NotSupportedException("LFDocumentPages.CreateNewPage is not kept by the repository store stand-in.");
        }
        public LFPage get_ItemByPageID(string p0)
        {
            foreach (LFPage page in Items)
                if (page.PageID == p0)
                    return page;
            throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Page " + p0 + " not found.");
        }
    }
}
