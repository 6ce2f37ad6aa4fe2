// Stand-in for the repository's older COM API (LFSO91Lib): the text of one page (ILFText), read from and written to the page's text in the store.
using System;
using System.Text;

namespace LFSO91Lib
{
    internal sealed class LFPageText : ILFText
    {
        readonly LFPage m_page;
        string m_text;

        public LFPageText(LFPage page)
        {
            m_page = page;
            m_text = page.ReadText();
        }

        /// <summary>The page text; a new value is stored by Update.</summary>
        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public void Update()
        {
            byte[] bytes = Encoding.UTF8.GetBytes(m_text);
            using (var stream = m_page.Info.WritePagePart(Obnevio.RepositoryAccess.PagePart.Text, bytes.Length))
                stream.Write(bytes, 0, bytes.Length);
        }

        public int WordCount
        {
            get { return m_text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length; }
        }

        public LFWord get_Word(int p0)
        {
            throw new NotSupportedException("Word positions are not kept by the repository store stand-in.");
        }

        public LFFileInfo FileInfo
        {
            get { return new LFFileInfo { Path = m_page.Info.PartFilePath(Obnevio.RepositoryAccess.PagePart.Text), Size = m_page.TextSize }; }
        }

        public bool IsEmpty
        {
            get { return m_text.Length == 0; }
        }
    }
}
