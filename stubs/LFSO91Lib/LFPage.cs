// Stand-in for the repository's older COM API (LFSO91Lib): the LFPage object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFPage : ILFPage
    {
        readonly LFDocument m_document;
        readonly int m_pageNumber;
        readonly int m_pageId;

        public LFPage()
        {
        }

        internal LFPage(LFDocument document, int pageNumber, int pageId)
        {
            m_document = document;
            m_pageNumber = pageNumber;
            m_pageId = pageId;
        }

        internal Obnevio.RepositoryAccess.PageInfo Info
        {
            get { return m_document.DocInfo.GetPageInfo(m_pageNumber); }
        }

        /// <summary>The page image as stored (empty when the page has none).</summary>
        internal byte[] ReadImage()
        {
            using (var s = (System.IO.MemoryStream)Info.ReadPagePart(Obnevio.RepositoryAccess.PagePart.Normal))
                return s.ToArray();
        }

        /// <summary>The page text (empty when the page has none).</summary>
        internal string ReadText()
        {
            return Info.ReadTextData();
        }


        public int PageNum
        {
            get { return m_pageNumber; }
        }
        public ILFText Text
        {
            get { return new LFPageText(this); }
        }
        public int ImageSize
        {
            get { return ReadImage().Length; }
        }
        public int TextSize
        {
            get { return System.Text.Encoding.UTF8.GetByteCount(ReadText()); }
        }
        public LFDatabase Database
        {
            get { return m_document.Database; }
        }
        public bool SubstituteTextAnnotationsTokens { get; set; }
        public LFDocument Document
        {
            get { return m_document; }
        }
        public string PageID
        {
            get { return m_pageId.ToString(); }
        }
    }
}
