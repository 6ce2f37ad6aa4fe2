// Stand-in for the older document engine (DocumentProcessor91): extracts the text of a document's electronic file (PDF through PdfPig, or plain text) into its pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DocumentProcessor91
{
    public partial class TextExtractor : ITextExtractor
    {
        public int TextLinesPerPage { get; set; } = TextPages.LinesPerPage;

        /// <summary>
        /// Reads the text of the document's electronic file and adds it as pages from page p1 on:
        /// one page a PDF page, else pages of TextLinesPerPage lines. With p2
        /// Import_Page_Replace the document's pages from p1 on are replaced.
        /// </summary>
        public void ExtractText(object p0, int p1, object p2)
        {
            var document = (LFSO91Lib.LFDocument)p0;
            string mimeType;
            byte[] data;
            using (Stream edoc = document.DocInfo.ReadEdoc(out mimeType))
            using (var copy = new MemoryStream())
            {
                edoc.CopyTo(copy);
                data = copy.ToArray();
            }
            var pages = new List<string>();
            if (string.Equals(mimeType, "application/pdf", StringComparison.OrdinalIgnoreCase))
            {
                using (var pdf = UglyToad.PdfPig.PdfDocument.Open(data))
                    foreach (var page in pdf.GetPages())
                        pages.Add(page.Text);
            }
            else
            {
                string[] lines = Encoding.UTF8.GetString(data).Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i == 0 || i < lines.Length; i += TextLinesPerPage)
                    pages.Add(string.Join(Environment.NewLine, lines, i, Math.Min(TextLinesPerPage, lines.Length - i)));
            }
            if (p2 is Import_Page_Action && (Import_Page_Action)p2 == Import_Page_Action.Import_Page_Replace)
                document.DeletePagesFrom(p1);
            foreach (string text in pages)
                document.AddPage(null, text);
        }
    }
}
